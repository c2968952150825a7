// Stand-in for the Vault web service API (Autodesk.Connectivity.WebServices, .Services and
// WebServicesTools): the data classes and service calls the plug-in makes, answered from the
// store on disk (Store.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Connectivity.WebServices.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Services.Filestore;

namespace Autodesk.Connectivity.WebServices
{
    public class Folder
    {
        public long Id { get; set; }
        public long ParId { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
        public bool IsLib { get; set; }
        public DateTime CreateDate { get; set; }
        public string CreateUserName { get; set; }
    }

    public class File
    {
        public long Id { get; set; }
        public long MasterId { get; set; }
        public int VerNum { get; set; }
        public int MaxCkInVerNum { get; set; }
        public string Name { get; set; }
        public long FolderId { get; set; }
        public DateTime ModDate { get; set; }
        public DateTime CkInDate { get; set; }
        public string Comment { get; set; }
        public int Cksum { get; set; }
        public long FileSize { get; set; }
        public FileRev FileRev { get; set; } = new FileRev();
        public FileLfCyc FileLfCyc { get; set; } = new FileLfCyc();
        public bool CheckedOut { get; set; }
        public bool Locked { get; set; }
        public string CkOutUserName { get; set; }
        public string CkOutMach { get; set; }
        public string CkOutSpec { get; set; }
        public string CreateUserName { get; set; }
        internal bool Tip;
    }

    public class FileRev { public string Label { get; set; } = ""; public long RevDefId { get; set; } }
    public class FileLfCyc { public long LfCycDefId { get; set; } public long LfCycStateId { get; set; } public string LfCycStateName { get; set; } = ""; }
    public class PropDef { public long Id { get; set; } public string SysName { get; set; } public string DispName { get; set; } public string EntClassId { get; set; } }
    public enum PropertySearchType { SingleProperty, AllProperties }
    public class SrchCond { public long PropDefId { get; set; } public PropertySearchType PropTyp { get; set; } public long SrchOper { get; set; } public string SrchTxt { get; set; } }
    public class SrchSort { public long PropDefId { get; set; } public bool SortAsc { get; set; } }
    public class SrchStatus { public int TotalHits { get; set; } }
    public class ByteArray { public byte[] Bytes { get; set; } }
    public class StringArray { public string[] Items { get; set; } }
    public class RevDef { public long Id { get; set; } public string DispName { get; set; } public string[] CommArray { get; set; } }
    public class RevDefInfo { public RevDef[] RevDefArray { get; set; } }
    public class LfCycState { public long Id { get; set; } public long LfCycDefId { get; set; } public string Name { get; set; } public string DispName { get; set; } public string[] CommArray { get; set; } }
    public class LfCycDef { public long Id { get; set; } public string Name { get; set; } public string DispName { get; set; } public LfCycState[] StateArray { get; set; } }
    public class FileAssocParam { }
    public class BOM { }
    public enum FileClassification { None, DesignVisualization }
    public enum FileAssociationTypeEnum { None, Dependency, Attachment, All }
    public class FileAssoc { public File ParFile { get; set; } public File CldFile { get; set; } }
    public class FileAssocArray { public FileAssoc[] FileAssocs { get; set; } }

