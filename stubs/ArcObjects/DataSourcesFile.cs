// Stand-in for ESRI.ArcGIS.DataSourcesFile (ArcGIS Desktop): a folder of shapefiles as a
// workspace. Shapefiles and .dbf tables are read and written with NetTopologySuite.IO.Esri.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Dbf;
using NetTopologySuite.IO.Esri.Dbf.Fields;
using NetTopologySuite.IO.Esri.Shapefiles.Writers;
using GeometryClass = ESRI.ArcGIS.Geometry.Geometry;

namespace ESRI.ArcGIS.DataSourcesFile
{
    /// <summary>
    /// Each shapefile is read whole into memory when opened, with field 0 the OID, field 1 the
    /// geometry and then the .dbf attributes, and each feature holds an array laid out as those
    /// fields. Store, Delete and InsertFeature mark the class Dirty and, outside an edit session,
    /// rewrite the whole shapefile at once. StopEditing(true) rewrites each Dirty class opened from
    /// that workspace.
    /// </summary>
    public class ShapefileWorkspaceFactory : IWorkspaceFactory
    {
        public IWorkspace OpenFromFile(string path, int hWnd)
        {
            if (!Directory.Exists(path))
                throw new DirectoryNotFoundException(path);
            return new ShapefileWorkspace(path);
        }
    }

    public class ShapefileWorkspaceFactoryClass : ShapefileWorkspaceFactory { }

    /// <summary>
    /// Edits stay in memory while an edit session is open; StopEditing(true) writes every feature
    /// class opened from this workspace. Outside a session each change is written at once.
    /// </summary>
    internal class ShapefileWorkspace : IWorkspace, IFeatureWorkspace, IWorkspaceEdit
    {
        private readonly List<ShapefileClass> m_opened = new List<ShapefileClass>();
        internal bool Editing;

        internal ShapefileWorkspace(string path)
        {
            PathName = path;
        }

        public string PathName { get; }

        private string FilePath(string name, string extension)
        {
            if (!Path.HasExtension(name))
                name += extension;
            return Path.Combine(PathName, name);
        }

        public IFeatureClass OpenFeatureClass(string name)
        {
            var fc = ShapefileClass.Read(FilePath(name, ".shp"), this);
            m_opened.Add(fc);
            return fc;
        }

        public ITable OpenTable(string name)
        {
            return new DbfTable(FilePath(name, ".dbf"));
        }

        public IFeatureClass CreateFeatureClass(string name, IFields fields, UID clsid, UID extClsid,
            esriFeatureType featureType, string shapeFieldName, string configKeyword)
        {
            // Always makes a polygon shapefile and ignores the feature type, shape field name,
            // class IDs and keyword, where ArcObjects takes the geometry type from the shape
            // field's geometry definition.
            var fc = new ShapefileClass(FilePath(name, ".shp"), this, ShapeType.Polygon);
            fc.FieldList.AddRange(((Fields)fields).List.Select(f => f.Copy()));
            fc.Save();
            m_opened.Add(fc);
            return fc;
        }

        /// <summary>
        /// Ignores withUndoRedo, and the edit operations below do nothing, so no operation can be
        /// undone or aborted.
        /// </summary>
        public void StartEditing(bool withUndoRedo)
        {
            Editing = true;
        }

        public void StartEditOperation() { }

        public void StopEditOperation() { }

        /// <summary>
        /// With false, edits are not written but stay in the open feature classes, which stay
        /// Dirty, where ArcObjects rolls them back. A later Save of the same object, as after a
        /// change outside a session, writes them.
        /// </summary>
        public void StopEditing(bool saveEdits)
        {
            Editing = false;
            if (saveEdits)
                foreach (var fc in m_opened.Where(f => f.Dirty))
                    fc.Save();
        }
    }

    /// <summary>A shapefile: field 0 is the OID (FID), field 1 the shape, then the .dbf fields.</summary>
    internal class ShapefileClass : IFeatureClass, IDataset
    {
        internal readonly string FilePath;
        internal readonly ShapefileWorkspace Owner;
        internal readonly ShapeType ShapeType;
        internal readonly Fields AllFields = new Fields();
        internal readonly List<ShapefileFeature> Features = new List<ShapefileFeature>();
        internal bool Dirty;
        private int m_nextOid;

        internal ShapefileClass(string filePath, ShapefileWorkspace owner, ShapeType shapeType)
        {
            FilePath = filePath;
            Owner = owner;
            ShapeType = shapeType;
        }

        internal List<Field> FieldList { get { return AllFields.List; } }

        /// <summary>A new class with the fields of another one, for a tool's output.</summary>
        internal static ShapefileClass Like(ShapefileClass template, string filePath)
        {
            var fc = new ShapefileClass(filePath, null, template.ShapeType);
            fc.FieldList.AddRange(template.FieldList.Select(f => f.Copy()));
            return fc;
        }

