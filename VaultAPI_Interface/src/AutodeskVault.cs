/*
 * Wraps the Vault client framework and its web services for a CAD add-in. It logs in and out, maps
 * vault folders to local working folders, and adds, checks out, downloads and checks in files. It
 * also reads version, revision, lifecycle and property data. Every member is static, and callers
 * pass the Connection from LogIn into each call. Two static dictionaries hold shared state: the
 * folder map filled by GetDictOfFolderPresentOnServer, and the property definitions that
 * SetPropertyDefinationdictioanry must load before GetPropertyValue can find a name. Most revision
 * queries fetch every version of a file by master id and treat the last element returned as the
 * newest.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Library;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;
using System.Collections.Generic;
using IEntity = Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.IEntity;
using PropertyDefinition = Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition;
using Folder = Autodesk.Connectivity.WebServices.Folder;

namespace VaultAPI_Interface
{

    public class AutodeskVault
    {
        /// <summary>
        /// Maps each vault folder's full name to a value of the form
        /// "&lt;IsLibraryFolder&gt;^&lt;Id&gt;", for example "False^42".
        /// GetDictOfFolderPresentOnServer replaces the whole map on each call, and
        /// AddFolderInDictionary appends to it.
        /// </summary>
        public static Dictionary<string, string> dictoffolders;
        /// <summary>
        /// Keyed by property display name. It stays null until SetPropertyDefinationdictioanry gets
        /// at least one definition back, and until then GetPropertyValue returns an empty string.
        /// </summary>
        public static Dictionary<string, PropertyDefinition> propertydefinationdict;
        #region Autodesk Vault setting and details
        /// <summary>
        /// With Windows authentication the user name and password are ignored and nulls are passed.
        /// Otherwise the given credentials go through standard authentication. The returned
        /// LogInResult carries the Connection that the other methods here take.
        /// </summary>
        public static LogInResult LogIn(string serverName, string vaultName, string userName, string password, bool iswindows)
        {
            if (iswindows)
            {
                return ConnectionManager.LogIn(serverName,
                    vaultName, null, null, AuthenticationFlags.WindowsAuthentication);
            }
            else
            {
                return ConnectionManager.LogIn(serverName,
                    vaultName, userName, password, AuthenticationFlags.Standard);
            }
        }

        public static void Logout(Connection conn)
        {
            ConnectionManager.LogOut(conn);
        }

        /// <summary>
        /// Asks the ConnectionManager for a connection it already holds instead of logging in
        /// again. Unlike LogIn, the Windows branch still passes the user name and drops only the
        /// password.
        /// </summary>
        public static Connection GetExistingConnection(string serverName, string vaultName, string userName, string password, bool iswindows)
        {
            if (iswindows)
            {
                return ConnectionManager.GetExistingConnection(serverName, vaultName, userName, null, AuthenticationFlags.WindowsAuthentication);
            }
            else
            {
                return ConnectionManager.GetExistingConnection(serverName, vaultName, userName, password, AuthenticationFlags.Standard);
            }
        }

        public static void CloseAllConnections()
        {
            ConnectionManager.CloseAllConnections();
        }

        /// <summary>
        /// Rebuilds the static folder map from scratch and returns that same instance. A later call
        /// therefore replaces dictoffolders, while earlier references keep the old map.
        /// </summary>
        public static Dictionary<string, string> GetDictOfFolderPresentOnServer(Connection connection)
        {
            dictoffolders = new Dictionary<string, string>();
            // The root is added here because AddFolderInDictionary adds only the children of the
            // folder it is given.
            Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.Folder root = connection.FolderManager.RootFolder;
            dictoffolders.Add(root.FullName, root.IsLibraryFolder.ToString() + "^" + root.Id.ToString());
            AddFolderInDictionary(root, connection);
            return dictoffolders;
        }

        /// <summary>
        /// Walks the tree depth first, adding each child before its own children, with one
        /// GetChildFolders server call per folder. It writes to dictoffolders, so that map must
        /// already exist. Dictionary.Add throws on a duplicate full name.
        /// </summary>
        public static void AddFolderInDictionary(Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.Folder parentFolder, Connection connection)
        {
            var childFolders = connection.FolderManager.GetChildFolders(parentFolder, false, false);
            if (childFolders != null && childFolders.Any())
            {
                foreach (Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.Folder item in childFolders)
                {
                    dictoffolders.Add(item.FullName, item.IsLibraryFolder.ToString() + "^" + item.Id.ToString());
                    AddFolderInDictionary(item, connection); // Recursive call
                }
            }
        }

        /// <summary>
        /// Builds a separate, local map holding one folder and its direct children only, with no
        /// recursion. Values use the same "&lt;IsLibraryFolder&gt;^&lt;Id&gt;" format as
        /// dictoffolders, and the static map is left untouched.
        /// </summary>
        public static Dictionary<string, string> AddFolderInDictionaryforopen(long parentFolderid, Connection connection)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            // The result is indexed by the requested id, so the single folder is read back with
            // parentFolderid.
            var parentFolder = connection.FolderManager.GetFoldersByIds(new long[] { parentFolderid });
            dict.Add(parentFolder[parentFolderid].FullName, parentFolder[parentFolderid].IsLibraryFolder.ToString() + "^" + parentFolder[parentFolderid].Id.ToString());
            var childFolders = connection.FolderManager.GetChildFolders(parentFolder[parentFolderid], false, false);
            if (childFolders != null && childFolders.Any())
            {
                foreach (Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.Folder item in childFolders)
                {
                    dict.Add(item.FullName, item.IsLibraryFolder.ToString() + "^" + item.Id.ToString());
                }
            }
            return dict;
        }

        /// <summary>
        /// Creates a single folder directly under the given parent through the document web service
        /// and returns the server's Folder. GetFolderByLocalPath calls this once for each missing
        /// path segment.
        /// </summary>
        public static Folder createNewFolder(long parentfolderID, Connection conn, bool islibaray, string foldername)
        {
            return conn.WebServiceManager.DocumentService.AddFolder(foldername, parentfolderID, islibaray);
        }

        /// <summary>
        /// Any failure of the server lookup, including a path that does not exist, comes back as
        /// null instead of an exception.
        /// </summary>
        public static Folder GetFolderByPath(Connection conn, string Path)
        {
            try
            {
                return conn.WebServiceManager.DocumentService.GetFolderByPath(Path);
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Maps a local file path to its vault folder, creating any vault folders that are missing.
        /// The directory part is rewritten relative to the working folder of the vault root "$". It
        /// is then trimmed one segment at a time until the server finds a folder, and the removed
        /// tail is created below that folder. Example: with root working folder C:\Work, file
        /// C:\Work\A\B\x.dwg, and only $/A present, the lookup of $/A/B fails. The lookup of $/A
        /// then succeeds, the remainder is B, and B is created under A and returned.
        /// </summary>
        public static Folder GetFolderByLocalPath(Connection conn, string localPath)
        {
            localPath = Path.GetDirectoryName(localPath);
            // A path with no directory part, such as a bare file name, gives an empty directory,
            // and null is returned.
            if (localPath == String.Empty)
            {
                return null;
            }
            Dictionary<String, FolderPathAbsolute> folders = conn.WorkingFoldersManager.GetAllWorkingFolders(true);
            // The local folder mapped to "$" is the prefix that gets swapped for "$".
            // string.Replace is ordinal and case sensitive, so the prefix must match exactly.
            string vaultRootDirectory = folders["$"].FullPath;
            localPath = localPath.Replace(vaultRootDirectory, "$");
            // Path.GetDirectoryName gives '/' separators under Mono; the walk below splits on '\'.
            localPath = localPath.Replace('/', '\\');
            List<string> segments = localPath.Split('\\').ToList();
            bool folderNotFound = true;
            string checkFolder = localPath;
            Folder folder = null;
            while (folderNotFound)
            {
                // The remaining segments are joined with '/' for the server lookup, the separator
                // vault paths use.
                checkFolder = string.Join("/", segments.ToArray());
                try
                {
                    folder = conn.WebServiceManager.DocumentService.GetFolderByPath(checkFolder);
                    folderNotFound = false;
                }
                catch (Exception)
                {
                    // A failed lookup drops the last segment, so the next pass tries the parent
                    // path.
                    segments.RemoveAt(segments.Count - 1);
                }
            }
            // Converted back to '\' form so the found prefix can be cut off localPath. The
            // trailing separator is added only when segments were dropped, so an exact match
            // leaves localPath empty and nothing is created.
            checkFolder = checkFolder.Replace("/", "\\");
            if (checkFolder != localPath)
            {
                checkFolder = checkFolder + "\\";
            }
            localPath = localPath.Replace(checkFolder, "");
            List<string> foldersToCreate = new List<string>();
            if (!String.IsNullOrWhiteSpace(localPath))
            {
                foldersToCreate = localPath.Split('\\').ToList();
            }
            foreach (string s in foldersToCreate)
            {
                // Each new folder becomes the parent of the next segment, so nested missing
                // folders are created top down and the deepest one is returned.
                folder = createNewFolder(folder.Id, conn, false, s);
            }
            return folder;
        }

        /// <summary>
        /// Resolves the iteration's server folder id to its local working folder, so the file's
        /// local copy must sit in that folder's working folder for the fresh lookup to match. The
        /// comment, keep-checked-out flag, BOM and classification are passed through to
        /// FileManager.CheckinFile unchanged.
        /// </summary>
        public static Autodesk.Connectivity.WebServices.File checkinfile(Connection conn, FileIteration ofileiteration, string comment, bool keepcheckout, Autodesk.Connectivity.WebServices.BOM obom, FileAssocParam[] fileassoc, FileClassification ofileclassification)
        {
            Folder actualLocationOnserver = conn.WebServiceManager.DocumentService.GetFolderById(ofileiteration.FolderId);
            // Looks the iteration up again by its working folder and name before check-in. The
            // passed file associations are sent; without them an empty array is sent.
            var updatedFileiteration = getFileIteration(GetLocalWorkingFolder(conn, actualLocationOnserver.FullName), ofileiteration.EntityName, conn);
            return (Autodesk.Connectivity.WebServices.File)conn.FileManager.CheckinFile(updatedFileiteration, comment, keepcheckout, fileassoc ?? new FileAssocParam[0], obom, true, null, ofileclassification, false, null);
        }

        /// <summary>
        /// Finds the iteration of a file, by exact name, whose server folder maps to the given
        /// local working folder. A trailing backslash is appended first, for example C:\Work\A
        /// becomes C:\Work\A\, because the result is compared by exact string equality with
        /// GetLocalWorkingFolder.
        /// </summary>
        public static FileIteration getFileIteration(string localpath, string nameOfFile, Connection connection)
        {
            if (localpath.Length > 0)
            {
                if (!(localpath.Substring(localpath.Length - 1) == "\\"))
                {
                    localpath = localpath + "\\";
                }
            }
            SrchCond[] conds = new SrchCond[1];
            long operator_ = 1;
            PropDef[] pDefs = connection.WebServiceManager.PropertyService.GetPropertyDefinitionsByEntityClassId("FILE");
            PropDef pd = null;
            // The search runs against the ClientFileName system property. If several definitions
            // carried that name, the loop would keep the last one.
            foreach (PropDef pdef in pDefs)
            {
                if (pdef.SysName == "ClientFileName")
                    pd = pdef;
            }
            SrchCond srchCond = new SrchCond();
            srchCond.PropDefId = pd.Id;
            srchCond.PropTyp = PropertySearchType.SingleProperty;
            srchCond.SrchOper = operator_;
            srchCond.SrchTxt = nameOfFile;
            conds[0] = srchCond;

            List<Autodesk.Connectivity.WebServices.File> result = new List<Autodesk.Connectivity.WebServices.File>();
            string bookmark = string.Empty;
            SrchStatus status = null;
            // The server fills status on the first call and advances bookmark on each call. Calls
            // repeat until as many files as TotalHits have been gathered, and a null page adds
            // nothing.
            while (status == null || result.Count < status.TotalHits)
            {
                Autodesk.Connectivity.WebServices.File[] searchResults = connection.WebServiceManager.DocumentService.FindFilesBySearchConditions(conds, null, null, true, true, ref bookmark, out status);
                if (searchResults != null)
                    result.AddRange(searchResults);
            }
            FileIteration latestfileIteration = null;
            FileIteration requestedIteration = null;
            // Results are filtered again by exact name. Among the matches, the last one whose
            // server folder maps to localpath wins, and null is returned when none does. Each
            // candidate costs one GetFolderById call.
            for (int i = 0; i <= result.Count - 1; i++)
            {
                if (result[i].Name == nameOfFile)
                {
                    latestfileIteration = new FileIteration(connection, result[i]);
                    Folder actualLocationOnserver = connection.WebServiceManager.DocumentService.GetFolderById(latestfileIteration.FolderId);
                    if (GetLocalWorkingFolder(connection, actualLocationOnserver.FullName) == localpath)
                    {
                        requestedIteration = latestfileIteration;
                    }
                }
            }
            return requestedIteration;
        }

        /// <summary>
        /// Turns a vault folder path into the string form of its mapped local working folder.
        /// getFileIteration and checkinfile compare or combine paths with this string.
        /// </summary>
        public static string GetLocalWorkingFolder(Connection oconn, string vaultpath)
        {
            return oconn.WorkingFoldersManager.GetWorkingFolder(vaultpath).ToString();
        }

        public static void Log(string msg)
        {

        }
        #endregion

        /// <summary>
        /// Adds a local file to the vault as a new file. By default folderpathofserver is a vault
        /// path that picks both the target folder and, through its working folder, where the copy
        /// goes. When newfilepresentinlocalworkingfolder is true, folderpathofserver is instead a
        /// local file path used as is, and GetFolderByLocalPath finds or creates its vault folder.
        /// </summary>
        public static FileIteration AddNewFile(Connection oconn, string folderpathofserver, string localfilepath, string filename, string Comment, bool newfilepresentinlocalworkingfolder, FileClassification oFileClassification = FileClassification.None, Autodesk.Connectivity.WebServices.BOM oBom = null)
        {
            string filePath;
            Folder folder = null;
            if (!newfilepresentinlocalworkingfolder)
            {
                // For example, vault path $/A with working folder C:\Work\A and file name x.dwg
                // gives C:\Work\A\x.dwg.
                filePath = System.IO.Path.Combine(GetLocalWorkingFolder(oconn, folderpathofserver), filename);
                folder = GetFolderByPath(oconn, folderpathofserver);
            }
            else
            {
                filePath = folderpathofserver;
                folder = GetFolderByLocalPath(oconn, folderpathofserver);
            }
            bool bPresentInlocal = false;
            // A file already at the target must be localfilepath itself, compared without regard
            // to case. Any other existing file raises InvalidOperationException instead of being
            // replaced.
            if (System.IO.File.Exists(filePath))
            {
                if (filePath.ToLowerInvariant().Equals(localfilepath.ToLowerInvariant()))
                {
                    bPresentInlocal = true;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }

            // Otherwise the source is copied into the working folder, creating directories as
            // needed. Its attributes are then reset to Normal, which clears a read-only flag.
            if (!bPresentInlocal)
            {
                if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(filePath)))
                {
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filePath));
                }

                System.IO.File.Copy(localfilepath, filePath);
                System.IO.File.SetAttributes(filePath, System.IO.FileAttributes.Normal);
            }
            FilePathAbsolute file = new FilePathAbsolute(filePath);
            // The web-service Folder is wrapped as a framework Folder entity because
            // FileManager.AddFile takes entities. The added file's iteration is returned.
            Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.Folder folderEntity = new Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.Folder(oconn, folder);

            return oconn.FileManager.AddFile(folderEntity, Comment, null, oBom,
                                                            oFileClassification, false, file);
        }

        /// <summary>
        /// Requests only the Checkout option. checkoutanddownloadfiles combines it with Download.
        /// LocalPath is the iteration's own working folder, and the settings object serves this one
        /// call only.
        /// </summary>
        public static void checkoutfiles(Connection m_conn, FileIteration fileIters, string comment = "")
        {
            try
            {
                AcquireFilesSettings acquireFilesSettings = new AcquireFilesSettings(m_conn, true);
                acquireFilesSettings.DefaultAcquisitionOption = AcquireFilesSettings.AcquisitionOption.Checkout;
                acquireFilesSettings.CheckoutComment = comment;
                acquireFilesSettings.AddEntityToAcquire(fileIters);
                acquireFilesSettings.LocalPath = m_conn.WorkingFoldersManager.GetWorkingFolder(fileIters);
                m_conn.FileManager.AcquireFiles(acquireFilesSettings);
                acquireFilesSettings = null;
            }
            catch (Exception)
            {
                // The caller learns that the file was not acquired.
                throw;
            }
        }

        /// <summary>
        /// Same settings as checkoutfiles, with Download added to the flags so the local copy is
        /// fetched as well as checked out.
        /// </summary>
        public static void checkoutanddownloadfiles(Connection m_conn, FileIteration fileIters, string comment = "")
        {
            try
            {
                AcquireFilesSettings acquireFilesSettings = new AcquireFilesSettings(m_conn, true);
                acquireFilesSettings.CheckoutComment = comment;
                acquireFilesSettings.DefaultAcquisitionOption = AcquireFilesSettings.AcquisitionOption.Download | AcquireFilesSettings.AcquisitionOption.Checkout;
                acquireFilesSettings.AddEntityToAcquire(fileIters);
                acquireFilesSettings.LocalPath = m_conn.WorkingFoldersManager.GetWorkingFolder(fileIters);
                m_conn.FileManager.AcquireFiles(acquireFilesSettings);
                acquireFilesSettings = null;
            }
            catch (Exception)
            {
                // The caller learns that the file was not acquired.
                throw;
            }
        }

        /// <summary>
        /// Download-only acquisition into the iteration's working folder. UndoCheckOut uses it to
        /// refresh the local copy.
        /// </summary>
        public static void Downloadfiles(Connection m_conn, FileIteration fileIters)
        {
            try
            {
                AcquireFilesSettings acquireFilesSettings = new AcquireFilesSettings(m_conn, true);
                acquireFilesSettings.DefaultAcquisitionOption = AcquireFilesSettings.AcquisitionOption.Download;
                acquireFilesSettings.AddEntityToAcquire(fileIters);
                acquireFilesSettings.LocalPath = m_conn.WorkingFoldersManager.GetWorkingFolder(fileIters);
                m_conn.FileManager.AcquireFiles(acquireFilesSettings);
                acquireFilesSettings = null;
            }
            catch (Exception)
            {
                // The caller learns that the file was not acquired.
                throw;
            }
        }

        /// <summary>
        /// Casting the FileIteration to a web-service File gives the MasterId that UndoCheckoutFile
        /// takes. The File record that the call returns is what gets downloaded and returned.
        /// </summary>
        public static Autodesk.Connectivity.WebServices.File UndoCheckOut(Connection m_conn, FileIteration ofileiter, bool overwritefile)
        {
            Autodesk.Connectivity.WebServices.File file = (Autodesk.Connectivity.WebServices.File)ofileiter;
            ByteArray byteArray;
            Autodesk.Connectivity.WebServices.File undone = m_conn.WebServiceManager.DocumentService.UndoCheckoutFile(file.MasterId, out byteArray);
            // When overwriting, the local copy is replaced by the vault's current version.
            if (overwritefile)
            {
                Downloadfiles(m_conn, new FileIteration(m_conn, undone));
            }
            return undone;
        }

        /// <summary>
        /// Counts the entries GetFilesByMasterId returns for the master id, one per version.
        /// </summary>
        public static int getFileVersionCount(Connection connection, long FileMasterID)
        {
            Autodesk.Connectivity.WebServices.File[] allversion = connection.WebServiceManager.DocumentService.GetFilesByMasterId(FileMasterID);
            return allversion.Length;
        }

        public static Autodesk.Connectivity.WebServices.File[] getFileVersion(Connection connection, long FileMasterID)
        {
            Autodesk.Connectivity.WebServices.File[] allversion = connection.WebServiceManager.DocumentService.GetFilesByMasterId(FileMasterID);
            return allversion;
        }
        /// <summary>
        /// Takes the version number of the last entry returned for the master id as the latest.
        /// With no versions it returns 0.
        /// </summary>
        public static long GetlatestVersionNumber(Connection m_conn, FileIteration ofileiteration)
        {
            Autodesk.Connectivity.WebServices.File[] fileVers = m_conn.WebServiceManager.DocumentService.GetFilesByMasterId(ofileiteration.EntityMasterId);

            if (fileVers.Count() > 0)
            {
                Autodesk.Connectivity.WebServices.File latestFileVer = fileVers[fileVers.Count() - 1];
                return latestFileVer.VerNum;
            }

            return 0;
        }

        /// <summary>
        /// Reads the comment list of the file's revision scheme. A failed call, a null result or
        /// missing comments all give an empty array, so the result is never null.
        /// </summary>
        public static string[] GetRevisionSchemeCommentsFromRevSchecmeID(Connection m_conn, FileIteration ofileiteration)
        {
            try
            {
                RevDefInfo oRevDefinfo = m_conn.WebServiceManager.RevisionService.GetRevisionDefinitionInfoByIds(new long[] { ofileiteration.RevisionInfo.RevSchemaId });
                if (oRevDefinfo != null)
                {
                    if (oRevDefinfo.RevDefArray[0].CommArray != null)
                    {
                        return oRevDefinfo.RevDefArray[0].CommArray;
                    }
                }
            }
            catch
            { }
            return new string[] { };
        }

        /// <summary>
        /// Same scheme lookup as GetRevisionSchemeCommentsFromRevSchecmeID, returning the scheme's
        /// display name, or an empty string on failure or a missing name.
        /// </summary>
        public static string GetRevisionSchemeDisplayNameFromRevSchecmeID(Connection m_conn, FileIteration ofileiteration)
        {
            try
            {
                RevDefInfo oRevDefinfo = m_conn.WebServiceManager.RevisionService.GetRevisionDefinitionInfoByIds(new long[] { ofileiteration.RevisionInfo.RevSchemaId });
                if (oRevDefinfo != null)
                {
                    if (oRevDefinfo.RevDefArray[0].DispName != null)
                    {
                        return oRevDefinfo.RevDefArray[0].DispName;
                    }
                }
            }
            catch
            { }
            return string.Empty;
        }

        /// <summary>
        /// Fetches the next revision labels for the file under its scheme and takes items 0, 1 and
        /// 2 of the first result as primary, secondary and tertiary. Each null item becomes an
        /// empty string. If the call throws or returns null, all three are set empty after the
        /// catch, so every out parameter is assigned.
        /// </summary>
        public static void GetPrimarySecondaryTertiaryRevisionNumber(Connection m_conn, FileIteration ofileiteration, out string primary, out string secondary, out string tertiary)
        {
            try
            {
                StringArray[] oRevnum = m_conn.WebServiceManager.RevisionService.GetNextRevisionNumbersByMasterIds(new long[] { ofileiteration.EntityMasterId }, new long[] { ofileiteration.RevisionInfo.RevSchemaId });
                if (oRevnum != null)
                {
                    if (oRevnum[0].Items[0] != null)
                    {
                        primary = oRevnum[0].Items[0];
                    }
                    else { primary = string.Empty; }

                    if (oRevnum[0].Items[1] != null)
                    {
                        secondary = oRevnum[0].Items[1];
                    }
                    else { secondary = string.Empty; }
                    if (oRevnum[0].Items[2] != null)
                    {
                        tertiary = oRevnum[0].Items[2];
                    }
                    else { tertiary = string.Empty; }
                    return;
                }
            }
            catch
            { }
            primary = string.Empty;
            secondary = string.Empty;
            tertiary = string.Empty;
        }

        /// <summary>
        /// revprimarysecondary indexes the same next-label array that
        /// GetPrimarySecondaryTertiaryRevisionNumber splits, so 1 applies Items[1], the secondary
        /// label. The label is written to this iteration's version id with the given comment. Any
        /// failure is swallowed, so the caller gets no sign of whether the revision changed.
        /// </summary>
        public static void revisefile(Connection m_conn, FileIteration ofileiteration, int revprimarysecondary, string comments)
        {
            try
            {
                StringArray[] oRevnum = m_conn.WebServiceManager.RevisionService.GetNextRevisionNumbersByMasterIds(new long[] { ofileiteration.EntityMasterId }, new long[] { ofileiteration.RevisionInfo.RevSchemaId });
                Autodesk.Connectivity.WebServices.File ofileinformation = (Autodesk.Connectivity.WebServices.File)ofileiteration;
                m_conn.WebServiceManager.DocumentServiceExtensions.UpdateFileRevisionNumbers(new long[] { ofileinformation.Id }, new string[] { oRevnum[0].Items[revprimarysecondary] }, comments);
            }
            catch
            { }
        }

        /// <summary>
        /// Filters all versions by revision label, takes the highest VerNum among them, and
        /// refetches that version by id to build a FileIteration. For versions 1 to 3 labelled A
        /// and 4 to 5 labelled B, asking for A returns version 3. With no match, First throws and
        /// null is returned.
        /// </summary>
        public static FileIteration GetLatestFileOfRequestedRevision(Connection m_conn, FileIteration ofileiteration, string ReqRevision)
        {
            try
            {
                Autodesk.Connectivity.WebServices.File[] fileVers = m_conn.WebServiceManager.DocumentService.GetFilesByMasterId(ofileiteration.EntityMasterId);
                var requestedRevisionVers = fileVers.Where(Ver => Ver.FileRev.Label == ReqRevision);
                var latestVer = requestedRevisionVers.OrderByDescending(x => x.VerNum).First();
                return new Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.FileIteration(m_conn, m_conn.WebServiceManager.DocumentService.GetFileById(latestVer.Id));
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Returns the highest-numbered version of each revision label, in the order the labels
        /// appear in the version list. For example, versions A1, A2, B3, B4 give [A2, B4]. An empty
        /// list throws when the last label is read and, like any failure, returns null.
        /// </summary>
        public static List<Autodesk.Connectivity.WebServices.File> GetLatestVersionFileOfAllRevisionAndAllversionofLatestRevision(Connection m_conn, FileIteration ofileiteration)
        {
            try
            {
                Autodesk.Connectivity.WebServices.File[] fileVers = m_conn.WebServiceManager.DocumentService.GetFilesByMasterId(ofileiteration.EntityMasterId);
                List<Autodesk.Connectivity.WebServices.File> filelist = new List<Autodesk.Connectivity.WebServices.File>();
                // The sentinel differs from real labels, so the first version starts the first
                // group.
                string CurrentRevision = "NOTASSIGNED";
                string LatestRevision = fileVers[fileVers.Count() - 1].FileRev.Label;
                foreach (Autodesk.Connectivity.WebServices.File fileinfo in fileVers)
                {
                    if (fileinfo.FileRev.Label != CurrentRevision)
                    {
                        CurrentRevision = fileinfo.FileRev.Label;
                        var revisionVers = fileVers.Where(Ver => Ver.FileRev.Label == CurrentRevision);
                        filelist.Add(revisionVers.OrderByDescending(x => x.VerNum).First());
                    }
                }
                return filelist;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Decides whether the open drawing lags behind the file's latest revision. It walks the
        /// revision tips, oldest first, comparing each tip's ModDate with the drawing database's
        /// Tdupdate. Any failure, including a null list from the helper, gives false.
        /// </summary>
        public static bool GetlatestFileOfCurrentOpenRevision(Connection m_conn, FileIteration ofileiteration, Autodesk.AutoCAD.ApplicationServices.Document doc)
        {
            bool result;
            try
            {
                List<Autodesk.Connectivity.WebServices.File> fileVers = GetLatestVersionFileOfAllRevisionAndAllversionofLatestRevision(m_conn, ofileiteration);
                bool outOfDate = false;
                // The last tip's label is taken as the latest revision.
                string latestrevision = fileVers[fileVers.Count - 1].FileRev.Label;
                bool multipleduplicate = false;
                for (int i = 0; i < fileVers.Count; i++)
                {
                    // The first tip modified after the drawing ends the walk. It marks the drawing
                    // out of date only when that tip belongs to a revision other than the latest.
                    if (fileVers[i].ModDate > doc.Database.Tdupdate)
                    {
                        if (fileVers[i].FileRev.Label != latestrevision)
                            outOfDate = true;
                        break;
                    }
                    else
                    {
                        // An equal date on the latest revision means current. Equal dates on
                        // earlier revisions are tolerated once: the first sets multipleduplicate,
                        // and a second marks the drawing out of date. With tips A and B, where the
                        // latest is B and only A matches the date, the walk ends with false.
                        if (fileVers[i].ModDate == doc.Database.Tdupdate)
                        {
                            if (fileVers[i].FileRev.Label != latestrevision)
                            {
                                if (multipleduplicate)
                                {
                                    outOfDate = true;
                                    break;
                                }
                                else
                                {
                                    multipleduplicate = true;
                                }
                            }
                            else
                            {
                                outOfDate = false;
                                break;
                            }
                        }
                    }
                }
                result = outOfDate;
            }
            catch { result = false; }
            return result;
        }

        public static List<Autodesk.Connectivity.WebServices.File> GetLatestVersionFileListOfAllRevision(Connection m_conn, FileIteration ofileiteration)
        {
            try
            {
                Autodesk.Connectivity.WebServices.File[] fileVers = m_conn.WebServiceManager.DocumentService.GetFilesByMasterId(ofileiteration.EntityMasterId);
                List<Autodesk.Connectivity.WebServices.File> filelist = new List<Autodesk.Connectivity.WebServices.File>();
                string CurrentRevision = "NOTASSIGNED";
                foreach (Autodesk.Connectivity.WebServices.File fileinfo in fileVers)
                {
                    if (fileinfo.FileRev.Label != CurrentRevision)
                    {
                        CurrentRevision = fileinfo.FileRev.Label;
                        var revisionVers = fileVers.Where(Ver => Ver.FileRev.Label == CurrentRevision);
                        filelist.Add(revisionVers.OrderByDescending(x => x.VerNum).First());
                    }
                }
                return filelist;
            }
            catch { }
            return null;
        }
        /// <summary>
        /// Returns the iteration itself when it is the latest version, the tip of its revision, and
        /// checked out on this machine. Otherwise the local copy is found on the server by folder,
        /// name, checksum and creation time, and the tip of that copy's revision is returned. On an
        /// exception it returns whatever latestfileIteration held at that point, which is null if
        /// the lookup had not yet succeeded.
        /// </summary>
        public static FileIteration GetlatestFileIterationOfCurrentOpenRevision(Connection m_conn, FileIteration ofileiteration)
        {
            FileIteration latestfileIteration = null;
            try
            {
                if (ofileiteration.IsLatestVersion)
                {
                    if (ofileiteration.RevisionInfo.IsTipVersionOfCurrentRevision)
                    {
                        // CheckedOutMachine is compared with this machine's name, so a checkout
                        // from another machine falls through to the server lookup.
                        if (ofileiteration.CheckedOutMachine == Environment.MachineName)
                        {
                            return ofileiteration;
                        }
                    }
                }
                Folder actualLocationOnserver = m_conn.WebServiceManager.DocumentService.GetFolderById(ofileiteration.FolderId);
                string localFolder = GetLocalWorkingFolder(m_conn, actualLocationOnserver.FullName);
                // The local copy is expected at the working folder of the iteration's server
                // folder, under the iteration's entity name.
                string localFile = System.IO.Path.Combine(localFolder, ofileiteration.EntityName);
                Checksum checksum = new Checksum();
                int intchecksum = checksum.CalcCRC32(localFile);
                DateTime dateUpdate = System.IO.File.GetCreationTime(localFile);
                var foldersFound = m_conn.WebServiceManager.DocumentService.FindFoldersByPaths(new string[1] { "$//Telvoza" });
                // GetFolderByLocalPath also creates any vault folders missing for this local path.
                Folder localparentfolder = GetFolderByLocalPath(m_conn, localFile);
                Autodesk.Connectivity.WebServices.File[] files = m_conn.WebServiceManager.DocumentService.FindFilesByFoldersDatesNamesAndChecksums(new long[1] { localparentfolder.Id }, new string[1] { System.IO.Path.GetFileName(localFile) }, new int[1] { intchecksum }, new System.DateTime[] { dateUpdate });
                latestfileIteration = new FileIteration(m_conn, files[0]);
                // A zero checksum on the matched server file is treated as no usable match, and
                // null is returned.
                if (latestfileIteration.Checksum == 0)
                {
                    return null;
                }
                List<Autodesk.Connectivity.WebServices.File> filelist = GetLatestVersionFileListOfAllRevision(m_conn, latestfileIteration);
                // Reversed so the newest revision's tip is met first. The first tip carrying the
                // found file's revision label replaces it.
                filelist.Reverse();
                foreach (Autodesk.Connectivity.WebServices.File file in filelist)
                {
                    if (file.FileRev.Label == latestfileIteration.RevisionInfo.RevisionLabel)
                    {
                        latestfileIteration = new FileIteration(m_conn, file);
                        break;
                    }
                }
            }
            catch (Exception ex) { }
            return latestfileIteration;
        }

        /// <summary>
        /// Collects every version of each revision that reached the released state, plus the latest
        /// revision, in the order the revisions first appear. The released state is recognized by
        /// the display name GetLocalizedReleasedNameFromLyfCycleDefinationID finds for the latest
        /// version's lifecycle definition. If that definition has no released state, null is
        /// returned. Example: A1 released, A2 released, B3 in work give [A1, A2, B3].
        /// </summary>
        public static List<Autodesk.Connectivity.WebServices.File> GetAllFilesForRevisionTable(Connection m_conn, FileIteration ofileiteration)
        {
            Autodesk.Connectivity.WebServices.File[] fileVers = m_conn.WebServiceManager.DocumentService.GetFilesByMasterId(ofileiteration.EntityMasterId);
            string releasedStateName = GetLocalizedReleasedNameFromLyfCycleDefinationID(m_conn, fileVers[fileVers.Count() - 1].FileLfCyc.LfCycDefId);
            if (releasedStateName == string.Empty) { return null; }
            List<string> ReleaseRevisionscollection = new List<string>();
            foreach (Autodesk.Connectivity.WebServices.File fileinfo in fileVers)
            {
                // Both sides are lowercased, so the state name matches without regard to case.
                if (fileinfo.FileLfCyc.LfCycStateName.ToLowerInvariant() == releasedStateName.ToLowerInvariant())
                {
                    if (!ReleaseRevisionscollection.Contains(fileinfo.FileRev.Label))
                    {
                        ReleaseRevisionscollection.Add(fileinfo.FileRev.Label);
                    }
                }
            }
            // The latest revision is always included, released or not. It is appended after the
            // released ones unless it is already listed.
            if (!ReleaseRevisionscollection.Contains(fileVers[fileVers.Count() - 1].FileRev.Label))
            {
                ReleaseRevisionscollection.Add(fileVers[fileVers.Count() - 1].FileRev.Label);
            }
            List<Autodesk.Connectivity.WebServices.File> files = new List<Autodesk.Connectivity.WebServices.File>();
            if (ReleaseRevisionscollection.Count() < 1) { return files; }
            else
            {
                foreach (var revision in ReleaseRevisionscollection)
                {
                    // All versions of the revision are added, not only its tip, in the server's
                    // version order.
                    var revisionVers = fileVers.Where(Ver => Ver.FileRev.Label == revision);
                    if (revisionVers != null)
                    {
                        if (revisionVers.Count() < 1)
                        {
                            continue;
                        }
                        files.AddRange(revisionVers);
                    }
                }
                return files;
            }
        }

        /// <summary>
        /// This function reads the property definitions from the property manager so that GetPropertyValue can look them up by display name
        /// </summary>
        /// <param name="m_conn"></param>
        public static void SetPropertyDefinationdictioanry(Connection m_conn)
        {
            try
            {
                // The map is replaced only when at least one definition comes back. Add throws on
                // a duplicate display name, and the catch then leaves the map with the entries
                // added so far.
                var propertyDefs = m_conn.PropertyManager.GetPropertyDefinitions(EntityClassIds.Files, null, PropertyDefinitionFilter.IncludeAll);
                if (propertyDefs.Keys.Count() > 0)
                {
                    propertydefinationdict = new Dictionary<string, PropertyDefinition>();
                    foreach (var propertyDef in propertyDefs)
                    {
                        propertydefinationdict.Add(propertyDef.Value.DisplayName, propertyDef.Value);
                    }
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Looks up the framework iteration for the version id, finds the definition by display
        /// name in propertydefinationdict, and returns the value's string form. An unknown name, an
        /// unloaded map or a null value all yield an empty string.
        /// </summary>
        public static string GetPropertyValue(Connection m_conn, Autodesk.Connectivity.WebServices.File fileVersion, string propertyname)
        {
            try
            {
                var fileIter = m_conn.FileManager.GetFilesByIterationIds(new[] { fileVersion.Id })[fileVersion.Id];
                var propertyDef = propertydefinationdict[propertyname];
                var appliedPropertyValue = m_conn.PropertyManager.GetPropertyValue(fileIter, propertyDef, null);
                return appliedPropertyValue.ToString();
            }
            catch (Exception ex) { }
            return string.Empty;
        }

        /// <summary>
        /// Finds the lifecycle definition with the given id among all definitions. It returns the
        /// lowercased display name of its state whose internal name is "released" in any case. An
        /// empty string means the definition or that state is missing, and
        /// GetAllFilesForRevisionTable then returns null.
        /// </summary>
        public static string GetLocalizedReleasedNameFromLyfCycleDefinationID(Connection m_conn, long definationID)
        {
            var allDefinitions = m_conn.WebServiceManager.LifeCycleService.GetAllLifeCycleDefinitions();
            var matchingDefinitions = allDefinitions.Where(ReqState => ReqState.Id == definationID);
            if (matchingDefinitions.Count() <= 0)
            {
                return string.Empty;
            }
            Autodesk.Connectivity.WebServices.LfCycState[] states = matchingDefinitions.ElementAt(0).StateArray;
            foreach (var state in states)
            {
                if (state.Name.ToLowerInvariant() == "released")
                {
                    return state.DispName.ToLowerInvariant();
                }
            }
            return string.Empty;
        }
    }
}
