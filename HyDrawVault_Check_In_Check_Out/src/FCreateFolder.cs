using System;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using VaultLocalization;

namespace HyDrawVault_Check_In_Check_Out
{
    /// <summary>
    /// Asks for a folder name and creates that folder in the vault under the folder of the given
    /// picker node (its Tag is "IsLibrary^Id"). The new folder joins the picker as a selected
    /// child node and an entry in FAddNewFolder.dictpath, named and tagged as FAddNewFolder does.
    /// </summary>
    public partial class FCreateFolder : Form
    {
        ResManager resmanager = new ResManager();
        TreeNode parentnode;
        Connection m_connection;

        public FCreateFolder(TreeNode oparentnode, Connection oconn)
        {
            InitializeComponent();
            string sText = this.Text;
            resmanager.UpdateFromResourceFile(this.Controls, ref sText);
            this.Text = sText;
            parentnode = oparentnode;
            m_connection = oconn;
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            string name = txtFolderName.Text.Trim();
            if (name == string.Empty)
            {
                MessageBox.Show(resmanager.GetString("FolderNameIsEmpty"), this.Text);
                return;
            }
            string[] arrtag = parentnode.Tag.ToString().Split('^');
            bool islibrary = arrtag[0].ToLowerInvariant() == "true";
            Autodesk.Connectivity.WebServices.Folder folder;
            try
            {
                folder = VaultAPI_Interface.AutodeskVault.createNewFolder(long.Parse(arrtag[1]), m_connection, islibrary, name);
            }
            catch (Exception ex)
            {
                // The server refuses the name (for example one already there); its message is shown.
                MessageBox.Show(ex.Message, this.Text);
                return;
            }
            string tag = islibrary.ToString() + "^" + folder.Id.ToString();
            FAddNewFolder.dictpath[folder.FullName] = tag;
            TreeNode node = parentnode.Nodes.Add(folder.FullName + "/", name);
            node.Tag = tag;
            parentnode.Expand();
            FAddNewFolder.treeViewNewFolder.SelectedNode = node;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
