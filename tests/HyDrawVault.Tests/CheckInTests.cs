using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using HyDrawVault_Check_In_Check_Out;
using VaultAPI_Interface;
using Xunit;
using AcApp = Autodesk.AutoCAD.ApplicationServices.Application;
using CheckInSettings = HyDrawVault_Check_In_Check_Out.Properties.Settings;

namespace HyDrawVault.Tests
{
    /// <summary>
    /// A variant of Ui.Run for dialogs that open further dialogs: a step is taken off the queue
    /// before it runs (so the dialog it opens meets the next step), a failing step closes its form
    /// and fails the test, and message boxes are answered by clicking the button of that name
    /// (Close() answers Cancel; Mono's Yes button carries no DialogResult). Plus reflection for
    /// the forms' private members.
    /// </summary>
    internal static class Modal
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public sealed class Step { internal Type Type; internal Action<Form> Act; }
        public static Step On<T>(Action<T> act) where T : Form => new Step { Type = typeof(T), Act = f => act((T)f) };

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
                {   // a dialog nobody answers: close them all rather than hang the run
                    failure = failure ?? new TimeoutException("dialogs still open: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name)));
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
                    return;
                }
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!f.Visible || seen.Contains(f)) continue;
                    seen.Add(f);
                    if (f.GetType().GetField("msgbox_text", Any) is FieldInfo text)
                    {
                        messages.Add((string)text.GetValue(f));
                        Button b = Get<Button[]>(f, "buttons").FirstOrDefault(x => x != null && x.Text.Replace("&", "") == answer.ToString());
                        if (b != null) b.PerformClick(); else f.Close();
                    }
                    else if (failure == null && pending.Count > 0 && pending.Peek().Type.IsInstanceOfType(f))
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

