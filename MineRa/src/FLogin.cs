/*
 * Shows a Vault login dialog, or, when constructed with false, logs in silently with the saved
 * settings and closes without showing anything. The utility object supplies saved credentials and
 * two '^'-separated histories, ServerName and VaultVersion, where the newest entry is last. Load
 * lists each history newest-first in its combo box and restores the collapsed state and window
 * position from application settings. OK validates the fields, tries the login through
 * checkConnection, moves the used server and vault to the end of their histories, stores the
 * authentication choice, saves the config and closes. The collapse button hides the server/vault
 * panel and resizes the form by the screen DPI.
 */
using System;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using HyDrawVault_utility;
using VaultAPI_Interface;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Drawing;
using VaultLocalization;
using HyDrawCAD2026_Utility;

namespace MineRa
{
	public class FLogin : Form
	{
		private ResManager resmanager;
		/// <summary>
		/// Set only by CmbAuthentication_SelectedIndexChanged and passed to checkConnection by
		/// BtnOK_Click, so the chosen authentication mode is what the login attempt uses.
		/// </summary>
		private bool iswindowsaccount;
		internal Panel PnlVault;
		internal Button BtnCancel;
		internal Button BtnCollapse;
		internal Button BtnOK;
		internal Label LblVault;
		internal Panel PnlMinimize;
		internal Label LblPassword;
		internal TextBox txtPassword;
		internal TextBox txtUserName;
		internal Label LblUserName;
		internal Label LblAuthentication;
		internal ComboBox CmbAuthentication;
		internal Panel PnlMaximize;
		internal Label LblServer;
		internal ComboBox CmbServer;
		internal ComboBox CmbVault;
		/// <summary>
		/// Created on demand by Load and AutoLogin and replaced by BtnOK_Click, so OK works from
		/// freshly read config values.
		/// </summary>
		private utility outility = null;
		/// <summary>
		/// History cap: when the server list holds exactly this many entries, the oldest one (index
		/// 0) is dropped before a new server is appended.
		/// </summary>
		private int maxservercount = 1000;
		private int maxvaultcount = 1000;
		/// <summary>
		/// Read in FLogin_Load; false takes the silent AutoLogin path instead of showing the
		/// dialog.
		/// </summary>
		private bool showloginform = true;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Controls are localized right after they are built; the title goes through a local
		/// because the resource update takes it by ref.
		/// </summary>
		public FLogin(bool oshowloginform)
		{
			if (resmanager == null)
			{
				resmanager = new ResManager();
			}
			InitializeComponent();
			string title = Text;
			resmanager.UpdateFromResourceFile(base.Controls, ref title);
			Text = title;
			showloginform = oshowloginform;
		}

		private void BtnCollapse_Click(object sender, EventArgs e)
		{
			// The button's caption doubles as the state flag: "<<" means the form is expanded, so
			// a click collapses it.
			if (BtnCollapse.Text == "<<")
			{
				collapseform(true);
				return;
			}
			collapseform(false);
		}