        internal static ShapefileClass Read(string filePath, ShapefileWorkspace owner)
        {
            using (var reader = Shapefile.OpenRead(filePath))
            {
                var fc = new ShapefileClass(filePath, owner, reader.ShapeType);
                fc.FieldList.Add(new Field { Name = "FID", Type = esriFieldType.esriFieldTypeOID });
                fc.FieldList.Add(new Field { Name = "Shape", Type = esriFieldType.esriFieldTypeGeometry });
                foreach (DbfField f in reader.Fields)
                    fc.FieldList.Add(FromDbf(f));
                while (reader.Read(out bool deleted))
                {
                    if (deleted)
                        continue;
                    var values = new object[fc.FieldList.Count];
                    values[1] = new GeometryClass(reader.Geometry);
                    for (int i = 0; i < reader.Fields.Count; i++)
                        values[i + 2] = reader.Fields[i].Value;
                    fc.Add(values);
                }
                return fc;
            }
        }

        internal static Field FromDbf(DbfField f)
        {
            var field = new Field { Name = f.Name, Type = esriFieldType.esriFieldTypeString, Length = f.Length };
            if (f is DbfNumericInt32Field || f is DbfNumericInt64Field)
                field.Type = esriFieldType.esriFieldTypeInteger;
            else if (f is DbfNumericDoubleField || f is DbfFloatField || f is DbfNumericDecimalField)
                field.Type = esriFieldType.esriFieldTypeDouble;
            return field;
        }

        internal static DbfField ToDbf(Field f)
        {
            switch (f.Type)
            {
                case esriFieldType.esriFieldTypeInteger: return new DbfNumericInt32Field(f.Name);
                case esriFieldType.esriFieldTypeDouble: return new DbfNumericDoubleField(f.Name);
                default: return new DbfCharacterField(f.Name, f.Length);
            }
        }

        internal static object ToDbfValue(Field f, object value)
        {
            if (value == null || value == DBNull.Value)
                return null;
            switch (f.Type)
            {
                case esriFieldType.esriFieldTypeInteger: return Convert.ToInt32(value);
                case esriFieldType.esriFieldTypeDouble: return Convert.ToDouble(value);
                default: return value.ToString();
            }
        }

        /// <summary>Appends a feature with the next OID; values are laid out as the fields.</summary>
        internal ShapefileFeature Add(object[] values)
        {
            var feature = new ShapefileFeature(this, values) { OID = m_nextOid++ };
            int oid = FieldList.FindIndex(f => f.Type == esriFieldType.esriFieldTypeOID);
            if (oid >= 0)
                values[oid] = feature.OID;
            Features.Add(feature);
            return feature;
        }

        /// <summary>Keeps a change in memory during an edit session, else writes it.</summary>
        internal void Changed()
        {
            Dirty = true;
            if (Owner == null || !Owner.Editing)
                Save();
        }

        internal void Save()
        {
            var dbfFields = FieldList.Where(IsAttribute).ToList();
            var indexes = dbfFields.Select(f => FieldList.IndexOf(f)).ToArray();
            var fields = dbfFields.Select(ToDbf).ToList();
            if (fields.Count == 0)
                fields.Add(new DbfNumericInt32Field("Id"));
            var options = new ShapefileWriterOptions(ShapeType, fields.ToArray()) { Encoding = Encoding.UTF8 };
            using (var writer = Shapefile.OpenWrite(FilePath, options))
            {
                int shape = AllFields.FindField("Shape");
                foreach (var feature in Features)
                {
                    writer.Geometry = ((GeometryClass)feature.Values[shape]).Value;
                    for (int i = 0; i < dbfFields.Count; i++)
                        writer.Fields[i].Value = ToDbfValue(dbfFields[i], feature.Values[indexes[i]]);
                    writer.Write();
                }
            }
            Dirty = false;
        }

        internal static bool IsAttribute(Field f)
        {
            return f.Type != esriFieldType.esriFieldTypeOID && f.Type != esriFieldType.esriFieldTypeGeometry;
        }

        internal IEnumerable<ShapefileFeature> Matching(IQueryFilter filter)
        {
            var predicate = QueryFilterClass.Predicate(filter);
            return Features.Where(f => predicate(f)).ToList();
        }

        internal NetTopologySuite.Geometries.Envelope Extent()
        {
            var e = new NetTopologySuite.Geometries.Envelope();
            foreach (var f in Features)
                e.ExpandToInclude(f.Geometry.EnvelopeInternal);
            return e;
        }

        public string AliasName { get { return Path.GetFileNameWithoutExtension(FilePath); } }
        public IFields Fields { get { return AllFields; } }
        public IWorkspace Workspace { get { return Owner; } }

