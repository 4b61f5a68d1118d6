// Stand-in for AutoCAD: the part of Autodesk.AutoCAD.DatabaseServices that the plug-in uses.
// A Database holds its objects by handle; a transaction hands out the objects themselves, so a
// change takes effect at once (there is no undo), and opening an object for write raises
// ObjectOpenedForModify as AutoCAD does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode { ForRead = 0, ForWrite = 1 }

    public struct Handle
    {
        public Handle(long value) { Value = value; }
        public long Value { get; private set; }
        /// <summary>Hexadecimal, as AutoCAD writes handles.</summary>
        public override string ToString() { return Value.ToString("X", CultureInfo.InvariantCulture); }
    }

    public struct ObjectId : IEquatable<ObjectId>
    {
        public static readonly ObjectId Null = new ObjectId();
        readonly Database m_db;
        readonly long m_handle;

        internal ObjectId(Database db, long handle)
        {
            m_db = db;
            m_handle = handle;
        }
        public Handle Handle { get { return new Handle(m_handle); } }
        internal DBObject GetObject() { return m_db == null ? null : m_db.Find(m_handle); }

        public bool Equals(ObjectId other) { return m_db == other.m_db && m_handle == other.m_handle; }
        public override bool Equals(object obj) { return obj is ObjectId && Equals((ObjectId)obj); }
        public override int GetHashCode() { return m_handle.GetHashCode(); }
        public static bool operator ==(ObjectId a, ObjectId b) { return a.Equals(b); }
        public static bool operator !=(ObjectId a, ObjectId b) { return !a.Equals(b); }
        public override string ToString() { return "(" + m_handle + ")"; }
    }

    public class ObjectIdCollection : IEnumerable
    {
        readonly List<ObjectId> m_ids = new List<ObjectId>();
        public int Count { get { return m_ids.Count; } }
        public int Add(ObjectId id) { m_ids.Add(id); return m_ids.Count - 1; }
        public bool Contains(ObjectId id) { return m_ids.Contains(id); }
        public void Clear() { m_ids.Clear(); }
        public IEnumerator GetEnumerator() { return m_ids.GetEnumerator(); }
    }

    public abstract class DBObject
    {
        internal Database m_db;
        internal long m_handle;

        public ObjectId ObjectId { get { return m_db == null ? ObjectId.Null : new ObjectId(m_db, m_handle); } }
        public ObjectId Id { get { return ObjectId; } }
        public Handle Handle { get { return new Handle(m_handle); } }
        public ObjectId OwnerId { get; internal set; }
    }

    public abstract class Entity : DBObject
    {
        /// <summary>Set by Highlight; the host's LIST shows it.</summary>
        internal bool IsHighlighted { get; private set; }
        public void Highlight() { IsHighlighted = true; }
    }

    public class AttributeDefinition : Entity
    {
        public Point3d Position { get; set; }
        public string Tag { get; set; }
        public string TextString { get; set; }
    }

    public class AttributeReference : Entity
    {
        public string Tag { get; set; }
        public string TextString { get; set; }
    }

    public class AttributeCollection : IEnumerable
    {
        internal readonly List<ObjectId> m_ids = new List<ObjectId>();
        public IEnumerator GetEnumerator() { return m_ids.GetEnumerator(); }
    }

    public class BlockReference : Entity
    {
        public BlockReference(Point3d position, ObjectId blockTableRecord)
        {
            Position = position;
            BlockTableRecord = blockTableRecord;
            AttributeCollection = new AttributeCollection();
        }
        public Point3d Position { get; set; }
        public ObjectId BlockTableRecord { get; private set; }
        public AttributeCollection AttributeCollection { get; private set; }
        /// <summary>The stand-in has no dynamic blocks: every reference shows its own definition.</summary>
        public bool IsDynamicBlock { get { return false; } }
        public ObjectId DynamicBlockTableRecord { get { return BlockTableRecord; } }
        internal string Name { get { return ((BlockTableRecord)BlockTableRecord.GetObject()).Name; } }
    }

    public class BlockTableRecord : DBObject, IEnumerable
    {
        public const string ModelSpace = "*Model_Space";
        internal readonly List<ObjectId> m_entities = new List<ObjectId>();

        public string Name { get; set; }
        internal ObjectId AppendEntity(Entity entity)
        {
            if (entity.m_db == null)
                m_db.Add(entity);
            entity.OwnerId = ObjectId;
            m_entities.Add(entity.ObjectId);
            return entity.ObjectId;
        }
        public IEnumerator GetEnumerator() { return m_entities.GetEnumerator(); }
    }

    public class BlockTable : DBObject, IEnumerable
    {
        internal readonly Dictionary<string, ObjectId> m_records = new Dictionary<string, ObjectId>(StringComparer.OrdinalIgnoreCase);

        public bool Has(string name) { return m_records.ContainsKey(name); }
        public ObjectId this[string name] { get { return m_records[name]; } }
        internal ObjectId Add(BlockTableRecord record)
        {
            if (record.m_db == null)
                m_db.Add(record);
            record.OwnerId = ObjectId;
            m_records[record.Name] = record.ObjectId;
            return record.ObjectId;
        }
        public IEnumerator GetEnumerator() { return m_records.Values.GetEnumerator(); }
    }

    public struct DBDictionaryEntry
    {
        public DBDictionaryEntry(string key, ObjectId value)
        {
            Key = key;
            m_value = value;
        }
        public string Key { get; private set; }
        public ObjectId m_value { get; private set; }
    }

    /// <summary>Keys are matched without case and listed in order, as AutoCAD lists them.</summary>
    public class DBDictionary : DBObject, IEnumerable
    {
        internal readonly SortedDictionary<string, ObjectId> m_entries = new SortedDictionary<string, ObjectId>(StringComparer.OrdinalIgnoreCase);

        public bool Contains(string key) { return m_entries.ContainsKey(key); }
        public ObjectId this[string key] { get { return m_entries[key]; } }
        /// <summary>Adds the object to the database if it is not there yet, and replaces an entry of the same key.</summary>
        public ObjectId SetAt(string key, DBObject value)
        {
            if (value.m_db == null)
                m_db.Add(value);
            value.OwnerId = ObjectId;
            m_entries.Remove(key);
            m_entries[key] = value.ObjectId;
            return value.ObjectId;
        }
        public void Remove(string key)
        {
            if (!m_entries.ContainsKey(key))
                throw new InvalidOperationException("eKeyNotFound");
            m_entries.Remove(key);
        }
        public IEnumerator GetEnumerator()
        {
            foreach (KeyValuePair<string, ObjectId> entry in m_entries)
                yield return new DBDictionaryEntry(entry.Key, entry.Value);
        }
    }

    public struct TypedValue
    {
        public TypedValue(int typeCode, object value)
        {
            TypeCode = (short)typeCode;
            Value = value;
        }
        public short TypeCode { get; private set; }
        public object Value { get; private set; }
    }

    public class ResultBuffer
    {
        readonly List<TypedValue> m_values;
        public ResultBuffer(params TypedValue[] values) { m_values = new List<TypedValue>(values); }
        public TypedValue[] AsArray() { return m_values.ToArray(); }
        internal void Add(TypedValue value) { m_values.Add(value); }
    }

    public class Xrecord : DBObject
    {
        public ResultBuffer Data { get; set; }
    }

    public class ObjectEventArgs : EventArgs
    {
        public ObjectEventArgs(DBObject obj) { DBObject = obj; }
        public DBObject DBObject { get; private set; }
    }
    public delegate void ObjectEventHandler(object sender, ObjectEventArgs e);

    public class DatabaseIOEventArgs : EventArgs
    {
        public DatabaseIOEventArgs(string fileName) { FileName = fileName; }
        public string FileName { get; private set; }
    }
    public delegate void DatabaseIOEventHandler(object sender, DatabaseIOEventArgs e);

    public class Transaction : IDisposable
    {
        readonly Database m_db;
        internal Transaction(Database db) { m_db = db; }

        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            DBObject obj = id.GetObject();
            if (obj == null)
                throw new InvalidOperationException("eNullObjectId");
            if (mode == OpenMode.ForWrite)
                obj.m_db.RaiseOpenedForModify(obj);
            return obj;
        }
        public void AddNewlyCreatedDBObject(DBObject obj, bool add) { }
        public void Commit() { }
        public void Dispose() { }
    }

    public class TransactionManager
    {
        readonly Database m_db;
        internal TransactionManager(Database db) { m_db = db; }
        public Transaction StartTransaction() { return new Transaction(m_db); }
    }

    public class Database : IDisposable
    {
        readonly Dictionary<long, DBObject> m_objects = new Dictionary<long, DBObject>();
        internal long m_nextHandle = 1;

        /// <summary>
        /// Every database has its block table, model space and named objects dictionary;
        /// the two flags of AutoCAD's constructor change nothing here.
        /// </summary>
        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            TransactionManager = new TransactionManager(this);
            BlockTable bt = new BlockTable();
            BlockTableId = Add(bt);
            bt.Add(new BlockTableRecord { Name = BlockTableRecord.ModelSpace });
            NamedObjectsDictionaryId = Add(new DBDictionary());
        }

        public ObjectId BlockTableId { get; private set; }
        public ObjectId NamedObjectsDictionaryId { get; private set; }
        public TransactionManager TransactionManager { get; private set; }

        public event DatabaseIOEventHandler BeginSave;
        public event ObjectEventHandler ObjectOpenedForModify;

        internal ObjectId Add(DBObject obj)
        {
            if (obj.m_handle == 0)
                obj.m_handle = m_nextHandle++;
            obj.m_db = this;
            m_objects[obj.m_handle] = obj;
            return obj.ObjectId;
        }
        internal DBObject Find(long handle)
        {
            DBObject obj;
            return m_objects.TryGetValue(handle, out obj) ? obj : null;
        }
        internal void RaiseOpenedForModify(DBObject obj)
        {
            if (ObjectOpenedForModify != null)
                ObjectOpenedForModify(this, new ObjectEventArgs(obj));
        }
        internal BlockTable BlockTable { get { return (BlockTable)Find(BlockTableId.Handle.Value); } }
        internal BlockTableRecord ModelSpace { get { return (BlockTableRecord)BlockTable[BlockTableRecord.ModelSpace].GetObject(); } }
        internal DBDictionary NamedObjects { get { return (DBDictionary)Find(NamedObjectsDictionaryId.Handle.Value); } }

        public ObjectId AddDBObject(DBObject obj) { return Add(obj); }

        public ObjectId GetObjectId(bool createIfNotFound, Handle objHandle, int reserved)
        {
            if (Find(objHandle.Value) == null)
                throw new InvalidOperationException("eUnknownHandle");
            return new ObjectId(this, objHandle.Value);
        }

        /// <summary>Reads a drawing in the stand-in's text format (DwgFile) into this database.</summary>
        public void ReadDwgFile(string fileName, FileShare mode, bool allowCPConversion, string password)
        {
            DwgFile.Read(this, fileName);
        }
        public void CloseInput(bool closeFile) { }

        /// <summary>Writes the drawing; BeginSave comes first, with the file name.</summary>
        internal void SaveAs(string fileName)
        {
            if (BeginSave != null)
                BeginSave(this, new DatabaseIOEventArgs(fileName));
            DwgFile.Write(this, fileName);
        }

        /// <summary>Makes (or remakes) the block definition blockName of the source's model space.</summary>
        public ObjectId Insert(string blockName, Database source, bool preserveSourceDatabase)
        {
            BlockTable bt = BlockTable;
            BlockTableRecord btr;
            if (bt.Has(blockName))
            {
                btr = (BlockTableRecord)bt[blockName].GetObject();
                btr.m_entities.Clear();
            }
            else
            {
                btr = new BlockTableRecord { Name = blockName };
                bt.Add(btr);
            }
            foreach (ObjectId id in source.ModelSpace)
            {
                AttributeDefinition def = id.GetObject() as AttributeDefinition;
                if (def != null)
                    btr.AppendEntity(new AttributeDefinition { Position = def.Position, Tag = def.Tag, TextString = def.TextString });
            }
            return btr.ObjectId;
        }

        /// <summary>A reference of the block in model space, with an attribute for each attribute definition.</summary>
        internal BlockReference InsertReference(ObjectId blockId, Point3d position)
        {
            BlockReference br = new BlockReference(position, blockId);
            ModelSpace.AppendEntity(br);
            foreach (ObjectId id in (BlockTableRecord)blockId.GetObject())
            {
                AttributeDefinition def = id.GetObject() as AttributeDefinition;
                if (def != null)
                    AddAttribute(br, def.Tag, def.TextString);
            }
            return br;
        }
        internal AttributeReference AddAttribute(BlockReference br, string tag, string text)
        {
            AttributeReference ar = new AttributeReference { Tag = tag, TextString = text, OwnerId = br.ObjectId };
            Add(ar);
            br.AttributeCollection.m_ids.Add(ar.ObjectId);
            return ar;
        }

        public void Dispose() { }
    }
}
