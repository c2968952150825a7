using System;
using System.IO;
using System.Linq;
using FileClassification = Autodesk.Connectivity.WebServices.FileClassification;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using VaultAPI_Interface;
using Xunit;

namespace HyDrawVault.Tests
{
    /// <summary>Jobs 13 (undo check-out), 14 (log out, exit) and 15 (the other AutodeskVault calls).</summary>
    public class VaultApiTests : VaultTest
    {
        static readonly DateTime T0 = new DateTime(2021, 1, 1), T1 = new DateTime(2022, 1, 1), T2 = new DateTime(2023, 1, 1);

        FileIteration Latest(Connection conn, string local) => AutodeskVault.getFileIteration(Path.GetDirectoryName(local), Path.GetFileName(local), conn);

        /// <summary>Check out, edit the working copy (saved at the given time), check in.</summary>
        void Edit(Connection conn, string local, string content, DateTime saved)
        {
            AutodeskVault.checkoutfiles(conn, Latest(conn, local));
            File.SetAttributes(local, FileAttributes.Normal);
            File.WriteAllText(local, content);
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
            var first = AutodeskVault.AddNewFile(conn, local, local, "h.dwg", "v1", true);
            Edit(conn, local, "A2", T1);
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
            var msgs = Ui.Run(() => Commands.UndoCheckOut());
            Assert.Empty(msgs);
            var after = Latest(conn, local);
            Assert.Equal((false, 1), (after.IsCheckedOut, after.VersionNumber));
            Assert.Equal("vault copy", File.ReadAllText(local));
            Assert.True(File.GetAttributes(local).HasFlag(FileAttributes.ReadOnly), "a copy that is not checked out is read-only");
        }

        [Fact]
        public void Logout_and_plugin_exit_close_the_connections()
        {
            var admin = Login();
            Assert.Same(admin, AutodeskVault.GetExistingConnection("localhost", "Vault", "Administrator", "", false));
            Assert.Null(AutodeskVault.GetExistingConnection("localhost", "Vault", "Administrator", "", true));
            Commands.Logout();
            Assert.Null(Commands.ExistingConnection());

            Login();
            Login("designer", "design");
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
            Assert.Equal(new[] { "1A", "2A", "3B", "4B" }, AutodeskVault.getFileVersion(conn, first.EntityMasterId).Select(v => v.VerNum + v.FileRev.Label));
            Assert.Equal(4, AutodeskVault.GetlatestVersionNumber(conn, first));
            Assert.Equal(2, AutodeskVault.GetLatestFileOfRequestedRevision(conn, first, "A").VersionNumber);
            Assert.Equal(4, AutodeskVault.GetLatestFileOfRequestedRevision(conn, first, "B").VersionNumber);
            Assert.Null(AutodeskVault.GetLatestFileOfRequestedRevision(conn, first, "C"));
        }

        [Fact]
        public void Open_drawing_of_an_older_revision_sees_the_newer_revision()
        {
            var conn = Login();
            var first = History(conn, out string local, out string oldCopy);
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
            var expected = new[] { "$=False^" + root, "$/Lib=True^" + lib.Id, "$/P=False^" + p.Id, "$/P/Q=False^" + q.Id }.OrderBy(s => s, StringComparer.Ordinal);
            for (int i = 0; i < 2; i++) // a second call starts afresh
                Assert.Equal(expected, AutodeskVault.GetDictOfFolderPresentOnServer(conn).Select(kv => kv.Key + "=" + kv.Value).OrderBy(s => s, StringComparer.Ordinal));
        }
    }
}
