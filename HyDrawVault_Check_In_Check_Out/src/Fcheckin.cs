/*
 * Shows a dialog for checking the active AutoCAD drawing into Vault, using the Vault connection,
 * path and presence flags passed to the constructor. Load records the active document, its file
 * name and its resolved local path, places the dialog, titles it with the file name and restores
 * the saved visualization choice. On OK the document is closed without saving. It is then added as
 * a new Vault file, or the existing file iteration is checked in, and afterwards it is reopened,
 * kept checked out or deleted locally, depending on two checkboxes that disable each other. Both
 * Cancel and OK end in closeform, which saves the dialog location to the user settings.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using Autodesk.AutoCAD.ApplicationServices;
using AcApplication = Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using VDF = Autodesk.DataManagement.Client.Framework;

namespace HyDrawVault_Check_In_Check_Out
{
    public partial class FCheckIn : Form
    {
        /// <summary>
        /// Both add branches pass this to AddNewFile. When the file is already in the local working
        /// folder it is treated as a full local file path; otherwise it is handed to
        /// GetLocalWorkingFolder to find the folder that the added file ends up in.
        /// </summary>
        string path = string.Empty;
        string filename = string.Empty;
        NativeWindow onativewindow;
        VaultLocalization.ResManager resmanager;
        /// <summary>
        /// When false, the file is added as new, the dialog is placed over its owner and the owner
        /// is hidden during OK. When true, the saved dialog location is used and the file is
        /// checked in unless it is also present in the local working folder.
        /// </summary>
        bool filepresentinserver;
        string olocalfilepath;
        /// <summary>
        /// This is the iteration checked in by the existing-file branch of BtnOK_Click. It defaults
        /// to null when the caller passes none.
        /// </summary>
        FileIteration alreadycheckedinfileiter = null;
        Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection m_connection = null;
        Document currentdoc;
        bool isfilepresentinlocalworkingfolder = false;

        public FCheckIn(string opath, bool ofilepresentinserver, bool oisfilepresentinlocalworkingfolder, Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection om_connection, NativeWindow oonativewindow = null,  FileIteration fileiter = null)
        {
            if (resmanager == null)
            {
                resmanager = new VaultLocalization.ResManager();
            }
            this.InitializeComponent();
            string sRes = this.Text;
            // Localizes the control texts from the resource file. The title is passed by reference
            // so it is replaced too, but FCheckIn_Load overwrites it later with the check-in
            // caption and the file name.
            resmanager.UpdateFromResourceFile(this.Controls, ref sRes);
            this.Text = sRes;
            onativewindow = oonativewindow;
            path = opath;
            filepresentinserver = ofilepresentinserver;
            m_connection = om_connection;
            alreadycheckedinfileiter = fileiter;
            isfilepresentinlocalworkingfolder = oisfilepresentinlocalworkingfolder;
        }

        /// <summary>
        /// GrbVisualization is hidden in the designer, so this checkbox normally reflects only the
        /// saved setting loaded in FCheckIn_Load.
        /// </summary>
        private void CkbCreate_Visualization_Attachment_CheckedChanged(object sender, EventArgs e)
        {
            if (CkbCreate_Visualization_Attachment.Checked)
            {
                this.CmbInclude.Enabled = true;
                this.Lblinclud.Enabled = true;
            }
            else
            {
                this.CmbInclude.Enabled = false;
                this.Lblinclud.Enabled = false;
            }

        }

        /// <summary>
        /// Together with CkbCloseFiles_CheckedChanged, checking either option disables the other,
        /// so through the UI at most one of them can be checked when OK is pressed.
        /// </summary>
        private void CkbKeepfilechecked_CheckedChanged(object sender, EventArgs e)
        {
            if (CkbKeepfilechecked.Checked)
            {
                this.CkbCloseFiles.Enabled = false;
            }
            else
            {
                this.CkbCloseFiles.Enabled = true;
            }
        }

        private void CkbCloseFiles_CheckedChanged(object sender, EventArgs e)
        {
            if (CkbCloseFiles.Checked)
            {
                this.CkbKeepfilechecked.Enabled = false;
            }
            else
            {
                this.CkbKeepfilechecked.Enabled = true;
            }
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            closeform();
        }

        /// <summary>
        /// Runs after both Cancel and OK, so the last location is always stored. FCheckIn_Load
        /// reuses it only when the file already exists on the server.
        /// </summary>
        private void closeform()
        {
            global::HyDrawVault_Check_In_Check_Out.Properties.Settings.Default.FCheckinPoint = this.Location;
            global::HyDrawVault_Check_In_Check_Out.Properties.Settings.Default.Save();
            this.Close();
        }

        private void FCheckIn_Load(object sender, EventArgs e)
        {
            // For a new file the dialog takes the owner's location, which requires the form to be
            // shown with an owner; otherwise Owner is null here. A saved point of (0,-1) leaves
            // the default position unchanged.
            if (filepresentinserver == false)
            {
                this.Location = this.Owner.Location;
            }
            else
            {
                if (global::HyDrawVault_Check_In_Check_Out.Properties.Settings.Default.FCheckinPoint != new System.Drawing.Point(0, -1))
                {
                    this.Location = global::HyDrawVault_Check_In_Check_Out.Properties.Settings.Default.FCheckinPoint;
                }
            }
            // The document that is active at load time is the one OK closes later, even if another
            // document is active by then.
            Document doc = AcApplication.Core.Application.DocumentManager.MdiActiveDocument;
            filename = System.IO.Path.GetFileName(doc.Name);
            olocalfilepath = GetLocalFilePath(doc);
            currentdoc = doc;
            if (resmanager == null)
            {
                resmanager = new VaultLocalization.ResManager();
            }
            this.Text = resmanager.GetString("CheckIn") + " '" + filename + "'";
            if (global::HyDrawVault_Check_In_Check_Out.Properties.Settings.Default.IsCreateVisualization)
            {
                CkbCreate_Visualization_Attachment.Checked = true;
            }
            else
            {
                CkbCreate_Visualization_Attachment.Checked = false;
            }
        }

        /// <summary>
        /// Resolves the document name to a path on disk through FindFile. Any exception is
        /// swallowed and the method returns an empty string.
        /// </summary>
        private string GetLocalFilePath(Document doc)
        {
            string localpath = string.Empty;
            try
            {
                localpath = HostApplicationServices.Current.FindFile(doc.Name, doc.Database, FindFileHint.Default);
            }
            catch
            { }
            return localpath;
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            // The visualization choice is saved before the check-in starts, so it persists even if
            // the check-in later fails.
            global::HyDrawVault_Check_In_Check_Out.Properties.Settings.Default.IsCreateVisualization = false;
            if (CkbCreate_Visualization_Attachment.Checked)
            {
                global::HyDrawVault_Check_In_Check_Out.Properties.Settings.Default.IsCreateVisualization = true;
            }
            global::HyDrawVault_Check_In_Check_Out.Properties.Settings.Default.Save();
            string ofile = string.Empty;
            string localfolderpath = string.Empty;
            Autodesk.Connectivity.WebServices.FileClassification oFileClassification;
            // The same classification goes to both AddNewFile and checkinfile: DesignVisualization
            // when the checkbox is ticked, otherwise None.
            if (CkbCreate_Visualization_Attachment.Checked)
            {
                oFileClassification = Autodesk.Connectivity.WebServices.FileClassification.DesignVisualization;
            }
            else
            {
                oFileClassification = Autodesk.Connectivity.WebServices.FileClassification.None;
            }
            try
            {
                // Opacity 0 hides the dialog, and for a new file also its owner, while documents
                // are closed and opened. The dialog is only closed by closeform at the end.
                this.Opacity = 0;
                if (filepresentinserver == false)
                {
                    this.Owner.Opacity = 0;
                }
                DocumentCollection docmanager = AcApplication.Core.Application.DocumentManager;
                Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.FileIteration oFileIteration = null;
                // A new file, or one already sitting in the local working folder, goes through
                // AddNewFile. Only a file on the server and outside the working folder uses the
                // existing iteration.
                if (filepresentinserver == false || isfilepresentinlocalworkingfolder == true)
                {
                    var fileworkingpath = olocalfilepath;
                    // The drawing is closed and unsaved changes are discarded before its file is
                    // uploaded or deleted, so only what is on disk is checked in.
                    AcApplication.DocumentExtension.CloseAndDiscard(currentdoc);
                    if (isfilepresentinlocalworkingfolder == true)
                    {
                        // Example: with path C:\Work\A\x.dwg the folder is C:\Work\A and the
                        // vaulted copy is the same file, so ofile equals path.
                        localfolderpath = System.IO.Path.GetDirectoryName(path);
                        ofile = path;
                        oFileIteration = VaultAPI_Interface.AutodeskVault.AddNewFile(m_connection, path, olocalfilepath, filename, txtComment.Text.Trim(), true, oFileClassification, null);
                    }
                    else
                    {
                        localfolderpath = VaultAPI_Interface.AutodeskVault.GetLocalWorkingFolder(m_connection, path);
                        ofile = System.IO.Path.Combine(localfolderpath, filename);
                        oFileIteration = VaultAPI_Interface.AutodeskVault.AddNewFile(m_connection, path, olocalfilepath, filename, txtComment.Text.Trim(), false, oFileClassification, null);
                    }
                    // With neither option ticked, the vaulted copy is opened read-only. With keep
                    // checked out, any existing local copy is deleted, the file is checked out and
                    // downloaded, then opened for editing. With close files, the working copy and
                    // the vaulted copy are deleted.
                    if (CkbKeepfilechecked.Checked == false && CkbCloseFiles.Checked == false)
                    {
                        DocumentCollectionExtension.Open(docmanager,ofile, true);
                        System.Windows.Forms.MessageBox.Show(resmanager.GetString("YouAreNowWorkingOnTheVaultedCopyOfThe") + " " + filename + " " + resmanager.GetString("LocatedAt") + " " + localfolderpath, this.Text);
                    }
                    else if (CkbKeepfilechecked.Checked == true)
                    {
                        // Clearing the attributes first lets File.Delete remove a read-only copy,
                        // and deleting it lets the download write a fresh file at ofile.
                        if (System.IO.File.Exists(ofile))
                        {
                            System.IO.File.SetAttributes(ofile, System.IO.FileAttributes.Normal);
                            System.IO.File.Delete(ofile);
                        }
                        VaultAPI_Interface.AutodeskVault.checkoutanddownloadfiles(m_connection, oFileIteration, "");
                        Autodesk.AutoCAD.ApplicationServices.Document nDoc = DocumentCollectionExtension.Open(docmanager,ofile, false);
                        docmanager.MdiActiveDocument = nDoc;
                        docmanager.CurrentDocument = nDoc;
                        System.Windows.Forms.MessageBox.Show(resmanager.GetString("YouAreNowWorkingOnTheVaultedCopyOfThe") + " " + filename + " " + resmanager.GetString("LocatedAt") + " " + localfolderpath, this.Text);
                    }
                    else if (CkbCloseFiles.Checked == true)
                    {
                        // When the working file and ofile are the same path, the first delete
                        // removes it and the second Exists check is false.
                        if (System.IO.File.Exists(fileworkingpath))
                        {
                            System.IO.File.SetAttributes(fileworkingpath, System.IO.FileAttributes.Normal);
                            System.IO.File.Delete(fileworkingpath);
                        }
                        if (System.IO.File.Exists(ofile))
                        {
                            System.IO.File.SetAttributes(ofile, System.IO.FileAttributes.Normal);
                            System.IO.File.Delete(ofile);
                        }
                    }
                }
                else
                {
                    // This is the existing-file branch: the file on the server is checked in
                    // through alreadycheckedinfileiter.
                    var fileworkingpath = olocalfilepath;
                    AcApplication.DocumentExtension.CloseAndDiscard(currentdoc);
                    // A DXF working file is replaced by tempDXFVaultfile.dxf from the same folder
                    // only when that file exists; otherwise the working file itself is checked
                    // in. The comparison is case-sensitive, so ".DXF" does not match.
                    if (System.IO.Path.GetExtension(fileworkingpath) == ".dxf")
                    {
                        string tempfilename = System.IO.Path.GetDirectoryName(fileworkingpath) + "\\tempDXFVaultfile.dxf";
                        System.IO.FileInfo fi = new System.IO.FileInfo(tempfilename);
                        if (fi.Exists == true)
                        {
                            System.IO.File.Delete(fileworkingpath);
                            System.IO.File.Move(tempfilename, fileworkingpath);
                        }
                    }
                    // The fourth argument to checkinfile follows the keep-checked-out checkbox;
                    // everything else passed is the same in both calls.
                    if (CkbKeepfilechecked.Checked)
                    {
                        VaultAPI_Interface.AutodeskVault.checkinfile(m_connection, alreadycheckedinfileiter, txtComment.Text.Trim(), true, null, null, oFileClassification);
                    }
                    else
                    {
                        VaultAPI_Interface.AutodeskVault.checkinfile(m_connection, alreadycheckedinfileiter, txtComment.Text.Trim(), false, null, null, oFileClassification);
                    }

                    // Unless close files is ticked, the working file is reopened for editing and
                    // made the active and current document.
                    if (CkbCloseFiles.Checked == true)
                    {
                        if (System.IO.File.Exists(fileworkingpath))
                        {
                            System.IO.File.SetAttributes(fileworkingpath, System.IO.FileAttributes.Normal);
                            System.IO.File.Delete(fileworkingpath);
                        }
                    }
                    else
                    {
                        Autodesk.AutoCAD.ApplicationServices.Document OActiveDocument = DocumentCollectionExtension.Open(docmanager, fileworkingpath, false);
                        docmanager.MdiActiveDocument = OActiveDocument;
                        docmanager.CurrentDocument = OActiveDocument;
                    }
                }
            }
            catch (InvalidOperationException)
            {
                System.Windows.Forms.MessageBox.Show(resmanager.GetString("FileAlreadyPresentAt") + " " + ofile.ToString(), this.Text);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, this.Text);
            }
            closeform();
        }

        private void FCheckIn_Shown(object sender, EventArgs e)
        {
            // Runs after FCheckIn_Load has placed the form, so the utility sees the location
            // chosen there.
            HyDrawCAD2026_Utility.CUtility.GetFormLocationAsPerScreen(this);
        }
    }
}