		/// <summary>
		/// Both branches give the panels the same sizes and positions; they differ in panel
		/// visibility, form height (176 or 238 before scaling), button caption and tab stops.
		/// Hidden combos lose their tab stop so Tab skips them, and the state is saved on every
		/// call so the next Load restores it.
		/// </summary>
		private void collapseform(bool iscollapsed)
		{
			if (iscollapsed)
			{
				PnlMaximize.Visible = false;
				PnlMinimize.Size = new Size(ChangeDimValueAccordingToDPI(335, this), ChangeDimValueAccordingToDPI(97, this));
				PnlMinimize.Location = new Point(ChangeDimValueAccordingToDPI(0, this), ChangeDimValueAccordingToDPI(0, this));
				PnlMaximize.Size = new Size(ChangeDimValueAccordingToDPI(335, this), ChangeDimValueAccordingToDPI(65, this));
				PnlMaximize.Location = new Point(ChangeDimValueAccordingToDPI(0, this), ChangeDimValueAccordingToDPI(97, this));
				PnlVault.Size = new Size(ChangeDimValueAccordingToDPI(335, this), ChangeDimValueAccordingToDPI(37, this));
				PnlVault.Location = new Point(ChangeDimValueAccordingToDPI(0, this), ChangeDimValueAccordingToDPI(162, this));
				base.Size = new Size(ChangeDimValueAccordingToDPI(351, this), ChangeDimValueAccordingToDPI(176, this));
				BtnCollapse.Text = ">>";
				CmbServer.TabStop = false;
				CmbVault.TabStop = false;
				Properties.Settings.Default.iscollapsed = true;
			}
			else
			{
				PnlMaximize.Visible = true;
				PnlMinimize.Size = new Size(ChangeDimValueAccordingToDPI(335, this), ChangeDimValueAccordingToDPI(97, this));
				PnlMinimize.Location = new Point(ChangeDimValueAccordingToDPI(0, this), ChangeDimValueAccordingToDPI(0, this));
				PnlMaximize.Size = new Size(ChangeDimValueAccordingToDPI(335, this), ChangeDimValueAccordingToDPI(65, this));
				PnlMaximize.Location = new Point(ChangeDimValueAccordingToDPI(0, this), ChangeDimValueAccordingToDPI(97, this));
				PnlVault.Size = new Size(ChangeDimValueAccordingToDPI(335, this), ChangeDimValueAccordingToDPI(37, this));
				PnlVault.Location = new Point(ChangeDimValueAccordingToDPI(0, this), ChangeDimValueAccordingToDPI(162, this));
				base.Size = new Size(ChangeDimValueAccordingToDPI(351, this), ChangeDimValueAccordingToDPI(238, this));
				BtnCollapse.Text = "<<";
				CmbServer.TabStop = true;
				CmbVault.TabStop = true;
				Properties.Settings.Default.iscollapsed = false;
			}
			Properties.Settings.Default.Save();
			Application.DoEvents();
		}

		/// <summary>
		/// Scales a 96-DPI design value to the form's DPI, e.g. at 120 DPI the scale is 1.25 and
		/// 335 becomes 418.75, which Convert.ToInt32 rounds to 419. With a null form, or if
		/// creating the Graphics throws, the value is returned unscaled.
		/// </summary>
		private int ChangeDimValueAccordingToDPI(int Value, Form CurrentForm)
		{
			try
			{
				if (CurrentForm != null)
				{
					Graphics graphics = CurrentForm.CreateGraphics();
					double scale = (graphics.DpiX / 96.0);
					graphics.Dispose();
					return Convert.ToInt32(Value * scale);
				}
				return Value;
			}
			catch
			{
				return Value;
			}
		}

		private void BtnCancel_Click(object sender, EventArgs e)
		{
			closeform();
		}

		/// <summary>
		/// Saves the window position so Load can restore it, then closes.
		/// </summary>
		private void closeform()
		{
			Properties.Settings.Default.FAboutFormLocn = base.Location;
			Properties.Settings.Default.Save();
			Close();
		}