        public void AddField(IField field)
        {
            var f = (Field)field;
            if (AllFields.FindField(f.Name) >= 0)
                throw new ArgumentException("Field exists: " + f.Name);
            FieldList.Add(f);
            foreach (var feature in Features)
            {
                Array.Resize(ref feature.Values, FieldList.Count);
                feature.Values[FieldList.Count - 1] = f.DefaultValue;
            }
            Save();
        }

        /// <summary>
        /// Ignores recycling and returns the stored features themselves, so set_Value changes the
        /// in-memory class even without Store, and a later Save writes that change.
        /// </summary>
        public IFeatureCursor Search(IQueryFilter filter, bool recycling)
        {
            return new FeatureCursor(this, Matching(filter));
        }

        public int FeatureCount(IQueryFilter filter)
        {
            return Matching(filter).Count();
        }

        /// <summary>
        /// Ignores useBuffering: each InsertFeature adds the feature and, outside an edit session,
        /// writes it at once, and Flush does nothing.
        /// </summary>
        public IFeatureCursor Insert(bool useBuffering)
        {
            return new FeatureCursor(this, Enumerable.Empty<ShapefileFeature>());
        }

        public IFeatureBuffer CreateFeatureBuffer()
        {
            return new ShapefileFeature(this, FieldList.Select(f => f.DefaultValue).ToArray());
        }
    }

    internal class ShapefileFeature : IFeature
    {
        private readonly ShapefileClass m_class;
        internal object[] Values;

        internal ShapefileFeature(ShapefileClass featureClass, object[] values)
        {
            m_class = featureClass;
            Values = values;
        }

        internal NetTopologySuite.Geometries.Geometry Geometry { get { return ((GeometryClass)Shape).Value; } }

        public int OID { get; internal set; }
        public IFields Fields { get { return m_class.Fields; } }

        public IGeometry Shape
        {
            get { return (IGeometry)Values[m_class.AllFields.FindField("Shape")]; }
            set { Values[m_class.AllFields.FindField("Shape")] = value; }
        }

        public object get_Value(int index)
        {
            return Values[index];
        }

        public void set_Value(int index, object value)
        {
            Values[index] = value;
        }

        public void Store()
        {
            m_class.Changed();
        }

        public void Delete()
        {
            m_class.Features.Remove(this);
            m_class.Changed();
        }
    }

    internal class FeatureCursor : IFeatureCursor
    {
        private readonly ShapefileClass m_class;
        private readonly IEnumerator<ShapefileFeature> m_features;

        internal FeatureCursor(ShapefileClass featureClass, IEnumerable<ShapefileFeature> features)
        {
            m_class = featureClass;
            m_features = features.GetEnumerator();
        }

        public IFeature NextFeature()
        {
            return m_features.MoveNext() ? m_features.Current : null;
        }

        public object InsertFeature(IFeatureBuffer buffer)
        {
            var feature = m_class.Add((object[])((ShapefileFeature)buffer).Values.Clone());
            m_class.Changed();
            return feature.OID;
        }

        public void Flush() { }
    }

    /// <summary>A .dbf opened as a table, read whole.</summary>
    internal class DbfTable : ITable
    {
        private readonly Fields m_fields = new Fields();
        private readonly List<object[]> m_rows = new List<object[]>();

        /// <summary>
        /// Lists only the .dbf's own fields, where ArcObjects adds an OID field ahead of them.
        /// </summary>
        internal DbfTable(string filePath)
        {
            using (var reader = new DbfReader(filePath, Encoding.UTF8))
            {
                foreach (var f in reader.Fields)
                    m_fields.AddField(ShapefileClass.FromDbf(f));
                while (reader.Read())
                    m_rows.Add(reader.Fields.Select(f => f.Value).ToArray());
            }
        }

        public ICursor Search(IQueryFilter filter, bool recycling)
        {
            var predicate = QueryFilterClass.Predicate(filter);
            return new RowCursor(m_rows.Select(r => new DbfRow(m_fields, r)).Where(r => predicate(r)).ToList());
        }
    }

    internal class RowCursor : ICursor
    {
        private readonly IEnumerator<IRow> m_rows;

        internal RowCursor(IEnumerable<IRow> rows)
        {
            m_rows = rows.GetEnumerator();
        }

        public IRow NextRow()
        {
            return m_rows.MoveNext() ? m_rows.Current : null;
        }
    }

    internal class DbfRow : IRow
    {
        private readonly object[] m_values;

        internal DbfRow(IFields fields, object[] values)
        {
            Fields = fields;
            m_values = values;
        }

        public IFields Fields { get; }

        public object get_Value(int index)
        {
            return m_values[index];
        }
    }
}
