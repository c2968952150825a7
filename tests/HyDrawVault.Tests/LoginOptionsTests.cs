/*
 * Drives the plug-in's login dialog, its automatic login at start-up and its options dialog as a
 * user would. Ui.Run runs a command and hands each form it opens to a Ui.On step, which fills
 * fields and presses buttons; Ui.Run then returns the messages shown along the way. Each test
 * checks those messages, the form state captured inside the step, and what was written to disk.
 * Saved logins go through utility.SaveConfigFile, with server and vault lists joined by '^'.
 * Settings are read back from the user's VaultConfig.xml with XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Autodesk.AutoCAD.DatabaseServices;
using HyDrawVault_utility;
using MineRa;
using Xunit;
using Options = Vault_Options.Vault_Options;

namespace HyDrawVault.Tests
{
    /// <summary>The login dialog, the automatic login and the options dialog.</summary>
    public class LoginOptionsTests : VaultTest
    {

        /// <summary>Types into a combo box's edit part as a user does (setting Text picks the item that matches ignoring case).</summary>
        static void Type(ComboBox c, string s) => Field<TextBox>(c, "textbox_ctrl").Text = s;

        /// <summary>
        /// The saved login choices live under the roaming application-data folder. The refusal
        /// tests assert that this file was never created.
        /// </summary>
        static string LoginFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "HyDrawVault", "Login.xml");

        /// <summary>
        /// The server and vault arguments may hold several names joined by '^', exactly as the
        /// theories pass them in; the user name and password are stored alongside them.
        /// </summary>
        static void SaveChoices(string servers, string vaults, string user, string password) =>
            new utility { ServerName = servers, VaultVersion = vaults, UserName = user, Password = password }.SaveConfigFile("");

        /// <summary>The user's VaultConfig.xml: the shipped default with AutoLogin set.</summary>
        static void WriteConfig(bool autoLogin)
        {
            // Copies the shipped default from LocalSettingsPath + ConfigName to ConfigFile and
            // changes the AutoLogin element by plain text replacement. If the default does not
            // contain exactly "<AutoLogin>false</AutoLogin>", the copy goes through unchanged.
            var u = new utility();
            File.WriteAllText(u.ConfigFile, File.ReadAllText(u.LocalSettingsPath + u.ConfigName)
                .Replace("<AutoLogin>false</AutoLogin>", "<AutoLogin>" + (autoLogin ? "true" : "false") + "</AutoLogin>"));
        }

        static utility.VaultConfig ReadConfig()
        {
            // Reads back what the code under test saved, so the assertions see the file's contents
            // and not the form's.
            using (var r = new StreamReader(new utility().ConfigFile))
                return (utility.VaultConfig)new XmlSerializer(typeof(utility.VaultConfig)).Deserialize(r);
        }

        // ---- login dialog ----

        [Theory]
        [InlineData("localhost^srv2", "LOCALHOST", "srv2^LOCALHOST", "Vault^Old", "vault", "Old^vault")] // known: moved last, case ignored
        [InlineData("srv2", "localhost", "srv2^localhost", "Old", "Vault", "Old^Vault")]                 // new: appended
        [InlineData("", "localhost", "localhost", "", "Vault", "Vault")]                                 // nothing saved yet
        public void Login_lists_show_most_recent_first_and_save_it_last(string servers, string server, string savedServers, string vaults, string vault, string savedVaults)
        {
            // First row traced: the saved list "localhost^srv2" is shown reversed as srv2,
            // localhost. Typing "LOCALHOST" matches the existing entry, and on save it moves to
            // the end with the typed casing, giving "srv2^LOCALHOST".
            SaveChoices(servers, vaults, "designer", "design");
            string[] shown = null;
            string shownUser = null, shownPassword = null;
            var msgs = Ui.Run(() => Commands.Login(), Ui.On<FLogin>(f =>
            {
                // Server items followed by vault items, so one assertion covers both lists.
                shown = f.CmbServer.Items.Cast<string>().Concat(f.CmbVault.Items.Cast<string>()).ToArray();
                shownUser = f.txtUserName.Text;
                shownPassword = f.txtPassword.Text;
                // Typing goes through the combo's inner text box rather than its Text property, so
                // item matching runs as it does for keystrokes.
                Type(f.CmbServer, server);
                Type(f.CmbVault, vault);
                f.BtnOK.PerformClick();
            }));
            Assert.Empty(msgs);
            // When nothing is saved, "".Split('^') yields one empty entry. The expected display
            // then holds one empty item for each list.
            Assert.Equal(servers.Split('^').Reverse().Concat(vaults.Split('^').Reverse()), shown);
            Assert.Equal(("designer", "design"), (shownUser, shownPassword));
            var saved = new utility();
            // The password and user name saved before the dialog opened were shown and kept
            // unchanged. Windows authentication stays off because the authentication choice was
            // never touched.
            Assert.Equal((savedServers, savedVaults, "designer", "design", false), (saved.ServerName, saved.VaultVersion, saved.UserName, saved.Password, saved.WindowsAuthentication));
            // A live connection under the saved user shows that OK really logged in, not just
            // saved.
            Assert.Equal("designer", Commands.ExistingConnection()?.UserName);
        }

        [Fact]
        public void Login_collapse_hides_server_and_vault_and_is_remembered()
        {
            var seen = new List<string>();
            string State(FLogin f) => f.BtnCollapse.Text + (f.PnlMaximize.Visible ? " shown " : " hidden ") + f.Height;
            Ui.Run(() => { Commands.Login(); Commands.Login(); },
                Ui.On<FLogin>(f =>
                {
                    // The collapse state carries over between dialogs, so the first one is forced
                    // to the expanded form. That way seen[0] always records the expanded state.
                    if (f.BtnCollapse.Text == ">>") f.BtnCollapse.PerformClick();
                    seen.Add(State(f));
                    f.BtnCollapse.PerformClick();
                    seen.Add(State(f));
                    // The dialog is cancelled here, yet seen[2] still matches seen[1], so the
                    // collapse state is remembered even without OK.
                    f.BtnCancel.PerformClick();
                }),
                Ui.On<FLogin>(f =>
                {
                    seen.Add(State(f));
                    f.BtnCollapse.PerformClick();
                    seen.Add(State(f));
                    f.BtnCancel.PerformClick();
                }));
            Assert.Equal(4, seen.Count);
            Assert.StartsWith("<< shown", seen[0]);
            Assert.StartsWith(">> hidden", seen[1]);
            Assert.Equal(seen[1], seen[2]); // the next dialog opens collapsed
            Assert.Equal(seen[0], seen[3]);
            // State puts the height third, after the button text and "shown" or "hidden".
            // Collapsing must make the form shorter.
            Assert.True(int.Parse(seen[1].Split(' ')[2]) < int.Parse(seen[0].Split(' ')[2]));
        }

        /// <summary>
        /// A message starting with "=" is the literal text shown; any other message is a resource
        /// key resolved by Res. A null user leaves the user box as it opens. The server " " (a
        /// single space) must count as empty. The expands flag says whether the error opens the
        /// server and vault panel; user and password errors leave it collapsed.
        /// </summary>
        [Theory]
        [InlineData(0, "", "localhost", "Vault", "", "UserNameIsEmpty", false)]
        [InlineData(0, "Administrator", " ", "Vault", "", "ServerNameIsEmpty", true)]
        [InlineData(0, "Administrator", "localhost", "", "", "VaultNameIsEmpty", true)]
        [InlineData(0, "Administrator", "nosuch", "Vault", "", "=Cannot connect to server 'nosuch'. The server name is not known.", true)]
        [InlineData(0, "Administrator", "localhost", "Other", "", "=The vault 'Other' does not exist on server 'localhost'.", true)]
        [InlineData(0, "designer", "localhost", "Vault", "wrong", "=The user name or password is incorrect.", false)]
        [InlineData(1, null, "localhost", "Vault", "", "WindowsAuthenticationFailedWithTheDataManagementServerPleaseMakeSureYouAreInTheSameDomainAsTheDataManagementServer", true)]
        public void Login_refuses_each_error_kind_with_its_message(int auth, string user, string server, string vault, string password, string message, bool expands)
        {
            bool open = false, expanded = false;
            var msgs = Ui.Run(() => Commands.Login(), Ui.On<FLogin>(f =>
            {
                // Start collapsed, so that expanded afterwards shows whether the error itself
                // opened the panel.
                if (f.BtnCollapse.Text == "<<") f.BtnCollapse.PerformClick();
                f.CmbAuthentication.SelectedIndex = auth;
                if (user != null) f.txtUserName.Text = user;
                f.txtPassword.Text = password;
                f.CmbServer.Text = server;
                f.CmbVault.Text = vault;
                f.BtnOK.PerformClick();
                // Read right after OK: a refused login leaves the form visible.
                open = f.Visible;
                expanded = f.PnlMaximize.Visible && f.BtnCollapse.Text == "<<";
                f.BtnCancel.PerformClick();
            }));
            Assert.Equal(new[] { message.StartsWith("=") ? message.Substring(1) : Res(message) }, msgs);
            Assert.True(open, "the dialog stays open");
            Assert.Equal(expands, expanded);
            Assert.False(File.Exists(LoginFile), "nothing saved");
            Assert.Null(Commands.ExistingConnection());
        }

        // ---- automatic login at plug-in start ----

        [Theory]
        [InlineData(true, "design", true)]
        [InlineData(false, "design", false)]
        [InlineData(true, "wrong", false)]
        public void Plugin_start_logs_in_from_the_saved_choices_when_AutoLogin_is_on(bool autoLogin, string password, bool connected)
        {
            // Only the last entry in each list (localhost, Vault) can connect; the error theory
            // above shows that nosuch and Other fail. A connection therefore proves the start-up
            // login uses the most recent choices.
            WriteConfig(autoLogin);
            SaveChoices("nosuch^localhost", "Other^Vault", "designer", password);
            var msgs = Ui.Run(() => new Plugin().Initialize());
            var conn = Commands.ExistingConnection();
            Assert.Equal(connected ? "designer" : null, conn?.UserName);
            // A message appears only when AutoLogin is on and the login fails. With AutoLogin off
            // there is neither a connection nor a message, even with the right password.
            Assert.Equal(autoLogin && !connected ? new[] { "The user name or password is incorrect." } : new string[0], msgs);
        }

        // ---- options ----

        static DataGridView Grid(Options f) => Field<DataGridView>(f, "DGVRevTbl");
        /// <summary>
        /// The grid and buttons are private fields, reached by name through Field.
        /// </summary>
        static void Ok(Options f) => Field<Button>(f, "BtnOk").PerformClick();
        // As a click on the row.
        static void SelectRow(DataGridView g, int i) => g.CurrentCell = g.Rows[i].Cells[0];

        [Fact]
        public void Options_edits_the_mappings_and_saves_on_OK()
        {
            Login();
            // A metric drawing makes the dialog show and edit millimetre widths: REV 12 and
            // DESCRIPTION 75.
            OpenDrawing(Path.Combine(Working, "m.dwg")).Database.Measurement = MeasurementValue.Metric;
            string[] loaded = null;
            var msgs = Ui.Run(() => Commands.Options(), Ui.On<Options>(f =>
            {
                var g = Grid(f);
                loaded = g.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + ":" + r.Cells[1].Value + ":" + r.Cells[2].Value).ToArray();
                f.CkbAutomaticLogin.Checked = true;
                f.TxtRevision_history.Text = "Revisions";
                f.CkbOmit_Initial_revsn.Checked = true;
                // With the drawing metric, this 15 is a millimetre width.
                g.Rows[0].Cells[2].Value = "15";
                // The new row lands at index 2, after the two default mappings.
                f.BtnAddRow.PerformClick();
                var row = g.Rows[2].Cells;
                row[0].Value = "DATE"; row[1].Value = "Checked In"; row[2].Value = "30"; row[3].Value = true; // a click, as Mono stores it
                // The move and delete buttons act on the current row, so the row is selected
                // before each of them.
                SelectRow(g, 2);
                f.BtnMoveUp.PerformClick();   // REV, DATE, DESCRIPTION
                SelectRow(g, 2);
                f.BtnDelete.PerformClick();   // REV, DATE
                Ok(f);
            }));
            Assert.Empty(msgs);
            Assert.Equal(new[] { "REV:Revision:12", "DESCRIPTION:Comment:75" }, loaded); // metric drawing: mm widths
            var c = ReadConfig();
            Assert.Equal((true, "Revisions", true, true), (c.AutoLogin, c.Title, c.OmitIntialRow, c.EnableRevisionTblCtrls));
            // Only the drawing's unit is edited. REV keeps its loaded 0.5 inches beside the new 15
            // mm, and the added DATE row has 0 inches. Order follows the final grid positions 0
            // and 1. Cells[3] is saved as Checked.
            Assert.Equal(new[] { "REV:Revision:False:0.5:15:0", "DATE:Checked In:True:0:30:1" },
                c.ColumnsField.Select(m => $"{m.Name}:{m.Property}:{m.Checked}:{m.WidthInInches}:{m.WidthInMm}:{m.Order}"));
            object ticked = null;
            // FormattedValue is what the check-box cell displays, read back from a fresh dialog
            // opened on the saved file.
            Ui.Run(() => Commands.Options(), Ui.On<Options>(f => { ticked = Grid(f).Rows[1].Cells[3].FormattedValue; f.BtnCancel.PerformClick(); }));
            Assert.Equal(true, ticked); // the saved box reopens ticked
        }

        /// <summary>
        /// "ok" sets a cell and presses OK. "edit" only sets the cell, so its check must fire on
        /// the edit itself: "rev" clashes with REV when case is ignored. "add" sets a cell and then
        /// tries to add a row. Row 0 is REV and row 1 is DESCRIPTION. Mapping REV to Title leaves
        /// no Revision mapping.
        /// </summary>
        [Theory]
        [InlineData("ok", 1, 0, "", "ColumnHeaderCannotBeEmpty")]
        [InlineData("ok", 1, 1, "", "PleaseMapPropertyToColumnHeader")]
        [InlineData("ok", 1, 2, "", "ColumnWidthCannotBeEmpty")]
        [InlineData("ok", 1, 2, "0", "ColumnWidthCannotBeZero")]
        [InlineData("ok", 1, 2, "wide", "ColumnWidthCannotBeSpecialCharacters")]
        [InlineData("ok", 0, 1, "Title", "MappingToTheVaultPropertyRevisionIsAPreRequisitePleaseEnsureAValidMappingIsInPlaceAndTryAgain")]
        [InlineData("edit", 1, 0, "rev", "ColumnHeaderAlreadyExists")]
        [InlineData("add", 1, 0, "", "ColumnHeaderCannotBeEmpty")]
        [InlineData("add", 1, 1, "", "PleaseMapPropertyToColumnHeader")]
        [InlineData("add", 1, 2, "", "ColumnWidthCannotBeEmpty")]
        public void Options_grid_checks_refuse_incomplete_rows(string button, int row, int col, string value, string message)
        {
            Login();
            bool open = false;
            string[] rows = null;
            var msgs = Ui.Run(() => Commands.Options(), Ui.On<Options>(f =>
            {
                var g = Grid(f);
                g.Rows[row].Cells[col].Value = value;
                if (button == "ok") Ok(f);
                if (button == "add") f.BtnAddRow.PerformClick();
                open = f.Visible;
                // Captured before Cancel, while the grid still shows the refused state.
                rows = g.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToArray();
                f.BtnCancel.PerformClick();
            }));
            Assert.Equal(new[] { Res(message) }, msgs);
            Assert.True(open, "the dialog stays open");
            // Nothing may reach the user's config file.
            Assert.False(File.Exists(new utility().ConfigFile), "nothing saved");
            if (button == "add") Assert.Equal(2, rows.Length);                           // no row added
            if (button == "edit") Assert.Equal(new[] { "REV", "DESCRIPTION" }, rows);   // header restored
        }

        [Fact]
        public void Options_read_and_save_widths_in_the_user_culture()
        {
            Login();
            OpenDrawing(Path.Combine(Working, "i.dwg")).Database.Measurement = MeasurementValue.English;
            var culture = Thread.CurrentThread.CurrentCulture;
            // Restored in finally, so a failure cannot leave the rest of the run under de-DE.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE"); // a comma before the decimals
            // Row 1 is DESCRIPTION. The drawing is English, so the inch width is edited, and
            // "0,75" must parse as 0.75.
            try { Assert.Empty(Ui.Run(() => Commands.Options(), Ui.On<Options>(f => { Grid(f).Rows[1].Cells[2].Value = "0,75"; Ok(f); }))); }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
            Assert.Equal(new[] { 0.5, 0.75 }, ReadConfig().ColumnsField.Select(c => c.WidthInInches)); // REV's loaded 0.5 stays
        }

        [Theory]
        [InlineData("<ColumnsField />", 0)] // no columns: an empty grid
        [InlineData("<ColumnsField>", 1)]   // unreadable: the reason, then the dialog closes
        public void Options_open_on_a_config_without_columns_or_that_cannot_be_read(string columns, int messages)
        {
            Login();
            WriteConfig(false);
            string file = new utility().ConfigFile;
            // Singleline lets .* span the lines of the whole ColumnsField element.
            // "<ColumnsField>" alone leaves the element unclosed, so the XML cannot be read.
            File.WriteAllText(file, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(file), "<ColumnsField>.*</ColumnsField>", columns, System.Text.RegularExpressions.RegexOptions.Singleline));
            // When a message is expected the dialog closes by itself, so no step is given for it.
            var msgs = Ui.Run(() => Commands.Options(), messages > 0 ? new Ui.Step[0] : new[] { Ui.On<Options>(f =>
            {
                // Toggling the switch and clicking a header (row index -1) on an empty grid must
                // not raise any message.
                f.CkbEnablRevsnTblCtrl.Checked = false;
                f.CkbEnablRevsnTblCtrl.Checked = true;
                Call(f, "DGVRevTbl_CellClick", Grid(f), new DataGridViewCellEventArgs(0, -1)); // a click on a column header
                f.BtnCancel.PerformClick();
            }) });
            Assert.Equal(messages, msgs.Count);
        }

        [Fact]
        public void Options_without_a_connection_save_only_AutoLogin()
        {
            bool locked = false;
            var msgs = Ui.Run(() => Commands.Options(), Ui.On<Options>(f =>
            {
                // With no connection, the revision-table switch must open both unchecked and
                // disabled.
                locked = !f.CkbEnablRevsnTblCtrl.Enabled && !f.CkbEnablRevsnTblCtrl.Checked;
                f.CkbAutomaticLogin.Checked = true;
                f.TxtRevision_history.Text = "Changed";
                Grid(f).Rows[1].Cells[2].Value = "0"; // would be refused with a connection
                Ok(f);
            }));
            Assert.Empty(msgs);
            Assert.True(locked, "revision table control is off and locked");
            var c = ReadConfig();
            // Only AutoLogin changes. The title, switch and width keep the shipped defaults, so
            // the grid edit and the title edit are dropped rather than checked.
            Assert.Equal((true, "Revision History", true, 3.0), (c.AutoLogin, c.Title, c.EnableRevisionTblCtrls, c.ColumnsField[1].WidthInInches));
        }
    }
}