		private void FLogin_Load(object sender, EventArgs e)
		{
			if (outility == null)
			{
				outility = new utility();
			}
			// Silent mode: log in with the newest saved server and vault and close before any list
			// is filled or the form becomes opaque.
			if (!showloginform)
			{
				AutoLogin();
				outility = null;
				Close();
				return;
			}
			base.Opacity = 1.0;
			CmbAuthentication.Items.Add(resmanager.GetString("VaultAccount"));
			CmbAuthentication.Items.Add(resmanager.GetString("WindowsAcoount"));
			// Setting SelectedIndex raises SelectedIndexChanged, which fills the user name and
			// password from outility, so outility must already exist here.
			if (outility.WindowsAuthentication)
			{
				CmbAuthentication.SelectedIndex = 1;
			}
			else
			{
				CmbAuthentication.SelectedIndex = 0;
			}
			// Histories are stored oldest-first, so reversing puts the newest at index 0, e.g.
			// "a^b^c" lists as c, b, a. Split always returns at least one element, even for an
			// empty string, so SelectedIndex 0 is always valid.
			string[] array = outility.VaultVersion.Split('^');
			array = array.Reverse().ToArray();
			foreach (string vault in array)
			{
				CmbVault.Items.Add(vault);
			}
			CmbVault.SelectedIndex = 0;
			array = outility.ServerName.Split('^');
			array = array.Reverse().ToArray();
			foreach (string server in array)
			{
				CmbServer.Items.Add(server);
			}
			CmbServer.SelectedIndex = 0;
			collapseform(Properties.Settings.Default.iscollapsed);
			// (0, -1) marks "no saved position"; in that case the form keeps its default start
			// position.
			if (!(Properties.Settings.Default.FAboutFormLocn == new Point(0, -1)))
			{
				base.Location = Properties.Settings.Default.FAboutFormLocn;
			}
		}

		/// <summary>
		/// Uses the last history entries, i.e. the most recent ones. The result is ignored; any
		/// failure is only reported by the message boxes in checkConnection.
		/// </summary>
		private void AutoLogin()
		{
			if (outility == null)
			{
				outility = new utility();
			}
			List<string> servers = outility.ServerName.Split('^').ToList();
			List<string> vaults = outility.VaultVersion.Split('^').ToList();
			string server = servers[servers.Count - 1];
			string vault = vaults[vaults.Count - 1];
			checkConnection(server, vault, outility.UserName, outility.Password, outility.WindowsAuthentication);
		}

