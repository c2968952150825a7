/*
 * Provides a dialog that reads the VaultConfig XML settings, lets the user edit them, and writes
 * them back when OK is pressed. The constructor loads the config through GetConfig and, when a
 * Vault connection exists, collects the display names of file properties. Load then translates the
 * controls, copies the config into them through LoadConfig, and builds one grid row per stored
 * column with AddColmnInRvsnTbl. Grid handlers keep the Add, Delete and move buttons in step with
 * the selected row and reject duplicate headers, using the FormLoaded and NewRowAdded flags to
 * stay quiet while code fills the grid. OK validates the grid, copies the controls into config,
 * lets SaveRevsnTbl rebuild the column list, and serializes the result with the serializer and
 * path that GetConfig prepared, so GetConfig must have run before any write.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Services;
using HyDrawCAD2026_Utility;
using HyDrawVault_utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using VaultLocalization;
using static HyDrawVault_utility.utility;

namespace Vault_Options
{
    /// <summary>
    /// This dialog edits a VaultConfig loaded from XML and writes it back on OK. Grid columns are 0
    /// header, 1 Vault property, 2 width in the drawing's unit, and 3 the released-only box.
    /// </summary>
    public class Vault_Options : Form
    {
        private Settings oSettings = new Settings();
        /// <summary>
        /// Passed by reference to the resource manager during Load, which may replace it with
        /// translated text; whatever it holds afterwards is copied to the form caption before the
        /// field is reused.
        /// </summary>
        string formtitle;
        /// <summary>
        /// FormLoaded stays false during Load so that handlers ignore values set from the config.
        /// </summary>
        bool FormLoaded = false;
        /// <summary>
        /// True only inside AddColmnInRvsnTbl, from the moment a row is added until its finally
        /// block. CellValueChanged reads it to skip header validation for values written by code.
        /// </summary>
        bool NewRowAdded = false;
        /// <summary>
        /// Filled in Load with the Primary, Secondary and Tertiary boxes before LoadConfig runs.
        /// RevsnLevelsActions counts and searches this list, so it must exist before that method is
        /// first called.
        /// </summary>
        List<CheckBox> cbList;
        /// <summary>
        /// Sorted display names of file properties, used as the items of every row's property
        /// drop-down. It stays null when the constructor returns early because the config failed to
        /// load; Load then closes the form before any row is built.
        /// </summary>
        List<string> PropList;
        /// <summary>
        /// Created by GetConfig. Its ConfigFile path is where OK writes the config, whichever path
        /// the config was read from.
        /// </summary>
        private utility util;
        private VaultConfig config;
        /// <summary>
        /// Created by GetConfig with a fixed root element and used both to read and to write, so
        /// the file is written with the same root it was read with. OK's finally block clears it.
        /// </summary>
        private XmlSerializer xmlSer;
        /// <summary>
        /// May be null. A null connection leaves the property list empty, locks revision table
        /// control off in Load, and limits OK to saving the automatic-login choice.
        /// </summary>
        private Connection Vault_Conn;
        /// <summary>
        /// The document is captured when the form is created. Its drawing unit decides whether
        /// widths are shown and saved as inches or millimetres.
        /// </summary>
        private Document acDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
        /// <summary>
        /// This holds the display name of the file property with system name "revision". It stays
        /// empty without a connection or when no such property exists.
        /// </summary>
        string serverrevisiondisplayname = string.Empty;
        /// <summary>
        /// AddDataInComboBoxCell declares a local list with the same name, which hides this field
        /// inside that method.
        /// </summary>
        private List<string> colNames = new List<string>();
        /// <summary>
        /// Supplies localized strings by key for messages and captions, and in Load it also
        /// translates control texts and tooltips.
        /// </summary>
        private ResManager resmanager = new ResManager();

        /// <summary>
        /// These controls are created and laid out by InitializeComponent; being internal, they can
        /// be reached from other types in the same assembly.
        /// </summary>
        internal NumericUpDown Numdrp;
        internal CheckBox CkbLimit_No_Of_Rows;
        internal ComboBox CmbRvsn;
        internal ComboBox CmbVrsn;
        internal System.Windows.Forms.Label Lbl_Separater_Content;
        internal System.Windows.Forms.Label LblRelsd_State_Info;
        internal System.Windows.Forms.Label LblVersion;
        internal System.Windows.Forms.Label LblFrom_The;
        internal System.Windows.Forms.Label LblPopltInfo;
        internal System.Windows.Forms.Label LblConfigure_The_Type;
        internal System.Windows.Forms.Label LblSeparater_Filters;
        internal RadioButton RdbLower_Revision_levels;
        internal RadioButton RdbHigher_Revision_levels;
        internal CheckBox CkbTertiary;
        internal CheckBox CkbSecondary;
        internal CheckBox CkbOmit_Initial_revsn;
        internal CheckBox CkbApply_precedence;
        internal CheckBox CkbPrimary;
        internal System.Windows.Forms.Label LblDisplay_revision;
        internal System.Windows.Forms.Label LblSet_up_filters;
        internal CheckBox CkbEnablRevsnTblCtrl;
        internal CheckBox CkbIgnorViewOnlyChangs;
        internal CheckBox CkbAutomaticLogin;
        internal TabPage TabMappings;
        internal Button BtnMoveDown;
        internal Button BtnMoveUp;
        internal Button BtnDelete;
        internal Button BtnAddRow;
        internal System.Windows.Forms.Label LblTitle;
        internal System.Windows.Forms.Label LblSeparator_Mappings;
        internal System.Windows.Forms.Label LblMatch_the_revision_table;
        internal TextBox TxtRevision_history;
        internal CheckBox CkbUpdt_latst_revsn;
        internal TabPage TabContent;
        internal TabControl Tab_revision_control;
        internal TabPage TabFilters;
        internal Button BtnCancel;
        private Panel PnlTop;
        private Panel PnlBtm;
        private Panel PnlPrecRule;
        private DataGridView DGVRevTbl;
        private Panel PnlRight;
        private ToolTip ToolTp;
        private Button BtnOk;
        private DataGridViewTextBoxColumn Col_Header;
        private DataGridViewComboBoxColumn ColVaultProps;
        private DataGridViewTextBoxColumn Col_Width;
        private DataGridViewCheckBoxColumn ColCBs;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The controls are built first so that fields such as the grid exist before Load runs;
        /// then the config and, with a connection, the property list are loaded. Exceptions from
        /// the property service are shown in a message rather than thrown, so the form is still
        /// created.
        /// </summary>
        public Vault_Options(Connection m_connection)
        {
            // Visual styles are enabled before InitializeComponent creates any control, so the
            // controls are drawn with them.
            System.Windows.Forms.Application.EnableVisualStyles();
            InitializeComponent();
            // The connection is stored even when null; the constructor, Load and OK each branch on
            // it.
            Vault_Conn = m_connection; 
            try
            {
                // GetConfig has already shown its message when it returns null. This return leaves
                // PropList unset.
                config = GetConfig();
                if (config == null)
                    return;
                if (m_connection != null)
                {
                    // Property definitions of the "FILE" entity class fill every row's property
                    // drop-down.
                    PropDef[] vaultpropdefs = Vault_Conn.WebServiceManager.PropertyService.GetPropertyDefinitionsByEntityClassId("FILE");
                    PropList = new List<string>();

                    foreach (PropDef vaultpropdef in vaultpropdefs)
                    {
                        PropList.Add(vaultpropdef.DispName);
                        // The match is on system name, case-insensitive. The display name is what
                        // rows show and store, so it is kept for remapping config entries and for
                        // the revision check on OK.
                        if (vaultpropdef.SysName.ToLowerInvariant().Equals("revision"))
                        {
                            // If more than one property has that system name, the last one in the
                            // service's order is kept.
                            serverrevisiondisplayname = vaultpropdef.DispName;
                        }
                    }
                    // Sorted with the default string comparer, which is culture-sensitive.
                    PropList.Sort();
                }
                else
                {
                    // Without a connection the list is empty, so rows get no property choices.
                    PropList = new List<string>();
                }
            }
            catch (Exception ex)
            {
                // This caption uses the resource key HydrawVault, while the other messages in this
                // dialog use VaultOptions or formtitle.
                MessageBox.Show(ex.Message, resmanager.GetString("HydrawVault"));
            }
        }

        /// <summary>
        /// Cancelling the Selecting event keeps the current tab when the target page is disabled,
        /// so the user cannot switch to it.
        /// </summary>
        private void Tab_revision_control_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (!e.TabPage.Enabled)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Owner-draws a tab caption at 3 pixels right and down from the tab bounds, in GrayText
        /// for a disabled page and in the page's own ForeColor otherwise.
        /// </summary>
        private void Tab_revision_control_DrawItem(object sender, DrawItemEventArgs e)
        {
            TabControl tabControl = sender as TabControl;
            TabPage tp = tabControl.TabPages[e.Index];
            //We are using GrayText if the TabPage is disabled
            if (!tp.Enabled)
            {
                using (SolidBrush sp = new SolidBrush(SystemColors.GrayText))
                {
                    e.Graphics.DrawString(tp.Text, tp.Font, sp, e.Bounds.X + 3, e.Bounds.Y + 3);
                }
            }
            else
            {
                using (SolidBrush sp = new SolidBrush(tp.ForeColor))
                {
                    e.Graphics.DrawString(tp.Text, tp.Font, sp, e.Bounds.X + 3, e.Bounds.Y + 3);
                }
            }
        }

        /// <summary>
        /// This reads util.ConfigFile first and falls back to LocalSettingsPath plus ConfigName; OK
        /// always writes to util.ConfigFile. On any failure it shows the error and returns null. It
        /// also sets xmlSer and util, which BtnOk needs for writing.
        /// </summary>
        public VaultConfig GetConfig()
        {
            StreamReader oReader = null;
            VaultConfig Config = null;
            XmlRootAttribute xRoot = new XmlRootAttribute();
            xRoot.ElementName = "VaultConfig";
            xRoot.IsNullable = false;
            xmlSer = new XmlSerializer(typeof(VaultConfig), xRoot);
            util = new utility();
            try
            {
                // Any exception while opening the primary path, such as a missing file, falls
                // through to the fallback path instead of being reported.
                oReader = new StreamReader(util.ConfigFile);
            }
            catch (System.Exception)
            {
                try
                {
                    // The fallback path is built by plain string concatenation, not Path.Combine,
                    // so any separator has to come from the two values themselves.
                    oReader = new StreamReader(util.LocalSettingsPath + util.ConfigName);
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message, resmanager.GetString("VaultOptions"));
                    return null;
                }
            }

            try
            {
                Config = (VaultConfig)xmlSer.Deserialize(oReader);
            }
            catch (InvalidOperationException ex)
            {
                // XmlSerializer wraps parse errors in an InvalidOperationException whose
                // InnerException carries the specific message.
                MessageBox.Show(ex.InnerException.Message, resmanager.GetString("VaultOptions"));
                return null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, resmanager.GetString("VaultOptions"));
                return null;
            }
            finally
            {
                // The reader is released on success and on every failure path.
                if (oReader != null)
                {
                    oReader.Close();
                    oReader.Dispose();
                }
            }
            return Config;
        }

        private void Vault_Options_Load(object sender, EventArgs e)
        {
            // Handlers that check FormLoaded stay inactive while LoadConfig sets the controls.
            // RevsnLevelsActions is then applied once explicitly.
            FormLoaded = false;
            // These three boxes form the group in which at least one revision level stays checked.
            cbList = new List<CheckBox>();
            cbList.Add(CkbPrimary);
            cbList.Add(CkbSecondary);
            cbList.Add(CkbTertiary);

            // The designer caption is handed to the resource manager by reference together with
            // all controls; the possibly translated caption is then copied back to the form.
            formtitle = this.Text;
            resmanager.UpdateFromResourceFile(this.Controls, ref formtitle);
            resmanager.UpdateToolTipFromResourseFile(this.Controls, ref ToolTp);
            this.Text = formtitle;
            // After translation, formtitle becomes the resource key used for message box captions
            // in BtnOk.
            formtitle = "VaultOptions";

            // This replaces the designer's "First" and "Last" with localized text. LoadConfig
            // selects CmbRvsn and CmbVrsn by matching the stored strings against these items. OK
            // saves the selected item's text, so the config holds these values in the language
            // active when it was saved.
            setcomboboxvalues();

            // GetConfig has already told the user why there is no config, so the dialog closes.
            if (config == null)
            {
                this.Close();
                return;
            }
            LoadConfig();
            // The DPI-scaled size applies only until a saved size replaces it below.
            this.Size = new Size((int)ChangeDimValueAccordingToDPI(Convert.ToDouble(this.Width), this), (int)ChangeDimValueAccordingToDPI(Convert.ToDouble(this.Height), this));
            BtnDelete.Enabled = true;

            // Move buttons start from the row count. With no row or one row neither move applies;
            // with more rows the first row is treated as selected, so only Move Down is on.
            if (DGVRevTbl.Rows.Count <= 1)
            {
                BtnMoveUp.Enabled = false;
                BtnMoveDown.Enabled = false;
            }
            else
            {
                BtnMoveUp.Enabled = false;
                BtnMoveDown.Enabled = true;
            }

            // A zero point or zero size is treated as nothing saved yet. FormClosing stores both.
            if (Properties.Settings.Default.FLocn != new Point(0, 0))
            {
                this.Location = Properties.Settings.Default.FLocn;
            }
            if (Properties.Settings.Default.FSize != new Size(0, 0))
            {
                this.Size = Properties.Settings.Default.FSize;
            }

            // Without a connection, revision table control is forced off and locked, and OK then
            // saves only AutoLogin.
            if (Vault_Conn == null)
            {
                CkbEnablRevsnTblCtrl.Checked = false;
                CkbEnablRevsnTblCtrl.Enabled = false;
            }
            else
            {
                // With a connection the box shows the stored flag. When that flag is true, setting
                // Checked raises CheckedChanged, which already runs DisableEnableRevisionControl
                // once before the explicit call further down.
                CkbEnablRevsnTblCtrl.Checked = config.EnableRevisionTblCtrls;
                CkbEnablRevsnTblCtrl.Enabled = true;
            }

            // LoadConfig already set this value as its last step, so this assignment raises
            // CheckedChanged, and so updates Numdrp, only when LoadConfig stopped early on an
            // exception.
            CkbLimit_No_Of_Rows.Checked = config.Contents.LimitRows;
            // This runs after the rows exist because it restyles every row and selects the first
            // one.
            DisableEnableRevisionControl();
            // Column 3 has an empty header that CellPainting replaces with an image, so its
            // meaning reaches the user only through this three-line localized tooltip.
            DGVRevTbl.Columns[3].ToolTipText = resmanager.GetString("ControlTheTypeOfInformationDisplayedInTheActiveRow") + Environment.NewLine +
                resmanager.GetString("CheckToDisplayReleasedOnlyInformation") + Environment.NewLine +
                resmanager.GetString("UncheckToDisplayLatestInformationFromTheVault");
            FormLoaded = true;
        }
        /// <summary>
        /// Both combos get the same two localized items in the same order, so index 0 is always
        /// First and index 1 is Last in any language.
        /// </summary>
        private void setcomboboxvalues()
        {
            CmbRvsn.Items.Clear();
            CmbRvsn.Items.Add(resmanager.GetString("First"));
            CmbRvsn.Items.Add(resmanager.GetString("Last"));
            CmbVrsn.Items.Clear();
            CmbVrsn.Items.Add(resmanager.GetString("First"));
            CmbVrsn.Items.Add(resmanager.GetString("Last"));
        }

        //Load Existing values
        private void LoadConfig()
        {
            // Copies every stored setting into its control. One exception stops the rest: controls
            // not yet reached keep their designer values, the message is shown, and Load goes on.
            try
            {
                CkbAutomaticLogin.Checked = config.AutoLogin;
                CkbIgnorViewOnlyChangs.Checked = config.IgnoreViewOnlyChanges;
                // This uses the box's current state, because Load sets CkbEnablRevsnTblCtrl from
                // the config only after LoadConfig returns; the tab's final state comes from
                // DisableEnableRevisionControl in Load.
                Tab_revision_control.Enabled = CkbEnablRevsnTblCtrl.Checked;
                TxtRevision_history.Text = config.Title;

                foreach (MappingsColumns fieldS in config.ColumnsField)
                {
                    // Settings are read per entry from the document captured at construction. The
                    // drawing unit picks which stored width is shown: inches for UnitInchDec,
                    // millimetres otherwise.
                    Settings acSet = CUtility.ReadData(acDoc);
                    double width = acSet.DrawingUnit == Settings.EnumUnitType.UnitInchDec ? fieldS.WidthInInches : fieldS.WidthInMm;
                    // Example: an entry with WidthInInches 0.5 and WidthInMm 12 shows 0.5 in an
                    // inch drawing and 12 in any other unit; a stored width of 0 shows as an empty
                    // cell.
                    AddColmnInRvsnTbl(fieldS.Name, fieldS.Property, fieldS.Checked, width);
                }

                // SelectedItem is matched by value against the localized items, so a stored string
                // that is not among the current items selects nothing.
                CmbRvsn.SelectedItem = config.Contents.Revision;
                CmbVrsn.SelectedItem = config.Contents.Version;
                // NumericUpDown throws for values outside its range, whose minimum is 1 here. The
                // catch then shows the message, and the settings below keep their designer
                // defaults.
                Numdrp.Value = config.Contents.RowsCount;
                CkbUpdt_latst_revsn.Checked = config.Contents.UpdateLatestRevisionOnly;

                CkbPrimary.Checked = config.FiltersLevels.Primary;
                CkbSecondary.Checked = config.FiltersLevels.Secondary;
                CkbTertiary.Checked = config.FiltersLevels.Tertiary;

                // The CheckedChanged handlers skipped this while FormLoaded was false.
                RevsnLevelsActions();

                CkbApply_precedence.Checked = config.FiltersPrecedenceRules.Checked;
                // The radio buttons are enabled here directly, because
                // CkbApply_precedence_CheckedChanged returns early while FormLoaded is false.
                RdbHigher_Revision_levels.Enabled = CkbApply_precedence.Checked;
                RdbLower_Revision_levels.Enabled = CkbApply_precedence.Checked;
                // Any value other than "high", in any letter case, selects Lower.
                RdbHigher_Revision_levels.Checked = config.FiltersPrecedenceRules.Display.ToLower().ToLowerInvariant() == "high".ToLower();
                RdbLower_Revision_levels.Checked = !RdbHigher_Revision_levels.Checked;
                CkbOmit_Initial_revsn.Checked = config.OmitIntialRow;

                CkbLimit_No_Of_Rows.Checked = config.Contents.LimitRows;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, resmanager.GetString("VaultOptions"));
            }
        }

        //Add new column in 'revision table'
        private int AddColmnInRvsnTbl(string name = "", string propValue = "", bool isChecked = false, double col_width = 0)
        {
            // Returns the new row's index, or 0 when Rows.Add itself throws. Called with no
            // arguments, it creates the blank row that the Add button inserts.
            int drpRowIndex = 0;
            try
            {
                drpRowIndex = DGVRevTbl.Rows.Add();
                // NewRowAdded stops CellValueChanged from validating the header while the row is
                // still being filled.
                NewRowAdded = true;
                DGVRevTbl.Rows[drpRowIndex].Cells[0].Value = name;
                //for prevent the empty what is stored in data grid column cell header
                DGVRevTbl.Rows[drpRowIndex].Cells[0].Tag = name;
                // A width of 0 or less shows as an empty cell, so new rows start blank and both
                // Add and OK demand a width.
                DGVRevTbl.Rows[drpRowIndex].Cells[2].Value = col_width > 0 ? (object)col_width : string.Empty;
                // Items are copied into this row's combo cell from PropList as it stands now, so a
                // later change to PropList affects only rows added afterwards.
                DataGridViewComboBoxCell propertyCell = (DataGridViewComboBoxCell)DGVRevTbl.Rows[drpRowIndex].Cells[1];
                if (PropList.Count() > 0)
                {
                    foreach (string strPropDef in PropList)
                    {
                        propertyCell.Items.Add(strPropDef);
                    }
                }
                // The drop-down button shows only while the cell is current;
                // ChangeDGVCellStyleForUnselectedRow later sets the display style of every row
                // when the selection changes.
                propertyCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                propertyCell.DisplayStyleForCurrentCellOnly = true;
                propertyCell.FlatStyle = FlatStyle.Flat;
                DataGridViewCheckBoxCell releasedOnlyCell = (DataGridViewCheckBoxCell)DGVRevTbl.Rows[drpRowIndex].Cells[3];
                // Config entries mapped to "revision" or "revisione", in any letter case, are
                // redirected to the server's revision display name, and their released-only box is
                // forced off. RowPostPaint also locks that box for such rows.
                if (propValue.ToLowerInvariant().Equals("revisione") || propValue.ToLowerInvariant().Equals("revision"))
                {
                    // When no property with system name "revision" was found, this display name is
                    // empty, so the cell gets the empty string and the move checks treat the row
                    // as incomplete.
                    propertyCell.Value = serverrevisiondisplayname;
                    // The cell is given a boolean, which both Mono and .NET show as ticked or not;
                    // a click stores a boolean under Mono and the TrueValue/FalseValue strings
                    // "true"/"false" under .NET, and SaveRevsnTbl reads either.
                    releasedOnlyCell.Value = false;
                }
                else
                {
                    propertyCell.Value = propValue;
                    // isChecked is stored as a boolean; SaveRevsnTbl compares its lowercased
                    // string form with "true", so both True and "true" save as checked.
                    releasedOnlyCell.Value = isChecked;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, resmanager.GetString("VaultOptions"));
            }
            finally
            {
                // The flag is reset even when filling the row fails.
                NewRowAdded = false;
            }
            return drpRowIndex;
        }

        //Revision table information enabled or not based on controller
        private void CkbEnablRevsnTblCtrl_CheckedChanged(object sender, EventArgs e)
        {
            DisableEnableRevisionControl();
        }

        /// <summary>
        /// Only the selected tab page and its direct child controls are restyled.
        /// </summary>
        private void DisableEnableRevisionControl()
        {
            // The tab control follows the box, and the selected page's background turns light grey
            // when off and white when on.
            Tab_revision_control.Enabled = CkbEnablRevsnTblCtrl.Checked;
            if (!CkbEnablRevsnTblCtrl.Checked)
            {
                Tab_revision_control.SelectedTab.BackColor = ControlPaint.Light(Color.LightGray);
            }
            else
            {
                Tab_revision_control.SelectedTab.BackColor = Color.White;
            }
            foreach (Control ctrl in Tab_revision_control.SelectedTab.Controls)
            {
                // The grid's name "DGVRevTbl" matches this lowercase test, so the grid is restyled
                // only when the Mappings page is the selected tab.
                if (ctrl.Name.ToLowerInvariant() == "dgvrevtbl")
                {
                    if (!CkbEnablRevsnTblCtrl.Checked)
                    {
                        (ctrl as DataGridView).BackgroundColor = ControlPaint.Light(Color.LightGray);
                        (ctrl as DataGridView).Enabled = false;
                        (ctrl as DataGridView).EnableHeadersVisualStyles = false;
                        (ctrl as DataGridView).ColumnHeadersDefaultCellStyle.BackColor = ControlPaint.Light(Color.LightGray);
                        (ctrl as DataGridView).ColumnHeadersHeight = (int)ChangeDimValueAccordingToDPI(21, this);
                        foreach (DataGridViewRow row in (ctrl as DataGridView).Rows)
                        {
                            row.DefaultCellStyle.BackColor = ControlPaint.Light(Color.LightGray);
                            (row.Cells["ColCBs"] as DataGridViewCheckBoxCell).FlatStyle = FlatStyle.Flat;
                            (row.Cells["ColCBs"] as DataGridViewCheckBoxCell).Style.BackColor = ControlPaint.Light(Color.LightGray);
                            (row.Cells["ColCBs"] as DataGridViewCheckBoxCell).Style.ForeColor = ControlPaint.Light(Color.LightGray);
                            DataGridViewCell widthCell = row.Cells["Col_Width"];
                            // Width text gets the row's background colour so values are hidden
                            // while disabled. The checkbox colours above do the same for the check
                            // marks.
                            widthCell.Style.ForeColor = widthCell.Style.SelectionForeColor = row.DefaultCellStyle.BackColor;
                        }
                        BtnDelete.Enabled = false;
                        BtnMoveDown.Enabled = false;
                        BtnMoveUp.Enabled = false;
                        // Only Add is re-enabled below. Delete and the move buttons come back
                        // through SelectionChanged when row 0 is selected.
                        BtnAddRow.Enabled = false;
                        (ctrl as DataGridView).ClearSelection();
                    }
                    else
                    {
                        (ctrl as DataGridView).BackgroundColor = Color.White;
                        (ctrl as DataGridView).Enabled = true;
                        (ctrl as DataGridView).ColumnHeadersDefaultCellStyle.BackColor = Color.White;
                        (ctrl as DataGridView).ColumnHeadersHeight = (int)ChangeDimValueAccordingToDPI(21, this);
                        (ctrl as DataGridView).EnableHeadersVisualStyles = true;
                        int i = 0;
                        foreach (DataGridViewRow row in (ctrl as DataGridView).Rows)
                        {
                            // Rows at even positions are white and rows at odd positions are
                            // WhiteSmoke.
                            if (i % 2 == 0)
                            {
                                row.DefaultCellStyle.BackColor = Color.White;
                            }
                            else
                            {
                                row.DefaultCellStyle.BackColor = Color.WhiteSmoke;
                            }
                            i++;
                            (row.Cells["ColCBs"] as DataGridViewCheckBoxCell).FlatStyle = FlatStyle.Standard;
                            (row.Cells["ColCBs"] as DataGridViewCheckBoxCell).Style.BackColor = Color.White;
                            (row.Cells["ColCBs"] as DataGridViewCheckBoxCell).Style.ForeColor = Color.White;
                            DataGridViewCell widthCell = row.Cells["Col_Width"];
                            widthCell.Style.ForeColor = Color.Black;
                            widthCell.Style.SelectionForeColor = SystemColors.HighlightText;

                        }
                        BtnAddRow.Enabled = true;
                        if ((ctrl as DataGridView).Rows.Count > 0)
                            ((ctrl as DataGridView).Rows[0]).Selected = true;
                    }
                }
            }
        }

        //On click on drop down then below action is performed
        private void DGVRevTbl_SelectionChanged(object sender, EventArgs e)
        {

            try
            {
                // Returns without touching the buttons when nothing is selected, as right after
                // ClearSelection in DisableEnableRevisionControl.
                if (DGVRevTbl.SelectedCells == null || DGVRevTbl.SelectedCells.Count == 0 || DGVRevTbl.SelectedRows.Count == 0)
                    return;
                // With FullRowSelect on and MultiSelect off, the first selected cell gives the
                // single selected row (Mono clears the row before its cells on a row change).
                int rowIndex = DGVRevTbl.SelectedCells[0].RowIndex;
                BtnDelete.Enabled = true;
                // Example: with 4 rows and row 3 selected, Up is on and Down is off; with row 0
                // selected, Up is off and Down is on.
                BtnMoveUp.Enabled = rowIndex > 0;
                BtnMoveDown.Enabled = rowIndex < DGVRevTbl.Rows.Count - 1;
                // A row whose property or header is an empty string cannot move. Null values do
                // not count here.
                if ((DGVRevTbl.Rows[rowIndex].Cells["ColVaultProps"].Value != null && DGVRevTbl.Rows[rowIndex].Cells["ColVaultProps"].Value.ToString() == string.Empty) || (DGVRevTbl.Rows[rowIndex].Cells["Col_Header"].Value != null && DGVRevTbl.Rows[rowIndex].Cells["Col_Header"].Value.ToString() == string.Empty))
                {
                    BtnMoveDown.Enabled = false;
                    BtnMoveUp.Enabled = false;
                }
                // The second-to-last row cannot move down past an incomplete last row.
                if (rowIndex == DGVRevTbl.RowCount - 2)
                {
                    // The test is that the last row's property cell is set and its header is the
                    // empty string.
                    if (DGVRevTbl.Rows[rowIndex + 1].Cells["ColVaultProps"].Value != null && DGVRevTbl.Rows[rowIndex + 1].Cells["Col_Header"].Value.ToString() == string.Empty)
                    {
                        BtnMoveDown.Enabled = false;
                    }
                }
                // The combo styles are updated after the buttons; the guard at the top makes sure
                // a selected row exists for that method to read.
                ChangeDGVCellStyleForUnselectedRow();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, resmanager.GetString("VaultOptions"));
            }
        }

        /// <summary>
        /// Called from SelectionChanged once a selected row is known to exist.
        /// </summary>
        private void ChangeDGVCellStyleForUnselectedRow()
        {
            foreach (DataGridViewRow r in DGVRevTbl.Rows)
            {
                // Only the selected row shows its drop-down button. This assumes a selected row
                // exists.
                if (r.Index == DGVRevTbl.SelectedRows[0].Index)
                {
                    DataGridViewComboBoxCell propertyCell = (DataGridViewComboBoxCell)r.Cells["ColVaultProps"];
                    propertyCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                }
                else
                {
                    DataGridViewComboBoxCell propertyCell = (DataGridViewComboBoxCell)r.Cells["ColVaultProps"];
                    propertyCell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                }
            }
        }

        /// <summary>
        /// Handling this event keeps DataGridView from showing its default error dialog, for
        /// example when a row's value is not among its combo items.
        /// </summary>
        private void DGVRevTbl_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Only header edits made by the user after Load are checked: null becomes empty, a blank
        /// header over a blank one is rejected, and a header equal to another row's, ignoring case,
        /// is rejected. Tag keeps the last accepted text to restore.
        /// </summary>
        private void DGVRevTbl_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!FormLoaded)
                return;
            if (e.ColumnIndex == 0 && !NewRowAdded)
            {
                DataGridViewCell cell_colheader = ((DataGridView)sender).Rows[e.RowIndex].Cells[0];
                string new_header_text = (string)cell_colheader.Value;
                if (new_header_text == null)
                {
                    new_header_text = string.Empty;
                }
                // Tag holds the last accepted header, seeded by AddColmnInRvsnTbl with the row's
                // initial header.
                string old_header_text = (string)cell_colheader.Tag;
                // The handler is detached while the normalized value is written back, so the write
                // does not re-enter this method.
                DGVRevTbl.CellValueChanged -= DGVRevTbl_CellValueChanged;
                cell_colheader.Value = new_header_text;
                DGVRevTbl.CellValueChanged += DGVRevTbl_CellValueChanged;
                // This blocks only when both the new and the previous header are blank. Clearing a
                // header that had text goes on to the duplicate check and is accepted; blank
                // headers are then caught by Add and OK.
                if (string.IsNullOrWhiteSpace(new_header_text.Trim()) == true && string.IsNullOrWhiteSpace(old_header_text.Trim()) == true)
                {
                    MessageBox.Show(resmanager.GetString("ColumnHeaderCannotBeEmpty"), resmanager.GetString("VaultOptions"));
                    DGVRevTbl.CellValueChanged -= DGVRevTbl_CellValueChanged;
                    // Both values are blank at this point, so the trimmed old header is the empty
                    // string and the cell ends up empty.
                    cell_colheader.Value = old_header_text.Trim();
                    DGVRevTbl.CellValueChanged += DGVRevTbl_CellValueChanged;
                    // Selecting the last row raises SelectionChanged, which recomputes the
                    // buttons.
                    DGVRevTbl.Rows[DGVRevTbl.RowCount - 1].Selected = true;
                }
                else
                {
                    //Checking column header name validation
                    List<string> columnname = DGVRevTbl.Rows.Cast<DataGridViewRow>().Where(row => row.Index != e.RowIndex && string.IsNullOrWhiteSpace((string)row.Cells[0].Value) == false).Select(row => row.Cells[0].Value.ToString().ToLowerInvariant()).ToList();
                    // Example: with "Rev" and "Date" in other rows, typing "rev" finds "rev" in
                    // the lowercase list and is rejected; blank headers in other rows are left out
                    // of the list and never count as duplicates.
                    if (columnname.Contains(new_header_text.ToLowerInvariant()))
                    {
                        MessageBox.Show(resmanager.GetString("ColumnHeaderAlreadyExists"), resmanager.GetString("VaultOptions"));
                        // Setting Value back re-enters this handler with the restored text. That
                        // text passes the duplicate check, and Tag is set back to it.
                        cell_colheader.Tag = cell_colheader.Value;
                        cell_colheader.Value = old_header_text;
                    }
                    else
                    {
                        // The accepted text becomes the new restore point for the next edit of
                        // this cell.
                        cell_colheader.Tag = cell_colheader.Value;
                    }
                }
            }
        }

        private void DGVRevTbl_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (!FormLoaded || DGVRevTbl.SelectedCells.Count == 0)
                return;
            // This enters edit mode on a single click.
            DGVRevTbl.BeginEdit(true);
            //if remove text before sorting enabling off
            int rowIndex = DGVRevTbl.SelectedCells[0].RowIndex;
            // This only turns the move buttons off; SelectionChanged and CellMouseClick are what
            // turn them back on.
            if ((DGVRevTbl.Rows[rowIndex].Cells["ColVaultProps"].Value != null && DGVRevTbl.Rows[rowIndex].Cells["ColVaultProps"].Value.ToString() == string.Empty) || (DGVRevTbl.Rows[rowIndex].Cells["Col_Header"].Value != null && DGVRevTbl.Rows[rowIndex].Cells["Col_Header"].Value.ToString() == string.Empty))
            {
                BtnMoveDown.Enabled = false;
                BtnMoveUp.Enabled = false;
            }
        }

        /// <summary>
        /// Adding data to Combobox cell of the given row
        /// </summary>
        private DataGridViewComboBoxCell AddDataInComboBoxCell(int indx)
        {
            DataGridViewComboBoxCell comboCell = null;
            // Collects the lowercased property values of rows whose value is not in PropList.
            // PropList names are then removed only when they equal one of those lowercased values
            // exactly, and the given row's combo items are rebuilt from what remains.
            List<string> colNames = DGVRevTbl.Rows.Cast<DataGridViewRow>().Where(row => !string.IsNullOrWhiteSpace((string)row.Cells[1].Value) && !PropList.Contains((string)row.Cells[1].Value)).Select(row => row.Cells[1].Value.ToString().ToLowerInvariant()).ToList();
            if (colNames != null)
            {
                // This reassigns the shared PropList, so rows added later by AddColmnInRvsnTbl
                // receive the narrowed list.
                PropList = colNames.Count() > 0 ? PropList.Where(propName => !colNames.Contains(propName)).ToList() : PropList;
                comboCell = (DataGridViewComboBoxCell)DGVRevTbl.Rows[indx].Cells[1];
                if (comboCell.Items.Count > 0)
                    comboCell.Items.Clear();
                foreach (string strPropDef in PropList)
                    comboCell.Items.Add(strPropDef);
            }
            if (comboCell.Selected.ToString() == null)
            {
                BtnMoveUp.Enabled = false;
                BtnMoveDown.Enabled = false;
            }
            return comboCell;
        }

        private void DGVRevTbl_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (!FormLoaded)
                return;
            // Committing the edit lets CellValueChanged run before focus moves on.
            DGVRevTbl.EndEdit();
        }

        private void DGVRevTbl_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Row -1 is the header row. Column 3's empty header text is replaced by an image
            // centred horizontally and set 3 pixels down. Example: a cell width of 40 and an image
            // width of 16 give an X offset of 12.
            if (e.RowIndex == -1 && e.ColumnIndex == 3)
            {
                // Only the background is painted, with no selection colour and no content, so the
                // empty header text does not show under the image.
                e.PaintBackground(e.ClipBounds, false);

                var location = e.CellBounds.Location;
                var pic = Properties.Resources.Checkbox_Colmn_header;
                var offsetX = (e.CellBounds.Width - pic.Width) / 2;
                location.X += offsetX;
                location.Y += 3;
                e.Graphics.DrawImage(pic, location);
                e.Handled = true;
            }
        }

        //Add row for column
        private void BtnAddRow_Click(object sender, EventArgs e)
        {

            // A row is added only when the current rows are complete. With one row, it needs a
            // header and a property. With more rows, the last header, the previous header, the
            // last property and the last width must be filled. Otherwise the checks below report
            // the first missing item and nothing is added.
            int addRow = 0;
            int lastRowIndex = DGVRevTbl.Rows.Count - 1;
            // With an empty grid a blank row is added without any check, and the method returns
            // before validation.
            if (lastRowIndex == -1)
            {
                // Each adding path clears the selection, focuses the grid, and selects the new row
                // and its header cell so typing can start there.
                int indx = AddColmnInRvsnTbl();
                DGVRevTbl.ClearSelection();
                DGVRevTbl.Focus();
                DGVRevTbl.Rows[indx].Selected = true;
                DGVRevTbl.Rows[indx].Cells[0].Selected = true;
                addRow = 1;
            }
            else if (lastRowIndex == 0 && !string.IsNullOrWhiteSpace((string)DGVRevTbl.Rows[lastRowIndex].Cells[0].Value) && !string.IsNullOrWhiteSpace((string)DGVRevTbl.Rows[lastRowIndex].Cells[1].Value))
            {
                int indx = AddColmnInRvsnTbl();
                DGVRevTbl.ClearSelection();
                DGVRevTbl.Focus();
                DGVRevTbl.Rows[indx].Selected = true;
                DGVRevTbl.Rows[indx].Cells[0].Selected = true;
                addRow = 1;
            }
            else if (lastRowIndex > 0 && !string.IsNullOrWhiteSpace((string)DGVRevTbl.Rows[lastRowIndex].Cells[0].Value) && !string.IsNullOrWhiteSpace((string)DGVRevTbl.Rows[lastRowIndex - 1].Cells[0].Value) && !string.IsNullOrWhiteSpace((string)DGVRevTbl.Rows[lastRowIndex].Cells[1].Value) && !string.IsNullOrWhiteSpace(Convert.ToString(DGVRevTbl.Rows[lastRowIndex].Cells[2].Value)))
            {
                int indx = AddColmnInRvsnTbl();
                DGVRevTbl.ClearSelection();
                DGVRevTbl.Focus();
                DGVRevTbl.Rows[indx].Selected = true;
                DGVRevTbl.Rows[indx].Cells[0].Selected = true;
                addRow = 1;
            }

            if (lastRowIndex == -1)
                return;

            //only when control comes here this msg will come
            if (lastRowIndex == 0)
            {
                // With a single row only a blank header is reported at this point; width and
                // property are checked below.
                if (string.IsNullOrWhiteSpace((string)DGVRevTbl.Rows[lastRowIndex].Cells[0].Value))
                {
                    MessageBox.Show(resmanager.GetString("ColumnHeaderCannotBeEmpty"), resmanager.GetString("VaultOptions"));
                    return;
                }
            }
            else if (string.IsNullOrWhiteSpace((string)DGVRevTbl.Rows[lastRowIndex].Cells[0].Value) || string.IsNullOrWhiteSpace((string)DGVRevTbl.Rows[lastRowIndex - 1].Cells[0].Value))
            {
                // With two or more rows, a blank header in either of the last two rows gives the
                // same message.
                MessageBox.Show(resmanager.GetString("ColumnHeaderCannotBeEmpty"), resmanager.GetString("VaultOptions"));
                return;
            }

            // Reached only when no row was added and no header problem was reported; the width
            // checks run before the property check.
            if (addRow == 0)
            {
                if (lastRowIndex == 0)
                {
                    var widthValue = DGVRevTbl.Rows[lastRowIndex].Cells[2].Value;
                    if (widthValue == null || string.IsNullOrWhiteSpace(widthValue.ToString()))
                    {
                        MessageBox.Show(resmanager.GetString("ColumnWidthCannotBeEmpty"), resmanager.GetString("VaultOptions"));
                        return;
                    }
                    else
                    {
                        double val;
                        // Parsed with the invariant culture, whereas OK parses widths with the
                        // current culture.
                        if (double.TryParse(widthValue.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out val))
                        {
                            // Example: "0" and "0.0" parse to 0 and are rejected; "1,5" parses as
                            // 15 under the invariant culture, because NumberStyles.Any allows
                            // thousands separators.
                            if (val == 0)
                            {
                                MessageBox.Show(resmanager.GetString("ColumnWidthCannotBeZero"), resmanager.GetString("VaultOptions"));
                                return;
                            }
                        }
                        else
                        {
                            MessageBox.Show(resmanager.GetString("ColumnWidthCannotBeSpecialCharacters"), resmanager.GetString("VaultOptions"));
                            return;
                        }
                    }
                }
                else
                {
                    // The last row and the row before it are checked in that order, and the first
                    // bad width ends the method with one message.
                    foreach (object widthValue in new object[] { DGVRevTbl.Rows[lastRowIndex].Cells[2].Value, DGVRevTbl.Rows[lastRowIndex - 1].Cells[2].Value })
                    {
                        if (widthValue == null || string.IsNullOrWhiteSpace(widthValue.ToString()))
                        {
                            MessageBox.Show(resmanager.GetString("ColumnWidthCannotBeEmpty"), resmanager.GetString("VaultOptions"));
                            return;
                        }
                        else
                        {
                            double val;
                            if (double.TryParse(widthValue.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out val))
                            {
                                if (val == 0)
                                {
                                    MessageBox.Show(resmanager.GetString("ColumnWidthCannotBeZero"), resmanager.GetString("VaultOptions"));
                                    return;
                                }
                            }
                            else
                            {
                                MessageBox.Show(resmanager.GetString("ColumnWidthCannotBeSpecialCharacters"), resmanager.GetString("VaultOptions"));
                                return;
                            }
                        }
                    }
                }
                // The property is checked last, so a row with both a bad width and no property
                // reports only the width.
                if (string.IsNullOrWhiteSpace((string)DGVRevTbl.Rows[lastRowIndex].Cells[1].Value))
                {
                    MessageBox.Show(resmanager.GetString("PleaseMapPropertyToColumnHeader"), resmanager.GetString("VaultOptions"));
                }
            }
        }

        //Delete selected column from 'revision table'
        private void BtnDelete_Click(object sender, EventArgs e)
        {
            // The row removed is the one holding the first selected cell; with nothing selected,
            // indexing throws and the catch shows the message.
            try
            {
                //if remove text before sorting enabling off
                DGVRevTbl.Rows.RemoveAt(DGVRevTbl.SelectedCells[0].RowIndex);
                DGVRevTbl.Refresh();
                DGVRevTbl.Focus();
                // Delete is turned off when one row or none is left. SelectionChanged turns it
                // back on.
                if (DGVRevTbl.RowCount == 1 || DGVRevTbl.RowCount == 0)
                {
                    BtnDelete.Enabled = false;
                }
                DGVRevTbl.Focus();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, resmanager.GetString("VaultOptions"));
            }
        }

        //Moveup selected column in 'revision table'
        private void BtnMoveUp_Click(object sender, EventArgs e)
        {
            try
            {
                // Uses the single selected row, since the grid selects full rows with MultiSelect
                // off. Exceptions here, such as an empty selection, are swallowed without a
                // message; SwapRows reports its own.
                int currrow = DGVRevTbl.SelectedRows[0].Index;
                // The grid scrolls one row when the moved row falls outside the visible range.
                SwapRows(currrow, currrow - 1);
                int selectedRowIndex = DGVRevTbl.SelectedCells[0].RowIndex;
                // Example: with rows 5 to 9 displayed, a row moved up to index 4 lies above the
                // window, so the first displayed row becomes 4.
                if (selectedRowIndex < DGVRevTbl.FirstDisplayedScrollingRowIndex || selectedRowIndex >= (DGVRevTbl.FirstDisplayedScrollingRowIndex + DGVRevTbl.DisplayedRowCount(false)))
                {
                    DGVRevTbl.FirstDisplayedScrollingRowIndex = DGVRevTbl.FirstDisplayedScrollingRowIndex - 1;
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        //Movedown selected column in 'revision table'
        private void BtnMoveDown_Click(object sender, EventArgs e)
        {
            try
            {
                // Mirrors the move up, with the target one row lower and the scroll window shifted
                // down by one.
                int currrow = DGVRevTbl.SelectedRows[0].Index;
                SwapRows(currrow, currrow + 1);
                int selectedRowIndex = DGVRevTbl.SelectedCells[0].RowIndex;
                // Example: with rows 5 to 9 displayed, a row moved down to index 10 lies at or
                // past 5 plus 5, so the first displayed row becomes 6.
                if (selectedRowIndex < DGVRevTbl.FirstDisplayedScrollingRowIndex || selectedRowIndex >= (DGVRevTbl.FirstDisplayedScrollingRowIndex + DGVRevTbl.DisplayedRowCount(false)))
                {
                    DGVRevTbl.FirstDisplayedScrollingRowIndex = DGVRevTbl.FirstDisplayedScrollingRowIndex + 1;
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        //for swaping or moving up or down within rows
        private void SwapRows(int selectdIndx, int swapIndx)
        {
            try
            {
                // Falls back to the current row when nothing is selected.
                if (DGVRevTbl.SelectedCells.Count == 0) DGVRevTbl.CurrentRow.Selected = true;
                // Both row objects are taken before any removal, so the two indexes refer to the
                // original positions.
                DataGridViewRow swapRow = DGVRevTbl.Rows[swapIndx];
                DataGridViewRow currentRow = DGVRevTbl.Rows[selectdIndx];
                DGVRevTbl.Focus();
                // Both rows are removed and reinserted, and the row objects keep their values and
                // Tags. Example, swapping row 3 with row 2 for A at 2 and B at 3: remove B, insert
                // B at 2 to give B then A, remove A, insert A at 3, ending with B at 2 and A at 3.
                // The same steps work for moving down.
                DGVRevTbl.Rows.Remove(currentRow);
                DGVRevTbl.Focus();
                DGVRevTbl.Rows.Insert(swapIndx, currentRow);
                DGVRevTbl.Focus();
                DGVRevTbl.Rows.Remove(swapRow);
                DGVRevTbl.Focus();
                DGVRevTbl.Rows.Insert(selectdIndx, swapRow);
                DGVRevTbl.Focus();
                // The selection follows the moved row.
                DGVRevTbl.Rows[swapIndx].Selected = true;
                DGVRevTbl.Focus();
                if (DGVRevTbl.SelectedCells == null || DGVRevTbl.SelectedCells.Count == 0)
                    return;
                int rowIndex = DGVRevTbl.SelectedCells[0].RowIndex;
                DGVRevTbl.Focus();
                BtnDelete.Enabled = true;
                // Button states are set for the row at its new index: Up unless it is first, Down
                // unless it is last.
                BtnMoveUp.Enabled = rowIndex > 0;
                DGVRevTbl.Focus();
                BtnMoveDown.Enabled = rowIndex != (DGVRevTbl.Rows.Count - 1);
                if (rowIndex == DGVRevTbl.RowCount - 2)
                {
                    if (DGVRevTbl.Rows[rowIndex + 1].Cells["ColVaultProps"].Value != null && DGVRevTbl.Rows[rowIndex + 1].Cells["ColVaultProps"].Value.ToString() == string.Empty)
                    {
                        BtnMoveDown.Enabled = false;
                    }
                }
                DGVRevTbl.Update();
                DGVRevTbl.Refresh();
                DGVRevTbl.Focus();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, resmanager.GetString("VaultOptions"));
            }
        }

        //Show ToolTip for revision table controls
        private void BtnAddRow_MouseHover(object sender, EventArgs e)
        {
            // The tooltip text is set again from the resource key on every hover of this button.
            ToolTp.SetToolTip((Button)sender, resmanager.GetString("Add"));
        }

        private void BtnDelete_MouseHover(object sender, EventArgs e)
        {
            ToolTp.SetToolTip((Button)sender, resmanager.GetString("Delete"));
        }

        private void BtnMoveUp_MouseHover(object sender, EventArgs e)
        {
            ToolTp.SetToolTip((Button)sender, resmanager.GetString("MoveUp"));
        }

        private void BtnMoveDown_MouseHover(object sender, EventArgs e)
        {
            ToolTp.SetToolTip((Button)sender, resmanager.GetString("MoveDown"));
        }

        //Check 'revision table' title is filled correctly
        private void TxtRevision_history_Leave(object sender, EventArgs e)
        {
            // A blank title is replaced with the localized default, and focus returns to the box.
            if (string.IsNullOrWhiteSpace(TxtRevision_history.Text))
            {
                MessageBox.Show(resmanager.GetString("TitleCannotBeEmpty"), resmanager.GetString("VaultOptions"));
                TxtRevision_history.Text = resmanager.GetString("RevisionHistory");
                TxtRevision_history.Focus();
            }
            else
                TxtRevision_history.Tag = TxtRevision_history.Text;
        }

        //Add or remove 'revision priority levels'
        private void RevLevels_CheckedChanged(object sender, EventArgs e)
        {
            if (FormLoaded)
                RevsnLevelsActions();
        }

        private void RevsnLevelsActions()
        {
            try
            {
                // At least one revision level stays checked. The only checked box is disabled so
                // it cannot be cleared, and the precedence rules stay editable only with two or
                // more levels checked. At most one box is disabled at a time, so Find is enough to
                // re-enable it. With none checked, nothing is locked.
                if (cbList.Count(cBox => cBox.Checked) == 1)
                {
                    // Example: with only Secondary checked, Secondary and the precedence panel are
                    // disabled; checking Primary makes two checked, so the disabled Secondary is
                    // found, re-enabled, and the panel is enabled.
                    cbList.Find(cBox => cBox.Checked).Enabled = false;
                    PnlPrecRule.Enabled = false;
                }
                else
                {
                    CheckBox ckb = cbList.Find(cBox => cBox.Enabled == false);
                    if (ckb != null)
                        ckb.Enabled = true;
                    PnlPrecRule.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, resmanager.GetString("VaultOptions"));
            }
        }

        /// <summary>
        /// The radio buttons are editable only while precedence rules are applied.
        /// </summary>
        private void CkbApply_precedence_CheckedChanged(object sender, EventArgs e)
        {
            if (!FormLoaded)
                return;
            RdbHigher_Revision_levels.Enabled = ((CheckBox)sender).Checked;
            RdbLower_Revision_levels.Enabled = ((CheckBox)sender).Checked;
        }

        //Save the changes into 'VaultConfig' class object
        private void SaveRevsnTbl()
        {
            try
            {

                MappingsColumns clm;
                // The array is sized to the row count up front; x fills it in row order, and both
                // x and Order are 16-bit values.
                MappingsColumns[] columnField = new MappingsColumns[DGVRevTbl.Rows.Count];
                Int16 x = 0;
                foreach (DataGridViewRow r in DGVRevTbl.Rows)
                {
                    clm = new MappingsColumns();
                    clm.Name = (string)r.Cells[0].Value;
                    clm.Property = (string)r.Cells[1].Value;
                    double width_value;
                    // This parse uses the current culture, as the grid shows the width and as OK's
                    // check reads it: "12.5" reads as 12.5 in English and "12,5" in German. Text
                    // that does not parse leaves the width at 0.
                    double.TryParse(r.Cells[2].Value?.ToString(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out width_value);

                    //Now load document specific settings
                    Settings acSet = CUtility.ReadData(acDoc);
                    // The grid shows only the width for the drawing's unit. The other unit's width
                    // is copied from the loaded config entry with the same header name, matched
                    // exactly and case-sensitively, or becomes 0 when the header is new or
                    // renamed. Example: in an inch drawing, row "Rev" at 0.5 saves WidthInInches
                    // 0.5 and keeps the stored WidthInMm of "Rev". config.ColumnsField still holds
                    // the loaded entries here because it is replaced only after the loop.
                    var loadedColumn = config.ColumnsField.FirstOrDefault(c => c.Name == clm.Name);

                    //Save the width in both inches and mm
                    if (acSet.DrawingUnit == Settings.EnumUnitType.UnitInchDec)
                    {
                        clm.WidthInInches = width_value;
                        clm.WidthInMm = loadedColumn?.WidthInMm ?? 0;
                    }
                    else
                    {
                        clm.WidthInMm = width_value;
                        clm.WidthInInches = loadedColumn?.WidthInInches ?? 0;
                    }

                    // Example: a boolean true gives "True", lowercased to "true"; the column's
                    // TrueValue string "true" matches too; a null value converts to an empty
                    // string and saves as unchecked.
                    clm.Checked = Convert.ToString(r.Cells[3].Value).ToLowerInvariant() == "true";
                    // Order is the row's position after any moves, so the saved order follows the
                    // grid.
                    clm.Order = (Int16)r.Index;//Get the current order insted of recorded order changes
                    columnField[x] = clm;
                    x++;
                }
                // The array is assigned only after every row succeeds, so an exception partway
                // leaves the loaded entries in config.
                config.ColumnsField = columnField;
            }
            catch (Exception)
            {
                // OK shows the message, and neither writes the file nor closes.
                throw;
            }
        }

        //Save the whole options then close the form
        private void BtnOk_Click(object sender, EventArgs e)
        {
            // Validation order is headers, properties, widths row by row, then the revision
            // mapping; the first failure shows a message and returns without writing.
            try
            {
                // Config is null when the constructor's load failed or after an earlier OK
                // returned from validation, because the finally block below clears it. GetConfig
                // also creates xmlSer and util, which the write below needs.
                if (config == null)
                {
                    config = GetConfig();
                }
                config.AutoLogin = CkbAutomaticLogin.Checked;
                // Without a connection only AutoLogin changes; everything else is written back as
                // loaded.
                if (Vault_Conn != null)
                {
                    // The tab control's Enabled state mirrors CkbEnablRevsnTblCtrl, as
                    // DisableEnableRevisionControl sets it from the box.
                    config.EnableRevisionTblCtrls = Tab_revision_control.Enabled;
                    // With revision table control off, the table settings keep their loaded values
                    // and only the enabled flag is updated.
                    if (CkbEnablRevsnTblCtrl.Checked)
                    {
                        // Headers are trimmed before the test, so whitespace-only headers count as
                        // empty; the property test below does not trim.
                        var anyHeaderEmpty = DGVRevTbl.Rows.Cast<DataGridViewRow>().Any(x => string.IsNullOrEmpty(x.Cells[0].Value.ToString().Trim()));
                        if (anyHeaderEmpty)
                        {
                            MessageBox.Show(resmanager.GetString("ColumnHeaderCannotBeEmpty"), resmanager.GetString(formtitle));
                            return;
                        }

                        bool anyPropertyEmpty = DGVRevTbl.Rows.Cast<DataGridViewRow>().Any(x => string.IsNullOrEmpty(x.Cells[1].Value.ToString()));
                        if (anyPropertyEmpty)
                        {
                            MessageBox.Show(resmanager.GetString("PleaseMapPropertyToColumnHeader"), resmanager.GetString(formtitle));
                            return;
                        }
                        else
                        {
                            // An invalid width cell is cleared and opened for editing before
                            // returning.
                            foreach (DataGridViewRow r in DGVRevTbl.Rows)
                            {
                                // Rows are checked from top to bottom, and only the first bad
                                // width is reported and opened for editing.
                                DataGridViewCell dgvcell = r.Cells[2];
                                var widthValue = dgvcell.Value;
                                if (widthValue == null || string.IsNullOrWhiteSpace(widthValue.ToString()))
                                {
                                    MessageBox.Show(resmanager.GetString("ColumnWidthCannotBeEmpty"), resmanager.GetString(formtitle));
                                    dgvcell.Value = "";
                                    DGVRevTbl.ClearSelection();
                                    DGVRevTbl.CurrentCell = dgvcell;
                                    dgvcell.Selected = true;
                                    DGVRevTbl.BeginEdit(true);
                                    return;
                                }
                                else
                                {
                                    double columnwidthval = 0;
                                    // This parse uses the current culture with the default float
                                    // and thousands styles. Example: under a culture with comma
                                    // decimals, "12,5" passes here as 12.5, the same number
                                    // SaveRevsnTbl stores.
                                    if (double.TryParse(widthValue.ToString(), out columnwidthval))
                                    {
                                        if (columnwidthval == 0)
                                        {
                                            MessageBox.Show(resmanager.GetString("ColumnWidthCannotBeZero"), resmanager.GetString(formtitle));
                                            dgvcell.Value = "";
                                            DGVRevTbl.ClearSelection();
                                            DGVRevTbl.CurrentCell = dgvcell;
                                            dgvcell.Selected = true;
                                            DGVRevTbl.BeginEdit(true);
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show(resmanager.GetString("ColumnWidthCannotBeSpecialCharacters"), resmanager.GetString(formtitle));
                                        dgvcell.Value = "";
                                        DGVRevTbl.ClearSelection();
                                        DGVRevTbl.CurrentCell = dgvcell;
                                        dgvcell.Selected = true;
                                        DGVRevTbl.BeginEdit(true);
                                        return;
                                    }
                                }
                            }

                            //Adding validation for revision mapping
                            bool revisionMapped = false;
                            foreach (DataGridViewRow r in DGVRevTbl.Rows)
                            {
                                DataGridViewComboBoxCell comboCell = r.Cells["ColVaultProps"] as DataGridViewComboBoxCell;
                                if (comboCell != null)
                                {
                                    // A row counts as the revision mapping when the server's
                                    // revision display name contains the row's value, compared in
                                    // lowercase. Example: with a display name of "Revision", the
                                    // value "Revision" passes and "Revision Scheme" does not.
                                    // Blank values were rejected above. When no property with
                                    // system name "revision" was found, no row can pass.
                                    if (serverrevisiondisplayname.ToLowerInvariant().Contains(comboCell.Value.ToString().ToLowerInvariant()))
                                    {
                                        revisionMapped = true;
                                        break;
                                    }
                                }
                            }

                            if (!revisionMapped)
                            {
                                MessageBox.Show(resmanager.GetString("MappingToTheVaultPropertyRevisionIsAPreRequisitePleaseEnsureAValidMappingIsInPlaceAndTryAgain"), resmanager.GetString(formtitle));
                                return;
                            }
                        }
                        // AutoLogin and the enabled flag were assigned before the checks, but a
                        // rejected OK returns before the write and the finally block discards
                        // config, so nothing partial reaches the file.
                        config.IgnoreViewOnlyChanges = CkbIgnorViewOnlyChangs.Checked;
                        config.Title = TxtRevision_history.Text;
                        config.Contents.Version = (string)CmbVrsn.SelectedItem;
                        config.Contents.Revision = (string)CmbRvsn.SelectedItem;
                        config.Contents.LimitRows = CkbLimit_No_Of_Rows.Checked;
                        config.Contents.UpdateLatestRevisionOnly = CkbUpdt_latst_revsn.Checked;
                        // Numdrp holds whole numbers from its minimum of 1 up to its default
                        // maximum of 100, so the cast to short stays in range.
                        config.Contents.RowsCount = (short)Numdrp.Value;
                        config.FiltersLevels.Primary = CkbPrimary.Checked;
                        config.FiltersLevels.Secondary = CkbSecondary.Checked;
                        config.FiltersLevels.Tertiary = CkbTertiary.Checked;
                        // The panel is disabled only when exactly one revision level is checked,
                        // so this records whether precedence rules could be edited.
                        config.FiltersPrecedenceRules.Enabled = PnlPrecRule.Enabled;
                        config.FiltersPrecedenceRules.Checked = CkbApply_precedence.Checked;
                        // Any state other than Lower is saved as "High", matching LoadConfig's
                        // check.
                        config.FiltersPrecedenceRules.Display = RdbLower_Revision_levels.Checked ? "Low" : "High";
                        config.OmitIntialRow = CkbOmit_Initial_revsn.Checked;
                        // This runs last, after all validation has passed.
                        SaveRevsnTbl();
                    }
                }
                // The file at util.ConfigFile is overwritten even when it was read from the
                // fallback path.
                var oWriter = new StreamWriter(util.ConfigFile);
                // If Serialize throws, the catch shows the message and the form stays open.
                xmlSer.Serialize(oWriter, config);
                oWriter.Close();
                // The form closes only after the write succeeds.
                this.Close();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, resmanager.GetString("VaultOptions"));
            }
            finally
            {
                // This finally block also runs after every validation return above, so a failed OK
                // leaves config and xmlSer null. The next OK reloads the file through GetConfig,
                // which recreates both, and then rereads every value from the controls.
                xmlSer = null;
                config = null;
            }
        }

        //Enable or disable move buttons
        private void DGVRevTbl_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                // Only rows below the first are adjusted: a click in the property column turns Up
                // on, and the checks below may turn both buttons off again. Exceptions, such as an
                // empty selection, are ignored.
                int rowIndex = DGVRevTbl.SelectedCells[0].RowIndex;
                if (rowIndex > 0)
                {
                    if (((DataGridView)sender).CurrentCell.ColumnIndex == 1)
                    {
                        BtnMoveUp.Enabled = true;
                    }
                    if ((DGVRevTbl.Rows[rowIndex].Cells["ColVaultProps"].Value != null && DGVRevTbl.Rows[rowIndex].Cells["ColVaultProps"].Value.ToString() == string.Empty) || (DGVRevTbl.Rows[rowIndex].Cells["Col_Header"].Value != null && DGVRevTbl.Rows[rowIndex].Cells["Col_Header"].Value.ToString() == string.Empty))
                    {
                        BtnMoveDown.Enabled = false;
                        BtnMoveUp.Enabled = false;
                    }
                    if (rowIndex == DGVRevTbl.RowCount - 2)
                    {
                        if (DGVRevTbl.Rows[rowIndex + 1].Cells["ColVaultProps"].Value != null && DGVRevTbl.Rows[rowIndex + 1].Cells["Col_Header"].Value.ToString() == string.Empty)
                        {
                            BtnMoveDown.Enabled = false;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Numdrp is editable only while rows are limited.
        /// </summary>
        private void CkbLimit_No_Of_Rows_CheckedChanged(object sender, EventArgs e)
        {
            if (CkbLimit_No_Of_Rows.Checked)
            {
                Numdrp.Enabled = true;
            }
            else
            {
                Numdrp.Enabled = false;
            }
        }

        private void DGVRevTbl_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // DataGridView reuses its editing controls, so the handler is removed before being
            // added to avoid attaching it twice. It is attached only while the last row's header
            // or property is being edited.
            if (DGVRevTbl.CurrentCell.RowIndex == DGVRevTbl.RowCount - 1 && DGVRevTbl.CurrentCell.ColumnIndex == 1 && e.Control is ComboBox)
            {

                ComboBox comboBox = e.Control as ComboBox;
                comboBox.SelectedIndexChanged -= LastColumnComboSelectionChanged;
                comboBox.SelectedIndexChanged += LastColumnComboSelectionChanged;
            }
            else if (DGVRevTbl.CurrentCell.RowIndex == DGVRevTbl.RowCount - 1 && DGVRevTbl.CurrentCell.ColumnIndex == 0 && e.Control is TextBox)
            {

                TextBox dataGridViewTextBox = e.Control as TextBox;
                dataGridViewTextBox.TextChanged -= LastColumnHeaderTextChanged;
                dataGridViewTextBox.TextChanged += LastColumnHeaderTextChanged;
            }
        }

        private void LastColumnComboSelectionChanged(object sender, EventArgs e)
        {
            DataGridViewComboBoxEditingControl editingControl =
            sender as DataGridViewComboBoxEditingControl;
            // Buttons are updated from the text being edited, before the value is committed.
            disableEnableButtonForLastRow(editingControl.EditingControlFormattedValue.ToString(), false);
        }

        private void LastColumnHeaderTextChanged(object sender, EventArgs e)
        {
            DataGridViewTextBoxEditingControl editingControl =
            sender as DataGridViewTextBoxEditingControl;
            disableEnableButtonForLastRow(editingControl.EditingControlFormattedValue.ToString(), true);
        }
        /// <summary>
        /// Called on every keystroke or selection in the last row's header or property editor, so
        /// the buttons follow text that has not yet been committed to the cell.
        /// </summary>
        private void disableEnableButtonForLastRow(string celvalue, bool colheader)
        {
            if (DGVRevTbl.SelectedCells == null || DGVRevTbl.SelectedCells.Count == 0)
                return;
            int rowIndex = DGVRevTbl.SelectedCells[0].RowIndex;
            // Delete is only ever turned on here, and only when more than one row exists.
            if (DGVRevTbl.Rows.Count > 1)
                BtnDelete.Enabled = true;
            BtnMoveUp.Enabled = rowIndex > 0;
            BtnMoveDown.Enabled = rowIndex < DGVRevTbl.Rows.Count - 1;
            // colheader says which cell is being edited. Its live text stands in for that cell's
            // stored value.
            if (colheader)
            {
                // Example: while the header editor holds an empty string and the header cell
                // already has a value, Up and Down turn off; typing "A" leaves them as the index
                // checks set them, unless the property cell holds the empty string.
                if ((DGVRevTbl.Rows[rowIndex].Cells["ColVaultProps"].Value != null && DGVRevTbl.Rows[rowIndex].Cells["ColVaultProps"].Value.ToString() == string.Empty) || (DGVRevTbl.Rows[rowIndex].Cells["Col_Header"].Value != null && celvalue == string.Empty))
                {
                    BtnMoveDown.Enabled = false;
                    BtnMoveUp.Enabled = false;
                }
            }
            else
            {
                if ((DGVRevTbl.Rows[rowIndex].Cells["ColVaultProps"].Value != null && celvalue == string.Empty) || (DGVRevTbl.Rows[rowIndex].Cells["Col_Header"].Value != null && DGVRevTbl.Rows[rowIndex].Cells["Col_Header"].Value.ToString() == string.Empty))
                {
                    BtnMoveDown.Enabled = false;
                    BtnMoveUp.Enabled = false;
                }
            }

            if (rowIndex == DGVRevTbl.RowCount - 2)
            {
                if (DGVRevTbl.Rows[rowIndex + 1].Cells["ColVaultProps"].Value != null && DGVRevTbl.Rows[rowIndex + 1].Cells["ColVaultProps"].Value.ToString() == string.Empty)
                {
                    BtnMoveDown.Enabled = false;
                }
            }
        }

        private void Vault_Options_Shown(object sender, EventArgs e)
        {
            // Positioning is handed to CUtility after the form is first shown, which is after Load
            // has applied any saved location and size.
            CUtility.GetFormLocationAsPerScreen(this);
        }

        private void DGVRevTbl_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Runs after each row is painted, so the lock is applied on every repaint. Example:
            // "Revision" and "Document Revision" both contain "revision" and lock the box; "Rev"
            // does not.
            var cell = ((DataGridView)sender).Rows[e.RowIndex].Cells[1];
            // Any row whose property value contains "revision" gets a greyed, read-only
            // released-only box, matching the value forced off in AddColmnInRvsnTbl.
            if (cell.Value.ToString().ToLowerInvariant().Contains("revision"))
            {
                DataGridViewCheckBoxCell c_cell = (DataGridViewCheckBoxCell)DGVRevTbl.Rows[e.RowIndex].Cells[3];
                c_cell.FlatStyle = FlatStyle.Flat;
                c_cell.Style.BackColor = ControlPaint.Light(Color.LightGray);
                c_cell.Style.ForeColor = ControlPaint.Light(Color.LightGray);
                c_cell.ReadOnly = true;
            }
        }

        /// <summary>
        /// Runs whenever the form closes, whether through OK, Cancel or the window's close box, so
        /// position and size are kept even when the config was not saved.
        /// </summary>
        private void Vault_Options_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Load restores these values.
            Properties.Settings.Default.FLocn = this.Location;
            Properties.Settings.Default.FSize = this.Size;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// The container holds the ToolTip, so disposing it releases the tooltip before the base
        /// class disposes the form and its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Rows come only from AddColmnInRvsnTbl because AllowUserToAddRows is off. ColCBs holds
        /// booleans or the strings "true" and "false". Numdrp starts at 1 with a default of 8 and stays
        /// disabled until Limit number of rows is checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle alternatingRowsStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeadersStyle = new DataGridViewCellStyle();
            this.Numdrp = new NumericUpDown();
            this.CkbLimit_No_Of_Rows = new CheckBox();
            this.CmbRvsn = new ComboBox();
            this.CmbVrsn = new ComboBox();
            this.Lbl_Separater_Content = new System.Windows.Forms.Label();
            this.LblRelsd_State_Info = new System.Windows.Forms.Label();
            this.LblVersion = new System.Windows.Forms.Label();
            this.LblFrom_The = new System.Windows.Forms.Label();
            this.LblPopltInfo = new System.Windows.Forms.Label();
            this.LblConfigure_The_Type = new System.Windows.Forms.Label();
            this.LblSeparater_Filters = new System.Windows.Forms.Label();
            this.RdbLower_Revision_levels = new RadioButton();
            this.RdbHigher_Revision_levels = new RadioButton();
            this.CkbTertiary = new CheckBox();
            this.CkbSecondary = new CheckBox();
            this.CkbOmit_Initial_revsn = new CheckBox();
            this.CkbApply_precedence = new CheckBox();
            this.CkbPrimary = new CheckBox();
            this.LblDisplay_revision = new System.Windows.Forms.Label();
            this.LblSet_up_filters = new System.Windows.Forms.Label();
            this.CkbEnablRevsnTblCtrl = new CheckBox();
            this.CkbIgnorViewOnlyChangs = new CheckBox();
            this.CkbAutomaticLogin = new CheckBox();
            this.TabMappings = new TabPage();
            this.DGVRevTbl = new DataGridView();
            this.BtnMoveDown = new Button();
            this.BtnMoveUp = new Button();
            this.BtnDelete = new Button();
            this.BtnAddRow = new Button();
            this.LblTitle = new System.Windows.Forms.Label();
            this.LblSeparator_Mappings = new System.Windows.Forms.Label();
            this.LblMatch_the_revision_table = new System.Windows.Forms.Label();
            this.TxtRevision_history = new TextBox();
            this.PnlRight = new Panel();
            this.CkbUpdt_latst_revsn = new CheckBox();
            this.TabContent = new TabPage();
            this.PnlPrecRule = new Panel();
            this.Tab_revision_control = new TabControl();
            this.TabFilters = new TabPage();
            this.BtnCancel = new Button();
            this.PnlTop = new Panel();
            this.PnlBtm = new Panel();
            this.ToolTp = new ToolTip(this.components);
            this.BtnOk = new Button();
            this.Col_Header = new DataGridViewTextBoxColumn();
            this.ColVaultProps = new DataGridViewComboBoxColumn();
            this.Col_Width = new DataGridViewTextBoxColumn();
            this.ColCBs = new DataGridViewCheckBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.Numdrp)).BeginInit();
            this.TabMappings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVRevTbl)).BeginInit();
            this.TabContent.SuspendLayout();
            this.PnlPrecRule.SuspendLayout();
            this.Tab_revision_control.SuspendLayout();
            this.TabFilters.SuspendLayout();
            this.PnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // Numdrp
            // 
            this.Numdrp.AccessibleName = "Numdrp";
            this.Numdrp.Enabled = false;
            this.Numdrp.Location = new Point(148, 103);
            this.Numdrp.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.Numdrp.Name = "Numdrp";
            this.Numdrp.Size = new Size(52, 23);
            this.Numdrp.TabIndex = 10;
            this.Numdrp.Value = new decimal(new int[] { 8, 0, 0, 0 });
            // 
            // CkbLimit_No_Of_Rows
            // 
            this.CkbLimit_No_Of_Rows.AccessibleName = "CkbLimit_No_Of_Rows";
            this.CkbLimit_No_Of_Rows.AutoSize = true;
            this.CkbLimit_No_Of_Rows.Location = new Point(7, 101);
            this.CkbLimit_No_Of_Rows.Name = "CkbLimit_No_Of_Rows";
            this.CkbLimit_No_Of_Rows.Size = new Size(140, 19);
            this.CkbLimit_No_Of_Rows.TabIndex = 9;
            this.CkbLimit_No_Of_Rows.Text = "Limit number of rows";
            this.CkbLimit_No_Of_Rows.UseVisualStyleBackColor = true;
            this.CkbLimit_No_Of_Rows.CheckedChanged += new EventHandler(this.CkbLimit_No_Of_Rows_CheckedChanged);
            // 
            // CmbRvsn
            // 
            this.CmbRvsn.AccessibleName = "CmbRvsn";
            this.CmbRvsn.DropDownStyle = ComboBoxStyle.DropDownList;
            this.CmbRvsn.FormattingEnabled = true;
            this.CmbRvsn.Items.AddRange(new object[] { "First", "Last" });
            this.CmbRvsn.Location = new Point(148, 72);
            this.CmbRvsn.Name = "CmbRvsn";
            this.CmbRvsn.Size = new Size(52, 23);
            this.CmbRvsn.TabIndex = 7;
            // 
            // CmbVrsn
            // 
            this.CmbVrsn.AccessibleName = "CmbVrsn";
            this.CmbVrsn.DropDownStyle = ComboBoxStyle.DropDownList;
            this.CmbVrsn.Items.AddRange(new object[] { "First", "Last" });
            this.CmbVrsn.Location = new Point(148, 41);
            this.CmbVrsn.Name = "CmbVrsn";
            this.CmbVrsn.Size = new Size(52, 23);
            this.CmbVrsn.TabIndex = 4;
            // 
            // Lbl_Separater_Content
            // 
            this.Lbl_Separater_Content.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.Lbl_Separater_Content.BorderStyle = BorderStyle.FixedSingle;
            this.Lbl_Separater_Content.Location = new Point(7, 28);
            this.Lbl_Separater_Content.Name = "Lbl_Separater_Content";
            this.Lbl_Separater_Content.Size = new Size(432, 1);
            this.Lbl_Separater_Content.TabIndex = 2;
            this.Lbl_Separater_Content.Text = "0";
            // 
            // LblRelsd_State_Info
            // 
            this.LblRelsd_State_Info.AccessibleName = "LblRelsd_State_Info";
            this.LblRelsd_State_Info.AutoSize = true;
            this.LblRelsd_State_Info.Location = new Point(207, 76);
            this.LblRelsd_State_Info.Name = "LblRelsd_State_Info";
            this.LblRelsd_State_Info.Size = new Size(150, 15);
            this.LblRelsd_State_Info.TabIndex = 8;
            this.LblRelsd_State_Info.Text = "Released state information ";
            // 
            // LblVersion
            // 
            this.LblVersion.AccessibleName = "LblVersion";
            this.LblVersion.AutoSize = true;
            this.LblVersion.Location = new Point(208, 44);
            this.LblVersion.Name = "LblVersion";
            this.LblVersion.Size = new Size(45, 15);
            this.LblVersion.TabIndex = 5;
            this.LblVersion.Text = "Version";
            // 
            // LblFrom_The
            // 
            this.LblFrom_The.AccessibleName = "LblFrom_The";
            this.LblFrom_The.AutoSize = true;
            this.LblFrom_The.Location = new Point(91, 76);
            this.LblFrom_The.Name = "LblFrom_The";
            this.LblFrom_The.Size = new Size(55, 15);
            this.LblFrom_The.TabIndex = 6;
            this.LblFrom_The.Text = "From the";
            this.LblFrom_The.TextAlign = ContentAlignment.TopRight;
            // 
            // LblPopltInfo
            // 
            this.LblPopltInfo.AccessibleName = "LblPopltInfo";
            this.LblPopltInfo.AutoSize = true;
            this.LblPopltInfo.Location = new Point(5, 44);
            this.LblPopltInfo.Name = "LblPopltInfo";
            this.LblPopltInfo.Size = new Size(152, 15);
            this.LblPopltInfo.TabIndex = 3;
            this.LblPopltInfo.Text = "Populate information using";
            // 
            // LblConfigure_The_Type
            // 
            this.LblConfigure_The_Type.AccessibleName = "LblConfigure_The_Type";
            this.LblConfigure_The_Type.AutoSize = true;
            this.LblConfigure_The_Type.Location = new Point(5, 7);
            this.LblConfigure_The_Type.Name = "LblConfigure_The_Type";
            this.LblConfigure_The_Type.Size = new Size(398, 15);
            this.LblConfigure_The_Type.TabIndex = 1;
            this.LblConfigure_The_Type.Text = "Configure the type of information to be displayed within the revision table";
            // 
            // LblSeparater_Filters
            // 
            this.LblSeparater_Filters.AccessibleName = "LblSeparater_Filters";
            this.LblSeparater_Filters.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.LblSeparater_Filters.BorderStyle = BorderStyle.FixedSingle;
            this.LblSeparater_Filters.Location = new Point(7, 28);
            this.LblSeparater_Filters.Name = "LblSeparater_Filters";
            this.LblSeparater_Filters.Size = new Size(429, 1);
            this.LblSeparater_Filters.TabIndex = 1;
            this.LblSeparater_Filters.Text = "0";
            // 
            // RdbLower_Revision_levels
            // 
            this.RdbLower_Revision_levels.AccessibleName = "RdbLower_Revision_levels";
            this.RdbLower_Revision_levels.AutoSize = true;
            this.RdbLower_Revision_levels.Checked = true;
            this.RdbLower_Revision_levels.Location = new Point(12, 24);
            this.RdbLower_Revision_levels.Name = "RdbLower_Revision_levels";
            this.RdbLower_Revision_levels.Size = new Size(136, 19);
            this.RdbLower_Revision_levels.TabIndex = 8;
            this.RdbLower_Revision_levels.TabStop = true;
            this.RdbLower_Revision_levels.Text = "Lower Revision levels";
            this.RdbLower_Revision_levels.UseVisualStyleBackColor = true;
            // 
            // RdbHigher_Revision_levels
            // 
            this.RdbHigher_Revision_levels.AccessibleName = "RdbHigher_Revision_levels";
            this.RdbHigher_Revision_levels.AutoSize = true;
            this.RdbHigher_Revision_levels.Location = new Point(12, 44);
            this.RdbHigher_Revision_levels.Name = "RdbHigher_Revision_levels";
            this.RdbHigher_Revision_levels.Size = new Size(140, 19);
            this.RdbHigher_Revision_levels.TabIndex = 7;
            this.RdbHigher_Revision_levels.Text = "Higher Revision levels";
            this.RdbHigher_Revision_levels.UseVisualStyleBackColor = true;
            // 
            // CkbTertiary
            // 
            this.CkbTertiary.AccessibleName = "CkbTertiary";
            this.CkbTertiary.AutoSize = true;
            this.CkbTertiary.Location = new Point(153, 53);
            this.CkbTertiary.Margin = new Padding(0);
            this.CkbTertiary.Name = "CkbTertiary";
            this.CkbTertiary.Size = new Size(64, 19);
            this.CkbTertiary.TabIndex = 5;
            this.CkbTertiary.Text = "Tertiary";
            this.CkbTertiary.UseVisualStyleBackColor = true;
            this.CkbTertiary.CheckedChanged += new EventHandler(this.RevLevels_CheckedChanged);
            // 
            // CkbSecondary
            // 
            this.CkbSecondary.AccessibleName = "CkbSecondary";
            this.CkbSecondary.AutoSize = true;
            this.CkbSecondary.Location = new Point(73, 53);
            this.CkbSecondary.Margin = new Padding(0);
            this.CkbSecondary.Name = "CkbSecondary";
            this.CkbSecondary.Size = new Size(81, 19);
            this.CkbSecondary.TabIndex = 4;
            this.CkbSecondary.Text = "Secondary";
            this.CkbSecondary.UseVisualStyleBackColor = true;
            this.CkbSecondary.CheckedChanged += new EventHandler(this.RevLevels_CheckedChanged);
            // 
            // CkbOmit_Initial_revsn
            // 
            this.CkbOmit_Initial_revsn.AccessibleName = "CkbOmit_Initial_revsn";
            this.CkbOmit_Initial_revsn.AutoSize = true;
            this.CkbOmit_Initial_revsn.Location = new Point(7, 137);
            this.CkbOmit_Initial_revsn.Name = "CkbOmit_Initial_revsn";
            this.CkbOmit_Initial_revsn.Size = new Size(172, 19);
            this.CkbOmit_Initial_revsn.TabIndex = 9;
            this.CkbOmit_Initial_revsn.Text = "Omit the initial revision row";
            this.CkbOmit_Initial_revsn.UseVisualStyleBackColor = true;
            // 
            // CkbApply_precedence
            // 
            this.CkbApply_precedence.AccessibleName = "CkbApply_precedence";
            this.CkbApply_precedence.AutoSize = true;
            this.CkbApply_precedence.Location = new Point(7, 6);
            this.CkbApply_precedence.Name = "CkbApply_precedence";
            this.CkbApply_precedence.Size = new Size(229, 19);
            this.CkbApply_precedence.TabIndex = 6;
            this.CkbApply_precedence.Text = "Apply precedence rules to display only";
            this.CkbApply_precedence.UseVisualStyleBackColor = true;
            this.CkbApply_precedence.CheckedChanged += new EventHandler(this.CkbApply_precedence_CheckedChanged);
            // 
            // CkbPrimary
            // 
            this.CkbPrimary.AccessibleName = "CkbPrimary";
            this.CkbPrimary.AutoSize = true;
            this.CkbPrimary.Checked = true;
            this.CkbPrimary.CheckState = CheckState.Checked;
            this.CkbPrimary.Location = new Point(7, 53);
            this.CkbPrimary.Margin = new Padding(0);
            this.CkbPrimary.Name = "CkbPrimary";
            this.CkbPrimary.Size = new Size(67, 19);
            this.CkbPrimary.TabIndex = 3;
            this.CkbPrimary.Text = "Primary";
            this.CkbPrimary.UseVisualStyleBackColor = true;
            this.CkbPrimary.CheckedChanged += new EventHandler(this.RevLevels_CheckedChanged);
            // 
            // LblDisplay_revision
            // 
            this.LblDisplay_revision.AccessibleName = "LblDisplay_revision";
            this.LblDisplay_revision.AutoSize = true;
            this.LblDisplay_revision.Location = new Point(5, 37);
            this.LblDisplay_revision.Name = "LblDisplay_revision";
            this.LblDisplay_revision.Size = new Size(207, 15);
            this.LblDisplay_revision.TabIndex = 2;
            this.LblDisplay_revision.Text = "Display revision at the following levels";
            // 
            // LblSet_up_filters
            // 
            this.LblSet_up_filters.AccessibleName = "LblSet_up_filters";
            this.LblSet_up_filters.AutoSize = true;
            this.LblSet_up_filters.Location = new Point(5, 7);
            this.LblSet_up_filters.Name = "LblSet_up_filters";
            this.LblSet_up_filters.Size = new Size(286, 15);
            this.LblSet_up_filters.TabIndex = 0;
            this.LblSet_up_filters.Text = "Set up filters to omit information in the revision table";
            // 
            // CkbEnablRevsnTblCtrl
            // 
            this.CkbEnablRevsnTblCtrl.AccessibleName = "CkbEnablRevsnTblCtrl";
            this.CkbEnablRevsnTblCtrl.AutoSize = true;
            this.CkbEnablRevsnTblCtrl.Location = new Point(10, 31);
            this.CkbEnablRevsnTblCtrl.Name = "CkbEnablRevsnTblCtrl";
            this.CkbEnablRevsnTblCtrl.Size = new Size(179, 19);
            this.CkbEnablRevsnTblCtrl.TabIndex = 21;
            this.CkbEnablRevsnTblCtrl.Text = "Enable Revision Table control";
            this.CkbEnablRevsnTblCtrl.UseVisualStyleBackColor = true;
            this.CkbEnablRevsnTblCtrl.CheckedChanged += new EventHandler(this.CkbEnablRevsnTblCtrl_CheckedChanged);
            // 
            // CkbIgnorViewOnlyChangs
            // 
            this.CkbIgnorViewOnlyChangs.AccessibleName = "CkbIgnorViewOnlyChangs";
            this.CkbIgnorViewOnlyChangs.AutoSize = true;
            this.CkbIgnorViewOnlyChangs.Location = new Point(255, 22);
            this.CkbIgnorViewOnlyChangs.Name = "CkbIgnorViewOnlyChangs";
            this.CkbIgnorViewOnlyChangs.Size = new Size(229, 19);
            this.CkbIgnorViewOnlyChangs.TabIndex = 20;
            this.CkbIgnorViewOnlyChangs.Text = "Ignore HyDrawCAD view only changes";
            this.CkbIgnorViewOnlyChangs.UseVisualStyleBackColor = true;
            this.CkbIgnorViewOnlyChangs.Visible = false;
            // 
            // CkbAutomaticLogin
            // 
            this.CkbAutomaticLogin.AccessibleName = "CkbAutomaticLogin";
            this.CkbAutomaticLogin.AutoSize = true;
            this.CkbAutomaticLogin.Location = new Point(10, 8);
            this.CkbAutomaticLogin.Name = "CkbAutomaticLogin";
            this.CkbAutomaticLogin.Size = new Size(179, 19);
            this.CkbAutomaticLogin.TabIndex = 19;
            this.CkbAutomaticLogin.Text = "Automatic login next session";
            this.CkbAutomaticLogin.UseVisualStyleBackColor = true;
            // 
            // TabMappings
            // 
            this.TabMappings.AccessibleName = "TabMappings";
            this.TabMappings.BackColor = Color.White;
            this.TabMappings.Controls.Add(this.DGVRevTbl);
            this.TabMappings.Controls.Add(this.BtnMoveDown);
            this.TabMappings.Controls.Add(this.BtnMoveUp);
            this.TabMappings.Controls.Add(this.BtnDelete);
            this.TabMappings.Controls.Add(this.BtnAddRow);
            this.TabMappings.Controls.Add(this.LblTitle);
            this.TabMappings.Controls.Add(this.LblSeparator_Mappings);
            this.TabMappings.Controls.Add(this.LblMatch_the_revision_table);
            this.TabMappings.Controls.Add(this.TxtRevision_history);
            this.TabMappings.Controls.Add(this.PnlRight);
            this.TabMappings.Location = new Point(4, 29);
            this.TabMappings.Margin = new Padding(0);
            this.TabMappings.Name = "TabMappings";
            this.TabMappings.Size = new Size(448, 282);
            this.TabMappings.TabIndex = 0;
            this.TabMappings.Text = "Mappings";
            // 
            // DGVRevTbl
            // 
            this.DGVRevTbl.AccessibleName = "DGVRevTbl";
            this.DGVRevTbl.AllowUserToAddRows = false;
            this.DGVRevTbl.AllowUserToDeleteRows = false;
            this.DGVRevTbl.AllowUserToResizeColumns = false;
            this.DGVRevTbl.AllowUserToResizeRows = false;
            alternatingRowsStyle.BackColor = Color.WhiteSmoke;
            this.DGVRevTbl.AlternatingRowsDefaultCellStyle = alternatingRowsStyle;
            this.DGVRevTbl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.DGVRevTbl.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.DGVRevTbl.BackgroundColor = SystemColors.ButtonHighlight;
            columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            columnHeadersStyle.BackColor = Color.White;
            columnHeadersStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            columnHeadersStyle.ForeColor = SystemColors.WindowText;
            columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersStyle.WrapMode = DataGridViewTriState.True;
            this.DGVRevTbl.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            this.DGVRevTbl.ColumnHeadersHeight = 32;
            this.DGVRevTbl.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.DGVRevTbl.Columns.AddRange(new DataGridViewColumn[] {
            this.Col_Header,
            this.ColVaultProps,
            this.Col_Width,
            this.ColCBs});
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            this.DGVRevTbl.DefaultCellStyle = defaultCellStyle;
            this.DGVRevTbl.Location = new Point(7, 39);
            this.DGVRevTbl.MultiSelect = false;
            this.DGVRevTbl.Name = "DGVRevTbl";
            this.DGVRevTbl.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeadersStyle.BackColor = SystemColors.Control;
            rowHeadersStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            rowHeadersStyle.ForeColor = SystemColors.WindowText;
            rowHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeadersStyle.WrapMode = DataGridViewTriState.True;
            this.DGVRevTbl.RowHeadersDefaultCellStyle = rowHeadersStyle;
            this.DGVRevTbl.RowHeadersVisible = false;
            this.DGVRevTbl.ScrollBars = ScrollBars.Vertical;
            this.DGVRevTbl.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.DGVRevTbl.Size = new Size(396, 206);
            this.DGVRevTbl.TabIndex = 17;
            this.DGVRevTbl.CellClick += new DataGridViewCellEventHandler(this.DGVRevTbl_CellClick);
            this.DGVRevTbl.CellLeave += new DataGridViewCellEventHandler(this.DGVRevTbl_CellLeave);
            this.DGVRevTbl.CellMouseClick += new DataGridViewCellMouseEventHandler(this.DGVRevTbl_CellMouseClick);
            this.DGVRevTbl.CellPainting += new DataGridViewCellPaintingEventHandler(this.DGVRevTbl_CellPainting);
            this.DGVRevTbl.CellValueChanged += new DataGridViewCellEventHandler(this.DGVRevTbl_CellValueChanged);
            this.DGVRevTbl.DataError += new DataGridViewDataErrorEventHandler(this.DGVRevTbl_DataError);
            this.DGVRevTbl.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.DGVRevTbl_EditingControlShowing);
            this.DGVRevTbl.RowPostPaint += new DataGridViewRowPostPaintEventHandler(this.DGVRevTbl_RowPostPaint);
            this.DGVRevTbl.SelectionChanged += new EventHandler(this.DGVRevTbl_SelectionChanged);
            // 
            // BtnMoveDown
            // 
            this.BtnMoveDown.AccessibleName = "BtnMoveDown";
            this.BtnMoveDown.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.BtnMoveDown.BackColor = Color.Transparent;
            this.BtnMoveDown.BackgroundImageLayout = ImageLayout.Center;
            this.BtnMoveDown.Image = Properties.Resources.Down_15_10;
            this.BtnMoveDown.Location = new Point(412, 174);
            this.BtnMoveDown.Name = "BtnMoveDown";
            this.BtnMoveDown.Size = new Size(25, 25);
            this.BtnMoveDown.TabIndex = 8;
            this.BtnMoveDown.TabStop = false;
            this.BtnMoveDown.UseVisualStyleBackColor = false;
            this.BtnMoveDown.Click += new EventHandler(this.BtnMoveDown_Click);
            this.BtnMoveDown.MouseHover += new EventHandler(this.BtnMoveDown_MouseHover);
            // 
            // BtnMoveUp
            // 
            this.BtnMoveUp.AccessibleName = "BtnMoveUp";
            this.BtnMoveUp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.BtnMoveUp.BackColor = Color.Transparent;
            this.BtnMoveUp.BackgroundImageLayout = ImageLayout.Center;
            this.BtnMoveUp.Image = Properties.Resources.Up_15_10;
            this.BtnMoveUp.Location = new Point(412, 144);
            this.BtnMoveUp.Name = "BtnMoveUp";
            this.BtnMoveUp.Size = new Size(25, 25);
            this.BtnMoveUp.TabIndex = 8;
            this.BtnMoveUp.TabStop = false;
            this.BtnMoveUp.UseVisualStyleBackColor = false;
            this.BtnMoveUp.Click += new EventHandler(this.BtnMoveUp_Click);
            this.BtnMoveUp.MouseHover += new EventHandler(this.BtnMoveUp_MouseHover);
            // 
            // BtnDelete
            // 
            this.BtnDelete.AccessibleName = "BtnDelete";
            this.BtnDelete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.BtnDelete.BackColor = Color.Transparent;
            this.BtnDelete.BackgroundImageLayout = ImageLayout.Center;
            this.BtnDelete.Image = Properties.Resources.DeleteSmall;
            this.BtnDelete.Location = new Point(412, 114);
            this.BtnDelete.Margin = new Padding(0);
            this.BtnDelete.Name = "BtnDelete";
            this.BtnDelete.Size = new Size(25, 25);
            this.BtnDelete.TabIndex = 8;
            this.BtnDelete.TabStop = false;
            this.BtnDelete.UseVisualStyleBackColor = false;
            this.BtnDelete.Click += new EventHandler(this.BtnDelete_Click);
            this.BtnDelete.MouseHover += new EventHandler(this.BtnDelete_MouseHover);
            // 
            // BtnAddRow
            // 
            this.BtnAddRow.AccessibleName = "BtnAddRow";
            this.BtnAddRow.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.BtnAddRow.BackColor = Color.Transparent;
            this.BtnAddRow.BackgroundImageLayout = ImageLayout.Center;
            this.BtnAddRow.Image = Properties.Resources.New_copy;
            this.BtnAddRow.Location = new Point(412, 84);
            this.BtnAddRow.Margin = new Padding(0);
            this.BtnAddRow.Name = "BtnAddRow";
            this.BtnAddRow.Size = new Size(25, 25);
            this.BtnAddRow.TabIndex = 8;
            this.BtnAddRow.TabStop = false;
            this.BtnAddRow.UseVisualStyleBackColor = false;
            this.BtnAddRow.Click += new EventHandler(this.BtnAddRow_Click);
            this.BtnAddRow.MouseHover += new EventHandler(this.BtnAddRow_MouseHover);
            // 
            // LblTitle
            // 
            this.LblTitle.AccessibleName = "LblTitle";
            this.LblTitle.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.LblTitle.AutoSize = true;
            this.LblTitle.Location = new Point(5, 257);
            this.LblTitle.Name = "LblTitle";
            this.LblTitle.Size = new Size(29, 15);
            this.LblTitle.TabIndex = 16;
            this.LblTitle.Text = "Title";
            // 
            // LblSeparator_Mappings
            // 
            this.LblSeparator_Mappings.AccessibleName = "LblSeparator_Mappings";
            this.LblSeparator_Mappings.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.LblSeparator_Mappings.BorderStyle = BorderStyle.FixedSingle;
            this.LblSeparator_Mappings.Location = new Point(7, 28);
            this.LblSeparator_Mappings.Name = "LblSeparator_Mappings";
            this.LblSeparator_Mappings.Size = new Size(429, 1);
            this.LblSeparator_Mappings.TabIndex = 2;
            this.LblSeparator_Mappings.Text = "0";
            // 
            // LblMatch_the_revision_table
            // 
            this.LblMatch_the_revision_table.AccessibleName = "LblMatch_the_revision_table";
            this.LblMatch_the_revision_table.AutoSize = true;
            this.LblMatch_the_revision_table.Location = new Point(4, 7);
            this.LblMatch_the_revision_table.Margin = new Padding(0);
            this.LblMatch_the_revision_table.Name = "LblMatch_the_revision_table";
            this.LblMatch_the_revision_table.Size = new Size(343, 15);
            this.LblMatch_the_revision_table.TabIndex = 1;
            this.LblMatch_the_revision_table.Text = "Match the revision table column information to Vault properties";
            // 
            // TxtRevision_history
            // 
            this.TxtRevision_history.AccessibleName = "TxtRevision_history";
            this.TxtRevision_history.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.TxtRevision_history.Location = new Point(38, 255);
            this.TxtRevision_history.Name = "TxtRevision_history";
            this.TxtRevision_history.Size = new Size(126, 23);
            this.TxtRevision_history.TabIndex = 16;
            this.TxtRevision_history.Tag = "Revision History";
            this.TxtRevision_history.Text = "Revision History";
            this.TxtRevision_history.Leave += new EventHandler(this.TxtRevision_history_Leave);
            // 
            // PnlRight
            // 
            this.PnlRight.AccessibleName = "PnlRight";
            this.PnlRight.Dock = DockStyle.Right;
            this.PnlRight.Location = new Point(408, 0);
            this.PnlRight.Name = "PnlRight";
            this.PnlRight.Padding = new Padding(10, 0, 10, 0);
            this.PnlRight.Size = new Size(40, 282);
            this.PnlRight.TabIndex = 18;
            // 
            // CkbUpdt_latst_revsn
            // 
            this.CkbUpdt_latst_revsn.AccessibleName = "CkbUpdt_latst_revsn";
            this.CkbUpdt_latst_revsn.AutoSize = true;
            this.CkbUpdt_latst_revsn.Location = new Point(7, 130);
            this.CkbUpdt_latst_revsn.Name = "CkbUpdt_latst_revsn";
            this.CkbUpdt_latst_revsn.Size = new Size(165, 19);
            this.CkbUpdt_latst_revsn.TabIndex = 11;
            this.CkbUpdt_latst_revsn.Text = "Update latest revision only";
            this.CkbUpdt_latst_revsn.UseVisualStyleBackColor = true;
            this.CkbUpdt_latst_revsn.Visible = false;
            // 
            // TabContent
            // 
            this.TabContent.AccessibleName = "TabContent";
            this.TabContent.Controls.Add(this.Numdrp);
            this.TabContent.Controls.Add(this.CkbUpdt_latst_revsn);
            this.TabContent.Controls.Add(this.CkbLimit_No_Of_Rows);
            this.TabContent.Controls.Add(this.CmbRvsn);
            this.TabContent.Controls.Add(this.CmbVrsn);
            this.TabContent.Controls.Add(this.Lbl_Separater_Content);
            this.TabContent.Controls.Add(this.LblRelsd_State_Info);
            this.TabContent.Controls.Add(this.LblVersion);
            this.TabContent.Controls.Add(this.LblFrom_The);
            this.TabContent.Controls.Add(this.LblPopltInfo);
            this.TabContent.Controls.Add(this.LblConfigure_The_Type);
            this.TabContent.Location = new Point(4, 29);
            this.TabContent.Margin = new Padding(0);
            this.TabContent.Name = "TabContent";
            this.TabContent.Size = new Size(448, 282);
            this.TabContent.TabIndex = 1;
            this.TabContent.Text = "Content";
            this.TabContent.UseVisualStyleBackColor = true;
            // 
            // PnlPrecRule
            // 
            this.PnlPrecRule.AccessibleName = "PnlPrecRule";
            this.PnlPrecRule.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.PnlPrecRule.Controls.Add(this.RdbHigher_Revision_levels);
            this.PnlPrecRule.Controls.Add(this.CkbApply_precedence);
            this.PnlPrecRule.Controls.Add(this.RdbLower_Revision_levels);
            this.PnlPrecRule.Location = new Point(0, 70);
            this.PnlPrecRule.Name = "PnlPrecRule";
            this.PnlPrecRule.Padding = new Padding(10);
            this.PnlPrecRule.Size = new Size(429, 64);
            this.PnlPrecRule.TabIndex = 10;
            // 
            // Tab_revision_control
            // 
            this.Tab_revision_control.AccessibleName = "Tab_revision_control";
            this.Tab_revision_control.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.Tab_revision_control.Controls.Add(this.TabMappings);
            this.Tab_revision_control.Controls.Add(this.TabContent);
            this.Tab_revision_control.Controls.Add(this.TabFilters);
            this.Tab_revision_control.ItemSize = new Size(58, 25);
            this.Tab_revision_control.Location = new Point(10, 55);
            this.Tab_revision_control.Name = "Tab_revision_control";
            this.Tab_revision_control.Padding = new Point(0, 0);
            this.Tab_revision_control.SelectedIndex = 0;
            this.Tab_revision_control.Size = new Size(456, 315);
            this.Tab_revision_control.TabIndex = 22;
            // 
            // TabFilters
            // 
            this.TabFilters.AccessibleName = "TabFilters";
            this.TabFilters.Controls.Add(this.PnlPrecRule);
            this.TabFilters.Controls.Add(this.LblSeparater_Filters);
            this.TabFilters.Controls.Add(this.CkbTertiary);
            this.TabFilters.Controls.Add(this.CkbSecondary);
            this.TabFilters.Controls.Add(this.CkbOmit_Initial_revsn);
            this.TabFilters.Controls.Add(this.CkbPrimary);
            this.TabFilters.Controls.Add(this.LblDisplay_revision);
            this.TabFilters.Controls.Add(this.LblSet_up_filters);
            this.TabFilters.Location = new Point(4, 29);
            this.TabFilters.Margin = new Padding(0);
            this.TabFilters.Name = "TabFilters";
            this.TabFilters.Size = new Size(448, 282);
            this.TabFilters.TabIndex = 2;
            this.TabFilters.Text = "Filters";
            this.TabFilters.UseVisualStyleBackColor = true;
            // 
            // BtnCancel
            // 
            this.BtnCancel.AccessibleName = "BtnCancel";
            this.BtnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.BtnCancel.DialogResult = DialogResult.Cancel;
            this.BtnCancel.Location = new Point(390, 382);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new Size(75, 25);
            this.BtnCancel.TabIndex = 24;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = true;
            // 
            // PnlTop
            // 
            this.PnlTop.AccessibleName = "PanelTop";
            this.PnlTop.Controls.Add(this.CkbIgnorViewOnlyChangs);
            this.PnlTop.Controls.Add(this.CkbEnablRevsnTblCtrl);
            this.PnlTop.Dock = DockStyle.Top;
            this.PnlTop.Location = new Point(0, 0);
            this.PnlTop.Name = "PnlTop";
            this.PnlTop.Padding = new Padding(10);
            this.PnlTop.Size = new Size(474, 52);
            this.PnlTop.TabIndex = 25;
            // 
            // PnlBtm
            // 
            this.PnlBtm.AccessibleName = "PnlBtm";
            this.PnlBtm.BorderStyle = BorderStyle.Fixed3D;
            this.PnlBtm.Dock = DockStyle.Fill;
            this.PnlBtm.Location = new Point(10, 74);
            this.PnlBtm.Name = "PnlBtm";
            this.PnlBtm.Padding = new Padding(10, 0, 10, 10);
            this.PnlBtm.Size = new Size(372, 311);
            this.PnlBtm.TabIndex = 26;
            // 
            // BtnOk
            // 
            this.BtnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.BtnOk.Location = new Point(310, 382);
            this.BtnOk.Name = "BtnOk";
            this.BtnOk.Size = new Size(75, 25);
            this.BtnOk.TabIndex = 26;
            this.BtnOk.Text = "OK";
            this.BtnOk.UseVisualStyleBackColor = true;
            this.BtnOk.Click += new EventHandler(this.BtnOk_Click);
            // 
            // Col_Header
            // 
            this.Col_Header.FillWeight = 109.7243F;
            this.Col_Header.HeaderText = "Column Header";
            this.Col_Header.Name = "Col_Header";
            this.Col_Header.Resizable = DataGridViewTriState.False;
            this.Col_Header.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // ColVaultProps
            // 
            this.ColVaultProps.FillWeight = 152.2843F;
            this.ColVaultProps.HeaderText = "Vault Properties";
            this.ColVaultProps.MinimumWidth = 50;
            this.ColVaultProps.Name = "ColVaultProps";
            this.ColVaultProps.Resizable = DataGridViewTriState.False;
            // 
            // Col_Width
            // 
            this.Col_Width.FillWeight = 60F;
            this.Col_Width.HeaderText = "Width";
            this.Col_Width.Name = "Col_Width";
            this.Col_Width.Resizable = DataGridViewTriState.False;
            this.Col_Width.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // ColCBs
            // 
            this.ColCBs.FalseValue = "false";
            this.ColCBs.FillWeight = 37.99145F;
            this.ColCBs.HeaderText = "";
            this.ColCBs.IndeterminateValue = "neutral";
            this.ColCBs.MinimumWidth = 35;
            this.ColCBs.Name = "ColCBs";
            this.ColCBs.Resizable = DataGridViewTriState.False;
            this.ColCBs.TrueValue = "true";
            // 
            // Vault_Options
            // 
            this.AccessibleName = "Vault_Options";
            this.AccessibleRole = AccessibleRole.Dialog;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = SystemColors.Control;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new Size(474, 416);
            this.Controls.Add(this.BtnOk);
            this.Controls.Add(this.CkbAutomaticLogin);
            this.Controls.Add(this.Tab_revision_control);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.PnlTop);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(488, 449);
            this.Name = "Vault_Options";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Vault Options";
            this.FormClosing += new FormClosingEventHandler(this.Vault_Options_FormClosing);
            this.Load += new EventHandler(this.Vault_Options_Load);
            this.Shown += new EventHandler(this.Vault_Options_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.Numdrp)).EndInit();
            this.TabMappings.ResumeLayout(false);
            this.TabMappings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVRevTbl)).EndInit();
            this.TabContent.ResumeLayout(false);
            this.TabContent.PerformLayout();
            this.PnlPrecRule.ResumeLayout(false);
            this.PnlPrecRule.PerformLayout();
            this.Tab_revision_control.ResumeLayout(false);
            this.TabFilters.ResumeLayout(false);
            this.TabFilters.PerformLayout();
            this.PnlTop.ResumeLayout(false);
            this.PnlTop.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
