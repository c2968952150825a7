// Stand-in for the Vault server's database and file store: one folder (VAULT_STANDIN_HOME,
// default ~/.vault-standin) holding VaultSeed.xml (definitions, copied from the seed beside this
// assembly on first use) and per vault <vault>/store.xml (folders, file versions, check-outs)
// plus <vault>/files/<version id> (the bytes of every version). Every call reads the store
// again, so what one process does the next one sees.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Connectivity.WebServices;
using WsFolder = Autodesk.Connectivity.WebServices.Folder;
using WsFile = Autodesk.Connectivity.WebServices.File;
using IOFile = System.IO.File;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Filestore
{
    internal class SeedUser { public long Id; public string Name, Password; }
    internal class Scheme { public long Id; public string DispName; public List<string>[] Levels; public List<string> Comments; }

    /// <summary>The definitions: vaults, users, property definitions, revision schemes, lifecycles.</summary>
    internal class Seed
    {
        public List<string> Vaults;
        public List<SeedUser> Users;
        public List<PropDef> Props;
        public List<Scheme> Schemes;
        public List<LfCycDef> LifeCycles;
        public long NewLc, NewState, NewScheme;
        public string NewLabel;

        public static Seed Load()
        {
            Directory.CreateDirectory(Store.Home);
            string path = Path.Combine(Store.Home, "VaultSeed.xml");
            if (!IOFile.Exists(path))
                IOFile.Copy(Path.Combine(Path.GetDirectoryName(typeof(Seed).Assembly.Location), "VaultSeed.xml"), path);
            var x = XElement.Load(path);
            Func<XElement, string, string> a = (e, n) => (string)e.Attribute(n) ?? "";
            Func<XElement, string[]> comments = e => e.Elements("Comment").Select(c => c.Value).ToArray();
            var s = new Seed
            {
                Vaults = x.Elements("Vault").Select(e => a(e, "Name")).ToList(),
                Users = x.Elements("User").Select(e => new SeedUser { Id = (long)e.Attribute("Id"), Name = a(e, "Name"), Password = a(e, "Password") }).ToList(),
                Props = x.Elements("Property").Select(e => new PropDef { Id = (long)e.Attribute("Id"), SysName = a(e, "SysName"), DispName = a(e, "DispName"), EntClassId = (string)e.Attribute("Class") ?? "FILE" }).ToList(),
                Schemes = x.Elements("RevisionScheme").Select(e => new Scheme
                {
                    Id = (long)e.Attribute("Id"), DispName = a(e, "DispName"), Comments = comments(e).ToList(),
                    Levels = new[] { "Primary", "Secondary", "Tertiary" }.Select(n => Sequence(a(e, n))).ToArray()
                }).ToList(),
                LifeCycles = x.Elements("LifeCycle").Select(e => new LfCycDef
                {
                    Id = (long)e.Attribute("Id"), Name = a(e, "Name"), DispName = a(e, "DispName"),
                    StateArray = e.Elements("State").Select(t => new LfCycState { Id = (long)t.Attribute("Id"), LfCycDefId = (long)e.Attribute("Id"), Name = a(t, "Name"), DispName = a(t, "DispName"), CommArray = comments(t) }).ToArray()
                }).ToList(),
            };
            var nf = x.Element("NewFile");
            var lc = s.LifeCycles.FirstOrDefault(l => l.Name == a(nf, "LifeCycle"));
            s.NewLc = lc?.Id ?? 0;
            s.NewState = lc?.StateArray.FirstOrDefault(t => t.Name == a(nf, "State"))?.Id ?? 0;
            s.NewScheme = s.Schemes.FirstOrDefault(r => r.DispName == a(nf, "Scheme"))?.Id ?? 0;
            s.NewLabel = a(nf, "Label");
            return s;
        }

        /// <summary>"A,B,C" lists the labels; a token "1..99" stands for the numbers in between.</summary>
        static List<string> Sequence(string text)
        {
            var list = new List<string>();
            foreach (var tok in text.Split(',').Select(t => t.Trim()).Where(t => t.Length > 0))
            {
                int dots = tok.IndexOf("..", StringComparison.Ordinal);
                if (dots < 0) { list.Add(tok); continue; }
                int from = int.Parse(tok.Substring(0, dots)), to = int.Parse(tok.Substring(dots + 2));
                for (int i = from; i <= to; i++) list.Add(i.ToString(CultureInfo.InvariantCulture));
            }
            return list;
        }
    }

    internal class FolderRec { public long Id, Par; public string Name, By; public bool Lib; public DateTime Created; }
    internal class VerRec { public long Id, Master, Folder, Scheme, Lc, State, Size; public int Num, Cksum; public string Name, Comment, Label, By; public DateTime Mod, CkIn; }
    internal class CoRec { public long Master; public string User, Machine, Path; public DateTime Date; }
    internal class Db { public long Next; public List<FolderRec> Folders = new List<FolderRec>(); public List<VerRec> Vers = new List<VerRec>(); public List<CoRec> Cos = new List<CoRec>(); }

    /// <summary>One vault of the store, seen by one logged-in user.</summary>
    internal class Store
    {
        public const int ErrNotFound = 1001, ErrDuplicateName = 1002, ErrNotCheckedOut = 1003, ErrCheckedOutByOther = 1004, ErrBadName = 1005, ErrBadRequest = 1006;
        public readonly Seed Seed;
        public readonly string VaultName, User;
        public readonly long UserId;
        readonly string dir;

        public Store(Seed seed, string vaultName, SeedUser user)
        {
            Seed = seed; VaultName = vaultName; User = user.Name; UserId = user.Id;
            dir = Path.Combine(Home, vaultName);
            Directory.CreateDirectory(Path.Combine(dir, "files"));
        }

        public static string Home => Environment.GetEnvironmentVariable("VAULT_STANDIN_HOME") is string h && h.Length > 0 ? h
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".vault-standin");
        /// <summary>The local folder of "$", with '/' separators and no trailing separator.</summary>
        public static string Working
        {
            get
            {
                string w = Environment.GetEnvironmentVariable("VAULT_STANDIN_WORKING");
                w = Path.GetFullPath(L(string.IsNullOrEmpty(w) ? Path.Combine(Home, "Working") : w));
                return w.Length > 1 ? w.TrimEnd('/') : w;
            }
        }
        public static string OsUser()
        {
            try { return System.Security.Principal.WindowsIdentity.GetCurrent().Name; } catch { return Environment.UserName; }
        }
        public static VaultServiceErrorException Fail(int code, string message) => new VaultServiceErrorException(code, message);
        static string L(string localPath) => localPath.Replace('\\', '/');
        static bool Eq(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        string Blob(long versionId) => Path.Combine(dir, "files", versionId.ToString(CultureInfo.InvariantCulture));
        bool Mine(CoRec co) => Eq(co.User, User) && co.Machine == Environment.MachineName;

        // ---- load / save ----
        Db Load()
        {
            string path = Path.Combine(dir, "store.xml");
            var db = new Db();
            if (!IOFile.Exists(path))
            {
                db.Next = 2;
                db.Folders.Add(new FolderRec { Id = 1, Name = "$", By = User, Created = DateTime.Now });
                return db;
            }
            var x = XElement.Load(path);
            Func<XElement, string, string> s = (e, n) => (string)e.Attribute(n) ?? "";
            db.Next = (long)x.Attribute("Next");
            db.Folders = x.Elements("Folder").Select(e => new FolderRec { Id = (long)e.Attribute("Id"), Par = (long)e.Attribute("Par"), Name = s(e, "Name"), Lib = (bool)e.Attribute("Lib"), Created = (DateTime)e.Attribute("Created"), By = s(e, "By") }).ToList();
            db.Vers = x.Elements("Ver").Select(e => new VerRec
            {
                Id = (long)e.Attribute("Id"), Master = (long)e.Attribute("Master"), Num = (int)e.Attribute("Num"), Folder = (long)e.Attribute("Folder"),
                Name = s(e, "Name"), Comment = s(e, "Comment"), Label = s(e, "Label"), By = s(e, "By"), Mod = (DateTime)e.Attribute("Mod"), CkIn = (DateTime)e.Attribute("CkIn"),
                Cksum = (int)e.Attribute("Cksum"), Size = (long)e.Attribute("Size"), Scheme = (long)e.Attribute("Scheme"), Lc = (long)e.Attribute("Lc"), State = (long)e.Attribute("State")
            }).ToList();
            db.Cos = x.Elements("Checkout").Select(e => new CoRec { Master = (long)e.Attribute("Master"), User = s(e, "User"), Machine = s(e, "Machine"), Path = s(e, "Path"), Date = (DateTime)e.Attribute("Date") }).ToList();
            return db;
        }

        void Save(Db db)
        {
            var x = new XElement("Store", new XAttribute("Next", db.Next),
                db.Folders.Select(f => new XElement("Folder", new XAttribute("Id", f.Id), new XAttribute("Par", f.Par), new XAttribute("Name", f.Name), new XAttribute("Lib", f.Lib), new XAttribute("Created", f.Created), new XAttribute("By", f.By))),
                db.Vers.Select(v => new XElement("Ver", new XAttribute("Id", v.Id), new XAttribute("Master", v.Master), new XAttribute("Num", v.Num), new XAttribute("Folder", v.Folder),
                    new XAttribute("Name", v.Name), new XAttribute("Comment", v.Comment ?? ""), new XAttribute("Label", v.Label ?? ""), new XAttribute("By", v.By), new XAttribute("Mod", v.Mod), new XAttribute("CkIn", v.CkIn),
                    new XAttribute("Cksum", v.Cksum), new XAttribute("Size", v.Size), new XAttribute("Scheme", v.Scheme), new XAttribute("Lc", v.Lc), new XAttribute("State", v.State))),
                db.Cos.Select(c => new XElement("Checkout", new XAttribute("Master", c.Master), new XAttribute("User", c.User), new XAttribute("Machine", c.Machine), new XAttribute("Path", c.Path ?? ""), new XAttribute("Date", c.Date))));
            string path = Path.Combine(dir, "store.xml");
            x.Save(path + ".tmp");
            if (IOFile.Exists(path)) IOFile.Delete(path);
            IOFile.Move(path + ".tmp", path);
        }

        // ---- records to service objects ----
        WsFolder ToWs(Db db, FolderRec f)
        {
            string full = f.Name;
            for (var p = db.Folders.Find(x => x.Id == f.Par); p != null; p = db.Folders.Find(x => x.Id == p.Par)) full = p.Name + "/" + full;
            return new WsFolder { Id = f.Id, ParId = f.Par, Name = f.Name, FullName = full, IsLib = f.Lib, CreateDate = f.Created, CreateUserName = f.By };
        }

        WsFile ToWs(Db db, VerRec v)
        {
            var all = db.Vers.Where(x => x.Master == v.Master).ToList();
            var co = db.Cos.Find(c => c.Master == v.Master);
            var state = Seed.LifeCycles.SelectMany(l => l.StateArray).FirstOrDefault(t => t.Id == v.State);
            return new WsFile
            {
                Id = v.Id, MasterId = v.Master, VerNum = v.Num, MaxCkInVerNum = all.Max(x => x.Num), Name = v.Name, FolderId = v.Folder,
                ModDate = v.Mod, CkInDate = v.CkIn, Comment = v.Comment, Cksum = v.Cksum, FileSize = v.Size, CreateUserName = v.By,
                FileRev = new FileRev { Label = v.Label, RevDefId = v.Scheme },
                FileLfCyc = new FileLfCyc { LfCycDefId = v.Lc, LfCycStateId = v.State, LfCycStateName = state?.DispName ?? "" },
                CheckedOut = co != null, Locked = co != null && !Mine(co), CkOutUserName = co?.User, CkOutMach = co?.Machine, CkOutSpec = co?.Path,
                Tip = !all.Any(x => x.Label == v.Label && x.Num > v.Num),
            };
        }

        static VerRec Latest(Db db, long master) => db.Vers.Where(v => v.Master == master).OrderBy(v => v.Num).LastOrDefault();

        // ---- reads ----
        public WsFolder FolderById(long id) { var db = Load(); var f = db.Folders.Find(x => x.Id == id); return f == null ? null : ToWs(db, f); }

        /// <summary>"$", "$/", "$/A", "$/A/B/" (case-insensitive); null when missing.</summary>
        public WsFolder FolderByPath(string path)
        {
            var db = Load();
            var parts = (path ?? "").Replace('\\', '/').TrimEnd('/').Split('/');
            if (parts[0] != "$") return null;
            var f = db.Folders.Find(x => x.Id == 1);
            foreach (var name in parts.Skip(1))
                if ((f = db.Folders.Find(x => x.Par == f.Id && Eq(x.Name, name))) == null) return null;
            return ToWs(db, f);
        }

        public List<WsFolder> ChildFolders(long id, bool recurse)
        {
            var db = Load();
            var list = new List<WsFolder>();
            Action<long> add = null;
            add = p => { foreach (var f in db.Folders.Where(x => x.Par == p).OrderBy(x => x.Name, StringComparer.OrdinalIgnoreCase)) { list.Add(ToWs(db, f)); if (recurse) add(f.Id); } };
            add(id);
            return list;
        }

        public List<WsFile> FilesInFolder(long folderId)
        {
            var db = Load();
            return db.Vers.Where(v => v.Folder == folderId).GroupBy(v => v.Master).Select(g => g.OrderBy(v => v.Num).Last())
                .OrderBy(v => v.Name, StringComparer.OrdinalIgnoreCase).Select(v => ToWs(db, v)).ToList();
        }

        public WsFile FileById(long id) { var db = Load(); var v = db.Vers.Find(x => x.Id == id); return v == null ? null : ToWs(db, v); }
        public WsFile[] Versions(long master) { var db = Load(); return db.Vers.Where(v => v.Master == master).OrderBy(v => v.Num).Select(v => ToWs(db, v)).ToArray(); }
        public byte[] Bytes(long versionId) => IOFile.ReadAllBytes(Blob(versionId));

        // ---- writes ----
        public WsFolder AddFolder(string name, long parentId, bool isLibrary)
        {
            var db = Load();
            name = (name ?? "").Trim();
            if (name.Length == 0 || name.IndexOfAny(new[] { '/', '\\', '$' }) >= 0) throw Fail(ErrBadName, "Invalid folder name '" + name + "'.");
            if (!db.Folders.Any(x => x.Id == parentId)) throw Fail(ErrNotFound, "No folder with id " + parentId);
            if (db.Folders.Any(x => x.Par == parentId && Eq(x.Name, name))) throw Fail(ErrDuplicateName, "A folder named '" + name + "' already exists.");
            var f = new FolderRec { Id = db.Next++, Par = parentId, Name = name, Lib = isLibrary, By = User, Created = DateTime.Now };
            db.Folders.Add(f);
            Save(db);
            return ToWs(db, f);
        }

        void Put(Db db, VerRec v, byte[] bytes)
        {
            v.Cksum = Crc32(bytes); v.Size = bytes.Length;
            IOFile.WriteAllBytes(Blob(v.Id), bytes);
            db.Vers.Add(v);
        }

        VerRec NewVersion(Db db, VerRec last, string comment, byte[] bytes = null)
        {
            var v = new VerRec
            {
                Id = db.Next++, Master = last.Master, Num = last.Num + 1, Folder = last.Folder, Name = last.Name, Comment = comment ?? "", Label = last.Label, By = User,
                Mod = last.Mod, CkIn = DateTime.Now, Scheme = last.Scheme, Lc = last.Lc, State = last.State
            };
            Put(db, v, bytes ?? Bytes(last.Id));
            return v;
        }

        static void ReadOnly(string path, bool on)
        {
            if (!IOFile.Exists(path)) return;
            var a = IOFile.GetAttributes(path);
            IOFile.SetAttributes(path, on ? a | FileAttributes.ReadOnly : a & ~FileAttributes.ReadOnly);
        }

        public WsFile AddFile(long folderId, string comment, string localPath)
        {
            var db = Load();
            string p = L(localPath), name = Path.GetFileName(p);
            if (!db.Folders.Any(x => x.Id == folderId)) throw Fail(ErrNotFound, "No folder with id " + folderId);
            if (db.Vers.Any(v => v.Folder == folderId && Eq(v.Name, name))) throw Fail(ErrDuplicateName, "A file named '" + name + "' already exists in the folder.");
            var n = new VerRec
            {
                Id = db.Next++, Master = db.Next++, Num = 1, Folder = folderId, Name = name, Comment = comment ?? "", Label = Seed.NewLabel, By = User,
                Mod = IOFile.GetLastWriteTime(p), CkIn = DateTime.Now, Scheme = Seed.NewScheme, Lc = Seed.NewLc, State = Seed.NewState
            };
            Put(db, n, IOFile.ReadAllBytes(p));
            Save(db);
            ReadOnly(p, true);
            return ToWs(db, n);
        }

        public WsFile Checkin(long master, string comment, bool keepCheckedOut, string localPath)
        {
            var db = Load();
            var co = db.Cos.Find(c => c.Master == master);
            var last = Latest(db, master) ?? throw Fail(ErrNotFound, "No file with master id " + master);
            if (co == null || !Mine(co)) throw Fail(ErrNotCheckedOut, "'" + last.Name + "' is not checked out to " + User + " on " + Environment.MachineName + ".");
            string p = L(localPath ?? co.Path);
            var n = NewVersion(db, last, comment, IOFile.ReadAllBytes(p));
            n.Mod = IOFile.GetLastWriteTime(p);
            if (!keepCheckedOut) db.Cos.Remove(co);
            Save(db);
            if (!keepCheckedOut) ReadOnly(p, true);
            return ToWs(db, n);
        }

        /// <summary>Checks out (marks the file) and/or downloads this version into the folder.</summary>
        public void Acquire(long versionId, string folder, bool download, bool checkout)
        {
            var db = Load();
            var v = db.Vers.Find(x => x.Id == versionId) ?? throw Fail(ErrNotFound, "No file with id " + versionId);
            string target = L(folder).TrimEnd('/') + "/" + v.Name;
            var co = db.Cos.Find(c => c.Master == v.Master);
            if (checkout)
            {
                if (co != null && !Mine(co)) throw Fail(ErrCheckedOutByOther, "'" + v.Name + "' is checked out by " + co.User + " on " + co.Machine + ".");
                if (co == null) db.Cos.Add(co = new CoRec { Master = v.Master });
                co.User = User; co.Machine = Environment.MachineName; co.Path = target; co.Date = DateTime.Now;
                Save(db);
                ReadOnly(target, false); // the local copy of a file checked out here is writable
            }
            if (download)
            {
                Directory.CreateDirectory(L(folder));
                ReadOnly(target, false);
                IOFile.WriteAllBytes(target, Bytes(v.Id));
                ReadOnly(target, !(co != null && Mine(co)));
            }
        }

        public WsFile UndoCheckout(long master, out ByteArray ticket)
        {
            var db = Load();
            var co = db.Cos.Find(c => c.Master == master);
            var last = Latest(db, master) ?? throw Fail(ErrNotFound, "No file with master id " + master);
            if (co == null) throw Fail(ErrNotCheckedOut, "'" + last.Name + "' is not checked out.");
            if (!Mine(co)) throw Fail(ErrCheckedOutByOther, "'" + last.Name + "' is checked out by " + co.User + " on " + co.Machine + ".");
            db.Cos.Remove(co);
            Save(db);
            // In this stub the ticket carries the bytes of the latest version themselves, unlike
            // Vault, where UndoCheckout gives a download ticket that the file-store service must
            // then turn into the file's contents.
            ticket = new ByteArray { Bytes = Bytes(last.Id) };
            return ToWs(db, last);
        }

        /// <summary>A new version of each file with the given revision label.</summary>
        public WsFile[] Revise(long[] fileIds, string[] labels, string comment)
        {
            var db = Load();
            var made = new List<VerRec>();
            for (int i = 0; i < fileIds.Length; i++)
            {
                var v = db.Vers.Find(x => x.Id == fileIds[i]) ?? throw Fail(ErrNotFound, "No file with id " + fileIds[i]);
                if (string.IsNullOrEmpty(labels[i])) throw Fail(ErrBadRequest, "No revision label given.");
                var n = NewVersion(db, Latest(db, v.Master), comment);
                n.Label = labels[i];
                made.Add(n);
            }
            Save(db);
            return made.Select(v => ToWs(db, v)).ToArray();
        }

        /// <summary>A new version of each file in the given lifecycle state.</summary>
        public WsFile[] ChangeStates(long[] masters, long[] stateIds, string comment)
        {
            var db = Load();
            var made = new List<VerRec>();
            for (int i = 0; i < masters.Length; i++)
            {
                var last = Latest(db, masters[i]) ?? throw Fail(ErrNotFound, "No file with master id " + masters[i]);
                var lc = Seed.LifeCycles.FirstOrDefault(l => l.StateArray.Any(t => t.Id == stateIds[i])) ?? throw Fail(ErrNotFound, "No lifecycle state with id " + stateIds[i]);
                var n = NewVersion(db, last, comment);
                n.Lc = lc.Id; n.State = stateIds[i];
                made.Add(n);
            }
            Save(db);
            return made.Select(v => ToWs(db, v)).ToArray();
        }

        /// <summary>Next primary, secondary and tertiary labels after the file's current one, levels
        /// joined by '.' (e.g. B, A.1, A.1.1); empty where the scheme has no such level.</summary>
        public string[] NextLabels(long master, long schemeId)
        {
            var db = Load();
            var last = Latest(db, master) ?? throw Fail(ErrNotFound, "No file with master id " + master);
            var r = Seed.Schemes.FirstOrDefault(x => x.Id == schemeId) ?? Seed.Schemes.FirstOrDefault(x => x.Id == last.Scheme) ?? throw Fail(ErrNotFound, "No revision scheme " + schemeId);
            var cur = string.IsNullOrEmpty(last.Label) ? new string[0] : last.Label.Split('.');
            var result = new string[3];
            for (int level = 0; level < 3; level++)
            {
                var seq = r.Levels[level];
                if (seq.Count == 0) { result[level] = ""; continue; }
                var parts = new List<string>();
                for (int k = 0; k < level; k++) parts.Add(k < cur.Length ? cur[k] : r.Levels[k].FirstOrDefault());
                string next;
                if (level < cur.Length) { int i = seq.IndexOf(cur[level]); next = i >= 0 && i + 1 < seq.Count ? seq[i + 1] : ""; }
                else next = seq[0];
                parts.Add(next);
                result[level] = next.Length == 0 ? "" : string.Join(".", parts.Where(x => !string.IsNullOrEmpty(x)));
            }
            return result;
        }

        // ---- search ----
        public WsFile[] Search(SrchCond[] conds, long[] folderIds, bool recurse, bool latestOnly, ref string bookmark, out SrchStatus status)
        {
            var db = Load();
            IEnumerable<VerRec> vs = db.Vers;
            if (latestOnly) vs = vs.GroupBy(v => v.Master).Select(g => g.OrderBy(v => v.Num).Last());
            if (folderIds != null)
            {
                var set = new HashSet<long>(folderIds);
                if (recurse) foreach (var id in folderIds) foreach (var f in ChildFolders(id, true)) set.Add(f.Id);
                vs = vs.Where(v => set.Contains(v.Folder));
            }
            var hits = vs.OrderBy(v => v.Id).Select(v => ToWs(db, v)).Where(f => (conds ?? new SrchCond[0]).All(c => Matches(c, f))).ToList();
            // The bookmark here is only the decimal count of hits already returned, and every call
            // searches the whole store again and skips that many, unlike Vault, whose bookmark is
            // an opaque token to pass back unchanged.
            int from = int.TryParse(bookmark, out int b) ? b : 0;
            var page = hits.Skip(from).Take(100).ToArray();
            bookmark = (from + page.Length).ToString(CultureInfo.InvariantCulture);
            status = new SrchStatus { TotalHits = hits.Count };
            return page;
        }

        /// <summary>Operators: 1 contains, 2 does not contain, 3 is exactly (case-insensitive).</summary>
        bool Matches(SrchCond c, WsFile f)
        {
            var defs = c.PropTyp == PropertySearchType.AllProperties ? Seed.Props : Seed.Props.Where(p => p.Id == c.PropDefId);
            var values = defs.Select(p => Value(p.SysName, f)).Where(x => x != null).Select(x => x.ToString()).ToList();
            string t = c.SrchTxt ?? "";
            // Only the operators contains, does not contain and is exactly are handled here; any
            // other code, such as is empty or a comparison operator that Vault accepts, fails with
            // ErrBadRequest in this stub.
            switch (c.SrchOper)
            {
                case 1: return values.Any(x => x.IndexOf(t, StringComparison.OrdinalIgnoreCase) >= 0);
                case 2: return !values.Any(x => x.IndexOf(t, StringComparison.OrdinalIgnoreCase) >= 0);
                case 3: return values.Any(x => Eq(x, t));
                default: throw Fail(ErrBadRequest, "Unknown search operator " + c.SrchOper);
            }
        }

        /// <summary>Per name, the newest version in the folder with that name and checksum, or an
        /// empty file (checksum 0) when none matches.</summary>
        public WsFile[] FindByChecksums(long[] folderIds, string[] names, int[] checksums)
        {
            var db = Load();
            return names.Select((n, i) =>
            {
                long fid = folderIds[Math.Min(i, folderIds.Length - 1)];
                var v = db.Vers.Where(x => x.Folder == fid && Eq(x.Name, n) && x.Cksum == checksums[i]).OrderBy(x => x.Num).LastOrDefault();
                return v == null ? new WsFile() : ToWs(db, v);
            }).ToArray();
        }

        // ---- property values ----
        public object Value(string sysName, WsFile f)
        {
            switch (sysName)
            {
                case "ClientFileName": return f.Name;
                case "Revision": return f.FileRev.Label;
                case "VersionNumber": return f.VerNum;
                case "State": return f.FileLfCyc.LfCycStateName;
                case "LifeCycleDefinition": return Seed.LifeCycles.FirstOrDefault(l => l.Id == f.FileLfCyc.LfCycDefId)?.DispName;
                case "RevisionDefinition": return Seed.Schemes.FirstOrDefault(r => r.Id == f.FileRev.RevDefId)?.DispName;
                case "Comment": return f.Comment;
                case "CheckInDate": return f.CkInDate;
                case "ModDate": return f.ModDate;
                case "CreateUserName": return f.CreateUserName;
                case "CheckoutUserName": return f.CkOutUserName;
                case "FileSize": return f.FileSize;
                case "FolderPath": return FolderById(f.FolderId)?.FullName;
                default: return null;
            }
        }

        public object FolderValue(string sysName, WsFolder f)
        {
            switch (sysName)
            {
                case "ClientFileName": return f.Name;
                case "FolderPath": return f.FullName;
                case "CreateUserName": return f.CreateUserName;
                case "CheckInDate": case "ModDate": return f.CreateDate;
                default: return null;
            }
        }

        static uint[] crcTable;
        /// <summary>CRC-32 (IEEE 802.3, as used by zip) of the bytes, as an int.</summary>
        public static int Crc32(byte[] bytes)
        {
            if (crcTable == null)
            {
                var t = new uint[256];
                for (uint i = 0; i < 256; i++) { uint c = i; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; t[i] = c; }
                crcTable = t;
            }
            uint crc = 0xFFFFFFFF;
            foreach (byte b in bytes) crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return unchecked((int)(crc ^ 0xFFFFFFFF));
        }
    }
}
