/*
 * Dialog that picks a revision level and a comment, then revises the vault file behind the active
 * AutoCAD drawing. The constructor stores the connection, file iteration and name. On load the
 * form rescales its layout for DPI and validates the file, closing at once if any check fails;
 * otherwise it fills the radio captions, group title and comment list from the file's revision
 * scheme. OK starts disabled and can only be enabled by a radio selection change. On OK the local
 * drawing is deleted, the file is revised with the chosen level and comment, and the new version
 * is looked up by folder and name and downloaded.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.DataManagement.Client.Framework.Vault;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using VaultAPI_Interface;
using HyDrawVault_utility;
using HyDrawCAD2026_Utility;
using System.Text;
using System.Linq;

namespace HyDrawVault_Revision
{
    public partial class frmRevise : Form
    {
        /// <summary>
        /// Created in the constructor; supplies the localized control captions, the form title and
        /// every message box text.
        /// </summary>
        VaultLocalization.ResManager resmanager;
        private FileIteration ofileiteration;
        private bool oisfilesaved = false;
        private string ofilename = string.Empty;
        /// <summary>
        /// Cleared on load for certain revision-number combinations; once false, no radio change
        /// can enable OK.
        /// </summary>
        private bool enableokbutton = true;
        private Connection m_connection = null;

        public frmRevise(Connection conn, FileIteration fileiter, bool isfilesaved, string filename)
        {
            if (resmanager == null)
            {
                resmanager = new VaultLocalization.ResManager();
            }
            InitializeComponent();
            string formtext = this.Text;
            // Localizes all child controls and the title text in place before the file name is
            // appended.
            resmanager.UpdateFromResourceFile(this.Controls, ref formtext);
            this.Text = formtext + "- '" + filename + "'";
            ofileiteration = fileiter;
            oisfilesaved = isfilesaved;
            ofilename = filename;
            m_connection = conn;
        }

        private void frmRevise_Load(object sender, EventArgs e)
        {
            // These DPI-scaled values replace the designer's fixed sizes and positions, including
            // the minimum and maximum form size.
            this.Size = new Size((int)utility.ChangeDimValueAccordingToDPI(352, this), (int)utility.ChangeDimValueAccordingToDPI(250, this));
            this.MinimumSize = new Size((int)utility.ChangeDimValueAccordingToDPI(352, this), (int)utility.ChangeDimValueAccordingToDPI(250, this));
            this.MaximumSize = new Size((int)utility.ChangeDimValueAccordingToDPI(880, this), (int)utility.ChangeDimValueAccordingToDPI(250, this));
            BtnOK.Location = new Point((int)utility.ChangeDimValueAccordingToDPI(171, this), (int)utility.ChangeDimValueAccordingToDPI(177, this));
            BtnCancel.Location = new Point((int)utility.ChangeDimValueAccordingToDPI(252, this), (int)utility.ChangeDimValueAccordingToDPI(177, this));
            this.cmbcomment.ItemHeight = (int)utility.ChangeDimValueAccordingToDPI(47, this);
            this.cmbcomment.Size = new Size((int)utility.ChangeDimValueAccordingToDPI(314, this), (int)utility.ChangeDimValueAccordingToDPI(53, this));
            // The text box is placed one pixel inside the combo and is narrower and shorter, so it
            // covers the combo's edit area. It is added to the form first, which keeps it on top.
            this.cmbcomment.Location = new Point((int)utility.ChangeDimValueAccordingToDPI(12, this), (int)utility.ChangeDimValueAccordingToDPI(111, this));
            this.txtcomment.Size = new Size((int)utility.ChangeDimValueAccordingToDPI(294, this), (int)utility.ChangeDimValueAccordingToDPI(49, this));
            this.txtcomment.Location = new Point((int)utility.ChangeDimValueAccordingToDPI(13, this), (int)utility.ChangeDimValueAccordingToDPI(112, this));

            if (!validatefileForRevise())
            {
                // Closing from Load ends the dialog before it is ever usable.
                this.Close();
            }
            else
            {
                string primary = string.Empty;
                string secondary = string.Empty;
                string tertiary = string.Empty;
                AutodeskVault.GetPrimarySecondaryTertiaryRevisionNumber(m_connection, ofileiteration, out primary, out secondary, out tertiary);
                // Each caption gets the scheme's next value appended, e.g. "Primary" with "B"
                // becomes "Primary  (B)".
                RdbPrimary.Text = RdbPrimary.Text + "  (" + primary + ")";
                RdbSecondary.Text = RdbSecondary.Text + "  (" + secondary + ")";
                RdbTertiary.Text = RdbTertiary.Text + "  (" + tertiary + ")";
                // True when tertiary is blank and primary or secondary is not. For example, "B",
                // "2", "" disables OK for good, while three blank values leave it enable-able.
                if (!(primary.Trim().Equals(string.Empty) && secondary.Trim().Equals(string.Empty)) && tertiary.Trim().Equals(string.Empty))
                {
                    enableokbutton = false;
                }
                GrbStandard_Numeric_formats.Text = AutodeskVault.GetRevisionSchemeDisplayNameFromRevSchecmeID(m_connection, ofileiteration);
                string[] comments = AutodeskVault.GetRevisionSchemeCommentsFromRevSchecmeID(m_connection, ofileiteration);
                // Replaces the designer's placeholder items. Setting index 0 raises
                // SelectedIndexChanged, which copies the first comment into the text box; with no
                // comments, the text stays empty.
                cmbcomment.Items.Clear();
                txtcomment.Text = string.Empty;
                if (comments.Count() > 0)
                {
                    foreach (string comment in comments)
                    {
                        cmbcomment.Items.Add(comment);
                    }
                    cmbcomment.SelectedIndex = 0;
                }
                // OK stays off even when allowed, until a radio button's checked state changes.
                BtnOK.Enabled = false;
                BtnOK.TabStop = false;

                this.Opacity = 1;
            }
        }

        private bool validatefileForRevise()
        {
            // Checks run in order, and the first failure shows its own message and stops the rest.
            if (ofileiteration == null)
            {
                MessageBox.Show(resmanager.GetString("FileNotFoundInVault"), resmanager.GetString("Revise"));
                return false;
            }
            // Only the version number is compared, so a local copy one version behind the latest
            // in the open revision is refused, as is a local copy that matches no vault version.
            FileIteration latestfileiterationincurrentrevision = AutodeskVault.GetlatestFileIterationOfCurrentOpenRevision(m_connection, ofileiteration);
            if (latestfileiterationincurrentrevision == null || !(latestfileiterationincurrentrevision.VersionNumber == ofileiteration.VersionNumber))
            {
                MessageBox.Show(resmanager.GetString("TheLocalCopyIsNotTheSameAsTheLatestVersionInVault"), resmanager.GetString("Revise"));
                return false;
            }
            if (ofileiteration.IsLocked)
            {
                MessageBox.Show(resmanager.GetString("FileIsLockedInTheVault"), resmanager.GetString("Revise"));
                return false;
            }
            if (ofileiteration.IsCheckedOut)
            {
                MessageBox.Show(resmanager.GetString("CannotExecuteTheOperationWhenFileIsInCheckOutState"), resmanager.GetString("Revise"));
                return false;
            }
            if (ofileiteration.RevisionInfo.IsNullRevision)
            {
                MessageBox.Show("'" + ofilename + "' " + resmanager.GetString("HasNotBeenAssignedARevisionScheme"), resmanager.GetString("Revise"));
                return false;
            }

            return true;
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            // Maps Primary, Secondary and Tertiary to 0, 1 and 2. If no button is checked, -1 is
            // passed on.
            int revisiontype = -1;

            if (RdbPrimary.Checked)
            {
                revisiontype = 0;
            }
            if (RdbSecondary.Checked)
            {
                revisiontype = 1;
            }
            if (RdbTertiary.Checked)
            {
                revisiontype = 2;
            }

            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            // Name and folder are taken before revising so the same drawing can be looked up again
            // afterwards.
            string lastfilename = System.IO.Path.GetFileName(doc.Name);
            string directorypath = System.IO.Path.GetDirectoryName(doc.Name);
            // An empty path from GetLocalFilePath fails File.Exists, so the delete step is
            // skipped.
            string localfilepath = GetLocalFilePath();
            if (File.Exists(localfilepath))
            {
                try
                {
                    // Attributes are reset first, so a read-only flag does not block the delete.
                    File.SetAttributes(localfilepath, System.IO.FileAttributes.Normal);
                    File.Delete(localfilepath);
                }
                catch (System.Exception)
                {
                    // If the delete fails, the form closes without revising the file.
                    MessageBox.Show(resmanager.GetString("TheProgramWasUnableToUpdateItWithTheVaultVersionBecauseTheFileIsInUse"), resmanager.GetString("UndoCheckOut"));
                    this.Close();
                    return;
                }
            }
            // The comment comes from the text box, so user edits override the combo selection;
            // surrounding spaces are trimmed.
            AutodeskVault.revisefile(m_connection, ofileiteration, revisiontype, txtcomment.Text.Trim());
            // The file is fetched again by the active drawing's folder and name after the revise,
            // then downloaded to replace the deleted local copy.
            FileIteration tempfileIteration = AutodeskVault.getFileIteration(directorypath, lastfilename.Trim(), m_connection);
            AutodeskVault.Downloadfiles(m_connection, tempfileIteration);
            this.Close();
            return;

        }

        /// <summary>
        /// Resolves the active document's name through AutoCAD's file search. Any exception,
        /// including a missing active document, is swallowed and gives an empty string.
        /// </summary>
        public static string GetLocalFilePath()
        {
            string localfilepath = string.Empty;
            try
            {
                Document d = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                HostApplicationServices ac = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current;
                localfilepath = ac.FindFile(d.Name, d.Database, FindFileHint.Default);
            }
            catch
            {
            }
            return localfilepath;

        }

        private void RdbPrimary_CheckedChanged(object sender, EventArgs e)
        {
            ChangeOkButtonState();
        }

        private void RdbSecondary_CheckedChanged(object sender, EventArgs e)
        {
            ChangeOkButtonState();
        }

        private void RdbTertiary_CheckedChanged(object sender, EventArgs e)
        {
            ChangeOkButtonState();
        }

        /// <summary>
        /// Only ever enables OK; nothing here disables it again.
        /// </summary>
        private void ChangeOkButtonState()
        {
            if (enableokbutton)
            {
                BtnOK.Enabled = true;
                BtnOK.TabStop = true;
            }
        }

        /// <summary>
        /// With variable owner-draw, each list item gets this DPI-scaled height of 15.
        /// </summary>
        private void cmbcomment_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
        {
            e.ItemHeight = (int)utility.ChangeDimValueAccordingToDPI(15, this);
        }

        private void cmbcomment_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            ComboBox cbo = sender as ComboBox;
            if (cbo == null) return;

            e.DrawBackground();

            // Don't try and draw items that don't exist
            if (e.Index >= 0)
            {
                Graphics g = e.Graphics;
                // Selected items are filled with the system highlight colour and all others with
                // the event's back colour. Both brushes are disposed when drawing ends.
                using (Brush regBack = (((e.State & DrawItemState.Selected) == DrawItemState.Selected) ? new SolidBrush(SystemColors.Highlight) : new SolidBrush(e.BackColor)))
                using (Brush forgroundBrush = new SolidBrush(e.ForeColor))
                {
                    g.FillRectangle(regBack, e.Bounds);
                    // Drawing into the item bounds rectangle wraps long comments within the item
                    // instead of running past its width.
                    g.DrawString(cbo.Items[e.Index].ToString(), e.Font, forgroundBrush, e.Bounds, StringFormat.GenericDefault);
                }
            }
            e.DrawFocusRectangle();
        }
        private void cmbcomment_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Copies the chosen comment into the overlaid text box, where it can be edited before
            // OK.
            txtcomment.Text = cmbcomment.SelectedItem.ToString();
        }

        private void frmRevise_Shown(object sender, EventArgs e)
        {
            // Runs once the form is first displayed, after Load has applied its DPI sizes.
            CUtility.GetFormLocationAsPerScreen(this);
        }
    }
}
