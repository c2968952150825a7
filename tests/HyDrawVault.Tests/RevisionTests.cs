/*
 * Shared helpers for the revise, change-state and revision-table tests, and the tests of the
 * revise and lifecycle-state dialogs. Latest fetches a file's newest iteration from the vault by
 * folder and name. SetState uses it to put that file into a lifecycle state as a new version with
 * a comment. The dialog tests run each command through Ui.Run, act on the form in a Ui.On step,
 * then check the messages, the vault's latest iteration and the local copy.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using HyDrawVault_Revision;
using VaultAdd_Change_State;
using VaultAPI_Interface;
using Xunit;

namespace HyDrawVault.Tests
{
    /// <summary>Helpers for the revise, change-state and revision-table tests.</summary>
    public abstract class RevisionTestBase : VaultTest
    {
        /// <summary>
        /// Target state ids passed to UpdateFileLifeCycleStates by SetState.
        /// </summary>
        protected const long WorkInProgress = 11, PreRelease = 12, Released = 13;

        /// <summary>
        /// Paths relative to the test's working folder, the same relative path that AddToVault
        /// receives.
        /// </summary>
        protected string Local(string rel) => Path.Combine(Working, rel);

        protected static FileIteration Latest(Connection conn, string local) =>
            AutodeskVault.getFileIteration(Path.GetDirectoryName(local), Path.GetFileName(local), conn);

        /// <summary>A new version of the file in the lifecycle state, with the comment.</summary>
        protected static void SetState(Connection conn, string local, long stateId, string comment) =>
            conn.WebServiceManager.DocumentServiceExtensions.UpdateFileLifeCycleStates(new[] { Latest(conn, local).EntityMasterId }, new[] { stateId }, comment);
    }

    public class RevisionTests : RevisionTestBase
    {
        [Fact]
        public void Revise_shows_next_labels_and_scheme_comments_then_revises_and_downloads()
        {
            // The file starts at revision A, version 1, so the offers are B for the primary level,
            // A.1 for secondary and A.1.1 for tertiary.
            var conn = Login();
            AddToVault(conn, "Rev/d.dwg");
            string local = Local("Rev/d.dwg");
            OpenDrawing(local);
            string[] labels = null, comments = null;
            string scheme = null, comment = null;
            bool okBefore = true, okAfter = false;
            var messages = Ui.Run(() => Commands.Revise(), Ui.On<frmRevise>(f =>
            {
                labels = new[] { f.RdbPrimary.Text, f.RdbSecondary.Text, f.RdbTertiary.Text };
                scheme = f.GrbStandard_Numeric_formats.Text;
                comments = Field<ComboBox>(f, "cmbcomment").Items.Cast<object>().Select(o => o.ToString()).ToArray();
                comment = Field<TextBox>(f, "txtcomment").Text;
                okBefore = f.BtnOK.Enabled;
                // OK stays disabled until a level is picked.
                f.RdbSecondary.Checked = true;
                okAfter = f.BtnOK.Enabled;
                f.BtnOK.PerformClick();
            }));

            Assert.Empty(messages);
            Assert.EndsWith("(B)", labels[0]);
            Assert.EndsWith("(A.1)", labels[1]);
            Assert.EndsWith("(A.1.1)", labels[2]);
            Assert.Equal("Standard Alphabetic Format", scheme);
            Assert.Equal(new[] { "Initial release", "Design change", "Drawing correction" }, comments);
            Assert.Equal("Initial release", comment);
            Assert.False(okBefore);
            Assert.True(okAfter);
            var latest = Latest(conn, local);
            Assert.Equal("A.1", latest.RevisionInfo.RevisionLabel);
            Assert.Equal(2, latest.VersionNumber);
            // The comment saved is the one the dialog preselected, the first in the scheme's list.
            Assert.Equal("Initial release", latest.Comment);
            // After the revise, the local copy is downloaded again and still holds the vaulted
            // content.
            Assert.Equal("drawing", File.ReadAllText(local));
        }

        [Theory]
        [InlineData("outside", "FileNotFoundInVault")]
        [InlineData("older", "TheLocalCopyIsNotTheSameAsTheLatestVersionInVault")]
        [InlineData("edited", "TheLocalCopyIsNotTheSameAsTheLatestVersionInVault")] // matches no version
        [InlineData("locked", "FileIsLockedInTheVault")]
        [InlineData("checkedout", "CannotExecuteTheOperationWhenFileIsInCheckOutState")]
        [InlineData("noscheme", "HasNotBeenAssignedARevisionScheme")]
        public void Revise_refuses_and_closes(string situation, string key)
        {
            // The seed file is written before Login and AddToVault, so the added file is created
            // without a scheme.
            if (situation == "noscheme")
            {
                // New files of this store get no revision scheme.
                string seed = Path.Combine(Path.GetDirectoryName(typeof(Autodesk.Connectivity.WebServices.File).Assembly.Location), "VaultSeed.xml");
                Directory.CreateDirectory(Path.Combine(Root, "vault"));
                File.WriteAllText(Path.Combine(Root, "vault", "VaultSeed.xml"),
                    File.ReadAllText(seed).Replace("Scheme=\"Standard Alphabetic Format\"", "Scheme=\"\""));
            }
            var conn = Login();
            // The outside path is never added, so the vault cannot find it.
            string local = situation == "outside" ? Path.Combine(Root, "elsewhere", "d.dwg") : Local("Rev/d.dwg");
            if (situation != "outside") AddToVault(conn, "Rev/d.dwg");
            if (situation == "older")
            {
                // Version 2 has other content and version 3 is revision B; the local copy is
                // still version 1's, of revision A.
                AutodeskVault.checkoutfiles(conn, Latest(conn, local));
                // Attributes are cleared before each write, so a read-only flag on the local copy
                // cannot block it.
                File.SetAttributes(local, FileAttributes.Normal);
                File.WriteAllText(local, "changed");
                conn.FileManager.CheckinFile(Latest(conn, local), "v2", false, null, null, false, null, Autodesk.Connectivity.WebServices.FileClassification.None, false, null);
                AutodeskVault.revisefile(conn, Latest(conn, local), 0, "B");
                File.SetAttributes(local, FileAttributes.Normal);
                File.WriteAllText(local, "drawing");
            }
            if (situation == "edited")
            {
                File.SetAttributes(local, FileAttributes.Normal);
                File.WriteAllText(local, "edited without a check-out");
            }
            if (situation == "locked")
            {
                // A second connection checks the file out, so it is locked to someone other than
                // the caller.
                var other = AutodeskVault.LogIn("localhost", "Vault", "designer", "design", false).Connection;
                AutodeskVault.checkoutfiles(other, Latest(other, local));
            }
            if (situation == "checkedout") AutodeskVault.checkoutfiles(conn, Latest(conn, local));
            OpenDrawing(local);
            // Recorded so the test can prove the refusal added no version.
            int versions = situation == "outside" ? 0 : Latest(conn, local).VersionNumber;

            var messages = Ui.Run(() => Commands.Revise(), Ui.On<frmRevise>(f => f.BtnCancel.PerformClick()));

            // For the missing-scheme case, the message is prefixed with the quoted file name.
            string expected = situation == "noscheme" ? "'d.dwg' " + Res(key) : Res(key);
            Assert.Equal(new[] { expected }, messages);
            if (situation != "outside")
            {
                // In the older case the latest revision is still the B made during setup.
                Assert.Equal(situation == "older" ? "B" : "A", Latest(conn, local).RevisionInfo.RevisionLabel);
                Assert.Equal(versions, Latest(conn, local).VersionNumber);
            }
        }

        [Fact]
        public void Revise_dialog_alone_says_the_file_is_not_in_the_vault_and_closes()
        {
            frmRevise form = null;
            // As Program.Main runs it.
            var messages = Ui.Run(() => Application.Run(form = new frmRevise(null, null, false, string.Empty)));
            Assert.Equal(new[] { Res("FileNotFoundInVault") }, messages);
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void ChangeState_lists_the_other_states_and_changes_state_and_downloads()
        {
            var conn = Login();
            AddToVault(conn, "CS/d.dwg");
            string local = Local("CS/d.dwg");
            OpenDrawing(local);
            string current = null, heading = null, comment = null;
            string[] others = null;
            var messages = Ui.Run(() => Commands.ChangeLifecycleState(), Ui.On<ChangeState>(f =>
            {
                current = f.CurrentState.Text;
                heading = f.LblSelect_New_State.Text;
                var grid = Field<DataGridView>(f, "dataGridView1");
                // Column 1 holds state names. The current state is left out, so only the other
                // three are listed.
                others = grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value.ToString()).ToArray();
                grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[1].Value == "Released").Selected = true;
                comment = Field<TextBox>(f, "txtcomment").Text;
                f.BtnOK.PerformClick();
            }));

            Assert.Empty(messages);
            Assert.Equal("Work In Progress", current);
            // The heading is the lifecycle definition's name followed by the resource text.
            Assert.Equal("Release Process " + Res("States"), heading);
            Assert.Equal(new[] { "Pre-Release", "Released", "Obsolete" }, others);
            Assert.Equal("Approved and released", comment);
            var latest = Latest(conn, local);
            Assert.Equal("Released", latest.LifecycleInfo.StateName);
            Assert.Equal("Approved and released", latest.Comment);
            Assert.True(File.Exists(local));
        }

        [Fact]
        public void ChangeState_asks_for_a_state_and_refuses_pre_release_to_released()
        {
            var conn = Login();
            AddToVault(conn, "CS/d.dwg");
            string local = Local("CS/d.dwg");
            SetState(conn, local, PreRelease, "review");
            OpenDrawing(local);
            // Message boxes are closed by the harness' timer, so they are shown after its tick.
            var messages = Ui.Run(() => Commands.ChangeLifecycleState(), Ui.On<ChangeState>(f =>
            {
                // This first OK must produce the select-a-state message and leave the dialog open
                // for the second attempt.
                f.BtnOK.PerformClick(); // nothing selected yet
                var grid = Field<DataGridView>(f, "dataGridView1");
                grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[1].Value == "Released").Selected = true;
                f.BtnOK.PerformClick();
            }));

            Assert.Equal(new[] { Res("PleaseSelectAnyState"), Res("UnableToSubmitJobsToTheJobServerTheJobServerIsDisabled") }, messages);
            Assert.True(File.Exists(local), "the refusal leaves the local copy");
            var latest = Latest(conn, local);
            Assert.Equal("Pre-Release", latest.LifecycleInfo.StateName);
            // Version 2 is the one SetState made, so the refused change added no version.
            Assert.Equal(2, latest.VersionNumber);
        }
    }
}
