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
    /// step acts on the next form it accepts; message boxes are read and closed.
    /// </summary>
    public static class Ui
    {
        public static Func<Form, bool> On<T>(Action<T> act) where T : Form =>
            f => { if (!(f is T t)) return false; act(t); return true; };

        /// <summary>Runs the action; returns the texts of the message boxes shown meanwhile.</summary>
        public static List<string> Run(Action action, params Func<Form, bool>[] steps)
        {
            var messages = new List<string>();
            var pending = new Queue<Func<Form, bool>>(steps);
            var seen = new HashSet<Form>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!f.Visible || seen.Contains(f)) continue;
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                    {
                        seen.Add(f);
                        messages.Add((string)text.GetValue(f));
                        f.Close();
                    }
                    else if (pending.Count > 0)
                    {
                        seen.Add(f);
                        if (pending.Peek()(f)) pending.Dequeue();
                        else { messages.Add("unexpected " + f.GetType().Name); f.Close(); }
                        return;
                    }
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return messages;
        }
    }
}