    /// <summary>A refused call; ErrorCode says why (see Store.Err*).</summary>
    public class VaultServiceErrorException : Exception
    {
        public int ErrorCode { get; }
        public VaultServiceErrorException(int code, string message) : base(message) { ErrorCode = code; }
    }
}

namespace Autodesk.Connectivity.WebServices.Services
{
    public class DocumentService
    {
        readonly Store s;
        internal DocumentService(Store store) { s = store; }
        public Folder AddFolder(string name, long parentId, bool isLibrary) => s.AddFolder(name, parentId, isLibrary);
        public Folder GetFolderByPath(string path) => s.FolderByPath(path) ?? throw Store.Fail(Store.ErrNotFound, "No folder " + path);
        public Folder GetFolderById(long id) => s.FolderById(id) ?? throw Store.Fail(Store.ErrNotFound, "No folder with id " + id);
        public Folder[] FindFoldersByPaths(string[] paths) => paths.Select(p => s.FolderByPath(p)).ToArray();
        public File GetFileById(long id) => s.FileById(id) ?? throw Store.Fail(Store.ErrNotFound, "No file with id " + id);
        public File[] GetFilesByMasterId(long masterId) => s.Versions(masterId);
        /// <summary>
        /// The sortConditions argument is not passed on in this stub, so the hits come back in
        /// whatever order the store's search gives them, whereas the Vault service orders its
        /// results by these sort conditions.
        /// </summary>
        public File[] FindFilesBySearchConditions(SrchCond[] conditions, SrchSort[] sortConditions, long[] folderIds, bool recurseFolders, bool latestOnly, ref string bookmark, out SrchStatus searchstatus)
            => s.Search(conditions, folderIds, recurseFolders, latestOnly, ref bookmark, out searchstatus);
        /// <summary>
        /// The dates argument is not passed on in this stub, so files are matched by folder, name
        /// and checksum only, whereas the Vault service also takes the dates into the match.
        /// </summary>
        public File[] FindFilesByFoldersDatesNamesAndChecksums(long[] folderIds, string[] fileNames, int[] checksums, DateTime[] dates)
            => s.FindByChecksums(folderIds, fileNames, checksums);
        /// <summary>
        /// Each entry in this stub holds the file's content read from the store, whereas the Vault
        /// service gives back download tickets, which must then be redeemed through the filestore
        /// service to get the file's bytes.
        /// </summary>
        public ByteArray[] GetDownloadTicketsByFileIds(long[] fileIds) => fileIds.Select(id => new ByteArray { Bytes = s.Bytes(id) }).ToArray();
        public File UndoCheckoutFile(long masterId, out ByteArray downloadTicket) => s.UndoCheckout(masterId, out downloadTicket);
        /// <summary>No associations are stored, so the answer is always empty.</summary>
        public FileAssocArray[] GetFileAssociationsByIds(long[] fileIds, FileAssociationTypeEnum parentAssociationType, bool parentRecurse, FileAssociationTypeEnum childAssociationType, bool childRecurse, bool includeLibraryContents, bool includeHidden)
            => new FileAssocArray[0];
    }

    public class DocumentServiceExtensions
    {
        readonly Store s;
        internal DocumentServiceExtensions(Store store) { s = store; }
        public File[] UpdateFileRevisionNumbers(long[] fileIds, string[] revNums, string comment) => s.Revise(fileIds, revNums, comment);
        public File[] UpdateFileLifeCycleStates(long[] fileMasterIds, long[] toStateIds, string comment) => s.ChangeStates(fileMasterIds, toStateIds, comment);
    }

    public class PropertyService
    {
        readonly Store s;
        internal PropertyService(Store store) { s = store; }
        public PropDef[] GetPropertyDefinitionsByEntityClassId(string entityClassId)
            => s.Seed.Props.Where(p => entityClassId == null || p.EntClassId == entityClassId).ToArray();
    }

    public class RevisionService
    {
        readonly Store s;
        internal RevisionService(Store store) { s = store; }
        public RevDefInfo GetRevisionDefinitionInfoByIds(long[] revisionDefinitionIds)
            => new RevDefInfo { RevDefArray = revisionDefinitionIds.Select(id => s.Seed.Schemes.FirstOrDefault(r => r.Id == id)).Where(r => r != null)
                .Select(r => new RevDef { Id = r.Id, DispName = r.DispName, CommArray = r.Comments.ToArray() }).ToArray() };
        public StringArray[] GetNextRevisionNumbersByMasterIds(long[] masterIds, long[] revisionDefinitionIds)
            => masterIds.Select((m, i) => new StringArray { Items = s.NextLabels(m, revisionDefinitionIds[i]) }).ToArray();
    }

    public class LifeCycleService
    {
        readonly Store s;
        internal LifeCycleService(Store store) { s = store; }
        public LfCycDef[] GetAllLifeCycleDefinitions() => s.Seed.LifeCycles.ToArray();
    }
}

namespace Autodesk.Connectivity.WebServicesTools
{
    public class WebServiceManager
    {
        internal WebServiceManager(Store s)
        {
            DocumentService = new DocumentService(s); DocumentServiceExtensions = new DocumentServiceExtensions(s);
            PropertyService = new PropertyService(s); RevisionService = new RevisionService(s); LifeCycleService = new LifeCycleService(s);
        }
        public DocumentService DocumentService { get; }
        public DocumentServiceExtensions DocumentServiceExtensions { get; }
        public PropertyService PropertyService { get; }
        public RevisionService RevisionService { get; }
        public LifeCycleService LifeCycleService { get; }
    }
}
