/*
 * Runs the revise dialog as the main window with a null connection and file iteration, so its load
 * check reports the file as missing and closes it.
 */
using System;
using System.Windows.Forms;

namespace HyDrawVault_Revision
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmRevise(null, null, false, string.Empty));
        }
    }
}
