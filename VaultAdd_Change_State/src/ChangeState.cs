using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using System.Text;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using System.Diagnostics;
using HyDrawVault_utility;
using HyDrawCAD2026_Utility;

namespace VaultAdd_Change_State
{
	/// <summary>
	/// Changes the lifecycle state of one vault file. fileiter must not be null: the constructor
	/// reads from it through UpdateState.
	/// </summary>
	public class ChangeState : Form
	{
		private VaultLocalization.ResManager resmanager;

		public Connection VConn;

		private DataGridView dataGridView1;

		private DataGridViewTextBoxColumn Column1;

		private DataGridViewTextBoxColumn Column2;

		internal System.Windows.Forms.Label LblEnter_Comments;

		internal System.Windows.Forms.Label LblSelect_New_State;

		internal System.Windows.Forms.Label CurrentState;

		internal System.Windows.Forms.Label LblCurrent_State;

		internal Button BtnCancel;

		internal Button BtnOK;

		private TextBox txtcomment;

		private ComboBox cmbcomment;

		private FileIteration alreadycheckedinfileiter = null;

		private global::System.ComponentModel.IContainer components = null;

		public ChangeState(Connection Conn, FileIteration fileiter = null)
		{
			if (resmanager == null)
			{
				resmanager = new VaultLocalization.ResManager();
			}
			InitializeComponent();
			string caption = Text;
			resmanager.UpdateFromResourceFile(base.Controls, ref caption);
			Text = caption;
			VConn = Conn;
			alreadycheckedinfileiter = fileiter;
			UpdateState(Conn.WebServiceManager);
		}

		private void UpdateState(Autodesk.Connectivity.WebServicesTools.WebServiceManager mgr)
		{
			// The current state is read from the server by iteration id, not from the cached
			// iteration.
			FileLfCyc fileLfCyc = VConn.WebServiceManager.DocumentService.GetFileById(alreadycheckedinfileiter.EntityIterationId).FileLfCyc;
			CurrentState.Text = fileLfCyc.LfCycStateName;
			IEnumerable<LfCycDef> definitions = from ReqState in mgr.LifeCycleService.GetAllLifeCycleDefinitions()
				where ReqState.Id == alreadycheckedinfileiter.LifecycleInfo.DefinitionId
				select ReqState;
			// With no matching lifecycle definition, the dialog reports it and closes.
			if (definitions.Count() == 0)
			{
				MessageBox.Show(resmanager.GetString("FileDoesNotHaveAlifecycleDefinitionAssigned"), resmanager.GetString("ChangeStateSmall"));
				Close();
				return;
			}
			LblSelect_New_State.Text = definitions.ElementAt(0).DispName + " " + resmanager.GetString("States");
			dataGridView1.Rows.Clear();
			// Adds every state except the current one, matched by display name. Each row's Tag
			// holds the state Id and its first cell's Tag holds the state's internal name; the
			// current state's internal name goes into CurrentState.Tag.
			for (int i = 0; i < definitions.ElementAt(0).StateArray.Count(); i++)
			{
				if (definitions.ElementAt(0).StateArray[i].DispName != VConn.WebServiceManager.DocumentService.GetFileById(alreadycheckedinfileiter.EntityIterationId).FileLfCyc.LfCycStateName)
				{
					dataGridView1.Rows.Add(i.ToString(), definitions.ElementAt(0).StateArray[i].DispName.ToString());
					dataGridView1.Rows[dataGridView1.Rows.Count - 1].Tag = definitions.ElementAt(0).StateArray[i].Id;
					dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[0].Tag = definitions.ElementAt(0).StateArray[i].Name.ToString();
				}
				else
				{
					CurrentState.Tag = definitions.ElementAt(0).StateArray[i].Name.ToString();
				}
			}
			dataGridView1.Columns[0].Visible = false;
			cmbcomment.Enabled = false;
			// Nothing is preselected, so pressing OK without choosing a state only shows a
			// warning.
			dataGridView1.ClearSelection();
			dataGridView1.CurrentCell = null;
			Text = resmanager.GetString("ChangeStateCAP") + " - '" + alreadycheckedinfileiter.EntityName + "'";
		}