		private void CmbAuthentication_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// Compares case-insensitively against the localized label. Windows mode shows the
				// current Windows identity as a read-only name and clears the password; otherwise
				// the saved Vault credentials are loaded. Exceptions are swallowed, leaving the
				// fields as they were.
				if (CmbAuthentication.Text.ToLowerInvariant().Equals(resmanager.GetString("WindowsAcoount").ToLowerInvariant()))
				{
					txtPassword.Enabled = false;
					txtUserName.ReadOnly = true;
					txtUserName.Text = WindowsIdentity.GetCurrent().Name;
					txtPassword.Text = string.Empty;
					iswindowsaccount = true;
				}
				else
				{
					txtPassword.Enabled = true;
					txtUserName.ReadOnly = false;
					txtUserName.Text = outility.UserName;
					txtPassword.Text = outility.Password;
					iswindowsaccount = false;
				}
			}
			catch (Exception)
			{
			}
		}

		private void BtnOK_Click(object sender, EventArgs e)
		{
			outility = new utility();
			string userName = txtUserName.Text.Trim();
			string serverName = CmbServer.Text.Trim();
			string vaultName = CmbVault.Text.Trim();
			// The history lists are taken from the config before login, so the updates below work
			// on the saved order.
			List<string> serverlist = outility.ServerName.Split('^').ToList();
			List<string> versionlist = outility.VaultVersion.Split('^').ToList();
			if (ValidateData(userName, serverName, vaultName) && checkConnection(serverName, vaultName, txtUserName.Text.Trim(), txtPassword.Text, iswindowsaccount))
			{
				// With an empty history the name is stored directly; joining would otherwise leave
				// an empty first entry.
				if (outility.ServerName.Trim().Equals(string.Empty))
				{
					outility.ServerName = serverName;
				}
				else
				{
					string server = serverName;
					if (!serverlist.ConvertAll((string d) => d.ToLowerInvariant()).Contains(server.ToLowerInvariant()))
					{
						if (serverlist.Count() == maxservercount)
						{
							serverlist.RemoveAt(0);
							serverlist.Add(server);
							outility.ServerName = string.Join("^", serverlist.ToArray());
						}
						else
						{
							outility.ServerName = outility.ServerName + "^" + server;
						}
					}
					else
					{
						// An existing entry is matched case-insensitively, removed, and the typed
						// spelling is appended, so it becomes newest, e.g. "A^B^C" with "b"
						// becomes "A^C^b".
						for (int i = 0; i < serverlist.Count(); i++)
						{
							List<string> lowerServers = serverlist.ConvertAll((string d) => d.ToLowerInvariant());
							if (lowerServers[i] == server.ToLowerInvariant())
							{
								serverlist.Remove(serverlist[i]);
								break;
							}
						}
						serverlist.Add(server);
						outility.ServerName = string.Join("^", serverlist.ToArray());
					}
				}
				// Same history update as for the server, applied to the vault list with
				// maxvaultcount as the cap.
				if (outility.VaultVersion.Trim().Equals(string.Empty))
				{
					outility.VaultVersion = vaultName;
				}
				else
				{
					string vault = vaultName;
					if (!versionlist.ConvertAll((string d) => d.ToLowerInvariant()).Contains(vault.ToLowerInvariant()))
					{
						if (versionlist.Count() == maxvaultcount)
						{
							versionlist.RemoveAt(0);
							versionlist.Add(vault);
							outility.VaultVersion = string.Join("^", versionlist.ToArray());
						}
						else
						{
							outility.VaultVersion = outility.VaultVersion + "^" + vault;
						}
					}
					else
					{
						for (int j = 0; j < versionlist.Count(); j++)
						{
							List<string> lowerVaults = versionlist.ConvertAll((string d) => d.ToLowerInvariant());
							if (lowerVaults[j] == vault.ToLowerInvariant())
							{
								versionlist.Remove(versionlist[j]);
								break;
							}
						}
						versionlist.Add(vault);
						outility.VaultVersion = string.Join("^", versionlist.ToArray());
					}
				}
				// Defaults to Windows authentication; only Vault-account mode overwrites the
				// stored user name and password, so Windows mode leaves the saved credentials as
				// they were.
				outility.WindowsAuthentication = true;
				if (!CmbAuthentication.Text.Trim().ToLowerInvariant().Equals(resmanager.GetString("WindowsAcoount").ToLowerInvariant()))
				{
					outility.UserName = txtUserName.Text.Trim();
					outility.Password = txtPassword.Text;
					outility.WindowsAuthentication = false;
				}
				outility.SaveConfigFile("");
				closeform();
			}
		}

		/// <summary>
		/// Returns true only when LogIn succeeds. An invalid server or vault name ends the loop
		/// early, expands the form and focuses the field at fault. Authentication and unknown
		/// errors are only shown and the loop continues. Exceptions reset the cursor and show their
		/// message; every path except success returns false.
		/// </summary>
		private bool checkConnection(string server, string vault, string username, string password, bool oiswindowsaccount)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				LogInResult result = AutodeskVault.LogIn(server, vault, username, password, oiswindowsaccount);
				Cursor.Current = Cursors.Default;
				if (result.Success)
				{
					return true;
				}
				foreach (KeyValuePair<LogInResult.LogInErrors, string> item in result.ErrorMessages)
				{
					if (item.Key.ToString().ToLowerInvariant() == "authenticationerror")
					{
						MessageBox.Show(item.Value, Text);
						continue;
					}
					if (item.Key.ToString().ToLowerInvariant() == "invalidserver")
					{
						if (item.Value.ToString().ToLowerInvariant().Contains("windows authentication"))
						{
							MessageBox.Show(resmanager.GetString("WindowsAuthenticationFailedWithTheDataManagementServerPleaseMakeSureYouAreInTheSameDomainAsTheDataManagementServer"), Text);
						}
						else
						{
							MessageBox.Show(item.Value, Text);
						}
						Properties.Settings.Default.iscollapsed = true;
						if (Properties.Settings.Default.iscollapsed)
						{
							collapseform(false);
						}
						CmbServer.Focus();
						return false;
					}
					if (item.Key.ToString().ToLowerInvariant() == "invalidvaultname")
					{
						MessageBox.Show(item.Value, Text);
						Properties.Settings.Default.iscollapsed = true;
						if (Properties.Settings.Default.iscollapsed)
						{
							collapseform(false);
						}
						CmbVault.Focus();
						return false;
					}
					if (item.Key.ToString().ToLowerInvariant() == "unknown")
					{
						MessageBox.Show(item.Value, Text);
					}
				}
			}
			catch (Exception ex)
			{
				Cursor.Current = Cursors.Default;
				MessageBox.Show(ex.Message, Text);
			}
			return false;
		}

		/// <summary>
		/// Checks the fields in order (user, server, vault) and reports only the first empty one.
		/// For the server or vault it expands the form so the focused combo is visible.
		/// </summary>
		private bool ValidateData(string UserName, string Server, string vaultname)
		{
			if (string.IsNullOrWhiteSpace(UserName))
			{
				MessageBox.Show(resmanager.GetString("UserNameIsEmpty"), Text);
				txtUserName.Focus();
				return false;
			}
			if (string.IsNullOrWhiteSpace(Server))
			{
				MessageBox.Show(resmanager.GetString("ServerNameIsEmpty"), Text);
				Properties.Settings.Default.iscollapsed = true;
				if (Properties.Settings.Default.iscollapsed)
				{
					collapseform(false);
				}
				CmbServer.Focus();
				return false;
			}
			if (string.IsNullOrWhiteSpace(vaultname))
			{
				MessageBox.Show(resmanager.GetString("VaultNameIsEmpty"), Text);
				Properties.Settings.Default.iscollapsed = true;
				if (Properties.Settings.Default.iscollapsed)
				{
					collapseform(false);
				}
				CmbVault.Focus();
				return false;
			}
			return true;
		}

		private void FLogin_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter arrives as '\r' and runs the same path as clicking OK.
			if (e.KeyChar == '\r')
			{
				BtnOK.PerformClick();
			}
		}

		private void FLogin_Shown(object sender, EventArgs e)
		{
			// Runs after Load, so it works on the position Load may have restored.
			CUtility.GetFormLocationAsPerScreen(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout is written in 96-DPI units and AutoScaleMode.Dpi rescales it; collapseform uses
		/// the same base numbers through its own DPI helper. Cancel closes through BtnCancel_Click,
		/// and CancelButton lets Escape trigger it as well.
		/// </summary>
		private void InitializeComponent()
		{
			PnlVault = new Panel();
			BtnCancel = new Button();
			BtnCollapse = new Button();
			BtnOK = new Button();
			LblVault = new Label();
			PnlMinimize = new Panel();
			LblPassword = new Label();
			txtPassword = new TextBox();
			LblAuthentication = new Label();
			CmbAuthentication = new ComboBox();
			LblUserName = new Label();
			txtUserName = new TextBox();
			PnlMaximize = new Panel();
			LblServer = new Label();
			CmbServer = new ComboBox();
			CmbVault = new ComboBox();
			PnlVault.SuspendLayout();
			PnlMinimize.SuspendLayout();
			PnlMaximize.SuspendLayout();
			SuspendLayout();
			PnlVault.BackColor = Color.FromArgb(240, 240, 240);
			PnlVault.Controls.Add(BtnCancel);
			PnlVault.Controls.Add(BtnCollapse);
			PnlVault.Controls.Add(BtnOK);
			PnlVault.Dock = DockStyle.Bottom;
			PnlVault.Location = new Point(0, 162);
			PnlVault.Margin = new Padding(0);
			PnlVault.Name = "PnlVault";
			PnlVault.Size = new Size(335, 37);
			PnlVault.TabIndex = 19;
			BtnCancel.AccessibleName = "BtnCancel";
			BtnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			BtnCancel.DialogResult = DialogResult.Cancel;
			BtnCancel.ImeMode = ImeMode.NoControl;
			BtnCancel.Location = new Point(216, 3);
			BtnCancel.Margin = new Padding(0);
			BtnCancel.Name = "BtnCancel";
			BtnCancel.Size = new Size(75, 25);
			BtnCancel.TabIndex = 7;
			BtnCancel.Text = "Cancel";
			BtnCancel.UseVisualStyleBackColor = true;
			BtnCancel.Click += new EventHandler(BtnCancel_Click);
			BtnCollapse.AccessibleName = "BtnCollapse";
			BtnCollapse.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			BtnCollapse.ImeMode = ImeMode.NoControl;
			BtnCollapse.Location = new Point(296, 3);
			BtnCollapse.Margin = new Padding(0);
			BtnCollapse.Name = "BtnCollapse";
			BtnCollapse.Size = new Size(30, 25);
			BtnCollapse.TabIndex = 8;
			BtnCollapse.Text = "<<";
			BtnCollapse.UseVisualStyleBackColor = true;
			BtnCollapse.Click += new EventHandler(BtnCollapse_Click);
			BtnOK.AccessibleName = "BtnOK";
			BtnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			BtnOK.ImeMode = ImeMode.NoControl;
			BtnOK.Location = new Point(136, 3);
			BtnOK.Margin = new Padding(0);
			BtnOK.Name = "BtnOK";
			BtnOK.Size = new Size(75, 25);
			BtnOK.TabIndex = 6;
			BtnOK.Text = "OK";
			BtnOK.UseVisualStyleBackColor = true;
			BtnOK.Click += new EventHandler(BtnOK_Click);
			LblVault.AutoSize = true;
			LblVault.ImeMode = ImeMode.NoControl;
			LblVault.Location = new Point(7, 38);
			LblVault.Margin = new Padding(0);
			LblVault.Name = "LblVault";
			LblVault.Size = new Size(31, 13);
			LblVault.TabIndex = 9;
			LblVault.Text = "Vault";
			PnlMinimize.Controls.Add(LblPassword);
			PnlMinimize.Controls.Add(txtPassword);
			PnlMinimize.Controls.Add(LblAuthentication);
			PnlMinimize.Controls.Add(CmbAuthentication);
			PnlMinimize.Controls.Add(LblUserName);
			PnlMinimize.Controls.Add(txtUserName);
			PnlMinimize.Dock = DockStyle.Top;
			PnlMinimize.Location = new Point(0, 0);
			PnlMinimize.Margin = new Padding(0);
			PnlMinimize.Name = "PnlMinimize";
			PnlMinimize.Size = new Size(335, 97);
			PnlMinimize.TabIndex = 17;
			LblPassword.AutoSize = true;
			LblPassword.ImeMode = ImeMode.NoControl;
			LblPassword.Location = new Point(7, 74);
			LblPassword.Margin = new Padding(0);
			LblPassword.Name = "LblPassword";
			LblPassword.Size = new Size(53, 13);
			LblPassword.TabIndex = 5;
			LblPassword.Text = "Password";
			txtPassword.AccessibleName = "txtPassword";
			txtPassword.Location = new Point(125, 70);
			txtPassword.Name = "txtPassword";
			txtPassword.PasswordChar = '*';
			txtPassword.Size = new Size(200, 20);
			txtPassword.TabIndex = 3;
			LblAuthentication.AutoSize = true;
			LblAuthentication.ImeMode = ImeMode.NoControl;
			LblAuthentication.Location = new Point(7, 14);
			LblAuthentication.Margin = new Padding(0);
			LblAuthentication.Name = "LblAuthentication";
			LblAuthentication.Size = new Size(75, 13);
			LblAuthentication.TabIndex = 1;
			LblAuthentication.Text = "Authentication";
			CmbAuthentication.AccessibleName = "CmbAuthentication";
			CmbAuthentication.AllowDrop = true;
			CmbAuthentication.DropDownStyle = ComboBoxStyle.DropDownList;
			CmbAuthentication.FormattingEnabled = true;
			CmbAuthentication.Location = new Point(125, 10);
			CmbAuthentication.Margin = new Padding(0);
			CmbAuthentication.Name = "CmbAuthentication";
			CmbAuthentication.Size = new Size(200, 21);
			CmbAuthentication.TabIndex = 1;
			CmbAuthentication.SelectedIndexChanged += new EventHandler(CmbAuthentication_SelectedIndexChanged);
			LblUserName.AutoSize = true;
			LblUserName.ImeMode = ImeMode.NoControl;
			LblUserName.Location = new Point(7, 45);
			LblUserName.Margin = new Padding(0);
			LblUserName.Name = "LblUserName";
			LblUserName.Size = new Size(60, 13);
			LblUserName.TabIndex = 3;
			LblUserName.Text = "User Name";
			txtUserName.AccessibleName = "txtUserName";
			txtUserName.Location = new Point(125, 41);
			txtUserName.Name = "txtUserName";
			txtUserName.Size = new Size(200, 20);
			txtUserName.TabIndex = 2;
			PnlMaximize.Controls.Add(CmbVault);
			PnlMaximize.Controls.Add(LblServer);
			PnlMaximize.Controls.Add(LblVault);
			PnlMaximize.Controls.Add(CmbServer);
			PnlMaximize.Dock = DockStyle.Fill;
			PnlMaximize.Location = new Point(0, 97);
			PnlMaximize.Margin = new Padding(0);
			PnlMaximize.Name = "PnlMaximize";
			PnlMaximize.Size = new Size(335, 65);
			PnlMaximize.TabIndex = 18;
			LblServer.AutoSize = true;
			LblServer.ImeMode = ImeMode.NoControl;
			LblServer.Location = new Point(7, 7);
			LblServer.Margin = new Padding(0);
			LblServer.Name = "LblServer";
			LblServer.Size = new Size(38, 13);
			LblServer.TabIndex = 7;
			LblServer.Text = "Server";
			CmbServer.AccessibleName = "CmbServer";
			CmbServer.FormattingEnabled = true;
			CmbServer.Location = new Point(125, 3);
			CmbServer.Margin = new Padding(0);
			CmbServer.Name = "CmbServer";
			CmbServer.Size = new Size(200, 21);
			CmbServer.TabIndex = 4;
			CmbVault.AccessibleName = "CmbVault";
			CmbVault.FormattingEnabled = true;
			CmbVault.Location = new Point(125, 34);
			CmbVault.Margin = new Padding(0);
			CmbVault.Name = "CmbVault";
			CmbVault.Size = new Size(200, 21);
			CmbVault.TabIndex = 10;
			AcceptButton = BtnOK;
			AccessibleName = "VltLogin";
			AutoScaleDimensions = new SizeF(96f, 96f);
			AutoScaleMode = AutoScaleMode.Dpi;
			CancelButton = BtnCancel;
			ClientSize = new Size(335, 199);
			Controls.Add(PnlMaximize);
			Controls.Add(PnlVault);
			Controls.Add(PnlMinimize);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MaximumSize = new Size(500, 500);
			MinimizeBox = false;
			Name = "FLogin";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Log In";
			Load += new EventHandler(FLogin_Load);
			Shown += new EventHandler(FLogin_Shown);
			KeyPress += new KeyPressEventHandler(FLogin_KeyPress);
			PnlVault.ResumeLayout(false);
			PnlMinimize.ResumeLayout(false);
			PnlMinimize.PerformLayout();
			PnlMaximize.ResumeLayout(false);
			PnlMaximize.PerformLayout();
			ResumeLayout(false);
		}
	}
}
