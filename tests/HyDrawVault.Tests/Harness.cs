using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Document = Autodesk.AutoCAD.ApplicationServices.Document;
using AcApp = Autodesk.AutoCAD.ApplicationServices.Application;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using MineRa;
using VaultAPI_Interface;
using Xunit;

namespace HyDrawVault.Tests
{
    /// <summary>
    /// Each test gets a fresh Vault stand-in store, working folder and user settings folder, and
    /// no open drawings or connections.
    /// </summary>
    public abstract class VaultTest : IDisposable
    {
        protected readonly string Root = Path.Combine(Path.GetTempPath(), "hdv-" + Guid.NewGuid().ToString("N"));
        protected string Working => Path.Combine(Root, "Working");
        protected readonly Commands Commands = new Commands();

        protected VaultTest()
        {
            Environment.SetEnvironmentVariable("VAULT_STANDIN_HOME", Path.Combine(Root, "vault"));
            Environment.SetEnvironmentVariable("VAULT_STANDIN_WORKING", Working);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
            Directory.CreateDirectory(Working);
        }

        public const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        static MemberInfo Member(Type t, string name) =>
            t == null ? throw new MissingMemberException(name) : (MemberInfo)t.GetField(name, Any) ?? t.GetMethod(name, Any) ?? Member(t.BaseType, name);
        /// <summary>A form's or control's private field, and its private methods.</summary>
        public static T Field<T>(object o, string name) => (T)((FieldInfo)Member(o.GetType(), name)).GetValue(o);
        protected static object Call(object o, string name, params object[] args) => ((MethodInfo)Member(o.GetType(), name)).Invoke(o, args);
        protected static void Click(object form, string button) => Field<Button>(form, button).PerformClick();
        protected static string Res(string key) => new VaultLocalization.ResManager().GetString(key);
        protected static string Norm(string path) => path.Replace('\\', '/').TrimEnd('/');

        public void Dispose()
        {
            AutodeskVault.CloseAllConnections();
            foreach (Document d in AcApp.DocumentManager.ToList()) Autodesk.AutoCAD.ApplicationServices.DocumentExtension.CloseAndDiscard(d);
        }

        /// <summary>A drawing file (its bytes are never parsed), opened and made active.</summary>
        protected Document OpenDrawing(string path, string content = "drawing")
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            if (!File.Exists(path)) File.WriteAllText(path, content);
            return AcApp.DocumentManager.Open(path, false);
        }

        /// <summary>Logs in through the login command, as a user fills the dialog.</summary>
        protected Connection Login(string user = "Administrator", string password = "")
        {
            Ui.Run(() => Commands.Login(), Ui.On<FLogin>(f =>
            {
                f.CmbAuthentication.SelectedIndex = 0;
                f.txtUserName.Text = user;
                f.txtPassword.Text = password;
                f.CmbServer.Text = "localhost";
                f.CmbVault.Text = "Vault";
                f.BtnOK.PerformClick();
            }));
            return Commands.ExistingConnection();
        }

        /// <summary>Adds a drawing to a vault folder (made from its path) and returns its latest version.</summary>
        protected FileIteration AddToVault(Connection conn, string relativePath, string content = "drawing")
        {
            string local = Path.Combine(Working, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(local));
            File.WriteAllText(local, content);
            AutodeskVault.AddNewFile(conn, local, local, Path.GetFileName(local), "added", true);
            return AutodeskVault.getFileIteration(Path.GetDirectoryName(local), Path.GetFileName(local), conn);
        }
    }

    /// <summary>
    /// Drives modal dialogs from a WinForms timer started before the call that shows them: each
    /// step acts on the next form of its type (a step is taken off the queue before it runs, so a
    /// dialog it opens meets the next step); message boxes are read and answered by clicking the
    /// button of the given answer (Close() answers Cancel). A failing step closes its form and
    /// fails the test; dialogs still open after 30 s are closed rather than hang the run.
    /// </summary>
    public static class Ui
    {
        public sealed class Step { internal Type Type; internal Action<Form> Act; }
        public static Step On<T>(Action<T> act) where T : Form => new Step { Type = typeof(T), Act = f => act((T)f) };

        public static List<string> Run(Action action, params Step[] steps) => Run(action, DialogResult.OK, steps);

        /// <summary>Runs the action; returns the texts of the message boxes shown meanwhile.</summary>
        public static List<string> Run(Action action, DialogResult answer, params Step[] steps)
        {
            var messages = new List<string>();
            var pending = new Queue<Step>(steps);
            var seen = new HashSet<Form>();
            Exception failure = null;
            DateTime end = DateTime.Now.AddSeconds(30);
            EventHandler tick = null;
            tick = (s, e) =>
            {
                if (DateTime.Now > end)
                {
                    failure = failure ?? new TimeoutException("dialogs still open: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name)));
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
                    return;
                }
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    bool box = f.GetType().GetField("msgbox_text", VaultTest.Any) != null;
                    // A dialog no step waits for is left to close itself (or to the watchdog).
                    if (!f.Visible || seen.Contains(f) || (!box && (failure != null || pending.Count == 0))) continue;
                    seen.Add(f);
                    if (box)
                    {
                        messages.Add(VaultTest.Field<string>(f, "msgbox_text"));
                        Button b = VaultTest.Field<Button[]>(f, "buttons").FirstOrDefault(x => x != null && x.Text.Replace("&", "") == answer.ToString());
                        if (b != null) b.PerformClick(); else f.Close();
                    }
                    else if (pending.Peek().Type.IsInstanceOfType(f))
                    {
                        // Mono does not tick a timer again while its handler runs, so the dialogs
                        // this step opens get a timer of their own.
                        var inner = new Timer { Interval = 50 };
                        inner.Tick += tick;
                        inner.Start();
                        try { pending.Dequeue().Act(f); }
                        catch (Exception ex) { failure = failure ?? ex; if (!f.IsDisposed) f.Close(); }
                        finally { inner.Stop(); inner.Dispose(); }
                    }
                    else { messages.Add("unexpected " + f.GetType().Name); f.Close(); }
                    return;
                }
            };
            var timer = new Timer { Interval = 50 };
            timer.Tick += tick;
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            if (failure != null) throw new Exception("dialog step failed: " + failure.Message, failure);
            Assert.Empty(pending);
            return messages;
        }
    }
}
