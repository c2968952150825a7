using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;

namespace VaultOpen
{
	class OpenFileCommand
	{
        static VaultLocalization.ResManager resmanager = null;

        public static void Execute(FileIteration file, Connection connection, string ReqRevision, bool islatestrevision)
        {
            if(resmanager == null)
            {
                resmanager = new VaultLocalization.ResManager();
            }
            string workingFolder = VaultAPI_Interface.AutodeskVault.GetLocalWorkingFolder(connection, file.Parent.FullName);
            // The file is always placed in the working folder mapped to its parent vault folder,
            // so every revision of one file shares this single local path.
            string localPath = System.IO.Path.Combine(workingFolder, file.EntityName);
            var acDocMgr = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager;

            // Check if the file is checked out and checked out on the same machine
            if (file.CheckedOutMachine == System.Environment.MachineName)
            {
                // A local copy of a file checked out here may hold unsaved work, so it is opened
                // editable as is instead of being replaced from the vault. If opening fails, the
                // error goes to the caller and the copy is kept.
                if (File.Exists(localPath))
                {
                    try
                    {
                        // Clears a read-only flag left by an earlier read-only open so the drawing
                        // can be opened for writing.
                        File.SetAttributes(localPath, FileAttributes.Normal);
                        var _open = acDocMgr.Open(localPath, false);
                        
                             
                        acDocMgr.MdiActiveDocument = _open;
                        acDocMgr.CurrentDocument = _open;

                        return;
                    }
                    catch { throw; }
                }
            }
            // Check if the file already exists and if so delete it.
            if (File.Exists(localPath))
            {
                try
                {
                    // The read-only flag set on earlier downloads would make File.Delete throw, so
                    // it is cleared first.
                    File.SetAttributes(localPath, FileAttributes.Normal);
                    File.Delete(localPath);
                    // Removed from the exit list here because the path is added again after the
                    // new download.
                    if (m_downloadedFiles.Contains(localPath)) m_downloadedFiles.Remove(localPath); 
                    // If the file is already open it will not pull in the latest, show error that file is in use. 
                }
                catch (IOException)
                {
                    // An IOException usually means the drawing is still open in some program, so
                    // the user is told and nothing is downloaded.
                    System.Windows.Forms.MessageBox.Show(resmanager.GetString("TheFileYouAreAttemptingToOpenAlreadyExistsAndCanNotBeOverwrittenThisFileMayCurrentlyBeOpenTryClosingAnyApplicationYouAreUsingToViewThisFileAndTryOpeningTheFileAgain"), Form.ActiveForm.Text);
                    return;
                }
            }

            // Split On Empty Space And Get First Index
            ReqRevision = ReqRevision.Split(' ')[0];
                
            // Check for Specific Revision Version of File               
            if ((!islatestrevision) && ((file.RevisionInfo.RevisionLabel != string.Empty) || (ReqRevision.ToLowerInvariant() != "(null)")) && (ReqRevision != file.RevisionInfo.RevisionLabel))
            {
                    if (ReqRevision.ToLowerInvariant() == "(null)")
                    {
                        ReqRevision = string.Empty;
                    }
                    ExecuteForDiffRevision(file, connection, ReqRevision);
            }
            else
            {
                    // Gets Latest File And Download It To Local Machine
                    downloadFile(connection, file, Path.GetDirectoryName(localPath));
                    m_downloadedFiles.Add(localPath);
                    // A locked file opens read-only; the attribute is set on disk as well so the
                    // copy cannot be saved over by other programs either.
                    if (file.IsLocked)
                    {
                        FileAttributes currentFileAttributes = File.GetAttributes(localPath);
                        currentFileAttributes = currentFileAttributes | FileAttributes.ReadOnly;
                        File.SetAttributes(localPath, currentFileAttributes);

                        var _open = acDocMgr.Open(localPath, true);
                        
                        acDocMgr.MdiActiveDocument = _open;
                        acDocMgr.CurrentDocument = _open;
                    }
                    else if (file.IsCheckedOut)
                    {
                        // A checkout held by another machine falls to the read-only branch; only a
                        // checkout on this machine is opened editable.
                        if (file.CheckedOutMachine == System.Environment.MachineName)
                        {
                            // Checkout the File and open it in AutoCAD
                            VaultAPI_Interface.AutodeskVault.checkoutfiles(connection, file, "");
                            var _open = acDocMgr.Open(localPath, false);

                            acDocMgr.MdiActiveDocument = _open;
                            acDocMgr.CurrentDocument = _open;
                        }
                        else
                        {
                            FileAttributes currentFileAttributes = File.GetAttributes(localPath);
                            currentFileAttributes = currentFileAttributes | FileAttributes.ReadOnly;
                            File.SetAttributes(localPath, currentFileAttributes);

                            // Open the file with read only attribute.
                            var _open = acDocMgr.Open(localPath, true);

                            acDocMgr.MdiActiveDocument = _open;
                            acDocMgr.CurrentDocument = _open;

                        }
                    }
                    else
                    {
                        // File is NOT checked out, ask if user wants to check out file
                        DialogResult response = System.Windows.Forms.MessageBox.Show(resmanager.GetString("FileIsNotCheckedOutDoYouWantToCheckItOut"), resmanager.GetString("FileNotCheckedOut"), MessageBoxButtons.YesNo);
                        
                        // Any answer other than Yes or No leaves the file downloaded but unopened.
                        if (response == DialogResult.Yes)
                        {
                            // Check the file out and open it in AutoCAD
                            VaultAPI_Interface.AutodeskVault.checkoutfiles(connection, file, "");
                            var _open = acDocMgr.Open(localPath, false);

                            acDocMgr.MdiActiveDocument = _open;
                            acDocMgr.CurrentDocument = _open;
                        }
                        else if (response == DialogResult.No)
                        {
                            // Set the file to read only and open in AutoCAD
                            FileAttributes currentFileAttributes = File.GetAttributes(localPath);
                            currentFileAttributes = currentFileAttributes | FileAttributes.ReadOnly;
                            File.SetAttributes(localPath, currentFileAttributes);

                            var _open = acDocMgr.Open(localPath, true);

                            acDocMgr.MdiActiveDocument = _open;
                            acDocMgr.CurrentDocument = _open;
                        }
                    }
                }
        }

