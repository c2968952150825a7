/*
 * Drives the drawing check-in command end to end. Each test logs in through the harness, opens a
 * drawing, and runs Commands.CheckIn under Ui.Run. Queued steps answer, in order, the folder
 * picker (FAddNewFolder), the folder-name dialog (FCreateFolder) and the check-in dialog
 * (FCheckIn). The test then compares the message-box texts Ui.Run collected with resource strings,
 * and checks vault versions and folders, files on disk and the documents open in AutoCAD. Drawings
 * already under Working or already in the vault skip the picker, so their runs queue only the
 * check-in step.
 */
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
    public class CheckInTests : VaultTest
    {
        /// <summary>
        /// The optional extra actions run first, so they can load or create nodes before the pick.
        /// Nodes are keyed by vault path with a trailing slash (for example "$/Projects/Sub/"), and
        /// Single() fails the step when that node is not loaded yet or appears twice.
        /// treeViewNewFolder is reached through the type name, so it is a static field shared by
        /// every picker.
        /// </summary>
        static Ui.Step Picker(string node, Action<FAddNewFolder> more = null) => Ui.On<FAddNewFolder>(f =>
        {
            more?.Invoke(f);
            FAddNewFolder.treeViewNewFolder.SelectedNode = FAddNewFolder.treeViewNewFolder.Nodes.Find(node, true).Single();
            Click(f, "BtnOK");
        });

        /// <summary>
        /// The defaults give an empty comment with keep, close and visualization all cleared.
        /// txtComment is private, so it is reached by reflection.
        /// </summary>
        static Ui.Step CheckInDialog(string comment = "", bool keep = false, bool close = false, bool visualization = false) => Ui.On<FCheckIn>(f =>
        {
            Field<TextBox>(f, "txtComment").Text = comment;
            f.CkbKeepfilechecked.Checked = keep;
            f.CkbCloseFiles.Checked = close;
            f.CkbCreate_Visualization_Attachment.Checked = visualization;
            f.BtnOK.PerformClick();
        });

        /// <summary>
        /// The drawing sits under Root/outside rather than Working, so check-in treats it as new
        /// and asks for a folder. OpenDrawing writes content only when the file is missing.
        /// </summary>
        string Outside(string content = "mine") { string p = Path.Combine(Root, "outside", "Plan.dwg"); OpenDrawing(p, content); return p; }
        /// <summary>
        /// Gives 0 when no vault folder has that path, so a non-zero result shows the folder
        /// exists.
        /// </summary>
        static long Folder(Connection conn, string path) => AutodeskVault.GetFolderByPath(conn, path)?.Id ?? 0;
        static string Local(Connection conn, string vaultFolder) => AutodeskVault.GetLocalWorkingFolder(conn, vaultFolder);
        static Autodesk.AutoCAD.ApplicationServices.Document Active => AcApp.DocumentManager.MdiActiveDocument;
        static string Vaulted(string folder) => Res("YouAreNowWorkingOnTheVaultedCopyOfThe") + " Plan.dwg " + Res("LocatedAt") + " " + folder;
        /// <summary>
        /// Fetches the stored bytes of one version by its iteration id, so the tests can compare
        /// them with what was written locally.
        /// </summary>
        static byte[] Bytes(Connection conn, long versionId) => conn.WebServiceManager.DocumentService.GetDownloadTicketsByFileIds(new[] { versionId })[0].Bytes;

        [Fact]
        public void New_drawing_is_checked_in_into_a_picked_folder_whose_subfolders_load_on_click()
        {
            var conn = Login();
            var projects = AutodeskVault.createNewFolder(1, conn, false, "Projects");
            AutodeskVault.createNewFolder(projects.Id, conn, false, "Sub");
            Outside("plan");

            var messages = Ui.Run(() => Commands.CheckIn(), DialogResult.OK,
                Picker("$/Projects/Sub/", f =>
                {
                    TreeView tree = FAddNewFolder.treeViewNewFolder;
                    // Subfolders load only on demand: "Sub" is absent until the Projects node is
                    // clicked through its private handler, which loads and expands it. After that,
                    // Picker can find "$/Projects/Sub/".
                    Assert.Empty(tree.Nodes.Find("$/Projects/Sub/", true));
                    TreeNode node = tree.Nodes.Find("$/Projects/", true).Single();
                    Call(f, "treeViewNewFolder_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
                    Assert.True(node.IsExpanded);
                }),
                Ui.On<FCheckIn>(f =>
                {
                    // The surrounding spaces are dropped before storing: the vault comment is
                    // expected to read "first issue".
                    Field<TextBox>(f, "txtComment").Text = " first issue ";
                    f.CkbKeepfilechecked.Checked = true;
                    // With Keep checked, the close-files box is disabled, so the files cannot be
                    // both kept checked out and closed.
                    Assert.False(f.CkbCloseFiles.Enabled);
                    f.BtnOK.PerformClick();
                }));

            string folder = Local(conn, "$/Projects/Sub");
            Assert.Equal(new[] { Vaulted(folder) }, messages);
            var file = AutodeskVault.getFileIteration(folder, "Plan.dwg", conn);
            Assert.Equal("first issue", file.Comment);
            // Keep leaves the new file checked out, and the working copy opens writable in place
            // of the outside drawing: only one document remains.
            Assert.True(file.IsCheckedOut);
            Assert.Equal("plan", File.ReadAllText(Path.Combine(folder, "Plan.dwg")));
            Assert.Equal(Norm(Path.Combine(folder, "Plan.dwg")), Norm(Active.Name));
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
            var messages = Ui.Run(() => Commands.CheckIn(), DialogResult.OK, Picker("$/"), CheckInDialog("", keep, close, visualization));

            string folder = Local(conn, "$"), copy = Path.Combine(folder, "Plan.dwg");
            var file = AutodeskVault.getFileIteration(folder, "Plan.dwg", conn);
            Assert.False(file.IsCheckedOut);
            // The visualization box is persisted into the user settings whichever branch follows.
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
                Assert.Equal(Norm(copy), Norm(Active.Name));
                Assert.True(Active.IsReadOnly);
            }
        }

        [Fact]
        public void Picker_refuses_a_folder_that_already_has_a_file_of_that_name()
        {
            var conn = Login();
            var existing = AddToVault(conn, "Projects/Plan.dwg", "vaulted");
            string outside = Outside();
            // This step presses OK on a folder that already holds Plan.dwg, checks that the picker
            // stays open after the refusal, then cancels. The run therefore ends with the outside
            // drawing still active and the vault file still at one version.
            var messages = Ui.Run(() => Commands.CheckIn(), DialogResult.OK, Ui.On<FAddNewFolder>(f =>
            {
                FAddNewFolder.treeViewNewFolder.SelectedNode = FAddNewFolder.treeViewNewFolder.Nodes.Find("$/Projects/", true).Single();
                Click(f, "BtnOK");
                Assert.True(f.Visible);
                Click(f, "BtnCancel");
            }));

            Assert.Equal(new[] { Res("FileAlreadyPresentAt") + " " + Local(conn, "$/Projects/") + ". " + Res("PleaseChooseAnotherName") }, messages);
            Assert.Equal(1, AutodeskVault.getFileVersionCount(conn, existing.EntityMasterId));
            Assert.Equal(Norm(outside), Norm(Active.Name));
        }

        [Fact]
        public void Check_in_refuses_to_overwrite_another_local_file_in_the_working_folder()
        {
            var conn = Login();
            AutodeskVault.createNewFolder(1, conn, false, "Projects");
            // The local file sits at the exact path the check-in would copy to but is not in the
            // vault. The command must report that path and leave both files and the vault
            // untouched.
            string other = Path.Combine(Working, "Projects", "Plan.dwg");
            Directory.CreateDirectory(Path.GetDirectoryName(other));
            File.WriteAllText(other, "someone else's");
            string outside = Outside();

            var messages = Ui.Run(() => Commands.CheckIn(), DialogResult.OK, Picker("$/Projects/"), CheckInDialog());

            Assert.Equal(new[] { Res("FileAlreadyPresentAt") + " " + Path.Combine(Local(conn, "$/Projects/"), "Plan.dwg") }, messages);
            Assert.Equal("someone else's", File.ReadAllText(other));
            Assert.Equal("mine", File.ReadAllText(outside));
            Assert.Null(AutodeskVault.getFileIteration(Local(conn, "$/Projects"), "Plan.dwg", conn));
        }

        [Fact]
        public void Check_in_tells_why_a_new_drawing_could_not_be_added()
        {
            var conn = Login();
            // Deleting the file while it is open makes adding it fail. The test requires exactly
            // one message, whatever its text, and no vault file.
            File.Delete(Outside()); // removed from disk while open

            var messages = Ui.Run(() => Commands.CheckIn(), DialogResult.OK, Picker("$/"), CheckInDialog());

            Assert.Single(messages);
            Assert.Null(AutodeskVault.getFileIteration(Local(conn, "$"), "Plan.dwg", conn));
        }

        [Fact]
        public void New_folder_from_the_picker_refuses_empty_and_duplicate_names_and_receives_the_check_in()
        {
            var conn = Login();
            var projects = AutodeskVault.createNewFolder(1, conn, false, "Projects");
            AutodeskVault.createNewFolder(projects.Id, conn, false, "Sub");
            Outside();

            var messages = Ui.Run(() => Commands.CheckIn(), DialogResult.OK,
                Picker("$/Projects/New/", f =>
                {
                    FAddNewFolder.treeViewNewFolder.SelectedNode = FAddNewFolder.treeViewNewFolder.Nodes.Find("$/Projects/", true).Single();
                    Click(f, "btnNewFolder");
                    Assert.Equal("$/Projects/New/", FAddNewFolder.treeViewNewFolder.SelectedNode.Name);
                }),
                Ui.On<FCreateFolder>(f =>
                {
                    TextBox name = Field<TextBox>(f, "txtFolderName");
                    // Three tries on one dialog: blanks give the empty-name message; "sub" is
                    // refused against the existing "Sub" despite the different case; " New " is
                    // trimmed and creates "New".
                    foreach (string text in new[] { "  ", "sub", " New " })
                    {
                        name.Text = text;
                        f.BtnOK.PerformClick();
                    }
                }),
                CheckInDialog());

            Assert.Equal(new[] { Res("FolderNameIsEmpty"), "A folder named 'sub' already exists.", Vaulted(Local(conn, "$/Projects/New/")) }, messages);
            Assert.Equal(new[] { "$/Projects/New", "$/Projects/Sub" }, conn.FolderManager.GetChildFolders(new Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.Folder(conn, projects), false, false).Select(x => x.FullName));
            Assert.NotNull(AutodeskVault.getFileIteration(Local(conn, "$/Projects/New"), "Plan.dwg", conn));
        }

        [Theory]
        [InlineData(true, "Plan.dwg")]
        [InlineData(false, "Plan.dwg")]
        [InlineData(true, "Part.dxf")] // no temporary DXF beside it: the working file itself goes in
        public void Checked_out_drawing_in_the_vault_gets_a_new_version(bool keep, string name)
        {
            var conn = Login();
            var first = AddToVault(conn, "Projects/" + name, "v1");
            AutodeskVault.checkoutanddownloadfiles(conn, first);
            string local = Path.Combine(Working, "Projects", name);
            // The working copy is overwritten after checkout, so version 2 must carry "v2" rather
            // than the downloaded "v1".
            File.WriteAllText(local, "v2");
            OpenDrawing(local);

            var messages = Ui.Run(() => Commands.CheckIn(), DialogResult.OK, CheckInDialog("second", keep));

            Assert.Empty(messages);
            Assert.Equal("v2", File.ReadAllText(local));
            var latest = AutodeskVault.getFileIteration(Path.GetDirectoryName(local), name, conn);
            // Versions 1 and 2 under the same master id show that the check-in added a version
            // rather than a second file.
            Assert.Equal(new[] { 1, 2 }, AutodeskVault.getFileVersion(conn, first.EntityMasterId).Select(v => v.VerNum));
            Assert.Equal("second", latest.Comment);
            Assert.Equal("v2", System.Text.Encoding.UTF8.GetString(Bytes(conn, latest.EntityIterationId)));
            // Keep leaves the file checked out and writable; otherwise it is checked in and its
            // local copy turns read-only.
            Assert.Equal(keep, latest.IsCheckedOut);
            Assert.Equal(keep, !File.GetAttributes(local).HasFlag(FileAttributes.ReadOnly));
            Assert.Equal(Norm(local), Norm(Active.Name));
        }

        [Fact]
        public void Drawing_under_the_working_folder_gets_vault_folders_made_from_its_path()
        {
            // Only "A" exists in the vault. The drawing lies under Working/A/B/C, so check-in
            // needs no picker: it creates B and C from the local path. Since keep is off, the
            // drawing reopens read-only.
            var conn = Login();
            AutodeskVault.createNewFolder(1, conn, false, "A");
            string local = Path.Combine(Working, "A", "B", "C", "Plan.dwg");
            OpenDrawing(local, "plan");

            var messages = Ui.Run(() => Commands.CheckIn(), DialogResult.OK, CheckInDialog("made"));

            Assert.Equal(new[] { Vaulted(Path.GetDirectoryName(local)) }, messages);
            Assert.NotEqual(0, Folder(conn, "$/A/B/C"));
            var file = AutodeskVault.getFileIteration(Path.GetDirectoryName(local), "Plan.dwg", conn);
            Assert.Equal("made", file.Comment);
            Assert.Equal(Folder(conn, "$/A/B/C"), file.FolderId);
            Assert.Equal(Norm(local), Norm(Active.Name));
            Assert.True(Active.IsReadOnly);
        }
    }
}