		private void BtnOK_Click(object sender, EventArgs e)
		{
			try
			{
				Document document = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
				string fileName = Path.GetFileName(document.Name);
				string folderPath = Path.GetDirectoryName(document.Name);
				string localFilePath = GetLocalFilePath();
				if (dataGridView1.SelectedRows.Count > 0)
				{
					// Internal state names are compared in lower case.
					if (CurrentState.Tag.ToString().ToLowerInvariant() == "pre-release" && dataGridView1.SelectedRows[0].Cells[0].Tag.ToString().ToLowerInvariant() == "released")
					{
						MessageBox.Show(resmanager.GetString("UnableToSubmitJobsToTheJobServerTheJobServerIsDisabled"), resmanager.GetString("ChangeStateCAP"));
					}
					else
					{
						// The local copy is replaced only once the vault has changed the state.
						VConn.WebServiceManager.DocumentServiceExtensions.UpdateFileLifeCycleStates(new long[1] { alreadycheckedinfileiter.EntityMasterId }, new long[1] { long.Parse(dataGridView1.SelectedRows[0].Tag.ToString().Split('/')[0]) }, txtcomment.Text);
						// The read-only attribute is cleared first because File.Delete fails on
						// read-only files. If deletion fails, the dialog closes without
						// downloading.
						if (System.IO.File.Exists(localFilePath))
						{
							try
							{
								System.IO.File.SetAttributes(localFilePath, FileAttributes.Normal);
								System.IO.File.Delete(localFilePath);
							}
							catch (Exception)
							{
								MessageBox.Show(resmanager.GetString("TheProgramWasUnableToUpdateItWithTheVaultVersionBecauseTheFileIsInUse"), resmanager.GetString("ChangeStateCAP"));
								Close();
								return;
							}
						}
						// The file is looked up again from the active document's folder and name,
						// then downloaded.
						FileIteration fileIteration = VaultAPI_Interface.AutodeskVault.getFileIteration(folderPath, fileName.Trim(), VConn);
						VaultAPI_Interface.AutodeskVault.Downloadfiles(VConn, fileIteration);
					}
					Close();
				}
				else
				{
					MessageBox.Show(resmanager.GetString("PleaseSelectAnyState"), resmanager.GetString("ChangeStateCAP"));
				}
			}
			catch (VaultServiceErrorException ex)
			{
				// Error 1092 gets the localized property-mismatch message; other codes show the
				// server's text.
				if (ex.ErrorCode == 1092)
				{
					MessageBox.Show(resmanager.GetString("SomePropertiesDonotMatchPreDefinedCriteriaOfTransitionFromWorkInProgressToReleasedSpecifiedPropertyOnYourFileIsNotInSyncWithTheSamePropertyInVault"), resmanager.GetString("ChangeStateCAP"));
				}
				else
				{
					MessageBox.Show(ex.Message, resmanager.GetString("ChangeStateCAP"));
				}
			}
		}

		/// <summary>
		/// Returns an empty string on any failure. File.Exists is false for it, so nothing is
		/// deleted.
		/// </summary>
		public static string GetLocalFilePath()
		{
			string result = string.Empty;
			try
			{
				Document document = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
				result = HostApplicationServices.Current.FindFile(document.Name, document.Database, FindFileHint.Default);
			}
			catch
			{
			}
			return result;
		}

