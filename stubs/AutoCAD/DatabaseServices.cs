// Stand-in for the AutoCAD API (Autodesk.AutoCAD.DatabaseServices): a drawing database held in
// memory with its block, text-style and reg-app tables, table styles, tables, block references,
// XData and transactions. Only what the plug-in calls; objects are live, so changes apply at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode { ForRead, ForWrite, ForNotify }
    public enum MeasurementValue { English = 0, Metric = 1 }
    public enum FindFileHint { Default }
    public enum RowType { Unknown = 0, DataRow = 1, TitleRow = 2, HeaderRow = 4 }
    public enum CellMargins { Top, Left, Bottom, Right }

    /// <summary>A drawing: its tables, dictionaries and header values.</summary>
    public class Database
    {
        internal readonly BlockTable Blocks = new BlockTable();
        internal readonly TextStyleTable TextStyles = new TextStyleTable();
        internal readonly RegAppTable RegApps = new RegAppTable();
        internal readonly DBDictionary TableStyles = new DBDictionary();

        internal Database(string fileName)
        {
            Filename = fileName;
            Tdupdate = File.GetLastWriteTime(fileName);
            TransactionManager = new TransactionManager();
            foreach (DBObject o in new DBObject[] { Blocks, TextStyles, RegApps, TableStyles }) o.SetDatabase(this);
            Blocks.Add(new BlockTableRecord { Name = BlockTableRecord.ModelSpace });
            Blocks.Add(new BlockTableRecord { Name = BlockTableRecord.PaperSpace });
            Textstyle = TextStyles.Add(new TextStyleTableRecord { Name = "Standard", FileName = "txt" });
            RegApps.Add(new RegAppTableRecord { Name = "ACAD" });
            TableStyles.SetAt("Standard", new TableStyle());
        }

        public string Filename { get; }
        /// <summary>When the drawing was last saved: the file's last write time (local).</summary>
        public DateTime Tdupdate { get; }
        public MeasurementValue Measurement { get; set; }
        public ObjectId Textstyle { get; set; }
        public TransactionManager TransactionManager { get; }
        public ObjectId BlockTableId => Blocks.ObjectId;
        public ObjectId TextStyleTableId => TextStyles.ObjectId;
        public ObjectId RegAppTableId => RegApps.ObjectId;
        public ObjectId TableStyleDictionaryId => TableStyles.ObjectId;
    }

    /// <summary>Refers to a database-resident object.</summary>
    public struct ObjectId : IEquatable<ObjectId>
    {
        internal readonly DBObject Target;
        internal ObjectId(DBObject target) { Target = target; }
        public static ObjectId Null => default(ObjectId);
        public bool IsNull => Target == null;
        public bool IsErased => Target != null && Target.IsErased;
        public bool Equals(ObjectId other) => ReferenceEquals(Target, other.Target);
        public override bool Equals(object obj) => obj is ObjectId o && Equals(o);
        public override int GetHashCode() => Target == null ? 0 : Target.GetHashCode();
        public static bool operator ==(ObjectId a, ObjectId b) => a.Equals(b);
        public static bool operator !=(ObjectId a, ObjectId b) => !a.Equals(b);
    }

    public class ObjectIdCollection : Collection<ObjectId> { }

    public abstract class DBObject : IDisposable
    {
        public Database Database { get; private set; }
        /// <summary>Null until the object is added to a drawing.</summary>
        public ObjectId ObjectId => Database == null ? ObjectId.Null : new ObjectId(this);
        public bool IsErased { get; private set; }
        public ResultBuffer XData { get; set; }
        /// <summary>
        /// Does nothing here, since every object is already writable. AutoCAD uses it to turn an
        /// object opened for read into one open for write.
        /// </summary>
        public void UpgradeOpen() { }
        public void Erase() { IsErased = true; }
        public void Dispose() { }
        internal virtual void SetDatabase(Database db) { Database = db; }
    }

    public abstract class Entity : DBObject { }

    public class Transaction : IDisposable
    {
        public DBObject GetObject(ObjectId id, OpenMode mode) => GetObject(id, mode, false, false);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => GetObject(id, mode, openErased, false);
        /// <summary>
        /// The open mode is ignored, and so is the flag for locked layers, so every object comes
        /// back writable. AutoCAD hands out an object opened ForRead that throws when it is
        /// changed.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            if (id.IsNull) throw new ArgumentNullException(nameof(id), "eNullObjectId");
            if (id.IsErased && !openErased) throw new InvalidOperationException("eWasErased");
            return id.Target;
        }
        /// <summary>The object is already in the drawing once appended or added; nothing else to do.</summary>
        public void AddNewlyCreatedDBObject(DBObject obj, bool add) { }
        public void Commit() { }
        /// <summary>
        /// Ending a transaction discards nothing in this stub, because changes apply at once.
        /// AutoCAD aborts the transaction and rolls its changes back when it is disposed without
        /// Commit.
        /// </summary>
        public void Dispose() { }
    }

    public class TransactionManager
    {
        public Transaction StartTransaction() => new Transaction();
    }

    public abstract class SymbolTableRecord : DBObject
    {
        public string Name { get; set; }
    }

    /// <summary>Records by name (case-insensitive), enumerated as ids.</summary>
    public abstract class SymbolTable : DBObject, IEnumerable<ObjectId>
    {
        readonly List<SymbolTableRecord> records = new List<SymbolTableRecord>();

        SymbolTableRecord Find(string name) => records.Find(r => !r.IsErased && string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));
        public bool Has(string key) => Find(key) != null;
        public ObjectId this[string key] => (Find(key) ?? throw new KeyNotFoundException("eKeyNotFound: " + key)).ObjectId;

        public ObjectId Add(SymbolTableRecord value)
        {
            if (string.IsNullOrEmpty(value.Name)) throw new ArgumentException("eInvalidInput: the record has no name");
            if (Has(value.Name)) throw new ArgumentException("eDuplicateRecordName: " + value.Name);
            records.Add(value);
            value.SetDatabase(Database);
            return value.ObjectId;
        }

        internal override void SetDatabase(Database db) { base.SetDatabase(db); records.ForEach(r => r.SetDatabase(db)); }
        internal IEnumerable<SymbolTableRecord> Records => records.Where(r => !r.IsErased);
        public IEnumerator<ObjectId> GetEnumerator() => Records.Select(r => r.ObjectId).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class BlockTable : SymbolTable { }
    public class TextStyleTable : SymbolTable { }
    public class RegAppTable : SymbolTable { }
    public class RegAppTableRecord : SymbolTableRecord { }

    public class TextStyleTableRecord : SymbolTableRecord
    {
        public string FileName { get; set; }
        public double PriorSize { get; set; }
        public double ObliquingAngle { get; set; }
        public double XScale { get; set; } = 1.0;
        public double TextSize { get; set; }
        public bool IsVertical { get; set; }
        public bool IsShapeFile { get; set; }
        public FontDescriptor Font { get; set; }
    }

    /// <summary>A block definition: its entities, enumerated as ids (erased ones skipped).</summary>
    public class BlockTableRecord : SymbolTableRecord, IEnumerable<ObjectId>
    {
        public static readonly string ModelSpace = "*Model_Space";
        public static readonly string PaperSpace = "*Paper_Space";
        readonly List<Entity> entities = new List<Entity>();

        public ObjectId AppendEntity(Entity entity)
        {
            entities.Add(entity);
            entity.SetDatabase(Database);
            return entity.ObjectId;
        }

        /// <summary>The references to this block in every block of the drawing.</summary>
        public ObjectIdCollection GetBlockReferenceIds(bool directOnly, bool forceValidity)
        {
            var ids = new ObjectIdCollection();
            if (Database == null) return ids;
            foreach (BlockTableRecord btr in Database.Blocks.Records)
                foreach (var br in btr.Entities.OfType<BlockReference>())
                    if (br.BlockTableRecord == ObjectId) ids.Add(br.ObjectId);
            return ids;
        }

        internal IEnumerable<Entity> Entities => entities.Where(e => !e.IsErased);
        internal override void SetDatabase(Database db) { base.SetDatabase(db); entities.ForEach(e => e.SetDatabase(db)); }
        public IEnumerator<ObjectId> GetEnumerator() => Entities.Select(e => e.ObjectId).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class BlockReference : Entity
    {
        public BlockReference(Point3d position, ObjectId blockTableRecord)
        {
            Position = position;
            BlockTableRecord = blockTableRecord;
        }

        public Point3d Position { get; set; }
        public ObjectId BlockTableRecord { get; }
        public string Name => (BlockTableRecord.Target as BlockTableRecord)?.Name;
        /// <summary>How many times the reference was flagged for redraw.</summary>
        public int GraphicsModifiedCount { get; private set; }
        public void RecordGraphicsModified(bool setModifiedFlag) { GraphicsModifiedCount++; }
    }

    /// <summary>Named objects, such as the table-style dictionary.</summary>
    public class DBDictionary : DBObject
    {
        readonly Dictionary<string, DBObject> entries = new Dictionary<string, DBObject>(StringComparer.OrdinalIgnoreCase);

        public bool Contains(string entryName) => entries.ContainsKey(entryName);
        public ObjectId GetAt(string entryName) => entries.TryGetValue(entryName, out var o) ? o.ObjectId : throw new KeyNotFoundException("eKeyNotFound: " + entryName);

        public ObjectId SetAt(string searchKey, DBObject newValue)
        {
            entries[searchKey] = newValue;
            if (newValue is TableStyle ts) ts.Name = searchKey;
            newValue.SetDatabase(Database);
            return newValue.ObjectId;
        }

        internal override void SetDatabase(Database db) { base.SetDatabase(db); foreach (var o in entries.Values) o.SetDatabase(db); }
    }

    public class TableStyle : DBObject
    {
        readonly Dictionary<RowType, double> heights = new Dictionary<RowType, double>();
        readonly Dictionary<RowType, ObjectId> styles = new Dictionary<RowType, ObjectId>();
        readonly Dictionary<string, double> margins = new Dictionary<string, double>();

        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsTitleSuppressed { get; set; }
        public void SetTextHeight(double height, RowType rowType) { heights[rowType] = height; }
        public void SetTextStyle(ObjectId id, RowType rowType) { styles[rowType] = id; }
        public void SetMargin(CellMargins nMargin, double fMargin, string cellStyle) { margins[cellStyle + "/" + nMargin] = fMargin; }
        public double TextHeight(RowType rowType) => heights.TryGetValue(rowType, out var h) ? h : 0.18;
        public ObjectId TextStyle(RowType rowType) => styles.TryGetValue(rowType, out var id) ? id : ObjectId.Null;
        public double Margin(CellMargins nMargin, string cellStyle) => margins.TryGetValue(cellStyle + "/" + nMargin, out var m) ? m : 0.06;
    }

    /// <summary>A grid of text cells; a new table has one row and one column.</summary>
    public class Table : Entity
    {
        readonly List<Row> rows = new List<Row> { new Row() };
        readonly List<Column> columns = new List<Column> { new Column() };
        readonly List<List<Cell>> cells = new List<List<Cell>> { new List<Cell> { new Cell() } };

        public Table() { Cells = new CellCollection(cells); }

        public ObjectId TableStyle { get; set; }
        public Point3d Position { get; set; }
        public IReadOnlyList<Row> Rows => rows;
        public IReadOnlyList<Column> Columns => columns;
        public CellCollection Cells { get; }

        public void InsertRows(int row, double height, int rows)
        {
            for (int i = 0; i < rows; i++)
            {
                this.rows.Insert(row, new Row { Height = height });
                cells.Insert(row, columns.Select(c => new Cell()).ToList());
            }
        }

        public void InsertColumns(int col, double width, int columns)
        {
            for (int i = 0; i < columns; i++)
            {
                this.columns.Insert(col, new Column { Width = width });
                foreach (var r in cells) r.Insert(col, new Cell());
            }
        }

        /// <summary>Nothing is drawn here, so there is no layout to compute.</summary>
        public void GenerateLayout() { }
    }

    public class CellCollection
    {
        readonly List<List<Cell>> cells;
        internal CellCollection(List<List<Cell>> cells) { this.cells = cells; }
        public Cell this[int row, int column] => cells[row][column];
    }

    public class Cell
    {
        public string TextString { get; set; } = "";
        public string Style { get; set; }
        public double TextHeight { get; set; }
    }

    public class Row
    {
        public double Height { get; set; } = 1.0;
    }

    public class Column
    {
        readonly Dictionary<string, object> data = new Dictionary<string, object>();
        public double Width { get; set; } = 20.0;
        public void SetCustomData(string key, object value) { data[key] = value; }
        public object GetCustomData(string key) => data.TryGetValue(key, out var v) ? v : null;
    }

    public struct TypedValue
    {
        public TypedValue(int typeCode, object value) { TypeCode = (short)typeCode; Value = value; }
        public short TypeCode { get; }
        public object Value { get; }
    }

    public class ResultBuffer : IEnumerable<TypedValue>, IDisposable
    {
        readonly List<TypedValue> values;
        public ResultBuffer(params TypedValue[] values) { this.values = values.ToList(); }
        public TypedValue[] AsArray() => values.ToArray();
        public IEnumerator<TypedValue> GetEnumerator() => values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Dispose() { }
    }

    public struct Extents2d
    {
        public Extents2d(Point2d min, Point2d max) { MinPoint = min; MaxPoint = max; }
        public Point2d MinPoint { get; }
        public Point2d MaxPoint { get; }
    }

    public class HostApplicationServices
    {
        public static HostApplicationServices Current { get; } = new HostApplicationServices();

        /// <summary>The full path of an existing file: as given, or beside the drawing.</summary>
        public string FindFile(string fileName, Database database, FindFileHint hint)
        {
            if (File.Exists(fileName)) return Path.GetFullPath(fileName);
            string beside = database?.Filename == null ? null : Path.Combine(Path.GetDirectoryName(Path.GetFullPath(database.Filename)), Path.GetFileName(fileName));
            if (beside != null && File.Exists(beside)) return beside;
            throw new FileNotFoundException("eFileNotFound: " + fileName, fileName);
        }
    }
}
