/*
 * A WinForms dialog for picking a drawing from an Autodesk Vault and opening it through
 * OpenFileCommand, using the revision chosen in the dropdown. On the left is an owner-drawn folder
 * tree. It is built from a path dictionary passed in and grows lazily: clicking a node fetches its
 * subfolders once, and selecting a node loads that folder into the Vault browser grid through the
 * shared BrowseVaultNavigationModel. Model events flow back the other way, updating the file name
 * box, the revision list and the Open button, and re-selecting the matching tree node when the
 * grid's parent folder changes. Tree selection is gated by DoselectionFullPath, which the mouse
 * handlers and synthetic clicks set before selecting. The last folder node, the opened file, the
 * file-type index and the dialog bounds go into user settings so the next Shown can restore them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using System.Configuration;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Linq;

using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Models;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.Connectivity.WebServices;
using VaultOpen;
using System.Runtime.InteropServices;
using VaultLocalization;
using System.IO;
using HyDrawCAD2026_Utility;
using VaultAPI_Interface;
using Autodesk.AutoCAD.ApplicationServices;
using System.ComponentModel;
using Folder = Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.Folder;

namespace VaultOpen
{
    /// <summary>
    /// Constructed with the starting folder dictionary and a live connection. Shown builds the
    /// grid, then the tree, then the start location, in that order. Shown also expects an active
    /// AutoCAD document, because it reads that document's Name directly.
    /// </summary>
    public class OpenVault : Form

    {
        /// <summary>
        /// Assigned by ExpandTreeNode to the node matching the last element of the path it walks.
        /// </summary>
        TreeNode SelectedNodeOpen = new TreeNode();
        /// <summary>
        /// Tree-view message and extended-style flag that UpdateExtendedStyles sends so the native
        /// tree paints double-buffered.
        /// </summary>
        private const int TVM_SETEXTENDEDSTYLE = 0x1100 + 44;
        private const int TVS_EX_DOUBLEBUFFER = 0x0004;
        /// <summary>
        /// Raw Win32 SendMessage, used to send TVM_SETEXTENDEDSTYLE to the tree's handle.
        /// </summary>
        [DllImport("User32", CharSet = CharSet.Ansi)]
        private static extern IntPtr SendMessageA(IntPtr hWnd, int m, IntPtr wParam, IntPtr lParam);
        [DllImport("User32")]
        private static extern int SetForegroundWindow(IntPtr hwnd);

        ResManager resmanager;
        /// <summary>
        /// Folder dictionary behind the tree. Each key is a '/'-separated folder path such as
        /// "$/Designs/Parts". Each value is a '^'-separated tag: field 0 is "true" for a favourite,
        /// which is drawn with the library icon, and field 1 is the folder id that NodeMouseClick
        /// parses. It starts as the constructor's dictionary and grows as clicked nodes fetch their
        /// subfolders.
        /// </summary>
        Dictionary <string, string> dictpath = new Dictionary<string, string>();
        private Connection m_conn;
        /// <summary>
        /// Predicate of the file-type filter now selected. canDisplayEntity consults it for every
        /// row, and a new predicate only takes effect after ReEvaluateCustomFilters.
        /// </summary>
        private Func<IEntity, bool> m_filterCanDisplayEntity;
        /// <summary>
        /// Navigation model shared by the grid and the path combobox, created in initalizeGrid. Its
        /// ParentChanged, SelectedContentChanged and ContentUpdated events feed back into this
        /// form.
        /// </summary>
        private BrowseVaultNavigationModel m_model;

        /// <summary>
        /// Layouts and their menu items, filled side by side in Shown. The toolbar button cycles
        /// through m_availableLayouts by index.
        /// </summary>
        private List<GridLayout> m_availableLayouts = new List<GridLayout>();
        private List<ToolStripMenuItem> m_viewButtons = new List<ToolStripMenuItem>();
        /// <summary>
        /// Folder ids whose subfolders NodeMouseClick has already fetched, so each id is fetched at
        /// most once. Shown seeds it with 1, so a node whose tag id is 1 never fetches.
        /// </summary>
        private List<long> clickednodes = new List<long>();
        /// <summary>
        /// Tags of nodes that DrawNode gives an expand glyph even before their children exist. It
        /// starts as every tag in dictpath and gains the tags of fetched subfolders. A node's tag
        /// is removed when its fetch returns one entry or none.
        /// </summary>
        private List<string> NodesWhoHasChildNodes = new List<string>();
        /// <summary>
        /// The one tree path BeforeSelect lets through, in FullPath form with '\\' separators: the
        /// key "$/Designs/" has FullPath "$\\Designs". Mouse handlers and TriggerNodeClickEvent set
        /// it just before a selection, so arrow-key and other selection changes toward any other
        /// node are cancelled.
        /// </summary>
        private string DoselectionFullPath = "";
        /// <summary>
        /// Grid configuration built once in initalizeGrid and reused whenever PopulateBrowser
        /// rebinds the grid.
        /// </summary>
        private VaultBrowserControl.Configuration initialConfig;
        /// <summary>
        /// Folder last loaded by one of the Populate methods. The switch-view handlers do nothing
        /// while it is null.
        /// </summary>
        private Folder currentFolder;
        /// <summary>
        /// Read only by ExpandTreeNode. While it is false, the last node of the walked path stays
        /// collapsed.
        /// </summary>
        private bool doasprevious = false;

        #region Initlaization
        /// <summary>
        /// InitializeComponent must run first, because the grid, combo box and text box it creates
        /// are configured right after it. Each of the four filters matches one extension by regular
        /// expression, allows a single selection and applies to the FILE class. The DWG filter is
        /// preselected and its predicate copied into m_filterCanDisplayEntity. UpdateExtendedStyles
        /// reads DoubleBuffered when the handle is created.
        /// </summary>
        public OpenVault( Dictionary <string, string> odict, Connection Conn)
        {
            if (resmanager == null)
            {
                resmanager = new ResManager();
            }
            InitializeComponent();
            vaultBrowserControl1.OptionsBehavior.LoadingMessage = resmanager.GetString("PleaseWaitForTheGridToPopulate");
            vaultBrowserControl1.OptionsBehavior.EmptyGridMessage = resmanager.GetString("PleaseWaitForTheGridToPopulate");
            string formText = this.Text;
            // UpdateFromResourceFile localizes the child controls and also the title, through the
            // ref argument; the title is copied back afterwards.
            resmanager.UpdateFromResourceFile(Controls, ref formText);
            this.Text = formText;
            dictpath = odict;
            m_conn = Conn;
            fileName_multiPartTextBox.EditMode = MultiPartTextBoxControl.EditModeOption.LastPartOnly;
            SelectEntitySettings.EntityRegularExpressionFilter filterDwg = new SelectEntitySettings.EntityRegularExpressionFilter(resmanager.GetString("Drawing") + " (*.dwg*)", @".+dwg", "FILE", SelectEntitySettings.EntityFilter.MultiSelectFlag.NotAllowed);
            this.fileType_comboBox.Items.Add(filterDwg);
            SelectEntitySettings.EntityRegularExpressionFilter filterDws = new SelectEntitySettings.EntityRegularExpressionFilter("Standards (*.dws)", @".+dws", "FILE", SelectEntitySettings.EntityFilter.MultiSelectFlag.NotAllowed);
            this.fileType_comboBox.Items.Add(filterDws);
            SelectEntitySettings.EntityRegularExpressionFilter filterDxf = new SelectEntitySettings.EntityRegularExpressionFilter("DXF (*.dxf)", @".+dxf", "FILE", SelectEntitySettings.EntityFilter.MultiSelectFlag.NotAllowed);
            this.fileType_comboBox.Items.Add(filterDxf);
            SelectEntitySettings.EntityRegularExpressionFilter filterDwt = new SelectEntitySettings.EntityRegularExpressionFilter(resmanager.GetString("DrawingTemplate") + " (*.dwt)", @".+dwt", "FILE", SelectEntitySettings.EntityFilter.MultiSelectFlag.NotAllowed);
            this.fileType_comboBox.Items.Add(filterDwt);
            this.fileType_comboBox.SelectedItem = filterDwg;
            this.m_filterCanDisplayEntity = filterDwg.CanDisplayEntity;
            this.DoubleBuffered = true;
        }

        /// <summary>
        /// Called from Shown only when a connection exists. Every property definition is fetched so
        /// the configuration can resolve the column names added below. The grid and quick-list
        /// views get the same nine columns, sorted by Name. The model is created and its events
        /// hooked before SetDataSource, and the grid and the path combobox are bound to that same
        /// model so they move together. LoadViewState runs last and restores what FormClosing saved
        /// with SaveViewState.
        /// </summary>
        private void initalizeGrid()
        {
            PropertyDefinitionDictionary SupportedDefs = m_conn.PropertyManager
            .GetPropertyDefinitions(null, null, PropertyDefinitionFilter.IncludeAll);

            initialConfig = new VaultBrowserControl.Configuration(m_conn, "HyDrawVaultBrowser", SupportedDefs);

            //Add the Icon and the Name Columns since those are always present
            initialConfig.AddInitialColumn("EntityIcon");
            initialConfig.AddInitialColumn("File!VaultStatus");
            initialConfig.AddInitialColumn("CategoryGlyph");
            initialConfig.AddInitialColumn("Name");
            initialConfig.AddInitialColumn("Revision");
            initialConfig.AddInitialColumn("State");
            initialConfig.AddInitialColumn("CheckInDate");
            initialConfig.AddInitialColumn("Comment");
            initialConfig.AddInitialColumn("Thumbnail");
            initialConfig.AddInitialSortCriteria("Name", true);
            initialConfig.AddInitialQuickListColumn("EntityIcon");
            initialConfig.AddInitialQuickListColumn("File!VaultStatus");
            initialConfig.AddInitialQuickListColumn("CategoryGlyph");
            initialConfig.AddInitialQuickListColumn("Name");
            initialConfig.AddInitialQuickListColumn("Revision");
            initialConfig.AddInitialQuickListColumn("State");
            initialConfig.AddInitialQuickListColumn("CheckInDate");
            initialConfig.AddInitialQuickListColumn("Comment");
            initialConfig.AddInitialQuickListColumn("Thumbnail");


            m_model = new BrowseVaultNavigationModel(m_conn, true, true);
            vaultBrowserControl1.OptionsBehavior.LoadingMessage = resmanager.GetString("PleaseWaitForTheGridToPopulate");
            vaultBrowserControl1.OptionsBehavior.EmptyGridMessage = resmanager.GetString("PleaseWaitForTheGridToPopulate");
            m_model.ParentChanged += m_model_ParentChanged;
            m_model.SelectedContentChanged += m_model_SelectedContentChanged;
            m_model.ContentUpdated += m_model_ContentUpdated;
            vaultBrowserControl1.SetDataSource(initialConfig, m_model);

            // Every candidate row passes through canDisplayEntity, which defers to the current
            // file-type predicate.
            vaultBrowserControl1.OptionsCustomizations.CanDisplayEntityHandler = new Func<IEntity, bool>(canDisplayEntity);
            vaultBrowserControl1.OptionsBehavior.MultiSelect = false;
            vaultBrowserControl1.OptionsBehavior.AllowOverrideSelections = false;
            vaultBrowserControl1.AllowFindPanel = true;


            vaultNavigationPathComboboxControl1.SetDataSource(m_conn, m_model);
            vaultBrowserControl1.LoadViewState();
        }

        private void m_model_ContentUpdated(object sender, EntitiesEventArgs e)
        {
        }
        #endregion
        #region Events

        /// <summary>
        /// Runs once, when the dialog first appears after Load. It fills the view menu, builds the
        /// grid and populates the tree from dictpath inside BeginUpdate/EndUpdate. It then picks a
        /// start folder: the root when no last node is saved, otherwise the saved folder with one
        /// of its files focused. Any failure while restoring the saved folder falls back to the
        /// expanded root. Examples are a path no longer in the tree, a folder that cannot be found,
        /// duplicate file names, or a folder with no files.
        /// </summary>
        private void OpenVault_Shown(object sender, EventArgs e)
        {
            // Create Menu
            foreach (GridLayout layout in vaultBrowserControl1.AvailableLayouts)
            {
                m_availableLayouts.Add(layout);
                ToolStripMenuItem dynamicMenuItem = new ToolStripMenuItem(layout.Name);
                dynamicMenuItem.Tag = layout;
                dynamicMenuItem.CheckOnClick = true;
                dynamicMenuItem.Click += switchViewDropdown_itemClick;

                switchView_toolStripSplitButton.DropDownItems.Add(dynamicMenuItem);
                m_viewButtons.Add(dynamicMenuItem);
            }
            // Disable UI elements if we don't have a connection
            controlStates(m_conn != null);
            if (m_conn != null) initalizeGrid();

            TreeFolder.BeginUpdate();
            TreeFolder.Nodes.Clear();
            clickednodes.Add(1);
            // A copy of the starting tags, so every folder from the constructor's dictionary first
            // shows an expand glyph.
            NodesWhoHasChildNodes = dictpath.Values.ToList();

            // FullPath uses '\\' while node keys use '/'. DoselectionFullPath and BeforeSelect
            // work in the FullPath form.
            TreeFolder.PathSeparator = "\\";
            PopulateTreeView(this.TreeFolder, '/');
            IEntity startFolder = null;
             FileIteration fileIter = null;
            var acadDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            VaultAPI_Interface.AutodeskVault.getFileIteration(Path.GetDirectoryName(acadDoc.Name), Path.GetFileName(acadDoc.Name).Trim(), m_conn); 
            // Lastnode is a tree node key saved by OpenFile, e.g. "$/Designs/". SelectNodeByPath
            // splits it on '/' and ignores the empty trailing segment.
            string lastNodeName = VaultOpen.Properties.Settings.Default.Lastnode;
            if (String.IsNullOrWhiteSpace(lastNodeName))
            {
                TreeFolder.Nodes[0].Expand();
                startFolder = m_conn.FolderManager.RootFolder;
            }
            else
            {

                try
                {
                    // The saved node is selected and expanded first, so the tree matches the
                    // folder the grid is about to show.
                    this.SelectNodeByPath(lastNodeName);
                    long id = VaultAPI_Interface.AutodeskVault.GetFolderByPath(m_conn, lastNodeName).Id;
                    startFolder = m_conn.FolderManager.GetFoldersByIds(new long[] { id })[id];
                    long[] entityids = new long[] { id };
                    IEnumerable<long> folderIds = entityids;
                    IDictionary<long, Folder> folders = m_conn.FolderManager.GetFoldersByIds(folderIds);
                    currentFolder = folders[id];
                    IEnumerable<IEntity> children = m_conn.EntityOperations.GetBrowseChildren(currentFolder, false);
                    Dictionary<string, IEntity> filesByName = new Dictionary<string, IEntity>();
                    foreach (IEntity entry in children)
                    {
                        // Only entries of class "file" can be focused. Names must be unique,
                        // otherwise Add throws and the whole restore falls back to the root.
                        if (entry.EntityClass.Id.ToString().ToLowerInvariant() == "file")
                        {
                            filesByName.Add(entry.EntityName, entry);

                        }
                    }
                    // Sorted names give a repeatable fallback: with B.dwg and C.dwg present and
                    // the saved file missing, B.dwg is focused.
                    var keys = filesByName.Keys.ToList();
                    keys.Sort();
                    try
                    {
                        // SelectedFile holds the full local path of the last opened document, and
                        // only its file name is matched; "C:\\Work\\A.dwg" looks up "A.dwg".
                        fileIter = (FileIteration)filesByName[Path.GetFileName(VaultOpen.Properties.Settings.Default.SelectedFile).Trim()];
                    }
                    catch
                    {
                        // With no match for the saved name, the first sorted file is focused. An
                        // empty folder makes keys[0] throw, and the outer catch takes over.
                        fileIter = (FileIteration)filesByName[keys[0]];
                    }
                }
                catch
                {
                    TreeFolder.Nodes[0].Expand();
                    startFolder = m_conn.FolderManager.RootFolder;
                }
            }

            // KeepExpandedPaths keeps the grid's expanded state while moving to the start folder.
            // The file is focused only after navigation, so it belongs to the new content.
            m_model.Navigate(startFolder, NavigationContext.KeepExpandedPaths);
            if (fileIter != null)
            {
                m_model.SetFocusedContent(sender, fileIter);
 
            }


            vaultBrowserControl1.Focus();
            if (TreeFolder.SelectedNode != null)
            {
                this.TreeFolder.SelectedNode.EnsureVisible();
            }
            TreeFolder.EndUpdate();
            CUtility.GetFormLocationAsPerScreen(this);



        }
        /// <summary>
        /// Walks path one element per level, matching children by exact Text and taking the first
        /// match. It consumes the list it is given, removing the head at each level. Every node but
        /// the last is expanded; the last becomes SelectedNodeOpen and is expanded only when
        /// doasprevious is true. For ["$", "A", "B"], "$" and "A" expand and "B" is recorded. A
        /// missing element stops the walk early without updating SelectedNodeOpen.
        /// </summary>
        private void ExpandTreeNode(TreeNode node, List<string> path)
        {
            if (path.Count() == 1)
            {
                SelectedNodeOpen = node;
            }
            if (doasprevious || path.Count() != 1)
            {
                node.Expand();
            }

            path.RemoveAt(0);
            if (path.Count == 0)
                return;

            foreach (TreeNode child in node.Nodes)
                if (child.Text == path[0])
                {
                    ExpandTreeNode(child, path);
                    break;
                }
        }
        private void OpenVault_FormClosed(object sender, FormClosedEventArgs e)
        {
        }
        /// <summary>
        /// Builds the tree from dictpath. Each key is split on pathSeparator and re-joined one
        /// segment at a time, with a trailing separator, to form each node's Name. So "$/A/B"
        /// yields the names "$/", "$/A/" and "$/A/B/", with Text "$", "A" and "B". Find searches
        /// the whole tree by Name, so existing prefixes are reused and only missing ones are added.
        /// </summary>
        private void PopulateTreeView(TreeView treeView, char pathSeparator)
         {
             TreeNode lastNode = null;
             string subPathAgg;
             Debug.Print(dictpath.Count.ToString());
             foreach (KeyValuePair<string, string> entry in dictpath)
             {
                 subPathAgg = string.Empty;
                 Debug.Print(entry.Key);

                 foreach (string segment in entry.Key.Split(pathSeparator))
                 {
                     subPathAgg += segment + pathSeparator;
                     Debug.Print(subPathAgg);
                    TreeNode[] nodes = treeView.Nodes.Find(subPathAgg, true);
                    if (nodes.Length == 0)
                     {
                         // lastNode is not reset between entries, so a root-level node is added
                         // only while lastNode is still null, that is, for the first entry. Later
                         // keys are expected to start with a root segment that already exists,
                         // such as "$".
                         if (lastNode == null)
                         {
                             lastNode = treeView.Nodes.Add(subPathAgg, segment);
                         }
                         else
                         {

                             lastNode = lastNode.Nodes.Add(subPathAgg, segment);
                             // A new child node takes the entry's value as its tag. A missing
                             // parent created on behalf of a deeper key therefore carries that
                             // deeper key's tag, while entries listed before their children keep
                             // their own tags. Root nodes get no tag.
                             lastNode.Tag = entry.Value;
                         }
                     }
                     else
                     {
                         lastNode = nodes[0];
                     }
                 }
             }
         }
        /// <summary>
        /// Same insertion as PopulateTreeView, but for the subfolder dictionary fetched on a node
        /// click. When a key's leading segments already exist, Find moves lastNode down to them, so
        /// the new folders attach under that branch.
        /// </summary>
        private void PopulateTreeViewAtNodeClick(TreeView treeView, char pathSeparator, Dictionary<string, string> dict)
        {
            TreeNode lastNode = null;
            string subPathAgg;
            foreach (KeyValuePair<string, string> entry in dict)
            {
                subPathAgg = string.Empty;

                foreach (string segment in entry.Key.Split(pathSeparator))
                {
                    subPathAgg += segment + pathSeparator;
                    Debug.Print(subPathAgg);
                    TreeNode[] nodes = treeView.Nodes.Find(subPathAgg, true);
                    if (nodes.Length == 0)
                    {
                        if (lastNode == null)
                        {
                            lastNode = treeView.Nodes.Add(subPathAgg, segment);
                        }
                        else
                        {

                            lastNode = lastNode.Nodes.Add(subPathAgg, segment);
                            lastNode.Tag = entry.Value;
                        }
                    }
                    else
                    {
                        lastNode = nodes[0];
                    }
                }
            }
        }

        /// <summary>
        /// Scales a 96-dpi pixel amount by the form's horizontal DPI, rounding with
        /// Convert.ToInt32, which rounds halves to even. At 120 dpi the factor is 1.25, so 35
        /// becomes 44 and 10 (12.5) becomes 12. A null form or any failure returns the value
        /// unchanged. A Graphics is created and disposed on every call, and DrawNode calls this
        /// several times per node.
        /// </summary>
        private int ChangeDimValueAccordingToDPI(int Value, Form CurrentForm)
        {
            try
            {
                if (CurrentForm != null)
                {
                    Graphics graphics = CurrentForm.CreateGraphics();

                    double dpiScale = graphics.DpiX / 96d;
                    graphics.Dispose();

                    return Convert.ToInt32(Value * dpiScale);
                }
                return Value;
            }
            catch
            {
                return Value;
            }
        }

        /// <summary>
        /// The tree is OwnerDrawAll, so this handler paints each node completely: selection band,
        /// expand or collapse glyph, folder or library icon, and text. Offsets are given at 96 dpi
        /// and scaled. Any exception is swallowed, which leaves that node partly painted instead of
        /// stopping the paint of the rest.
        /// </summary>
        private void TreeFolder_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {

            if (e.Node == null)
                return;
            try
            {
                Rectangle rect = e.Node.Bounds;

                // The selection band starts 35 px right of the node bounds and is 10 px wider than
                // them. X is restored afterwards, so the glyph and icon positions below are
                // measured from the original bounds.
                if (e.Node.IsSelected)
                {
                    rect.Width += ChangeDimValueAccordingToDPI(10, this);
                    rect.X += ChangeDimValueAccordingToDPI(35, this);
                    SolidBrush br = new SolidBrush(Color.LightSkyBlue);
                    e.Graphics.FillRectangle(br, rect);
                    br.Dispose();
                    rect.X -= ChangeDimValueAccordingToDPI(35, this);
                }
                bool boolFavVal = false;
                if (e.Node.Tag != null)
                {
                    // Tag field 0 equal to "true", in any case, marks a favourite, which is drawn
                    // with the library icon instead of the plain folder.
                    string[] tagFields = e.Node.Tag.ToString().Split('^');
                    if (tagFields[0].ToLowerInvariant() == "true")
                    {
                        boolFavVal = true;
                    }
                }
                // A glyph is drawn when the node already has children or its tag is still listed
                // in NodesWhoHasChildNodes, so unfetched folders look expandable. The cast makes
                // Contains compare with Equals, which matches string tags by value.
                if (e.Node.Nodes.Count > 0 || ((IEnumerable<object>)NodesWhoHasChildNodes).Contains(e.Node.Tag))
                {
                    // The glyph sits 1 px left of and 5 px below the node's top-left corner. The
                    // icon below goes 17 px right and 2 px down; all values are at 96 dpi before
                    // scaling.
                    Point glyphPoint = new Point(rect.Location.X - ChangeDimValueAccordingToDPI(1, this), rect.Location.Y + ChangeDimValueAccordingToDPI(5, this));

                    Image glyphImage = null;
                    // Nodes whose bounds start at x 0 are not drawn at all.
                    if (e.Node.Bounds.X.ToString() != "0")
                    {
                        if (e.Node.IsExpanded)
                        { glyphImage = Properties.Resources.collapse_16; }
                        else
                        { glyphImage = Properties.Resources.Expand; }
                        if (glyphImage == null)
                            return;
                        Graphics g = Graphics.FromImage(glyphImage);

                        g.GetHdc();

                        g.ReleaseHdc();
                        g.Dispose();
                        e.Graphics.DrawImage(glyphImage, glyphPoint);
                        Point iconPoint = new Point(rect.Location.X + ChangeDimValueAccordingToDPI(17, this), rect.Location.Y + ChangeDimValueAccordingToDPI(2, this));

                        Image folderIcon;
                        if (boolFavVal)
                        {
                            folderIcon = Properties.Resources.Library5;
                        }
                        else
                        {
                            folderIcon = Properties.Resources.Closed_standing_folder_64_32_24_16;
                        }
                        if (folderIcon == null)
                            return;
                        g = Graphics.FromImage(folderIcon);

                        g.GetHdc();

                        g.ReleaseHdc();
                        g.Dispose();
                        e.Graphics.DrawImage(folderIcon, iconPoint);
                        Font font = e.Node.NodeFont;
                        if (font == null) font = TreeFolder.Font;
                        Brush brush = SystemBrushes.WindowText;


                        // The text rectangle is first widened by 95. Inflate with -35 then moves
                        // its left edge 35 to the right and narrows it by 70. At 96 dpi the text
                        // therefore starts 35 px into the node, in a box 25 px wider than the
                        // bounds.
                        Rectangle rectan = rect;
                        rectan.Width += ChangeDimValueAccordingToDPI(95, this);
                        e.Graphics.DrawString(e.Node.Text, font, brush, System.Drawing.Rectangle.Inflate(rectan, ChangeDimValueAccordingToDPI(-35, this), 0));
                    }
                }
                else
                {
                    // Leaf nodes get the same icon and text as above, but no glyph.
                    if (e.Node.Bounds.X.ToString() != "0")
                    {

                        Point iconPoint = new Point(rect.Location.X + ChangeDimValueAccordingToDPI(17, this), rect.Location.Y + ChangeDimValueAccordingToDPI(2, this));

                        Image folderIcon;
                        if (boolFavVal)
                        {
                            folderIcon = Properties.Resources.Library5;
                        }
                        else
                        {
                            folderIcon = Properties.Resources.Closed_standing_folder_64_32_24_16;
                        }
                        e.Graphics.DrawImage(folderIcon, iconPoint);
                        Font font = e.Node.NodeFont;
                        if (font == null) font = TreeFolder.Font;
                        Brush brush = SystemBrushes.WindowText;
                        Rectangle rectan = rect;
                        rectan.Width += ChangeDimValueAccordingToDPI(95, this);
                        e.Graphics.DrawString(e.Node.Text, font, brush, System.Drawing.Rectangle.Inflate(rectan, ChangeDimValueAccordingToDPI(-35, this), 0));
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles both real clicks and the synthetic ones from TriggerNodeClickEvent. A node's
        /// subfolders are fetched the first time its id is seen. A left click then toggles
        /// expansion if it lands within 13 px after the node's left edge; otherwise it loads the
        /// folder into the grid. The tag must hold an id in field 1, since long.Parse has no
        /// fallback.
        /// </summary>
        private void TreeFolder_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (e.Node.Tag != null)
            {
                string[] tagFields = e.Node.Tag.ToString().Split('^');
                long id = long.Parse(tagFields[1]);
                // The result of AddFolderInDictionaryforopen counts as having subfolders only when
                // it has more than one entry. Keys already in dictpath are dropped before merging,
                // so the ToDictionary calls never meet a duplicate key and existing nodes are not
                // added again.
                if (!clickednodes.Contains(id))
                {
                    Dictionary<string, string> dict = AutodeskVault.AddFolderInDictionaryforopen(id, m_conn);
                    if (dict.Count() > 1)
                    {
                        dict = dict
                        .Where(entry => !dictpath.ContainsKey(entry.Key))
                        .ToDictionary(entry => entry.Key, entry => entry.Value);
                        dictpath = dictpath.Union(dict).ToDictionary(pair => pair.Key, pair => pair.Value);

                        TreeFolder.PathSeparator = "\\";
                        NodesWhoHasChildNodes.AddRange(dict.Values.ToList());
                        this.PopulateTreeViewAtNodeClick(this.TreeFolder, '/', dict);
                    }
                    else
                    {
                        // With one entry or none, the node's glyph is withdrawn by removing its
                        // tag from NodesWhoHasChildNodes.
                        if (NodesWhoHasChildNodes.Contains(e.Node.Tag.ToString()))
                        {
                            NodesWhoHasChildNodes.Remove(e.Node.Tag.ToString());
                        }
                    }
                    // The id is recorded even when nothing was added, so the fetch is not repeated
                    // for it.
                    clickednodes.Add(id);
                }

            }




            bool wasSelected = e.Node.IsSelected;
            if (e.Button == MouseButtons.Left)
            {
                // Synthetic clicks use the location (0, 0), which lies left of any node whose
                // Bounds.X is positive, so for such nodes they take the label branch below.
                if (e.Location.X > e.Node.Bounds.X && e.Location.X < e.Node.Bounds.X + ChangeDimValueAccordingToDPI(13, this))
                {
                    // '&' evaluates both sides. Only a single click on a node with loaded children
                    // toggles it.
                    if (e.Node.Nodes.Count > 0 & e.Clicks == 1)
                    {

                        if (e.Node.IsExpanded)
                        {
                            e.Node.Collapse();
                            // Collapsing can move the selection onto this node. When that makes it
                            // newly selected, the grid is reloaded with iscollapsed true, so
                            // PopulateBrowserNew keeps m_model_ParentChanged from running the tree
                            // sync.
                            if (e.Node.IsSelected && !wasSelected)
                                PopulateBrowserNew(e.Node.Name, sender, true);
                        }
                        else
                        {
                            e.Node.Expand();
                        }
                    }
                }
                else
                {

                    // Skipped while SelectNodeByPath is on the call stack, because its callers,
                    // Shown and m_model_ParentChanged, set the grid's folder themselves. A node
                    // that was already selected is not reloaded either.
                    if (!CheckMethodInStackFrame("SelectNodeByPath"))
                    {

                        if (!wasSelected)
                        {
                            PopulateBrowserNew(e.Node.Name, sender, false);

                        }
                    }
                    if (e.Node != null)
                    {
                        DoselectionFullPath = e.Node.FullPath;
                    }
                }

                Cursor.Current = Cursors.Arrow;
                
            }
          
        }

        /// <summary>
        /// Runs on every selection change in the grid, including an empty selection. The first
        /// selected entity's name fills the file-name box, and an empty list clears it.
        /// UpdateAssociationsTreeView then refreshes the revisions and the Open button.
        /// </summary>
        private void m_model_SelectedContentChanged(object sender, SelectionChangedEventArgs e)
        {
            List<string> strCollSelectedEntities = new List<string>();

            if (m_model.SelectedContent.FirstOrDefault() != null)
            {
                strCollSelectedEntities.Add(m_model.SelectedContent.FirstOrDefault().EntityName);
            }
            if (strCollSelectedEntities != null || strCollSelectedEntities.Count != 0)
            {
                fileName_multiPartTextBox.Parts = strCollSelectedEntities;
                UpdateAssociationsTreeView();
            }
        }

        /// <summary>
        /// Keeps the toolbar buttons and the tree in step with the model's parent folder. When
        /// raised during a Back click, it steps back again while the focused item's parent has the
        /// same FullName as the new parent. It stops at a parent whose FolderPath is blank, and
        /// each extra MoveBack re-enters this handler. Errors in that part are ignored. Otherwise
        /// the parent's FullName, e.g. "$/Designs", goes to SelectNodeByPath, and any failure there
        /// is swallowed.
        /// </summary>
        private void m_model_ParentChanged(object sender, EventArgs e)
        {
            navigateBack_toolStripButton.Enabled = m_model.CanMoveBack;
            navigateUp_toolStripButton.Enabled = m_model.CanMoveUp;
            List<string> pathParts = null;
            var path = string.Empty;
            try
            {
                try
                {
                    if (CheckMethodInStackFrame("navigateBack_toolStripButton_Click"))
                    {
                        // Entity class "fldr" means the focused item is a folder. Any other item
                        // is cast as a file iteration, and a class that is neither throws into the
                        // ignored catch.
                        if (m_model.FocusedContent.EntityClass.Id.ToString().ToLowerInvariant().Equals("fldr"))
                        {
                            if (((Folder)m_model.FocusedContent).Parent.FullName == ((Folder)m_model.Parent).FullName)
                            {
                                if (String.IsNullOrWhiteSpace(((Folder)m_model.Parent).FolderPath.ToString()))
                                {
                                    return;
                                }
                                navigateBack_toolStripButton_Click(this, null);
                                return;
                            }
                        }
                        else
                        {
                            if (((FileIteration)m_model.FocusedContent).Parent.FullName == ((Folder)m_model.Parent).FullName)
                            {
                                if (String.IsNullOrWhiteSpace(((Folder)m_model.Parent).FolderPath.ToString()))
                                {
                                    return;
                                }
                                navigateBack_toolStripButton_Click(this, null);
                                return;
                            }
                        }
                    }
                }
                catch
                {

                }
                path = ((Folder)m_model.Parent).FullName;
                pathParts = path.Split('/').ToList();

                if (pathParts != null && pathParts.Count() > 0)
                {

                    this.SelectNodeByPath(path);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Returns true if any frame on the current call stack belongs to a method with this exact
        /// name, whatever its type or overload. The handlers use it to tell programmatic re-entry
        /// from a user action, so renaming either side breaks the check.
        /// </summary>
        private static bool CheckMethodInStackFrame(string methodName)
        {
            StackTrace stackTrace = new StackTrace();
            foreach (StackFrame fr in stackTrace.GetFrames())
            {
                MethodBase m = fr.GetMethod();
                if (m.Name == methodName)
                {
                    return true;
                }
            }
            return false;
        }



        /// <summary>
        /// The tree selection is cleared, then MoveBack raises ParentChanged. That handler
        /// reselects the node for the new folder and may call this method again.
        /// </summary>
        private void navigateBack_toolStripButton_Click(object sender, EventArgs e)
        {
            TreeFolder.SelectedNode = null;
            m_model.MoveBack();
            TreeFolder.Focus();


        }

        /// <summary>
        /// No repeat happens here, because the stack check in m_model_ParentChanged looks only for
        /// the Back handler.
        /// </summary>
        private void navigateUp_toolStripButton_Click(object sender, EventArgs e)
        {
            TreeFolder.SelectedNode = null;
            m_model.MoveUp();
            TreeFolder.Focus();
        }

        /// <summary>
        /// Cycles to the next layout. With three layouts and the current one at index 2, (2 + 1) %
        /// 3 gives 0. A layout not in the list gives index -1 and so also 0. With no layouts at all
        /// the modulo throws, and the catch ignores it.
        /// </summary>
        private void switchView_toolStripSplitButton_ButtonClick(object sender, EventArgs e)
        {
            try
            {
                if (currentFolder != null)
                {
                    int newIndex = (m_availableLayouts.IndexOf(vaultBrowserControl1.CurrentLayout) + 1) % m_availableLayouts.Count;
                    vaultBrowserControl1.CurrentLayout = m_availableLayouts[newIndex];

                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Re-syncs the check marks each time the menu opens, since CheckOnClick toggles only the
        /// clicked item.
        /// </summary>
        private void switchView_toolStripSplitButton_DropDownOpening(object sender, EventArgs e)
        {
            foreach (ToolStripMenuItem menuItem in m_viewButtons)
            {
                menuItem.Checked = menuItem.Tag.Equals(vaultBrowserControl1.CurrentLayout);
            }
        }
        /// <summary>
        /// Applies the layout that Shown stored in the item's Tag. Does nothing until a folder has
        /// been loaded.
        /// </summary>
        private void switchViewDropdown_itemClick(object sender, EventArgs e)
        {
            if (currentFolder != null)
            {
                ToolStripMenuItem item = sender as ToolStripMenuItem;

                vaultBrowserControl1.CurrentLayout = item.Tag as GridLayout;
            }
        }

        /// <summary>
        /// Fires on the constructor's preselection, on Load's restored index and on user changes.
        /// Any filter after the first replaces the empty-grid message. The predicate is swapped,
        /// and ReEvaluateCustomFilters makes the grid run canDisplayEntity again. With no item
        /// selected, filter is null and reading its predicate throws.
        /// </summary>
        private void fileType_comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (fileType_comboBox.SelectedIndex != 0)
            {
                vaultBrowserControl1.OptionsBehavior.EmptyGridMessage = resmanager.GetString("ThereAreNoItemsToShowInThisView");
            }
            SelectEntitySettings.EntityFilter filter = fileType_comboBox.SelectedItem as SelectEntitySettings.EntityFilter;
            this.m_filterCanDisplayEntity = filter.CanDisplayEntity;
            vaultBrowserControl1.ReEvaluateCustomFilters();
        }

        /// <summary>
        /// Without a connection the navigation controls stay disabled. With one, Back and Up are
        /// left to m_model_ParentChanged, which sets them from the model.
        /// </summary>
        private void controlStates(bool activeConnection)
        {
            vaultNavigationPathComboboxControl1.Enabled = activeConnection;
            switchView_toolStripSplitButton.Enabled = activeConnection;
            vaultBrowserControl1.Enabled = activeConnection;
            fileType_comboBox.Enabled = activeConnection;
            if (!activeConnection)
            {
                navigateBack_toolStripButton.Enabled = false;
                navigateUp_toolStripButton.Enabled = false;
            }
        }


        /// <summary>
        /// Shows an entity when no predicate is set or when the predicate accepts it.
        /// </summary>
        private bool canDisplayEntity(IEntity entity)
        {
            return !(this.m_filterCanDisplayEntity != null && !this.m_filterCanDisplayEntity(entity));
        }

        /// <summary>
        /// Opens the first selected item if it is a file iteration, using the revision label and
        /// latest flag from the revisions dropdown. Folders or an empty selection do nothing.
        /// </summary>
        private void OpenFile()
        {

            try
            {
                FileIteration selectedFileIteration = m_model.SelectedContent.FirstOrDefault() as FileIteration;
                
                if (selectedFileIteration != null)
                {
                    // The active document after Execute is treated as the opened file. Its name,
                    // the tree node Name and the filter index are saved only when a file was
                    // selected and nothing threw. Any exception is shown, and the callers close
                    // the dialog regardless.
                    OpenFileCommand.Execute(selectedFileIteration,m_conn, revisionsDropdownControl1.GetSelectedRevisionLabel(), revisionsDropdownControl1.IsLatestSelected());
                    var acadDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                    VaultOpen.Properties.Settings.Default.SelectedFile = acadDoc.Name.ToString();
                    // Saves the node key, e.g. "$/Designs/", which Shown later feeds to
                    // SelectNodeByPath and the folder lookup. A null SelectedNode throws here, and
                    // the message box reports it.
                    VaultOpen.Properties.Settings.Default.Lastnode = TreeFolder.SelectedNode.Name;
                    VaultOpen.Properties.Settings.Default.FileTypeSelectedIndex = fileType_comboBox.SelectedIndex;
                    VaultOpen.Properties.Settings.Default.Save();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, this.Text);
            }


        }

        /// <summary>
        /// Called on each selection change. With no file selected, the revisions are cleared and
        /// Open is disabled. For a file, the revisions load and its associations are queried by
        /// iteration id. The results are grouped by parent file id so the selected file's
        /// dependency tree can be rebuilt recursively.
        /// </summary>
        private void UpdateAssociationsTreeView()
        {
            FileIteration selectedFile = m_model.SelectedContent.FirstOrDefault() as FileIteration;
            if (selectedFile == null)
            {
                revisionsDropdownControl1.Clear();
                btnOpen.Enabled = false;

            }
            else
            {
                btnOpen.Enabled = true;
                revisionsDropdownControl1.LoadRevisions(m_conn, selectedFile, true, true);
                FileAssocArray[] allAssociationsByFile = this.m_conn.WebServiceManager.DocumentService.GetFileAssociationsByIds(new long[] { selectedFile.EntityIterationId },
                    FileAssociationTypeEnum.None, false, FileAssociationTypeEnum.Dependency, true, false, true);

                if (allAssociationsByFile != null && allAssociationsByFile.Length > 0 && allAssociationsByFile[0].FileAssocs != null &&
                    allAssociationsByFile[0].FileAssocs.Length > 0)
                {
                    FileAssoc[] fileAssocs = allAssociationsByFile[0].FileAssocs;
                    // Maps each parent file id to the child iterations it references. A parent
                    // seen again appends to its existing list.
                    Dictionary<long, List<FileIteration>> associationsByFile = new Dictionary<long, List<FileIteration>>();

                    foreach (FileAssoc association in fileAssocs)
                    {

                        Autodesk.Connectivity.WebServices.File parentFile = association.ParFile;
                        if (associationsByFile.ContainsKey(parentFile.Id))
                        {
                            List<FileIteration> AssociationList = associationsByFile[parentFile.Id];
                            AssociationList.Add(new FileIteration(m_conn, association.CldFile));
                        }
                        else
                        {
                            List<FileIteration> AssociationList = new List<FileIteration>();
                            AssociationList.Add(new FileIteration(m_conn, association.CldFile));
                            associationsByFile.Add(parentFile.Id, AssociationList);
                        }
                    }




                    // The tree is built into a standalone parentNode whose Tag is the selected
                    // file, and AddChildAssociation keys its recursion off that tag.
                    if (associationsByFile.ContainsKey(selectedFile.EntityIterationId))
                    {
                        TreeNode parentNode = new TreeNode(selectedFile.EntityName);
                        parentNode.Tag = selectedFile;
                        this.AddChildAssociation(parentNode, associationsByFile);


                    }
                }

            }
        }

        /// <summary>
        /// Works depth-first. Each child of the tagged file becomes a node tagged with its own
        /// FileIteration, and that child's children are then added the same way. A chain A→B→C
        /// gives A with child B with child C.
        /// </summary>
        private void AddChildAssociation(TreeNode parentNode, Dictionary<long, List<FileIteration>> associationsByFile)
        {
            FileIteration fileIteration = (FileIteration)parentNode.Tag;
            if (associationsByFile.ContainsKey(fileIteration.EntityIterationId))
            {
                List<FileIteration> Associations = associationsByFile[fileIteration.EntityIterationId];
                foreach (FileIteration assoc in Associations)
                {
                    TreeNode childnode = new TreeNode(assoc.EntityName);
                    childnode.Tag = assoc;
                    parentNode.Nodes.Add(childnode);
                    AddChildAssociation(childnode, associationsByFile);
                }
            }
        }
        /// <summary>
        /// The file is opened and then the dialog closed, in that order, whether or not OpenFile
        /// succeeded. The wait cursor covers only the open.
        /// </summary>
        private void btnOpen_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            OpenFile();
            Cursor.Current = Cursors.Default;
            closeform();
        }

        /// <summary>
        /// Stores the bounds for OpenVault_Load to restore and drops both lists. FormClosing also
        /// calls this, so it runs on every way the dialog closes, including Cancel and the window's
        /// close box.
        /// </summary>
        private void closeform()
        {
            VaultOpen.Properties.Settings.Default.FOpenFormLocation = this.Location;
            VaultOpen.Properties.Settings.Default.FOpenFormSize = this.Size;
            clickednodes = null;
            NodesWhoHasChildNodes = null;
            this.Close();
        }
        /// <summary>
        /// Loads a folder into the grid by its Vault path. With the obsolete option checked, it
        /// runs a search over the folder, then keeps only file entries whose lifecycle state is not
        /// "obsolete" in any case. It selects them, clears and rebinds the model, and adds that
        /// list. Otherwise it clears the model, adds every child and navigates to the folder. The
        /// grid and the path combobox are rebound at the end either way. Exceptions are rethrown to
        /// the caller.
        /// </summary>
        public void PopulateBrowser(string Path, object sender)
        {
            try
            {
                Autodesk.Connectivity.WebServices.Folder wsFolder = m_conn.WebServiceManager.DocumentService.GetFolderByPath(Path);

                long[] entityids = new long[] { wsFolder.Id };
                IEnumerable<long> folderIds = entityids;
                IDictionary<long, Folder> folders = m_conn.FolderManager.GetFoldersByIds(folderIds);
                currentFolder = folders[wsFolder.Id];
                IEnumerable<IEntity> allchilds = m_conn.EntityOperations.GetBrowseChildren(currentFolder, false);
                List<IEntity> entitylist = new List<IEntity>();
                List<IEntity> children = new List<IEntity>(allchilds);
                // Only the loading message depends on the count; the empty-grid message stays as
                // set elsewhere.
                if (children.Count == 0)
                {
                    vaultBrowserControl1.OptionsBehavior.LoadingMessage = resmanager.GetString("ThereAreNoItemsToShowInThisView");
                }
                else
                {
                    vaultBrowserControl1.OptionsBehavior.LoadingMessage = resmanager.GetString("PleaseWaitForTheGridToPopulate");
                }

                
                if (chkObselete.Checked)
                {
                    this.m_conn.WebServiceManager.PropertyService.GetPropertyDefinitionsByEntityClassId("FILE");
                    SrchCond[] SrchConds = new SrchCond[1];
                    SrchConds[0] = new SrchCond();
                    SrchConds[0].PropDefId = 54;
                    SrchConds[0].PropTyp = PropertySearchType.SingleProperty;
                    SrchConds[0].SrchTxt = "Obsolete";
                    SrchConds[0].SrchOper = 2;
                    string bookMark = string.Empty;
                    Autodesk.Connectivity.WebServices.SrchStatus status = null;
                    m_conn.WebServiceManager.DocumentService.FindFilesBySearchConditions
                        (SrchConds, null, new long[] { currentFolder.Id }, true, true, ref bookMark, out status);
                    foreach (IEntity entry in allchilds)
                    {


                        if (entry.EntityClass.Id.ToString().ToLowerInvariant() == "file")
                        {
                            if (((FileIteration)entry).LifecycleInfo.StateName.ToLowerInvariant() != "obsolete")
                            {
                                entitylist.Add(entry);
                            }

                        }
                    }
                    var filteredChildren = entitylist.AsEnumerable();

                    if (filteredChildren.Count() > 0)
                    {
                        m_model.SetSelectedContent(sender, filteredChildren);

                    }
                    m_model.Clear();
                    vaultBrowserControl1.SetDataSource(initialConfig, m_model);
                    m_model.AddEntitiesToContent(entitylist);
                }
                else
                {
                    if (allchilds.Count() > 0)
                    {
                    }
                    m_model.Clear();
                    m_model.AddEntitiesToContent(allchilds);
                    m_model.Navigate(currentFolder, NavigationContext.KeepExpandedPaths);

                }
                // Restore View setting
                vaultBrowserControl1.SetDataSource(initialConfig, m_model);
                vaultNavigationPathComboboxControl1.SetDataSource(m_conn, m_model);
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Loads into the grid the folder whose path is a tree node key, e.g. "$/Designs/". Tree
        /// clicks and the obsolete checkbox call it. Both grid messages are set from the child
        /// count before any navigation, and exceptions are rethrown.
        /// </summary>
        public void PopulateBrowserNew(string Path, object sender, bool iscollapsed)
        {
            try
            {
                Autodesk.Connectivity.WebServices.Folder wsFolder = m_conn.WebServiceManager.DocumentService.GetFolderByPath(Path);

                long[] entityids = new long[] { wsFolder.Id };
                IEnumerable<long> folderIds = entityids;
                IDictionary<long, Folder> folders = m_conn.FolderManager.GetFoldersByIds(folderIds);
                currentFolder = folders[wsFolder.Id];
                IEnumerable<IEntity> allchilds = m_conn.EntityOperations.GetBrowseChildren(currentFolder, false);
                List<IEntity> entitylist = new List<IEntity>();
                if (allchilds.Count() == 0)
                {
                    vaultBrowserControl1.OptionsBehavior.LoadingMessage = resmanager.GetString("ThereAreNoItemsToShowInThisView");
                    vaultBrowserControl1.OptionsBehavior.EmptyGridMessage = resmanager.GetString("ThereAreNoItemsToShowInThisView");
                }
                else
                {
                    vaultBrowserControl1.OptionsBehavior.LoadingMessage = resmanager.GetString("PleaseWaitForTheGridToPopulate");
                    vaultBrowserControl1.OptionsBehavior.EmptyGridMessage = resmanager.GetString("ThereAreNoItemsToShowInThisView");
                }

                // Here folders are kept, and only files in the obsolete state, matched in any
                // case, are left out. entitylist[0] below throws when nothing remains, and the
                // exception reaches the caller.
                if (chkObselete.Checked)
                {
                    foreach (IEntity entry in allchilds)
                    {
                        if (entry.EntityClass.Id.ToString().ToLowerInvariant() == "file")
                        {
                            if (((FileIteration)entry).LifecycleInfo.StateName.ToLowerInvariant() != "obsolete")
                            {
                                entitylist.Add(entry);
                            }

                        }
                        else
                        {
                            entitylist.Add(entry);
                        }
                    }
                    var filteredChildren = entitylist.AsEnumerable();

                    if (filteredChildren.Count() > 0)
                    {
                        m_model.SetSelectedContent(sender, filteredChildren);

                    }

                    // The model first navigates with a new context, then its content is cleared
                    // and refilled. The navigation path is extended with the root and the first
                    // kept entity before Update.
                    m_model.Navigate(currentFolder, NavigationContext.NewContext);
                    m_model.Clear();

                    m_model.AddEntitiesToContent(entitylist);
                    m_model.NavigationPath.Append(m_conn.FolderManager.RootFolder);

                    m_model.NavigationPath.Append(entitylist[0]);

                    m_model.Update(filteredChildren);
                    UpdateAssociationsTreeView();
                }
                else
                {
                    // On a collapse, ParentChanged is detached around Navigate, so
                    // m_model_ParentChanged does not run SelectNodeByPath for this change. The
                    // Back and Up states that handler would have set are then updated here.
                    if (iscollapsed)
                    {
                        m_model.ParentChanged -= new EventHandler(m_model_ParentChanged);
                    }
                   bool isexpanded = true;
                    if (isexpanded ==true)
                    {
                        m_model.Navigate(currentFolder, NavigationContext.KeepExpandedPaths);
                    }
                    if (iscollapsed)
                    {
                        m_model.ParentChanged += new EventHandler(m_model_ParentChanged);
                        navigateBack_toolStripButton.Enabled = m_model.CanMoveBack;
                        this.navigateUp_toolStripButton.Enabled = m_model.CanMoveUp;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Shows the no-items message and navigates the model to the folder at the given Vault
        /// path. Exceptions are rethrown.
        /// </summary>
        public void PopulateEmptyBrowser(string Path)
        {
            try
            {
                vaultBrowserControl1.OptionsBehavior.LoadingMessage = resmanager.GetString("ThereAreNoItemsToShowInThisView");

                Autodesk.Connectivity.WebServices.Folder wsFolder = m_conn.WebServiceManager.DocumentService.GetFolderByPath(Path);

                long[] entityids = new long[] { wsFolder.Id };
                IEnumerable<long> folderIds = entityids;
                IDictionary<long, Folder> folders = m_conn.FolderManager.GetFoldersByIds(folderIds);
                currentFolder = folders[wsFolder.Id];
                m_model.Navigate(currentFolder, NavigationContext.KeepExpandedPaths);
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Selects the node under the pointer and records its full path so BeforeSelect allows it.
        /// A click on empty space clears the selection.
        /// </summary>
        private void TreeFolder_MouseUp(object sender, MouseEventArgs e)
        {

            TreeNode nodeSelected = TreeFolder.GetNodeAt(e.X, e.Y);
            TreeFolder.SelectedNode = nodeSelected;
            if (nodeSelected != null)
            {
                DoselectionFullPath = TreeFolder.SelectedNode.FullPath;
            }
        }

        /// <summary>
        /// Same as MouseUp, done on the press as well.
        /// </summary>
        private void TreeFolder_MouseDown(object sender, MouseEventArgs e)
        {

            TreeNode nodeSelected = TreeFolder.GetNodeAt(e.X, e.Y);
            TreeFolder.SelectedNode = nodeSelected;
            if (nodeSelected != null)
            {
                DoselectionFullPath = nodeSelected.FullPath;
            }
        }

        private void btncancel_Click(object sender, EventArgs e)
        {
            closeform();
        }

        /// <summary>
        /// Restores the saved bounds unless the stored location is (0, -1), which the code treats
        /// as nothing saved. Setting the saved file-type index raises SelectedIndexChanged when it
        /// differs, so the grid filter follows it. That index must address one of the four filters.
        /// </summary>
        private void OpenVault_Load(object sender, EventArgs e)
        {
            if (VaultOpen.Properties.Settings.Default.FOpenFormLocation != new Point(0, -1))
            {
                this.Location = VaultOpen.Properties.Settings.Default.FOpenFormLocation;
                this.Size = VaultOpen.Properties.Settings.Default.FOpenFormSize;
            }
            navigateBack_toolStripButton.ToolTipText = resmanager.GetString("Back");
            navigateUp_toolStripButton.ToolTipText = resmanager.GetString("MoveUpALevel");
            switchView_toolStripSplitButton.ToolTipText = resmanager.GetString("ChangeView");
            TreeFolder.Scrollable = true;
            fileType_comboBox.SelectedIndex = VaultOpen.Properties.Settings.Default.FileTypeSelectedIndex;
        }

        /// <summary>
        /// Reloads the selected node's folder with the new filter. With no selected node, or on any
        /// load failure, the exception is ignored.
        /// </summary>
        private void chkObselete_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                PopulateBrowserNew(TreeFolder.SelectedNode.Name, sender, false);
            }
            catch
            {

            }
        }


        /// <summary>
        /// Accepts a '/'-separated path such as "$/Designs/Parts", or a node key with a trailing
        /// '/', and skips empty segments. Either the whole path resolves and the last node is
        /// clicked and selected, or the walk stops with nothing selected. If the first segment
        /// matches no root node, previousNode is null and the synthetic click throws; both callers
        /// catch this.
        /// </summary>
        private void SelectNodeByPath(string path)
        {
            // Split the path at '/' to get individual node names
            string[] nodeNames = path.Split('/');

            // Start the search from the root nodes of the TreeView
            TreeNodeCollection currentNodes = TreeFolder.Nodes;
            TreeNode targetNode = null;
            TreeNode previousNode = null;
            // Traverse the path and find the corresponding nodes
            foreach (string nodeName in nodeNames)
            {
                if (!String.IsNullOrWhiteSpace(nodeName))
                {
                    previousNode = targetNode;
                    targetNode = FindNodeByName(currentNodes, nodeName);

                    // If the node is not found, load the children of the previous node and search again
                    if (targetNode == null)
                    {

                        TriggerNodeClickEvent(previousNode);
                        currentNodes = previousNode.Nodes;
                        targetNode = FindNodeByName(currentNodes, nodeName);

                        if (targetNode == null)
                        {
                            break;
                        }
                    }

                    // Move to the next level of the path
                    if (!targetNode.IsExpanded)
                    {
                        // The test compares names, so an intermediate segment named like the last
                        // one, such as the first "A" in "$/A/B/A", is also left unexpanded.
                        if (nodeName != nodeNames[nodeNames.Length - 1])
                        {
                            targetNode.Expand();
                        }
                    }
                    currentNodes = targetNode.Nodes;
                }
            }

            // If the target node is found, select it in the TreeView
            if (targetNode != null)
            {
                // This last synthetic click fetches the target's subfolders. The grid is not
                // reloaded, because NodeMouseClick sees SelectNodeByPath on the stack.
                // TriggerNodeClickEvent also sets DoselectionFullPath, so BeforeSelect permits the
                // selection that follows.
                TriggerNodeClickEvent(targetNode);
                TreeFolder.SelectedNode = targetNode;
            }
        }

        /// <summary>
        /// Replays a left single click at (0, 0) through NodeMouseClick, after recording the node's
        /// path for BeforeSelect.
        /// </summary>
        private void TriggerNodeClickEvent(TreeNode node)
        {
            if (node != null)
            {
                DoselectionFullPath = node.FullPath;
            }
            TreeFolder_NodeMouseClick(this, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
        }
        /// <summary>
        /// Searches one level only and returns the first node whose Text equals nodeName exactly,
        /// case included, or null.
        /// </summary>
        private TreeNode FindNodeByName(TreeNodeCollection nodes, string nodeName)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Text == nodeName)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Saves the grid's view state for LoadViewState in initalizeGrid, then stores the bounds
        /// through closeform.
        /// </summary>
        private void OpenVault_FormClosing(object sender, FormClosingEventArgs e)
        {
            vaultBrowserControl1.SaveViewState();
            closeform();
        }

        /// <summary>
        /// Applied here because the extended style needs a live handle. It runs again whenever the
        /// handle is recreated.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            UpdateExtendedStyles();
        }
        /// <summary>
        /// The flag is passed both as the mask (wParam) and as the value (lParam), so only double
        /// buffering is switched on and other extended styles stay as they are.
        /// </summary>
        private void UpdateExtendedStyles()
        {
            int styles = 0;
            if (this.DoubleBuffered) styles |= TVS_EX_DOUBLEBUFFER;
            if (styles != 0)
            {
                // Send twice as work around problem of Windows transposing
                // flags on XP with every second message
                // (ref: http://blogs.msdn.com/oldnewthing/archive/2007/07/23/4038360.aspx)
                SendMessageA(TreeFolder.Handle, TVM_SETEXTENDEDSTYLE, (IntPtr)TVS_EX_DOUBLEBUFFER, (IntPtr)styles);
                SendMessageA(TreeFolder.Handle, TVM_SETEXTENDEDSTYLE, (IntPtr)TVS_EX_DOUBLEBUFFER, (IntPtr)styles);
            }
        }

        /// <summary>
        /// Same as the Open button. If this is raised for a folder, OpenFile opens nothing and the
        /// dialog still closes.
        /// </summary>
        private void vaultBrowserControl1_EntityDoubleClick(object sender, EntityEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            OpenFile();
            Cursor.Current = Cursors.Default;
            closeform();
        }

        /// <summary>
        /// Cancels every selection change except one toward the node whose FullPath was recorded
        /// beforehand. This blocks keyboard and other selection changes that don't come through the
        /// mouse handlers or TriggerNodeClickEvent.
        /// </summary>
        private void TreeFolder_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (DoselectionFullPath != e.Node.FullPath)
            {
                e.Cancel = true;
            }
        }


        #endregion

        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lookIn_label;
        private VaultNavigationPathComboboxControl vaultNavigationPathComboboxControl1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton navigateBack_toolStripButton;
        private System.Windows.Forms.ToolStripButton navigateUp_toolStripButton;
        private System.Windows.Forms.ToolStripSplitButton switchView_toolStripSplitButton;
        private VaultBrowserControl vaultBrowserControl1;
        private System.Windows.Forms.Label fileName_label;
        private System.Windows.Forms.Label revision_label;
        private System.Windows.Forms.CheckBox chkObselete;
        private System.Windows.Forms.Button btncancel;
        private System.Windows.Forms.Button btnOpen;
        private MultiPartTextBoxControl fileName_multiPartTextBox;
        private System.Windows.Forms.ComboBox fileType_comboBox;
        private RevisionsDropdownControl revisionsDropdownControl1;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Internal rather than private, so code elsewhere in this assembly can reach the tree.
        /// </summary>
        internal System.Windows.Forms.TreeView TreeFolder;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel5;

        /// <summary>
        /// Disposes the designer's component container along with the form.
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
        /// Designer layout. A split container holds the owner-drawn folder tree and a hidden
        /// "Ignore obsolete state" checkbox on the left. On the right, a table holds the path
        /// combobox and toolbar, the grid, the file-name box, the file-type combo and the revisions
        /// dropdown, above Open and Cancel. Open starts disabled until a file is selected and
        /// serves as AcceptButton, with Cancel as CancelButton. This method also wires the tree,
        /// toolbar, grid, button and form events.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenVault));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.panel4 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.label2 = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.TreeFolder = new System.Windows.Forms.TreeView();
            this.label3 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.chkObselete = new System.Windows.Forms.CheckBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btncancel = new System.Windows.Forms.Button();
            this.btnOpen = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.navigateBack_toolStripButton = new System.Windows.Forms.ToolStripButton();
            this.navigateUp_toolStripButton = new System.Windows.Forms.ToolStripButton();
            this.switchView_toolStripSplitButton = new System.Windows.Forms.ToolStripSplitButton();
            this.label1 = new System.Windows.Forms.Label();
            this.lookIn_label = new System.Windows.Forms.Label();
            this.vaultNavigationPathComboboxControl1 = new VaultNavigationPathComboboxControl();
            this.vaultBrowserControl1 = new VaultBrowserControl();
            this.fileName_label = new System.Windows.Forms.Label();
            this.fileName_multiPartTextBox = new MultiPartTextBoxControl();
            this.revision_label = new System.Windows.Forms.Label();
            this.fileType_comboBox = new System.Windows.Forms.ComboBox();
            this.revisionsDropdownControl1 = new RevisionsDropdownControl();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.AccessibleName = "splitContainer";
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Location = new System.Drawing.Point(10, 0);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.panel4);
            this.splitContainer.Panel1.Controls.Add(this.panel3);
            this.splitContainer.Panel1.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.splitContainer.Panel1MinSize = 250;
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.panel2);
            this.splitContainer.Panel2.Controls.Add(this.panel1);
            this.splitContainer.Panel2MinSize = 778;
            this.splitContainer.Size = new System.Drawing.Size(1042, 571);
            this.splitContainer.SplitterDistance = 250;
            this.splitContainer.TabIndex = 0;
            // 
            // panel4
            // 
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this.splitContainer1);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(0, 10);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(250, 518);
            this.panel4.TabIndex = 2;
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackColor = System.Drawing.SystemColors.Window;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Window;
            this.splitContainer1.Panel1.Controls.Add(this.label2);
            this.splitContainer1.Panel1Collapsed = true;
            this.splitContainer1.Panel1MinSize = 7;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel5);
            this.splitContainer1.Panel2.Controls.Add(this.label3);
            this.splitContainer1.Panel2.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.splitContainer1.Size = new System.Drawing.Size(248, 516);
            this.splitContainer1.SplitterDistance = 25;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Left;
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Margin = new System.Windows.Forms.Padding(0);
            this.label2.Name = "label2";
            this.label2.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.label2.Size = new System.Drawing.Size(39, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Name";
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.TreeFolder);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(3, 25);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(245, 491);
            this.panel5.TabIndex = 2;
            // 
            // TreeFolder
            // 
            this.TreeFolder.AccessibleName = "TreeFolder";
            this.TreeFolder.AllowDrop = true;
            this.TreeFolder.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TreeFolder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TreeFolder.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            this.TreeFolder.FullRowSelect = true;
            this.TreeFolder.HideSelection = false;
            this.TreeFolder.HotTracking = true;
            this.TreeFolder.Indent = 16;
            this.TreeFolder.ItemHeight = 19;
            this.TreeFolder.Location = new System.Drawing.Point(0, 0);
            this.TreeFolder.Margin = new System.Windows.Forms.Padding(0);
            this.TreeFolder.Name = "TreeFolder";
            this.TreeFolder.ShowLines = false;
            this.TreeFolder.ShowRootLines = false;
            this.TreeFolder.Size = new System.Drawing.Size(245, 491);
            this.TreeFolder.TabIndex = 0;
            this.TreeFolder.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.TreeFolder_DrawNode);
            this.TreeFolder.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.TreeFolder_BeforeSelect);
            this.TreeFolder.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.TreeFolder_NodeMouseClick);
            this.TreeFolder.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TreeFolder_MouseDown);
            this.TreeFolder.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TreeFolder_MouseUp);
            // 
            // label3
            // 
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.Location = new System.Drawing.Point(3, 0);
            this.label3.Name = "label3";
            this.label3.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.label3.Size = new System.Drawing.Size(245, 25);
            this.label3.TabIndex = 1;
            this.label3.Text = "Name";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.chkObselete);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 528);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(250, 43);
            this.panel3.TabIndex = 1;
            // 
            // chkObselete
            // 
            this.chkObselete.AccessibleName = "chkObselete";
            this.chkObselete.AutoSize = true;
            this.chkObselete.Location = new System.Drawing.Point(0, 8);
            this.chkObselete.Name = "chkObselete";
            this.chkObselete.Size = new System.Drawing.Size(125, 17);
            this.chkObselete.TabIndex = 0;
            this.chkObselete.Text = "Ignore obsolete state";
            this.chkObselete.UseVisualStyleBackColor = true;
            this.chkObselete.Visible = false;
            this.chkObselete.CheckedChanged += new System.EventHandler(this.chkObselete_CheckedChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btncancel);
            this.panel2.Controls.Add(this.btnOpen);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 533);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(788, 38);
            this.panel2.TabIndex = 1;
            // 
            // btncancel
            // 
            this.btncancel.AccessibleName = "btncancel";
            this.btncancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btncancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btncancel.Location = new System.Drawing.Point(704, 4);
            this.btncancel.Name = "btncancel";
            this.btncancel.Size = new System.Drawing.Size(75, 25);
            this.btncancel.TabIndex = 1;
            this.btncancel.Text = "Cancel";
            this.btncancel.UseVisualStyleBackColor = true;
            this.btncancel.Click += new System.EventHandler(this.btncancel_Click);
            // 
            // btnOpen
            // 
            this.btnOpen.AccessibleName = "btnOpen";
            this.btnOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpen.Enabled = false;
            this.btnOpen.Location = new System.Drawing.Point(624, 4);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(75, 25);
            this.btnOpen.TabIndex = 0;
            this.btnOpen.Text = "Open";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Location = new System.Drawing.Point(3, 7);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(782, 525);
            this.panel1.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.toolStrip1, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.lookIn_label, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.vaultNavigationPathComboboxControl1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.vaultBrowserControl1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.fileName_label, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.fileName_multiPartTextBox, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.revision_label, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.fileType_comboBox, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.revisionsDropdownControl1, 1, 4);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(776, 525);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.navigateBack_toolStripButton,
            this.navigateUp_toolStripButton,
            this.switchView_toolStripSplitButton});
            this.toolStrip1.Location = new System.Drawing.Point(695, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(81, 34);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // navigateBack_toolStripButton
            // 
            this.navigateBack_toolStripButton.AccessibleName = "navigateBack_toolStripButton";
            this.navigateBack_toolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.navigateBack_toolStripButton.Image = Properties.Resources.Back_16;
            this.navigateBack_toolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.navigateBack_toolStripButton.Name = "navigateBack_toolStripButton";
            this.navigateBack_toolStripButton.Size = new System.Drawing.Size(23, 31);
            this.navigateBack_toolStripButton.Text = "Back";
            this.navigateBack_toolStripButton.Click += new System.EventHandler(this.navigateBack_toolStripButton_Click);
            // 
            // navigateUp_toolStripButton
            // 
            this.navigateUp_toolStripButton.AccessibleName = "navigateUp_toolStripButton";
            this.navigateUp_toolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.navigateUp_toolStripButton.Image = Properties.Resources.uplevel_16;
            this.navigateUp_toolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.navigateUp_toolStripButton.Name = "navigateUp_toolStripButton";
            this.navigateUp_toolStripButton.Size = new System.Drawing.Size(23, 31);
            this.navigateUp_toolStripButton.Text = "Up";
            this.navigateUp_toolStripButton.Click += new System.EventHandler(this.navigateUp_toolStripButton_Click);
            // 
            // switchView_toolStripSplitButton
            // 
            this.switchView_toolStripSplitButton.AccessibleName = "switchView_toolStripSplitButton";
            this.switchView_toolStripSplitButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.switchView_toolStripSplitButton.Image = Properties.Resources.ViewOptions_16;
            this.switchView_toolStripSplitButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.switchView_toolStripSplitButton.Name = "switchView_toolStripSplitButton";
            this.switchView_toolStripSplitButton.Size = new System.Drawing.Size(32, 31);
            this.switchView_toolStripSplitButton.Text = "Switch View";
            this.switchView_toolStripSplitButton.ButtonClick += new System.EventHandler(this.switchView_toolStripSplitButton_ButtonClick);
            this.switchView_toolStripSplitButton.DropDownOpening += new System.EventHandler(this.switchView_toolStripSplitButton_DropDownOpening);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(0, 496);
            this.label1.Margin = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(63, 29);
            this.label1.TabIndex = 4;
            this.label1.Text = "Revision";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lookIn_label
            // 
            this.lookIn_label.AutoSize = true;
            this.lookIn_label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lookIn_label.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lookIn_label.Location = new System.Drawing.Point(0, 0);
            this.lookIn_label.Margin = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.lookIn_label.Name = "lookIn_label";
            this.lookIn_label.Size = new System.Drawing.Size(63, 34);
            this.lookIn_label.TabIndex = 0;
            this.lookIn_label.Text = "Look in";
            this.lookIn_label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vaultNavigationPathComboboxControl1
            // 
            this.vaultNavigationPathComboboxControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vaultNavigationPathComboboxControl1.AutoSize = true;
            this.vaultNavigationPathComboboxControl1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vaultNavigationPathComboboxControl1.Enabled = false;
            this.vaultNavigationPathComboboxControl1.Location = new System.Drawing.Point(69, 4);
            this.vaultNavigationPathComboboxControl1.Margin = new System.Windows.Forms.Padding(4);
            this.vaultNavigationPathComboboxControl1.Name = "vaultNavigationPathComboboxControl1";
            this.vaultNavigationPathComboboxControl1.Size = new System.Drawing.Size(622, 26);
            this.vaultNavigationPathComboboxControl1.TabIndex = 1;
            // 
            // vaultBrowserControl1
            // 
            this.vaultBrowserControl1.AccessibleName = "vaultBrowserControl1";
            this.vaultBrowserControl1.AllowFindPanel = true;
            this.vaultBrowserControl1.AutoSize = true;
            this.vaultBrowserControl1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.vaultBrowserControl1.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanel1.SetColumnSpan(this.vaultBrowserControl1, 3);
            this.vaultBrowserControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vaultBrowserControl1.Enabled = false;
            this.vaultBrowserControl1.Location = new System.Drawing.Point(3, 38);
            this.vaultBrowserControl1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 3);
            this.vaultBrowserControl1.Name = "vaultBrowserControl1";
            this.vaultBrowserControl1.Size = new System.Drawing.Size(770, 400);
            this.vaultBrowserControl1.TabIndex = 1;
            this.vaultBrowserControl1.EntityDoubleClick += new System.EventHandler<EntityEventArgs>(this.vaultBrowserControl1_EntityDoubleClick);
            // 
            // fileName_label
            // 
            this.fileName_label.AutoSize = true;
            this.fileName_label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fileName_label.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.fileName_label.Location = new System.Drawing.Point(0, 441);
            this.fileName_label.Margin = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.fileName_label.Name = "fileName_label";
            this.fileName_label.Size = new System.Drawing.Size(63, 29);
            this.fileName_label.TabIndex = 0;
            this.fileName_label.Text = "File name";
            this.fileName_label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // fileName_multiPartTextBox
            // 
            this.fileName_multiPartTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileName_multiPartTextBox.AutoSize = true;
            this.fileName_multiPartTextBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.SetColumnSpan(this.fileName_multiPartTextBox, 2);
            this.fileName_multiPartTextBox.EditMode = MultiPartTextBoxControl.EditModeOption.LastPartOnly;
            this.fileName_multiPartTextBox.Location = new System.Drawing.Point(68, 445);
            this.fileName_multiPartTextBox.Margin = new System.Windows.Forms.Padding(3, 4, 2, 3);
            this.fileName_multiPartTextBox.Name = "fileName_multiPartTextBox";
            this.fileName_multiPartTextBox.Parts = ((System.Collections.Generic.IEnumerable<string>)(resources.GetObject("fileName_multiPartTextBox.Parts")));
            this.fileName_multiPartTextBox.Size = new System.Drawing.Size(706, 22);
            this.fileName_multiPartTextBox.TabIndex = 1;
            // 
            // revision_label
            // 
            this.revision_label.AutoSize = true;
            this.revision_label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.revision_label.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.revision_label.Location = new System.Drawing.Point(0, 470);
            this.revision_label.Margin = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.revision_label.Name = "revision_label";
            this.revision_label.Size = new System.Drawing.Size(63, 26);
            this.revision_label.TabIndex = 2;
            this.revision_label.Text = "Files of type";
            this.revision_label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // fileType_comboBox
            // 
            this.fileType_comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileType_comboBox.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel1.SetColumnSpan(this.fileType_comboBox, 2);
            this.fileType_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fileType_comboBox.FormattingEnabled = true;
            this.fileType_comboBox.Location = new System.Drawing.Point(68, 473);
            this.fileType_comboBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 2);
            this.fileType_comboBox.Name = "fileType_comboBox";
            this.fileType_comboBox.Size = new System.Drawing.Size(705, 21);
            this.fileType_comboBox.TabIndex = 3;
            this.fileType_comboBox.SelectedIndexChanged += new System.EventHandler(this.fileType_comboBox_SelectedIndexChanged);
            // 
            // revisionsDropdownControl1
            // 
            this.revisionsDropdownControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.revisionsDropdownControl1.AutoHeight = true;
            this.revisionsDropdownControl1.BackColor = System.Drawing.Color.Transparent;
            this.revisionsDropdownControl1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tableLayoutPanel1.SetColumnSpan(this.revisionsDropdownControl1, 2);
            this.revisionsDropdownControl1.Location = new System.Drawing.Point(68, 501);
            this.revisionsDropdownControl1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.revisionsDropdownControl1.Name = "revisionsDropdownControl1";
            this.revisionsDropdownControl1.Size = new System.Drawing.Size(705, 21);
            this.revisionsDropdownControl1.TabIndex = 5;
            // 
            // OpenVault
            // 
            this.AcceptButton = this.btnOpen;
            this.AccessibleName = "OpenVault";
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btncancel;
            this.ClientSize = new System.Drawing.Size(1052, 571);
            this.Controls.Add(this.splitContainer);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(1067, 609);
            this.Name = "OpenVault";
            this.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select File";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OpenVault_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OpenVault_FormClosed);
            this.Load += new System.EventHandler(this.OpenVault_Load);
            this.Shown += new System.EventHandler(this.OpenVault_Shown);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }


    }
}