		private void cmbcomment_DrawItem(object sender, DrawItemEventArgs e)
		{
			if (!(sender is ComboBox comboBox))
			{
				return;
			}
			e.DrawBackground();
			// Index is -1 when there is no item; only the background and focus rectangle are drawn
			// then.
			if (e.Index >= 0)
			{
				Graphics graphics = e.Graphics;
				using (Brush brush = (((e.State & DrawItemState.Selected) == DrawItemState.Selected) ? new SolidBrush(SystemColors.Highlight) : new SolidBrush(e.BackColor)))
				{
					using (Brush textBrush = new SolidBrush(e.ForeColor))
					{
						graphics.FillRectangle(brush, e.Bounds);
						graphics.DrawString(comboBox.Items[e.Index].ToString(), e.Font, textBrush, e.Bounds, StringFormat.GenericDefault);
					}
				}
			}
			e.DrawFocusRectangle();
		}

		private void cmbcomment_MeasureItem(object sender, MeasureItemEventArgs e)
		{
			e.ItemHeight = (int)utility.ChangeDimValueAccordingToDPI(15.0, this);
		}

		private void cmbcomment_SelectedIndexChanged(object sender, EventArgs e)
		{
			txtcomment.Text = cmbcomment.SelectedItem.ToString();
		}

		/// <summary>
		/// Clearing the selection empties the comment and locks it.
		/// </summary>
		private void dataGridView1_SelectionChanged(object sender, EventArgs e)
		{
			if (dataGridView1.SelectedRows.Count == 0)
			{
				txtcomment.Text = string.Empty;
				cmbcomment.Enabled = false;
				txtcomment.ReadOnly = true;
				return;
			}
			txtcomment.ReadOnly = false;
			IEnumerable<LfCycDef> definitions = from ReqState in VConn.WebServiceManager.LifeCycleService.GetAllLifeCycleDefinitions()
				where ReqState.Id == alreadycheckedinfileiter.LifecycleInfo.DefinitionId
				select ReqState;
			// The row Tag was set to the state Id, so it unboxes as long here.
			IEnumerable<string[]> commentArrays = from ReqState in definitions.ElementAt(0).StateArray
				where ReqState.Id == (long)dataGridView1.SelectedRows[0].Tag
				select ReqState.CommArray;
			cmbcomment.Items.Clear();
			txtcomment.Text = string.Empty;
			if (commentArrays.Count() > 0)
			{
				foreach (string item in commentArrays.ElementAt(0))
				{
					cmbcomment.Items.Add(item);
				}
				// Selecting the first predefined comment copies it into txtcomment through
				// SelectedIndexChanged.
				if (cmbcomment.Items.Count > 0)
				{
					cmbcomment.SelectedIndex = 0;
				}
				cmbcomment.Enabled = true;
				txtcomment.Enabled = true;
			}
		}

		private void dataGridView1_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
		{
			dataGridView1.ClearSelection();
		}

		private void ChangeState_Load(object sender, EventArgs e)
		{
			dataGridView1.ClearSelection();
			// Designer sizes are 96-DPI values and are rescaled here.
			cmbcomment.ItemHeight = (int)utility.ChangeDimValueAccordingToDPI(47.0, this);
			cmbcomment.Size = new global::System.Drawing.Size((int)utility.ChangeDimValueAccordingToDPI(314.0, this), (int)utility.ChangeDimValueAccordingToDPI(53.0, this));
			cmbcomment.Location = new global::System.Drawing.Point((int)utility.ChangeDimValueAccordingToDPI(10.0, this), (int)utility.ChangeDimValueAccordingToDPI(154.0, this));
			// The text box lies about 2 px inside the combo's area, so it overlays the combo.
			txtcomment.Size = new global::System.Drawing.Size((int)utility.ChangeDimValueAccordingToDPI(294.0, this), (int)utility.ChangeDimValueAccordingToDPI(49.0, this));
			txtcomment.Location = new global::System.Drawing.Point((int)utility.ChangeDimValueAccordingToDPI(12.0, this), (int)utility.ChangeDimValueAccordingToDPI(155.0, this));
			txtcomment.Enabled = false;
			txtcomment.ReadOnly = true;
			txtcomment.Text = "";
		}

