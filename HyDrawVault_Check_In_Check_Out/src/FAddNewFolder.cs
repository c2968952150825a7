/*
 * Shows a modal dialog where the user picks a vault folder as the destination for checking in the
 * active AutoCAD drawing. The tree is built from the static dictpath map of '/'-separated paths to
 * tags of the form "flag^id". Each folder's children are fetched lazily on its first click, merged
 * into dictpath and added to the tree. Nodes are owner-drawn with DPI-scaled expand glyphs and
 * folder or library icons. OK refuses a folder whose local working folder already has a file with
 * the drawing's name; otherwise it opens FCheckIn. The window position is saved to settings on
 * close and restored when the dialog is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using System.Drawing;
using VaultLocalization;
using Autodesk.Connectivity.WebServices;
using Autodesk.Connectivity.WebServices.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Services.Filestore;
using Autodesk.AutoCAD.GraphicsInterface;
using HyDrawCAD2026_Utility;
using Autodesk.AutoCAD.Windows;
using System.Windows.Forms.VisualStyles;
using System.IO;
using HyDrawVault_Check_In_Check_Out.Properties;
using System.Drawing.Drawing2D;
using Path = System.IO.Path;

namespace HyDrawVault_Check_In_Check_Out
{
    public partial class FAddNewFolder : Form
    {
        /// <summary>
        /// Created in the constructor and used both to localize the controls and to look up message
        /// text in BtnOK_Click.
        /// </summary>
        ResManager resmanager;
        private Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection m_connection = null;
        /// <summary>
        /// Folder ids whose children have already been fetched, so a second click on the same
        /// folder makes no vault call; set to null by closeform.
        /// </summary>
        List<long> clickednodes = new List<long>();
        /// <summary>
        /// Static, so one map is shared by every instance and by the static PopulateTreeView. Each
        /// value is a tag split on '^': "true" in the first part marks a library, and the second
        /// part is the folder id parsed as a long on click.
        /// </summary>
        public static Dictionary<string, string> dictpath = new Dictionary<string, string>();
        bool isfilepresentinlocalworkingfolder;
        System.Windows.Forms.NativeWindow onativewindow;
        /// <summary>
        /// Tags of folders that get an expand glyph before their children are loaded; seeded with
        /// every dictpath value and pruned when a fetch finds no children.
        /// </summary>
        List<string> NodesWhoHasChildNodes = new List<string>();
        /// <summary>
        /// InitializeComponent must run before UpdateFromResourceFile, which walks this.Controls;
        /// each call also replaces the static treeViewNewFolder with a new tree.
        /// </summary>
        public FAddNewFolder(bool oisfilepresentinlocalworkingfolder, Dictionary<string, string> odict, Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection oconn, System.Windows.Forms.NativeWindow oonativewindow)
        {
            if (resmanager == null)
            {
                resmanager = new ResManager();
            }
            InitializeComponent();

            // The title goes through a local so the resource manager can replace it by ref.
            string sText = this.Text;
            resmanager.UpdateFromResourceFile(this.Controls, ref sText);
            this.Text = sText;

            onativewindow = oonativewindow;
            dictpath = odict;
            this.m_connection = oconn;
            // Seeding id 1 means a folder tagged with id 1 is never fetched on click.
            this.clickednodes.Add(1);
            NodesWhoHasChildNodes = dictpath.Values.ToList();
            isfilepresentinlocalworkingfolder = oisfilepresentinlocalworkingfolder;
        }

        private void FAddNewFolder_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Reuses or creates one node per path segment, keyed by the path so far with a trailing
        /// separator, e.g. "$/A/B" gives keys "$/", "$/A/" and "$/A/B/" with texts "$", "A" and
        /// "B". Find searches every level, so existing ancestors are reused and only missing
        /// segments are added under the last found node. A node added at the root gets no Tag, and
        /// that happens only while lastNode is still null.
        /// </summary>
        private void PopulateTreeViewAtNodeClick(TreeView tree, char pathSeparator, Dictionary<string, string> dict)
        {
            TreeNode lastNode = null;
            string subPathAgg;
            foreach (var vault_path_value in dict)
            {
                subPathAgg = string.Empty;
                foreach (string subPath in vault_path_value.Key.Split(pathSeparator))
                {
                    subPathAgg += subPath + pathSeparator;
                    TreeNode[] nodes = tree.Nodes.Find(subPathAgg, true);
                    if (nodes.Length == 0)
                    {
                        if (lastNode == null)
                        {
                            lastNode = tree.Nodes.Add(subPathAgg, subPath);
                        }
                        else
                        {
                            lastNode = lastNode.Nodes.Add(subPathAgg, subPath);
                            lastNode.Tag = vault_path_value.Value;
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
        /// Same walk as PopulateTreeViewAtNodeClick, but it reads the static dictpath and tags root
        /// nodes too; the node Name (the aggregated path) is what BtnOK_Click passes to the vault
        /// calls.
        /// </summary>
        public static void PopulateTreeView(TreeView tree, char pathSeparator)
        {
            TreeNode lastNode = null;
            string subPathAgg;
            foreach (var vault_path_value in dictpath)
            {
                subPathAgg = string.Empty;
                foreach (string subPath in vault_path_value.Key.Split(pathSeparator))
                {
                    subPathAgg += subPath + pathSeparator;
                    TreeNode[] nodes = tree.Nodes.Find(subPathAgg, true);
                    if (nodes.Length == 0)
                    {
                        if (lastNode == null)
                        {
                            lastNode = tree.Nodes.Add(subPathAgg, subPath);
                            lastNode.Tag = vault_path_value.Value;
                        }
                        else
                        {
                            lastNode = lastNode.Nodes.Add(subPathAgg, subPath);
                            lastNode.Tag = vault_path_value.Value;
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
        /// With nothing selected, the first root node is used, so the tree must hold at least one
        /// node.
        /// </summary>
        private void btnNewFolder_Click(object sender, EventArgs e)
        {
            if (treeViewNewFolder.SelectedNode == null)
            {
                treeViewNewFolder.SelectedNode = treeViewNewFolder.Nodes[0];
            }
            FCreateFolder fcreatefolder;
            fcreatefolder = new FCreateFolder(treeViewNewFolder.SelectedNode, m_connection);
            fcreatefolder.ShowDialog(this);
            fcreatefolder.Dispose();

        }

        /// <summary>
        /// Falls back to the first root node like btnNewFolder_Click, then checks the vault before
        /// check-in.
        /// </summary>
        private void BtnOK_Click(object sender, EventArgs e)
        {
            this.RemoveOwnedForm(this.Owner);
            if (treeViewNewFolder.SelectedNode == null)
            {
                treeViewNewFolder.SelectedNode = treeViewNewFolder.Nodes[0];
            }

            Autodesk.AutoCAD.ApplicationServices.Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            // Only the file name of the active drawing is compared against the destination folder.
            string file_name = Path.GetFileName(doc.Name);

            // The selected node's aggregated path is mapped to its local working folder; a
            // non-null iteration there means a file of this name already exists.
            string check_in_file_destination_folder_path = VaultAPI_Interface.AutodeskVault.GetLocalWorkingFolder(m_connection, treeViewNewFolder.SelectedNode.Name);
            FileIteration oexistingfileiteration = VaultAPI_Interface.AutodeskVault.getFileIteration(check_in_file_destination_folder_path, file_name, m_connection);
            if (oexistingfileiteration == null)
            {
                // FCheckIn runs modally with this dialog as owner, and this dialog closes once it
                // returns.
                FCheckIn fcheckin = new FCheckIn(treeViewNewFolder.SelectedNode.Name, false, isfilepresentinlocalworkingfolder, m_connection, onativewindow, null);
                fcheckin.ShowDialog(this);
                closeform();
            }
            else
            {
                MessageBox.Show(resmanager.GetString("FileAlreadyPresentAt") + " " + check_in_file_destination_folder_path.ToString() + ". " + resmanager.GetString("PleaseChooseAnotherName"), this.Text);
            }
        }

        /// <summary>
        /// DrawMode is OwnerDrawAll, so this draws each node completely; any exception is
        /// swallowed, which can leave a node partly drawn.
        /// </summary>
        private void treeViewNewFolder_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            if (e.Node == null) return;

            try
            {
                // A selected node gets a light blue fill moved 21 scaled pixels right and widened
                // by 10; X is restored afterwards, but the extra width stays for the text bounds.
                Rectangle treenodebounds = e.Node.Bounds;
                bool islibrary = false;
                if (e.Node.IsSelected)
                {
                    treenodebounds.Width += ChangeDimValueAccordingToDPI(10, this);
                    treenodebounds.X += ChangeDimValueAccordingToDPI(21, this);

                    var solidBrush = new SolidBrush(Color.LightSkyBlue);
                    e.Graphics.FillRectangle(solidBrush, treenodebounds);
                    solidBrush.Dispose();

                    treenodebounds.X -= ChangeDimValueAccordingToDPI(21, this);
                }
                if (e.Node.Tag != null)
                {
                    string[] arrtag = e.Node.Tag.ToString().Split('^');
                    if (arrtag[0].ToLowerInvariant() == "true")
                    {
                        islibrary = true;
                    }
                }

                // The glyph shows for nodes that already have children, or whose tag is still
                // listed as possibly having children before the first fetch.
                if (e.Node.Nodes.Count > 0 || NodesWhoHasChildNodes.Contains(e.Node.Tag))
                {


                    Point pointImage = new Point((treenodebounds.Location.X - ChangeDimValueAccordingToDPI(15, this)), (treenodebounds.Location.Y + ChangeDimValueAccordingToDPI(3, this)));
                    System.Drawing.Image imgexpandcollapse = null;
                    // Nodes whose bounds start at X = 0 get no icon and no text.
                    if (e.Node.Bounds.X.ToString() != "0")
                    {
                        if (e.Node.IsExpanded)
                            imgexpandcollapse = Resources.collapse_16;
                        else
                            imgexpandcollapse = Resources.Expand;

                        // A missing resource image ends the draw for this node, before the folder
                        // icon and the text are drawn.
                        if (imgexpandcollapse == null) return;
                        Graphics g = Graphics.FromImage(imgexpandcollapse);
                        g.GetHdc();
                        g.ReleaseHdc();
                        g.Dispose();
                        e.Graphics.DrawImage(imgexpandcollapse, pointImage);

                        Point pointFolderImage = new Point(treenodebounds.Location.X + ChangeDimValueAccordingToDPI(3, this), treenodebounds.Location.Y + ChangeDimValueAccordingToDPI(0, this));

                        System.Drawing.Image imgFolder;
                        {
                            if (islibrary)
                            {
                                imgFolder = Resources.Library5;
                            }
                            else
                            {
                                imgFolder = Resources.Closed_standing_folder_64_32_24_16;
                            }
                        }
                        if (imgFolder == null) return;

                        Graphics folderGraphics = Graphics.FromImage(imgFolder);
                        folderGraphics.GetHdc();
                        folderGraphics.ReleaseHdc();
                        folderGraphics.Dispose();
                        e.Graphics.DrawImage(imgFolder, pointFolderImage);

                        Font nodeFont = e.Node.NodeFont;
                        if (nodeFont == null) nodeFont = treeViewNewFolder.Font;
                        System.Drawing.Brush brush = System.Drawing.SystemBrushes.WindowText;
                        Rectangle textBounds = treenodebounds;
                        // Width grows by 95, then Inflate by -21 trims 21 from each side; at 96
                        // DPI the text starts 21 pixels right of the node and ends 53 pixels wider
                        // than it.
                        textBounds.Width += ChangeDimValueAccordingToDPI(95, this);
                        e.Graphics.DrawString(e.Node.Text, nodeFont, brush, Rectangle.Inflate(textBounds, ChangeDimValueAccordingToDPI(-21, this), 0));
                    }

                }
                else
                {
                    // Leaf folders get the same icon and text layout, just without the glyph.
                    if (e.Node.Bounds.X.ToString() != "0")
                    {
                        Point pointFolderImage = new Point(treenodebounds.Location.X + ChangeDimValueAccordingToDPI(3, this), treenodebounds.Location.Y + ChangeDimValueAccordingToDPI(0, this));
                        System.Drawing.Image imgFolder;
                        {

                            if (islibrary)
                            {
                                imgFolder = Resources.Library5;
                            }
                            else
                            {
                                imgFolder = Resources.Closed_standing_folder_64_32_24_16;
                            }
                        }
                        e.Graphics.DrawImage(imgFolder, pointFolderImage);

                        Font nodeFont = e.Node.NodeFont;
                        if (nodeFont == null) nodeFont = treeViewNewFolder.Font;
                        System.Drawing.Brush brush = System.Drawing.SystemBrushes.WindowText;
                        Rectangle textBounds = treenodebounds;
                        textBounds.Width += ChangeDimValueAccordingToDPI(95, this);
                        e.Graphics.DrawString(e.Node.Text, nodeFont, brush, Rectangle.Inflate(textBounds, ChangeDimValueAccordingToDPI(-21, this), 0));
                    }
                }
            }
            catch (System.Exception)
            {
            }

        }

        /// <summary>
        /// Scales a 96-DPI measurement to the form's horizontal DPI, e.g. 21 at 144 DPI is 31.5,
        /// which Convert.ToInt32 rounds to even as 32. A null form or a failure returns the value
        /// unscaled.
        /// </summary>
        private int ChangeDimValueAccordingToDPI(int Value, Form CurrentForm)
        {
            try
            {
                if (CurrentForm != null)
                {
                    Graphics currentGraphics = CurrentForm.CreateGraphics();
                    double ScaleValue = ((double)currentGraphics.DpiX / 96);
                    int ActualValue = Convert.ToInt32(Value * (ScaleValue));
                    currentGraphics.Dispose();
                    return ActualValue;
                }
                else
                {
                    return Value;
                }
            }
            catch
            {
                return Value;
            }
        }

        /// <summary>
        /// Runs on any mouse button. The first click on a tagged folder fetches its children even
        /// if the click does not select the node.
        /// </summary>
        private void treeViewNewFolder_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            bool shouldCollapse = false;
            if (e.Node.Tag != null)
            {
                string[] arrtag = e.Node.Tag.ToString().Split('^');

                long folderid;
                // The folder id is the second '^' part of the tag.
                folderid = long.Parse(arrtag[1]);
                if (!clickednodes.Contains(folderid))
                {

                    Dictionary<string, string> dic = VaultAPI_Interface.AutodeskVault.AddFolderInDictionaryforopen(folderid, m_connection);
                    if (dic.Count() > 1)
                    {
                        // Keys already in dictpath are dropped first, because Union compares whole
                        // pairs and a same key with another value would make ToDictionary throw.
                        dic = dic.Where(entry => !dictpath.ContainsKey(entry.Key)).ToDictionary(entry => entry.Key,
                                           entry => entry.Value);
                        FAddNewFolder.dictpath = FAddNewFolder.dictpath.Union(dic).ToDictionary(pair => pair.Key,
                                          pair => pair.Value);
                        treeViewNewFolder.PathSeparator = "\\";
                        NodesWhoHasChildNodes.AddRange(dic.Values.ToList());
                        // Only the new entries are added to the tree, merged under nodes already
                        // present through their path keys.
                        PopulateTreeViewAtNodeClick(treeViewNewFolder, '/', dic);
                    }
                    else
                    {
                        // A fetch with at most one entry counts as no children, so the glyph is
                        // removed and the node is collapsed below.
                        if (this.NodesWhoHasChildNodes.Contains(e.Node.Tag.ToString()))
                        {
                            NodesWhoHasChildNodes.Remove(e.Node.Tag.ToString());
                            shouldCollapse = true;
                        }
                    }

                    {
                        // Recorded whether or not children were found, so the folder is not
                        // fetched again.
                        clickednodes.Add(folderid);
                    }
                }
            }

            // ShowPlusMinus is off, so a single left click toggles expansion here, after any new
            // children have been added.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // Check if the clicked node has child nodes
                if (e.Node.Nodes.Count > 0 & e.Clicks == 1)
                {
                    // Toggle the expanded/collapsed state of the node
                    if (e.Node.IsExpanded)
                        e.Node.Collapse();
                    else
                        e.Node.Expand();
                }

                if (shouldCollapse)
                {
                    e.Node.Collapse();
                }
                return;
            }
        }

        /// <summary>
        /// Selection follows the pointer on both press and release; a click on empty space clears
        /// it, and OK or New Folder then fall back to the first root node.
        /// </summary>
        private void treeViewNewFolder_MouseUp(object sender, MouseEventArgs e)
        {
            TreeNode nNode = treeViewNewFolder.GetNodeAt(e.X, e.Y);
            treeViewNewFolder.SelectedNode = nNode;
        }

        private void treeViewNewFolder_MouseDown(object sender, MouseEventArgs e)
        {
            TreeNode nNode = treeViewNewFolder.GetNodeAt(e.X, e.Y);
            treeViewNewFolder.SelectedNode = nNode;
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            closeform();
        }

        /// <summary>
        /// The location is saved so FAddNewFolder_Shown can restore it next time; the lists become
        /// null, so no handler may use them after this.
        /// </summary>
        private void closeform()
        {
            HyDrawVault_Check_In_Check_Out.Properties.Settings.Default.FAddNewFolderpoint = this.Location;
            HyDrawVault_Check_In_Check_Out.Properties.Settings.Default.Save();

            clickednodes = null;
            NodesWhoHasChildNodes = null;
            this.Close();
        }

        /// <summary>
        /// Any saved point other than (0,-1) is restored. The size and minimum size are DPI-scaled
        /// from 343 by 279, and the tree is rebuilt from the static dictpath.
        /// </summary>
        private void FAddNewFolder_Shown(object sender, EventArgs e)
        {
            if (HyDrawVault_Check_In_Check_Out.Properties.Settings.Default.FAddNewFolderpoint != new Point(0, -1))
            {
                this.Location = HyDrawVault_Check_In_Check_Out.Properties.Settings.Default.FAddNewFolderpoint;
            }
            this.Size = new Size(ChangeDimValueAccordingToDPI(343, this), ChangeDimValueAccordingToDPI(279, this));
            this.MinimumSize = new Size(ChangeDimValueAccordingToDPI(343, this), ChangeDimValueAccordingToDPI(279, this));
            this.btnNewFolder.Size = new Size(ChangeDimValueAccordingToDPI(85, this), ChangeDimValueAccordingToDPI(25, this));

            treeViewNewFolder.Nodes.Clear();
            treeViewNewFolder.BeginUpdate();
            treeViewNewFolder.PathSeparator = "\\";
            PopulateTreeView(treeViewNewFolder, '/');
            treeViewNewFolder.EndUpdate();
            // Assumes dictpath produced at least one root node; otherwise Nodes[0] throws.
            treeViewNewFolder.Nodes[0].Expand();

            // Runs after the location and size are set, so it sees the final values.
            HyDrawCAD2026_Utility.CUtility.GetFormLocationAsPerScreen(this);
        }
    }

}