        /// <summary>
        /// Always opens read-only, since an older revision cannot be edited in place. It writes to
        /// the same local path as the latest copy, replacing it.
        /// </summary>
        public static void ExecuteForDiffRevision(FileIteration file, Connection connection, string ReqRevision)
        {
            // Gets Working Folder
            string workingFolder = VaultAPI_Interface.AutodeskVault.GetLocalWorkingFolder(connection, file.Parent.FullName);
            // Create Local Path
            string localPath = System.IO.Path.Combine(workingFolder, file.EntityName);

            // Gets All Revisions
            Autodesk.Connectivity.WebServices.File[] allVersions = connection.WebServiceManager.DocumentService.GetFilesByMasterId(file.EntityMasterId);

            // Selects Revision Version Which Is Passed
            var versionsOfRevision = allVersions.Where(Ver => Ver.FileRev.Label == (ReqRevision));

            // Select The Reqired Revision Which was passed. 
            var ver = versionsOfRevision.OrderByDescending(x => x.VerNum).First();

            // Gets FileObject By The ID
            Autodesk.Connectivity.WebServices.File f = connection.WebServiceManager.DocumentService.GetFileById(ver.Id);

            // Creates a FileIteration Class Based On The File Object
            FileIteration FileWithDesiredRevision = new FileIteration(connection, f);

            // Downloads Given File.
            downloadFile(connection, FileWithDesiredRevision, System.IO.Path.GetDirectoryName(localPath));
            m_downloadedFiles.Add(localPath);

            // Open The File
            var acDocMgr = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager;

            FileAttributes currentFileAttributes = File.GetAttributes(localPath);
            currentFileAttributes = currentFileAttributes | FileAttributes.ReadOnly;
            File.SetAttributes(localPath, currentFileAttributes);

            var _open = acDocMgr.Open(localPath, true);

            acDocMgr.MdiActiveDocument = _open;
            acDocMgr.CurrentDocument = _open;


        }
		
		static void downloadFile(Connection connection, IEntity file, string folderPath)
		{
			// The true argument makes the acquire a download into the given folder rather than a
			// checkout.
			AcquireFilesSettings settings = new AcquireFilesSettings(connection, true);
			settings.AddEntityToAcquire(file);
			settings.LocalPath = new Autodesk.DataManagement.Client.Framework.Currency.FolderPathAbsolute(folderPath);

			connection.FileManager.AcquireFiles(settings);
		}

		/// <summary>
		/// Paths of every copy this class downloaded; a path may appear more than once, which only
		/// repeats the delete on exit.
		/// </summary>
		static List<String> m_downloadedFiles = new List<string>();
		/// <summary>
		/// Deletes every downloaded copy on exit, read-only ones too; failures such as files still
		/// open are ignored so one bad file does not stop the rest.
		/// </summary>
		public static void OnExit()
		{
			foreach (string file in m_downloadedFiles)
			{
				try
				{
					System.IO.File.SetAttributes(file, FileAttributes.Normal);
					System.IO.File.Delete(file);
				}
				catch (Exception)
				{
				}
			}
		}
    }
}
