/*
 * Tests drive the AutodeskVault wrapper and the plugin commands against a vault on localhost. They
 * log in through the base class, add files with AddToVault, and open drawings. Commands run
 * through Ui.Run, which returns the messages they show. History builds one file with four versions
 * across two revisions, using Edit for each check-out, write and check-in cycle and Latest to look
 * the file up again by its local path before every vault call. Each test then asserts on vault
 * contents, on the working copy on disk, or on the connections the wrapper keeps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FileClassification = Autodesk.Connectivity.WebServices.FileClassification;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using HyDrawVault_Check_In_Check_Out;
using VaultAPI_Interface;
using Xunit;
using AcApp = Autodesk.AutoCAD.ApplicationServices.Application;

namespace HyDrawVault.Tests
{
    /// <summary>Undo check-out, log out and exit, the other AutodeskVault calls, and the commands' refusals.</summary>
    public class VaultApiTests : VaultTest
    {
        /// <summary>
        /// Three save times in rising order, so each edit in History leaves the working copy with a
        /// later last-write time than the one before.
        /// </summary>
        static readonly DateTime T0 = new DateTime(2021, 1, 1), T1 = new DateTime(2022, 1, 1), T2 = new DateTime(2023, 1, 1);

        /// <summary>
        /// Splits a local working path into folder and file name and asks the vault for that file's
        /// latest iteration, so each step acts on the newest version rather than on one fetched
        /// earlier.
        /// </summary>
        FileIteration Latest(Connection conn, string local) => AutodeskVault.getFileIteration(Path.GetDirectoryName(local), Path.GetFileName(local), conn);

        /// <summary>Check out, edit the working copy (saved at the given time), check in.</summary>
        void Edit(Connection conn, string local, string content, DateTime saved)
        {
            AutodeskVault.checkoutfiles(conn, Latest(conn, local));
            // A copy that is not checked out is read-only, as the undo test asserts, so the flag
            // is cleared before writing.
            File.SetAttributes(local, FileAttributes.Normal);
            File.WriteAllText(local, content);
            // Set after the write, because writing the content stamps the file with the current
            // time.
            File.SetLastWriteTime(local, saved);
            AutodeskVault.checkinfile(conn, Latest(conn, local), "edit", false, null, null, FileClassification.None);
        }

        /// <summary>h.dwg: A v1 (saved T0), A v2 (T1), revised to B v3, B v4 (T2); a copy of v1 is kept aside.</summary>
        FileIteration History(Connection conn, out string local, out string oldCopy)
        {
            local = Path.Combine(Working, "H", "h.dwg");
            oldCopy = Path.Combine(Root, "old", "h.dwg");
            Directory.CreateDirectory(Path.GetDirectoryName(local));
            Directory.CreateDirectory(Path.GetDirectoryName(oldCopy));
            File.WriteAllText(local, "A1");
            File.SetLastWriteTime(local, T0);
            File.Copy(local, oldCopy);
            File.SetLastWriteTime(oldCopy, T0);
            // The first version's iteration is returned so tests can reach its master id and
            // compare later versions with it.
            var first = AutodeskVault.AddNewFile(conn, local, local, "h.dwg", "v1", true);
            Edit(conn, local, "A2", T1);
            // Revising creates version 3 under revision B; the Edit that follows adds version 4.
            AutodeskVault.revisefile(conn, Latest(conn, local), 0, "to B");
            Edit(conn, local, "B4", T2);
            return first;
        }

        [Fact]
        public void UndoCheckOut_releases_the_drawing_and_restores_the_vault_copy()
        {
            var conn = Login();
            var file = AddToVault(conn, "P/u.dwg", "vault copy");
            string local = Path.Combine(Working, "P", "u.dwg");
            AutodeskVault.checkoutfiles(conn, file);
            Assert.True(Latest(conn, local).IsCheckedOut);
            File.SetAttributes(local, FileAttributes.Normal);
            File.WriteAllText(local, "local edits");
            OpenDrawing(local);
            // An empty message list means the command refused nothing.
            var msgs = Ui.Run(() => Commands.UndoCheckOut());
            Assert.Empty(msgs);
            var after = Latest(conn, local);
            // Undoing the check-out adds no version, so the file stays at version 1 and is no
            // longer checked out.
            Assert.Equal((false, 1), (after.IsCheckedOut, after.VersionNumber));
            Assert.Equal("vault copy", File.ReadAllText(local));
            Assert.True(File.GetAttributes(local).HasFlag(FileAttributes.ReadOnly), "a copy that is not checked out is read-only");
        }

        [Fact]
        public void Commands_refuse_a_drawing_not_in_the_vault_or_not_checked_out_here_and_leave_it_open()
        {
            var conn = Login();
            string vaulted = Path.Combine(Working, "P", "v.dwg"), locked = Path.Combine(Working, "P", "l.dwg");
            string outside = Path.Combine(Root, "x.dwg"), besideWorking = Path.Combine(Root, "Working-old", "z.dwg");
            AddToVault(conn, "P/v.dwg");
            AddToVault(conn, "P/l.dwg");
            // A second connection as another user holds the check-out, so to the admin connection
            // l.dwg is locked.
            AutodeskVault.checkoutfiles(AutodeskVault.LogIn("localhost", "Vault", "designer", "design", false).Connection, Latest(conn, locked));
            // Snapshots every file under the vault store, sorted by path, with its bytes in
            // base64, so the final comparison catches any write made by a refused command.
            string Store() => string.Join("|", Directory.GetFiles(Path.Combine(Root, "vault"), "*", SearchOption.AllDirectories).OrderBy(f => f)
                .Select(f => f + "=" + Convert.ToBase64String(File.ReadAllBytes(f))));
            string before = Store();
            var messages = new List<string>();
            // Each refusal must leave the same drawing active and its file on disk; the messages
            // from every run are collected in order.
            void Run(string drawing, Action command, params Ui.Step[] steps)
            {
                var doc = OpenDrawing(drawing);
                messages.AddRange(Ui.Run(command, steps));
                Assert.Same(doc, AcApp.DocumentManager.MdiActiveDocument);
                Assert.True(File.Exists(drawing));
            }

            Run(vaulted, Commands.CheckIn);
            Run(locked, Commands.CheckIn);
            Run(besideWorking, Commands.CheckIn, Ui.On<FAddNewFolder>(f => Click(f, "BtnCancel"))); // a new drawing: the folder picker
            Run(outside, Commands.ChangeLifecycleState);
            Run(outside, Commands.InsertRevisionTable);
            Run(outside, Commands.UndoCheckOut);
            Run(vaulted, Commands.UndoCheckOut);
            Run(locked, Commands.UndoCheckOut);

            // Res turns each resource name into the text the commands show, and the collected
            // messages must match this list in order.
            Assert.Equal(new[] { "FileNotCheckedOut", "FileIsLockedInTheVault", "FileNotFoundInVault", "FileNotFoundInVault", "FileNotFoundInVault",
                "FileNotCheckedOut", "FileIsLockedInTheVault" }.Select(Res), messages);
            Assert.Equal(before, Store());
        }

        [Fact]
        public void Check_out_calls_report_a_file_that_another_user_has_checked_out()
        {
            var conn = Login();
            var file = AddToVault(conn, "P/o.dwg");
            AutodeskVault.checkoutfiles(AutodeskVault.LogIn("localhost", "Vault", "designer", "design", false).Connection, file);
            // With another user holding the check-out, both the plain check-out and the
            // check-out-and-download throw.
            Assert.Throws<Autodesk.Connectivity.WebServices.VaultServiceErrorException>(() => AutodeskVault.checkoutfiles(conn, file));
            Assert.Throws<Autodesk.Connectivity.WebServices.VaultServiceErrorException>(() => AutodeskVault.checkoutanddownloadfiles(conn, file));
        }

        [Fact]
        public void Logout_and_plugin_exit_close_the_connections()
        {
            var admin = Login();
            // A lookup with the same choices returns the connection Login made; changing the last
            // flag finds none.
            Assert.Same(admin, AutodeskVault.GetExistingConnection("localhost", "Vault", "Administrator", "", false));
            Assert.Null(AutodeskVault.GetExistingConnection("localhost", "Vault", "Administrator", "", true));
            // Logout must close both connections made with these choices, since no existing
            // connection remains afterwards.
            Login(); // the same choices again: a second connection
            Commands.Logout();
            Assert.Null(Commands.ExistingConnection());

            Login();
            Login("designer", "design");
            // Terminating the plugin closes the connections of both users.
            new Plugin().Terminate();
            Assert.Null(AutodeskVault.GetExistingConnection("localhost", "Vault", "Administrator", "", false));
            Assert.Null(AutodeskVault.GetExistingConnection("localhost", "Vault", "designer", "design", false));
        }

        [Fact]
        public void Versions_latest_number_and_latest_of_a_revision()
        {
            var conn = Login();
            var first = History(conn, out _, out _);
            Assert.Equal(4, AutodeskVault.getFileVersionCount(conn, first.EntityMasterId));
            // Each entry joins a version number with its revision label: versions 1 and 2 are
            // under A, versions 3 and 4 under B.
            Assert.Equal(new[] { "1A", "2A", "3B", "4B" }, AutodeskVault.getFileVersion(conn, first.EntityMasterId).Select(v => v.VerNum + v.FileRev.Label));
            Assert.Equal(4, AutodeskVault.GetlatestVersionNumber(conn, first));
            // The latest version under A is 2, under B it is 4, and C has no versions, so the
            // lookup gives null.
            Assert.Equal(2, AutodeskVault.GetLatestFileOfRequestedRevision(conn, first, "A").VersionNumber);
            Assert.Equal(4, AutodeskVault.GetLatestFileOfRequestedRevision(conn, first, "B").VersionNumber);
            Assert.Null(AutodeskVault.GetLatestFileOfRequestedRevision(conn, first, "C"));
        }

        [Fact]
        public void Open_drawing_of_an_older_revision_sees_the_newer_revision()
        {
            var conn = Login();
            var first = History(conn, out string local, out string oldCopy);
            // The kept copy of version 1 is a revision A drawing, so a newer revision is found;
            // the working copy already holds revision B, so none is.
            Assert.True(AutodeskVault.GetlatestFileOfCurrentOpenRevision(conn, first, OpenDrawing(oldCopy)));
            Assert.False(AutodeskVault.GetlatestFileOfCurrentOpenRevision(conn, first, OpenDrawing(local)));
        }

        [Fact]
        public void Folder_dictionary_holds_every_vault_folder_by_path()
        {
            var conn = Login();
            long root = conn.FolderManager.RootFolder.Id;
            var p = AutodeskVault.createNewFolder(root, conn, false, "P");
            var q = AutodeskVault.createNewFolder(p.Id, conn, false, "Q");
            var lib = AutodeskVault.createNewFolder(root, conn, true, "Lib");
            // Keys are vault paths from the root "$" and values join the library flag and folder
            // id with "^"; ordinal sorting makes the comparison independent of dictionary order.
            var expected = new[] { "$=False^" + root, "$/Lib=True^" + lib.Id, "$/P=False^" + p.Id, "$/P/Q=False^" + q.Id }.OrderBy(s => s, StringComparer.Ordinal);
            // Calling twice checks that the second result holds no entries left over from the
            // first.
            for (int i = 0; i < 2; i++) // a second call starts afresh
                Assert.Equal(expected, AutodeskVault.GetDictOfFolderPresentOnServer(conn).Select(kv => kv.Key + "=" + kv.Value).OrderBy(s => s, StringComparer.Ordinal));
        }
    }
}
