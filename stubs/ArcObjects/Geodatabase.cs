// Stand-in for ESRI.ArcGIS.Geodatabase (ArcGIS Desktop): workspaces, feature classes, tables,
// fields and rasters as the add-in calls them. The shapefile side is in DataSourcesFile.cs, the
// raster side in Raster.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public interface IWorkspaceFactory
    {
        IWorkspace OpenFromFile(string path, int hWnd);
    }

    public interface IWorkspace
    {
        string PathName { get; }
    }

    public interface IFeatureWorkspace
    {
        IFeatureClass OpenFeatureClass(string name);
        ITable OpenTable(string name);
        IFeatureClass CreateFeatureClass(string name, IFields fields, UID clsid, UID extClsid,
            esriFeatureType featureType, string shapeFieldName, string configKeyword);
    }

    public interface IWorkspaceEdit
    {
        void StartEditing(bool withUndoRedo);
        void StartEditOperation();
        void StopEditOperation();
        void StopEditing(bool saveEdits);
    }

    public interface IDataset
    {
        IWorkspace Workspace { get; }
    }

    public enum esriFeatureType { esriFTSimple = 1 }

    public enum esriFieldType
    {
        esriFieldTypeInteger = 1,
        esriFieldTypeDouble = 3,
        esriFieldTypeString = 4,
        esriFieldTypeOID = 6,
        esriFieldTypeGeometry = 7
    }

    public interface IFeatureClass
    {
        string AliasName { get; }
        IFields Fields { get; }
        void AddField(IField field);
        IFeatureCursor Search(IQueryFilter filter, bool recycling);
        int FeatureCount(IQueryFilter filter);
        IFeatureCursor Insert(bool useBuffering);
        IFeatureBuffer CreateFeatureBuffer();
    }

    public interface IFeatureCursor
    {
        IFeature NextFeature();
        object InsertFeature(IFeatureBuffer buffer);
        void Flush();
    }

    public interface IRow
    {
        IFields Fields { get; }
        object get_Value(int index);
    }

    public interface IFeatureBuffer
    {
        IGeometry Shape { get; set; }
        void set_Value(int index, object value);
    }

    public interface IFeature : IRow, IFeatureBuffer
    {
        int OID { get; }
        void Store();
        void Delete();
    }

    public interface ITable
    {
        ICursor Search(IQueryFilter filter, bool recycling);
    }

    public interface ICursor
    {
        IRow NextRow();
    }

    public interface IField
    {
        string Name { get; }
        esriFieldType Type { get; }
    }

    public interface IFieldEdit : IField
    {
        string Name_2 { set; }
        esriFieldType Type_2 { set; }
        object DefaultValue_2 { set; }
        IGeometryDef GeometryDef_2 { set; }
    }

    public interface IFieldEdit2 : IFieldEdit { }

    public class Field : IFieldEdit2
    {
        public string Name { get; set; }
        public esriFieldType Type { get; set; }
        internal object DefaultValue;
        internal IGeometryDef GeometryDef;
        /// <summary>Width of a text field in the .dbf.</summary>
        internal int Length = 254;

        public string Name_2 { set { Name = value; } }
        public esriFieldType Type_2 { set { Type = value; } }
        public object DefaultValue_2 { set { DefaultValue = value; } }
        public IGeometryDef GeometryDef_2 { set { GeometryDef = value; } }

        internal Field Copy()
        {
            return (Field)MemberwiseClone();
        }
    }

    public class FieldClass : Field { }

    public interface IFields
    {
        int FindField(string name);
    }

    public interface IFieldsEdit : IFields
    {
        void AddField(IField field);
    }

    public class Fields : IFieldsEdit
    {
        internal readonly List<Field> List = new List<Field>();

        /// <summary>Index of the field, case ignored; -1 when there is none.</summary>
        public int FindField(string name)
        {
            return List.FindIndex(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public void AddField(IField field)
        {
            List.Add((Field)field);
        }
    }

    public interface IGeometryDef { }

    public interface IGeometryDefEdit : IGeometryDef
    {
        esriGeometryType GeometryType_2 { set; }
        ISpatialReference SpatialReference_2 { set; }
    }

    public class GeometryDef : IGeometryDefEdit
    {
        internal esriGeometryType GeometryType;
        internal ISpatialReference SpatialReference;

        public esriGeometryType GeometryType_2 { set { GeometryType = value; } }
        public ISpatialReference SpatialReference_2 { set { SpatialReference = value; } }
    }

    public interface IEnumFieldError { }

    public interface IFieldChecker
    {
        IWorkspace ValidateWorkspace { set; }
        void Validate(IFields fields, out IEnumFieldError errors, out IFields fixedFields);
    }

    /// <summary>Fits the fields to a shapefile workspace: .dbf names are at most 10 characters.</summary>
    public class FieldChecker : IFieldChecker
    {
        /// <summary>
        /// The workspace is ignored here, while ArcObjects' FieldChecker uses it to decide which
        /// names and characters the target accepts.
        /// </summary>
        public IWorkspace ValidateWorkspace { set { } }

        public void Validate(IFields fields, out IEnumFieldError errors, out IFields fixedFields)
        {
            var result = new Fields();
            foreach (var f in ((Fields)fields).List)
            {
                var copy = f.Copy();
                // Names longer than 10 characters are only cut here, while ArcObjects also
                // replaces invalid characters and reserved words.
                if (copy.Name.Length > 10)
                    copy.Name = copy.Name.Substring(0, 10);
                result.AddField(copy);
            }
            // Always null here, even when a name was cut, while ArcObjects reports each change it
            // made through this enumeration.
            errors = null;
            fixedFields = result;
        }
    }

    public interface IQueryFilter
    {
        string WhereClause { get; set; }
    }

    /// <summary>Where clauses of the form "field = number", as the add-in writes them; empty selects all.</summary>
    public class QueryFilterClass : IQueryFilter
    {
        public string WhereClause { get; set; }

        internal static Func<IRow, bool> Predicate(IQueryFilter filter)
        {
            if (filter == null || string.IsNullOrWhiteSpace(filter.WhereClause))
                return row => true;
            var m = Regex.Match(filter.WhereClause, @"^\s*(\w+)\s*=\s*(-?[\d.]+)\s*$");
            if (!m.Success)
                throw new NotSupportedException("Where clause not understood: " + filter.WhereClause);
            string name = m.Groups[1].Value;
            double value = double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture);
            return row =>
            {
                object v = row.get_Value(row.Fields.FindField(name));
                return v != null && v != DBNull.Value && Convert.ToDouble(v) == value;
            };
        }
    }

    public interface IRaster { }

    public interface IRasterDataset
    {
        IRaster CreateDefaultRaster();
    }

    public interface ISaveAs2
    {
        IDataset SaveAs(string name, IWorkspace workspace, string format);
    }
}
