/* Stand-in for the Windows User32 library: the two calls OpenVault P/Invokes when its handle is
   made. Mono's WinForms draws the tree itself, so the extended-style message has nothing to do,
   and the form is brought forward by WinForms. Build: gcc -shared -fPIC -o libUser32.so User32.c */
#include <stdint.h>

intptr_t SendMessageA(intptr_t hWnd, int msg, intptr_t wParam, intptr_t lParam) { return 0; }

int SetForegroundWindow(intptr_t hWnd) { return 1; }