        static MemberInfo Member(Type t, string name) =>
            t == null ? throw new MissingMemberException(name) : (MemberInfo)t.GetField(name, Any) ?? t.GetMethod(name, Any) ?? Member(t.BaseType, name);
        public static T Get<T>(object o, string name) => (T)((FieldInfo)Member(o.GetType(), name)).GetValue(o);
        public static object Call(object o, string name, params object[] args) => ((MethodInfo)Member(o.GetType(), name)).Invoke(o, args);
        public static void Click(object form, string button) => Get<Button>(form, button).PerformClick();
        public static string Msg(string key) => new VaultLocalization.ResManager().GetString(key);
        public static string Norm(string path) => path.Replace('\\', '/').TrimEnd('/');
    }

    public class CheckInTests : VaultTest
    {
        static Modal.Step Picker(string node, Action<FAddNewFolder> more = null) => Modal.On<FAddNewFolder>(f =>
        {
            more?.Invoke(f);
            FAddNewFolder.treeViewNewFolder.SelectedNode = FAddNewFolder.treeViewNewFolder.Nodes.Find(node, true).Single();
            Modal.Click(f, "BtnOK");
        });

        static Modal.Step CheckInDialog(string comment = "", bool keep = false, bool close = false, bool visualization = false) => Modal.On<FCheckIn>(f =>
        {
            Modal.Get<TextBox>(f, "txtComment").Text = comment;
            f.CkbKeepfilechecked.Checked = keep;
            f.CkbCloseFiles.Checked = close;
            f.CkbCreate_Visualization_Attachment.Checked = visualization;
            f.BtnOK.PerformClick();
        });

        string Outside(string content = "mine") { string p = Path.Combine(Root, "outside", "Plan.dwg"); OpenDrawing(p, content); return p; }
        static long Folder(Connection conn, string path) => AutodeskVault.GetFolderByPath(conn, path)?.Id ?? 0;
        static string Local(Connection conn, string vaultFolder) => AutodeskVault.GetLocalWorkingFolder(conn, vaultFolder);
        static Autodesk.AutoCAD.ApplicationServices.Document Active => AcApp.DocumentManager.MdiActiveDocument;
        static string Vaulted(string folder) => Modal.Msg("YouAreNowWorkingOnTheVaultedCopyOfThe") + " Plan.dwg " + Modal.Msg("LocatedAt") + " " + folder;
        static byte[] Bytes(Connection conn, long versionId) => conn.WebServiceManager.DocumentService.GetDownloadTicketsByFileIds(new[] { versionId })[0].Bytes;

        [Fact]
        public void Job3_new_drawing_is_checked_in_into_a_picked_folder_whose_subfolders_load_on_click()
        {
            var conn = Login();
            var projects = AutodeskVault.createNewFolder(1, conn, false, "Projects");
            AutodeskVault.createNewFolder(projects.Id, conn, false, "Sub");
            Outside("plan");

            var messages = Modal.Run(() => Commands.CheckIn(), DialogResult.OK,
                Picker("$/Projects/Sub/", f =>
                {
                    TreeView tree = FAddNewFolder.treeViewNewFolder;
                    Assert.Empty(tree.Nodes.Find("$/Projects/Sub/", true));
                    TreeNode node = tree.Nodes.Find("$/Projects/", true).Single();
                    Modal.Call(f, "treeViewNewFolder_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
                    Assert.True(node.IsExpanded);
                }),
                Modal.On<FCheckIn>(f =>
                {
                    Modal.Get<TextBox>(f, "txtComment").Text = " first issue ";
                    f.CkbKeepfilechecked.Checked = true;
                    Assert.False(f.CkbCloseFiles.Enabled);
                    f.BtnOK.PerformClick();
                }));

            string folder = Local(conn, "$/Projects/Sub");
            Assert.Equal(new[] { Vaulted(folder) }, messages);
            var file = AutodeskVault.getFileIteration(folder, "Plan.dwg", conn);
            Assert.Equal("first issue", file.Comment);
            Assert.True(file.IsCheckedOut);
            Assert.Equal("plan", File.ReadAllText(Path.Combine(folder, "Plan.dwg")));
            Assert.Equal(Modal.Norm(Path.Combine(folder, "Plan.dwg")), Modal.Norm(Active.Name));
            Assert.False(Active.IsReadOnly);
            Assert.Equal(1, AcApp.DocumentManager.Count);
        }

        [Theory]
        [InlineData(false, false, true)]
        [InlineData(false, true, false)]
        public void New_drawing_without_keep_opens_the_vaulted_copy_read_only_or_with_close_removes_both(bool keep, bool close, bool visualization)
        {
            var conn = Login();
            string outside = Outside();
            var messages = Modal.Run(() => Commands.CheckIn(), DialogResult.OK, Picker("$/"), CheckInDialog("", keep, close, visualization));

            string folder = Local(conn, "$"), copy = Path.Combine(folder, "Plan.dwg");
            var file = AutodeskVault.getFileIteration(folder, "Plan.dwg", conn);
            Assert.False(file.IsCheckedOut);
            Assert.Equal(visualization, CheckInSettings.Default.IsCreateVisualization);
            if (close)
            {
                Assert.Empty(messages);
                Assert.False(File.Exists(outside));
                Assert.False(File.Exists(copy));
                Assert.Equal(0, AcApp.DocumentManager.Count);
            }
            else
            {
                Assert.Equal(new[] { Vaulted(folder) }, messages);
                Assert.True(File.Exists(outside));
                Assert.True(File.GetAttributes(copy).HasFlag(FileAttributes.ReadOnly));
                Assert.Equal(Modal.Norm(copy), Modal.Norm(Active.Name));
                Assert.True(Active.IsReadOnly);
            }
        }

        [Fact]
        public void Picker_refuses_a_folder_that_already_has_a_file_of_that_name()
        {
            var conn = Login();
            var existing = AddToVault(conn, "Projects/Plan.dwg", "vaulted");
            string outside = Outside();
            var messages = Modal.Run(() => Commands.CheckIn(), DialogResult.OK, Modal.On<FAddNewFolder>(f =>
            {
                FAddNewFolder.treeViewNewFolder.SelectedNode = FAddNewFolder.treeViewNewFolder.Nodes.Find("$/Projects/", true).Single();
                Modal.Click(f, "BtnOK");
                Assert.True(f.Visible);
                Modal.Click(f, "BtnCancel");
            }));

            Assert.Equal(new[] { Modal.Msg("FileAlreadyPresentAt") + " " + Local(conn, "$/Projects/") + ". " + Modal.Msg("PleaseChooseAnotherName") }, messages);
            Assert.Equal(1, AutodeskVault.getFileVersionCount(conn, existing.EntityMasterId));
            Assert.Equal(Modal.Norm(outside), Modal.Norm(Active.Name));
        }

        [Fact]
        public void Check_in_refuses_to_overwrite_another_local_file_in_the_working_folder()
        {
            var conn = Login();
            AutodeskVault.createNewFolder(1, conn, false, "Projects");
            string other = Path.Combine(Working, "Projects", "Plan.dwg");
            Directory.CreateDirectory(Path.GetDirectoryName(other));
            File.WriteAllText(other, "someone else's");
            string outside = Outside();

            var messages = Modal.Run(() => Commands.CheckIn(), DialogResult.OK, Picker("$/Projects/"), CheckInDialog());

            Assert.Equal(new[] { Modal.Msg("FileAlreadyPresentAt") + " " + Path.Combine(Local(conn, "$/Projects/"), "Plan.dwg") }, messages);
            Assert.Equal("someone else's", File.ReadAllText(other));
            Assert.Equal("mine", File.ReadAllText(outside));
            Assert.Null(AutodeskVault.getFileIteration(Local(conn, "$/Projects"), "Plan.dwg", conn));
        }

        [Fact]
        public void Job4_new_folder_from_the_picker_refuses_empty_and_duplicate_names_and_receives_the_check_in()
        {
            var conn = Login();
            var projects = AutodeskVault.createNewFolder(1, conn, false, "Projects");
            AutodeskVault.createNewFolder(projects.Id, conn, false, "Sub");
            Outside();

            var messages = Modal.Run(() => Commands.CheckIn(), DialogResult.OK,
                Picker("$/Projects/New/", f =>
                {
                    FAddNewFolder.treeViewNewFolder.SelectedNode = FAddNewFolder.treeViewNewFolder.Nodes.Find("$/Projects/", true).Single();
                    Modal.Click(f, "btnNewFolder");
                    Assert.Equal("$/Projects/New/", FAddNewFolder.treeViewNewFolder.SelectedNode.Name);
                }),
                Modal.On<FCreateFolder>(f =>
                {
                    TextBox name = Modal.Get<TextBox>(f, "txtFolderName");
                    foreach (string text in new[] { "  ", "sub", " New " })
                    {
                        name.Text = text;
                        f.BtnOK.PerformClick();
                    }
                }),
                CheckInDialog());

            Assert.Equal(new[] { Modal.Msg("FolderNameIsEmpty"), "A folder named 'sub' already exists.", Vaulted(Local(conn, "$/Projects/New/")) }, messages);
            Assert.Equal(new[] { "$/Projects/New", "$/Projects/Sub" }, conn.FolderManager.GetChildFolders(new Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.Folder(conn, projects), false, false).Select(x => x.FullName));
            Assert.NotNull(AutodeskVault.getFileIteration(Local(conn, "$/Projects/New"), "Plan.dwg", conn));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Job5_checked_out_drawing_in_the_vault_gets_a_new_version(bool keep)
        {
            var conn = Login();
            var first = AddToVault(conn, "Projects/Plan.dwg", "v1");
            AutodeskVault.checkoutanddownloadfiles(conn, first);
            string local = Path.Combine(Working, "Projects", "Plan.dwg");
            File.WriteAllText(local, "v2");
            OpenDrawing(local);

            var messages = Modal.Run(() => Commands.CheckIn(), DialogResult.OK, CheckInDialog("second", keep));

            Assert.Empty(messages);
            var latest = AutodeskVault.getFileIteration(Path.GetDirectoryName(local), "Plan.dwg", conn);
            Assert.Equal(new[] { 1, 2 }, AutodeskVault.getFileVersion(conn, first.EntityMasterId).Select(v => v.VerNum));
            Assert.Equal("second", latest.Comment);
            Assert.Equal("v2", System.Text.Encoding.UTF8.GetString(Bytes(conn, latest.EntityIterationId)));
            Assert.Equal(keep, latest.IsCheckedOut);
            Assert.Equal(keep, !File.GetAttributes(local).HasFlag(FileAttributes.ReadOnly));
            Assert.Equal(Modal.Norm(local), Modal.Norm(Active.Name));
        }

        [Fact]
        public void Job6_drawing_under_the_working_folder_gets_vault_folders_made_from_its_path()
        {
            var conn = Login();
            AutodeskVault.createNewFolder(1, conn, false, "A");
            string local = Path.Combine(Working, "A", "B", "C", "Plan.dwg");
            OpenDrawing(local, "plan");

            var messages = Modal.Run(() => Commands.CheckIn(), DialogResult.OK, CheckInDialog("made"));

            Assert.Equal(new[] { Vaulted(Path.GetDirectoryName(local)) }, messages);
            Assert.NotEqual(0, Folder(conn, "$/A/B/C"));
            var file = AutodeskVault.getFileIteration(Path.GetDirectoryName(local), "Plan.dwg", conn);
            Assert.Equal("made", file.Comment);
            Assert.Equal(Folder(conn, "$/A/B/C"), file.FolderId);
            Assert.Equal(Modal.Norm(local), Modal.Norm(Active.Name));
            Assert.True(Active.IsReadOnly);
        }
    }
}