		private void ChangeState_Shown(object sender, EventArgs e)
		{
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

		private void InitializeComponent()
		{
			dataGridView1 = new System.Windows.Forms.DataGridView();
			Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			LblEnter_Comments = new System.Windows.Forms.Label();
			LblSelect_New_State = new System.Windows.Forms.Label();
			CurrentState = new System.Windows.Forms.Label();
			LblCurrent_State = new System.Windows.Forms.Label();
			BtnCancel = new System.Windows.Forms.Button();
			BtnOK = new System.Windows.Forms.Button();
			txtcomment = new System.Windows.Forms.TextBox();
			cmbcomment = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)dataGridView1).BeginInit();
			SuspendLayout();
			dataGridView1.AccessibleName = "dataGridView1";
			dataGridView1.AllowUserToAddRows = false;
			dataGridView1.AllowUserToDeleteRows = false;
			dataGridView1.AllowUserToResizeColumns = false;
			dataGridView1.AllowUserToResizeRows = false;
			dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			dataGridView1.BackgroundColor = System.Drawing.SystemColors.HighlightText;
			dataGridView1.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridView1.ColumnHeadersVisible = false;
			dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[2] { Column1, Column2 });
			dataGridView1.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			dataGridView1.EnableHeadersVisualStyles = false;
			dataGridView1.Location = new System.Drawing.Point(10, 40);
			dataGridView1.MultiSelect = false;
			dataGridView1.Name = "dataGridView1";
			dataGridView1.ReadOnly = true;
			dataGridView1.RowHeadersVisible = false;
			dataGridView1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			dataGridView1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			dataGridView1.ShowCellErrors = false;
			dataGridView1.ShowCellToolTips = false;
			dataGridView1.ShowEditingIcon = false;
			dataGridView1.ShowRowErrors = false;
			dataGridView1.Size = new System.Drawing.Size(314, 90);
			dataGridView1.TabIndex = 25;
			dataGridView1.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(dataGridView1_DataBindingComplete);
			dataGridView1.SelectionChanged += new System.EventHandler(dataGridView1_SelectionChanged);
			Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			Column1.FillWeight = 15f;
			Column1.HeaderText = "Co";
			Column1.Name = "Column1";
			Column1.ReadOnly = true;
			Column1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			Column1.Width = 20;
			Column2.FillWeight = 165.1853f;
			Column2.HeaderText = "Column2";
			Column2.Name = "Column2";
			Column2.ReadOnly = true;
			LblEnter_Comments.AutoSize = true;
			LblEnter_Comments.Location = new System.Drawing.Point(6, 135);
			LblEnter_Comments.Margin = new System.Windows.Forms.Padding(0);
			LblEnter_Comments.Name = "LblEnter_Comments";
			LblEnter_Comments.Size = new System.Drawing.Size(84, 13);
			LblEnter_Comments.TabIndex = 30;
			LblEnter_Comments.Text = "Enter Comments";
			LblSelect_New_State.AutoSize = true;
			LblSelect_New_State.Location = new System.Drawing.Point(6, 24);
			LblSelect_New_State.Name = "LblSelect_New_State";
			LblSelect_New_State.Size = new System.Drawing.Size(156, 13);
			LblSelect_New_State.TabIndex = 29;
			LblSelect_New_State.Text = "Flexible Release Process states";
			CurrentState.AutoSize = true;
			CurrentState.Location = new System.Drawing.Point(88, 9);
			CurrentState.Margin = new System.Windows.Forms.Padding(0);
			CurrentState.Name = "CurrentState";
			CurrentState.Size = new System.Drawing.Size(35, 13);
			CurrentState.TabIndex = 28;
			CurrentState.Text = "Office";
			LblCurrent_State.AutoSize = true;
			LblCurrent_State.Location = new System.Drawing.Point(7, 8);
			LblCurrent_State.Name = "LblCurrent_State";
			LblCurrent_State.Size = new System.Drawing.Size(75, 13);
			LblCurrent_State.TabIndex = 26;
			LblCurrent_State.Text = "Current State :";
			BtnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			BtnCancel.Location = new System.Drawing.Point(250, 217);
			BtnCancel.Name = "BtnCancel";
			BtnCancel.Size = new System.Drawing.Size(75, 25);
			BtnCancel.TabIndex = 32;
			BtnCancel.Text = "Cancel";
			BtnCancel.UseVisualStyleBackColor = true;
			BtnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			BtnOK.Location = new System.Drawing.Point(170, 217);
			BtnOK.Name = "BtnOK";
			BtnOK.Size = new System.Drawing.Size(75, 25);
			BtnOK.TabIndex = 31;
			BtnOK.Text = "OK";
			BtnOK.UseVisualStyleBackColor = true;
			BtnOK.Click += new System.EventHandler(BtnOK_Click);
			txtcomment.BackColor = System.Drawing.SystemColors.Window;
			txtcomment.BorderStyle = System.Windows.Forms.BorderStyle.None;
			txtcomment.Cursor = System.Windows.Forms.Cursors.IBeam;
			txtcomment.Enabled = false;
			txtcomment.Location = new System.Drawing.Point(12, 153);
			txtcomment.Margin = new System.Windows.Forms.Padding(0);
			txtcomment.Multiline = true;
			txtcomment.Name = "txtcomment";
			txtcomment.Size = new System.Drawing.Size(294, 49);
			txtcomment.TabIndex = 34;
			txtcomment.TabStop = false;
			cmbcomment.AccessibleName = "cmbcomment";
			cmbcomment.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			cmbcomment.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			cmbcomment.Enabled = false;
			cmbcomment.FormattingEnabled = true;
			cmbcomment.ItemHeight = 47;
			cmbcomment.Items.AddRange(new object[9] { "swqwd wd jainas asiansas asinsias jaidsd dsdsd dsd sdsd sd sds dsd sd sd sdsd as as as as ajndodn onojn oknonj ononj onojnojn nonm ookjnojno nokjnon onono iknj", "wdwdwd", "wdwdwd", "wdwdwd", "wdwdwd", "wdwd", "wd", "wd", "wd" });
			cmbcomment.Location = new System.Drawing.Point(10, 151);
			cmbcomment.Margin = new System.Windows.Forms.Padding(0);
			cmbcomment.Name = "cmbcomment";
			cmbcomment.Size = new System.Drawing.Size(314, 53);
			cmbcomment.TabIndex = 33;
			cmbcomment.DrawItem += new System.Windows.Forms.DrawItemEventHandler(cmbcomment_DrawItem);
			cmbcomment.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(cmbcomment_MeasureItem);
			cmbcomment.SelectedIndexChanged += new System.EventHandler(cmbcomment_SelectedIndexChanged);
			base.AccessibleName = "ChangeState";
			base.AutoScaleDimensions = new global::System.Drawing.SizeF(96f, 96f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			base.CancelButton = BtnCancel;
			base.ClientSize = new System.Drawing.Size(334, 251);
			base.Controls.Add(txtcomment);
			base.Controls.Add(cmbcomment);
			base.Controls.Add(dataGridView1);
			base.Controls.Add(LblEnter_Comments);
			base.Controls.Add(LblSelect_New_State);
			base.Controls.Add(CurrentState);
			base.Controls.Add(LblCurrent_State);
			base.Controls.Add(BtnCancel);
			base.Controls.Add(BtnOK);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "ChangeState";
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "ChangeState";
			base.Load += new System.EventHandler(ChangeState_Load);
			base.Shown += new System.EventHandler(ChangeState_Shown);
			((System.ComponentModel.ISupportInitialize)dataGridView1).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
