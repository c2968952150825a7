// Stand-in for the Vault client framework (Autodesk.DataManagement.Client.Framework: Currency,
// Vault.Currency.Connections/Entities/Properties, Vault.Library, Vault.Results, Vault.Settings,
// Vault.Services): connections, managers, entities and settings, working on the store (Store.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Connectivity.WebServices;
using Autodesk.Connectivity.WebServicesTools;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Services.Filestore;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;
using WsFolder = Autodesk.Connectivity.WebServices.Folder;
using WsFile = Autodesk.Connectivity.WebServices.File;
using Folder = Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.Folder;

namespace Autodesk.DataManagement.Client.Framework.Currency
{
    /// <summary>A local folder. FullPath has no trailing separator; ToString() adds a trailing
    /// backslash, the form the plug-in compares working folders in.</summary>
    public class FolderPathAbsolute
    {
        public FolderPathAbsolute(string path)
        {
            path = (path ?? "").Replace('\\', '/');
            FullPath = path.Length > 1 ? path.TrimEnd('/') : path;
        }
        public string FullPath { get; }
        public override string ToString() => FullPath + "\\";
    }

    public class FilePathAbsolute
    {
        public FilePathAbsolute(string path) { FullPath = path; }
        public string FullPath { get; }
        public override string ToString() => FullPath;
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections
{
    public enum AuthenticationFlags { Standard = 0, WindowsAuthentication = 1 }

    public class Connection
    {
        internal readonly Store Store;
        internal Connection(Store store, string server, AuthenticationFlags flags, string password)
        {
            Store = store; Server = server; AuthenticationFlags = flags; Password = password;
            WebServiceManager = new WebServiceManager(store);
            FolderManager = new FolderManager(this); FileManager = new FileManager(this);
            PropertyManager = new PropertyManager(this); EntityOperations = new EntityOperations(this);
            WorkingFoldersManager = new WorkingFoldersManager(this);
        }
        internal readonly string Password;
        public string Server { get; }
        public string Vault => Store.VaultName;
        public string UserName => Store.User;
        public AuthenticationFlags AuthenticationFlags { get; }
        public WebServiceManager WebServiceManager { get; }
        public FolderManager FolderManager { get; }
        public FileManager FileManager { get; }
        public PropertyManager PropertyManager { get; }
        public EntityOperations EntityOperations { get; }
        public WorkingFoldersManager WorkingFoldersManager { get; }
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Results
{
    public class LogInResult
    {
        public enum LogInErrors { Unknown, InvalidServer, InvalidVaultName, AuthenticationError }
        public bool Success { get; internal set; }
        public Connection Connection { get; internal set; }
        public Dictionary<LogInErrors, string> ErrorMessages { get; } = new Dictionary<LogInErrors, string>();
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Library
{
    using Autodesk.DataManagement.Client.Framework.Vault.Results;

    /// <summary>Logs in against the store and keeps this process's open connections.</summary>
    public static class ConnectionManager
    {
        static readonly List<Connection> open = new List<Connection>();

        /// <summary>
        /// Nothing is contacted: the server name is only matched against VAULT_STANDIN_SERVERS
        /// (default "localhost"; entries split on '^' or ','). Vault itself connects to the server
        /// and fails there.
        /// </summary>
        public static LogInResult LogIn(string server, string vault, string userName, string password, AuthenticationFlags flags)
        {
            var r = new LogInResult();
            try
            {
                var servers = (Environment.GetEnvironmentVariable("VAULT_STANDIN_SERVERS") ?? "localhost").Split('^', ',').Select(x => x.Trim());
                if (!servers.Contains((server ?? "").Trim(), StringComparer.OrdinalIgnoreCase))
                {
                    r.ErrorMessages[LogInResult.LogInErrors.InvalidServer] = "Cannot connect to server '" + server + "'. The server name is not known.";
                    return r;
                }
                var seed = Seed.Load();
                string vaultName = seed.Vaults.FirstOrDefault(v => string.Equals(v, (vault ?? "").Trim(), StringComparison.OrdinalIgnoreCase));
                if (vaultName == null)
                {
                    r.ErrorMessages[LogInResult.LogInErrors.InvalidVaultName] = "The vault '" + vault + "' does not exist on server '" + server + "'.";
                    return r;
                }
                SeedUser user;
                if (flags == AuthenticationFlags.WindowsAuthentication)
                {
                    string os = Store.OsUser();
                    user = seed.Users.FirstOrDefault(u => string.Equals(u.Name, os, StringComparison.OrdinalIgnoreCase));
                    if (user == null)
                    {
                        r.ErrorMessages[LogInResult.LogInErrors.InvalidServer] = "Windows authentication failed: the user '" + os + "' is not a user of vault '" + vaultName + "'.";
                        return r;
                    }
                }
                else
                {
                    user = seed.Users.FirstOrDefault(u => string.Equals(u.Name, (userName ?? "").Trim(), StringComparison.OrdinalIgnoreCase) && u.Password == (password ?? ""));
                    if (user == null)
                    {
                        r.ErrorMessages[LogInResult.LogInErrors.AuthenticationError] = "The user name or password is incorrect.";
                        return r;
                    }
                }
                var conn = new Connection(new Store(seed, vaultName, user), server.Trim(), flags, password ?? "");
                lock (open) open.Add(conn);
                r.Connection = conn; r.Success = true;
            }
            catch (Exception ex) { r.ErrorMessages[LogInResult.LogInErrors.Unknown] = ex.Message; }
            return r;
        }

        public static Connection GetExistingConnection(string server, string vault, string userName, string password, AuthenticationFlags flags)
        {
            Func<string, string, bool> eq = (a, b) => string.Equals((a ?? "").Trim(), (b ?? "").Trim(), StringComparison.OrdinalIgnoreCase);
            lock (open)
                return open.LastOrDefault(c => eq(c.Server, server) && eq(c.Vault, vault) && c.AuthenticationFlags == flags
                    && (flags == AuthenticationFlags.WindowsAuthentication ? (userName == null || eq(c.UserName, userName) || eq(Store.OsUser(), userName))
                        : eq(c.UserName, userName) && c.Password == (password ?? "")));
        }

        /// <summary>
        /// This only drops the connection from this process's list, while Vault also ends the
        /// session on the server.
        /// </summary>
        public static void LogOut(Connection conn) { lock (open) open.Remove(conn); }
        public static void CloseAllConnections() { lock (open) open.Clear(); }
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
    public static class EntityClassIds { public const string Files = "FILE"; public const string Folders = "FLDR"; }

    public class EntityClass
    {
        public EntityClass(string id) { Id = id; }
        public string Id { get; }
        public override string ToString() => Id;
    }

    public interface IEntity
    {
        EntityClass EntityClass { get; }
        string EntityName { get; }
        long EntityMasterId { get; }
        long EntityIterationId { get; }
    }

    public class Folder : IEntity
    {
        readonly Connection conn;
        readonly WsFolder f;
        public Folder(Connection connection, WsFolder folder) { conn = connection; f = folder; }
        public long Id => f.Id;
        public string FullName => f.FullName;
        public string EntityName => f.Name;
        public bool IsLibraryFolder => f.IsLib;
        /// <summary>Vault path of the folder; blank for the root.</summary>
        public string FolderPath => f.ParId == 0 ? "" : f.FullName;
        public Folder Parent => f.ParId == 0 ? null : new Folder(conn, conn.Store.FolderById(f.ParId));
        public EntityClass EntityClass { get; } = new EntityClass(EntityClassIds.Folders);
        public long EntityMasterId => f.Id;
        public long EntityIterationId => f.Id;
        public static explicit operator WsFolder(Folder folder) => folder.f;
        public override string ToString() => FullName;
    }

    public class RevisionInfo
    {
        internal RevisionInfo(WsFile f) { RevisionLabel = f.FileRev.Label ?? ""; RevSchemaId = f.FileRev.RevDefId; IsTipVersionOfCurrentRevision = f.Tip; }
        public string RevisionLabel { get; }
        public long RevSchemaId { get; }
        /// <summary>True when the file has no revision scheme.</summary>
        public bool IsNullRevision => RevSchemaId <= 0;
        public bool IsTipVersionOfCurrentRevision { get; }
    }

    public class LifecycleInfo
    {
        internal LifecycleInfo(WsFile f) { DefinitionId = f.FileLfCyc.LfCycDefId; StateId = f.FileLfCyc.LfCycStateId; StateName = f.FileLfCyc.LfCycStateName ?? ""; }
        public long DefinitionId { get; }
        public long StateId { get; }
        public string StateName { get; }
    }

    /// <summary>One version of a file.</summary>
    public class FileIteration : IEntity
    {
        readonly Connection conn;
        readonly WsFile f;
        public FileIteration(Connection connection, WsFile file)
        {
            conn = connection; f = file;
            RevisionInfo = new RevisionInfo(f); LifecycleInfo = new LifecycleInfo(f);
        }
        public EntityClass EntityClass { get; } = new EntityClass(EntityClassIds.Files);
        public string EntityName => f.Name;
        public long EntityMasterId => f.MasterId;
        public long EntityIterationId => f.Id;
        public long FolderId => f.FolderId;
        public Folder Parent => new Folder(conn, conn.Store.FolderById(f.FolderId));
        public int VersionNumber => f.VerNum;
        public bool IsLatestVersion => f.VerNum == f.MaxCkInVerNum;
        public bool IsLocked => f.Locked;
        public bool IsCheckedOut => f.CheckedOut;
        public string CheckedOutMachine => f.CkOutMach ?? "";
        public string CheckedOutUserName => f.CkOutUserName ?? "";
        public int Checksum => f.Cksum;
        public string Comment => f.Comment;
        public DateTime CheckInDate => f.CkInDate;
        public DateTime ModDate => f.ModDate;
        public long FileSize => f.FileSize;
        public RevisionInfo RevisionInfo { get; }
        public LifecycleInfo LifecycleInfo { get; }
        public static explicit operator WsFile(FileIteration it) => it.f;
        public override string ToString() => EntityName;
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    public enum PropertyDefinitionFilter { IncludeAll }

    public class PropertyDefinition
    {
        public long Id { get; internal set; }
        public string SystemName { get; internal set; }
        public string DisplayName { get; internal set; }
        public string EntityClassId { get; internal set; }
        public override string ToString() => DisplayName;
    }

    /// <summary>Property definitions keyed by system name.</summary>
    public class PropertyDefinitionDictionary : Dictionary<string, PropertyDefinition> { }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Settings
{
    public class AcquireFilesSettings
    {
        [Flags] public enum AcquisitionOption { None = 0, Download = 1, Checkout = 2 }
        /// <summary>downloadByDefault: the default option is Download (else None).</summary>
        public AcquireFilesSettings(Connection connection, bool downloadByDefault)
        {
            Connection = connection;
            DefaultAcquisitionOption = downloadByDefault ? AcquisitionOption.Download : AcquisitionOption.None;
        }
        public Connection Connection { get; }
        public AcquisitionOption DefaultAcquisitionOption { get; set; }
        public string CheckoutComment { get; set; }
        /// <summary>Folder the files go to; null means each file's working folder.</summary>
        public FolderPathAbsolute LocalPath { get; set; }
        internal readonly List<IEntity> Entities = new List<IEntity>();
        public void AddEntityToAcquire(IEntity entity) { Entities.Add(entity); }
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Services
{
    public class FolderManager
    {
        readonly Connection c;
        internal FolderManager(Connection conn) { c = conn; }
        public Folder RootFolder => new Folder(c, c.Store.FolderById(1));
        /// <summary>
        /// includeHidden is ignored in this stub, which has no hidden folders. In Vault it decides
        /// whether hidden folders are returned.
        /// </summary>
        public IEnumerable<Folder> GetChildFolders(Folder parent, bool recurse, bool includeHidden)
            => c.Store.ChildFolders(parent.Id, recurse).Select(f => new Folder(c, f)).ToList();
        public IDictionary<long, Folder> GetFoldersByIds(IEnumerable<long> ids)
            => ids.Distinct().ToDictionary(id => id, id => new Folder(c, c.Store.FolderById(id) ?? throw Store.Fail(Store.ErrNotFound, "No folder with id " + id)));
    }

    public class FileManager
    {
        readonly Connection c;
        internal FileManager(Connection conn) { c = conn; }
        /// <summary>Adds a new file from a local path to the folder.</summary>
        public FileIteration AddFile(Folder parent, string comment, IEnumerable<FileAssocParam> associations, BOM bom, FileClassification classification, bool hidden, FilePathAbsolute filePath)
            => new FileIteration(c, c.Store.AddFile(parent.Id, comment, filePath.FullPath));
        /// <summary>Checks in a new version from the working copy (filePath, else the check-out path).</summary>
        public FileIteration CheckinFile(FileIteration file, string comment, bool keepCheckedOut, IEnumerable<FileAssocParam> associations, BOM bom, bool copyBom, string newFileName, FileClassification classification, bool hidden, FilePathAbsolute filePath)
            => new FileIteration(c, c.Store.Checkin(file.EntityMasterId, comment, keepCheckedOut, filePath?.FullPath));
        /// <summary>
        /// This returns nothing, unlike Vault, which returns the results of the acquisition. Only
        /// DefaultAcquisitionOption is applied, and entities that are not file versions are
        /// skipped.
        /// </summary>
        public void AcquireFiles(AcquireFilesSettings settings)
        {
            foreach (var it in settings.Entities.OfType<FileIteration>())
            {
                string dir = settings.LocalPath?.FullPath ?? c.WorkingFoldersManager.GetWorkingFolder(it).FullPath;
                c.Store.Acquire(it.EntityIterationId, dir, settings.DefaultAcquisitionOption.HasFlag(AcquireFilesSettings.AcquisitionOption.Download),
                    settings.DefaultAcquisitionOption.HasFlag(AcquireFilesSettings.AcquisitionOption.Checkout));
            }
        }
        public IDictionary<long, FileIteration> GetFilesByIterationIds(IEnumerable<long> ids)
            => ids.Distinct().ToDictionary(id => id, id => new FileIteration(c, c.Store.FileById(id) ?? throw Store.Fail(Store.ErrNotFound, "No file with id " + id)));
    }

    public class PropertyManager
    {
        readonly Connection c;
        internal PropertyManager(Connection conn) { c = conn; }
        /// <summary>Definitions of one entity class (null: all), keyed by system name.</summary>
        public PropertyDefinitionDictionary GetPropertyDefinitions(string entityClassId, IEnumerable<string> systemNames, PropertyDefinitionFilter filter)
        {
            var d = new PropertyDefinitionDictionary();
            foreach (var p in c.Store.Seed.Props.Where(p => entityClassId == null || p.EntClassId == entityClassId))
                if (systemNames == null || systemNames.Contains(p.SysName))
                    d[p.SysName] = new PropertyDefinition { Id = p.Id, SystemName = p.SysName, DisplayName = p.DispName, EntityClassId = p.EntClassId };
            return d;
        }
        /// <summary>The value computed from the file version or folder; null when it has none.</summary>
        public object GetPropertyValue(IEntity entity, PropertyDefinition definition, object settings)
        {
            if (entity is FileIteration it) return c.Store.Value(definition.SystemName, (WsFile)it);
            if (entity is Folder f) return c.Store.FolderValue(definition.SystemName, (WsFolder)f);
            return null;
        }
    }

    public class EntityOperations
    {
        readonly Connection c;
        internal EntityOperations(Connection conn) { c = conn; }
        /// <summary>A folder's subfolders, then the latest versions of its files, each by name.</summary>
        public IEnumerable<IEntity> GetBrowseChildren(IEntity parent, bool includeHidden)
        {
            var list = new List<IEntity>();
            if (!(parent is Folder f)) return list;
            list.AddRange(c.Store.ChildFolders(f.Id, false).Select(x => new Folder(c, x)));
            list.AddRange(c.Store.FilesInFolder(f.Id).Select(x => new FileIteration(c, x)));
            return list;
        }
    }

    /// <summary>Vault path "$" maps to the local folder VAULT_STANDIN_WORKING; subfolders follow.</summary>
    public class WorkingFoldersManager
    {
        readonly Connection c;
        internal WorkingFoldersManager(Connection conn) { c = conn; }
        public FolderPathAbsolute GetWorkingFolder(string vaultPath)
        {
            string rest = (vaultPath ?? "$").Replace('\\', '/').Trim().TrimStart('$').Trim('/');
            return new FolderPathAbsolute(rest.Length == 0 ? Store.Working : Store.Working + "/" + rest);
        }
        public FolderPathAbsolute GetWorkingFolder(IEntity entity)
        {
            if (entity is FileIteration it) return GetWorkingFolder(it.Parent.FullName);
            if (entity is Folder f) return GetWorkingFolder(f.FullName);
            return GetWorkingFolder("$");
        }
        /// <summary>
        /// includeInherited is ignored, and only the "$" mapping is ever returned, whereas Vault
        /// lists the folders that have working folders of their own.
        /// </summary>
        public Dictionary<string, FolderPathAbsolute> GetAllWorkingFolders(bool includeInherited)
            => new Dictionary<string, FolderPathAbsolute> { { "$", GetWorkingFolder("$") } };
    }
}
