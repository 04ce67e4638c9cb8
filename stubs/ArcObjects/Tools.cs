// Stand-in for the geoprocessing tools of ArcGIS Desktop that the add-in runs (AnalysisTools,
// DataManagementTools, SpatialAnalystTools), each computed for real with NetTopologySuite on
// shapefiles and float32 TIFF rasters.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geoprocessor;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Prepared;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Dbf;
using NetTopologySuite.IO.Esri.Dbf.Fields;
using NetTopologySuite.Operation.Distance;
using NetTopologySuite.Operation.Union;
using Field = ESRI.ArcGIS.Geodatabase.Field;
using NtsGeometry = NetTopologySuite.Geometries.Geometry;
using GeometryClass = ESRI.ArcGIS.Geometry.Geometry;

namespace ESRI.ArcGIS.Geoprocessor
{
    internal static class Spatial
    {
        internal static NtsGeometry Union(ShapefileClass fc)
        {
            return UnaryUnionOp.Union(fc.Features.Select(f => f.Geometry).ToList());
        }

        internal static Point Center(Raster grid, int index)
        {
            return new Point(grid.CenterX(index), grid.CenterY(index));
        }

        internal static NtsGeometry Polygons(NtsGeometry g)
        {
            if (g is IPolygonal)
                return g;
            var parts = Enumerable.Range(0, g.NumGeometries).Select(g.GetGeometryN).Where(p => p is Polygon);
            return g.Factory.BuildGeometry(parts.ToList());
        }
    }
}

namespace ESRI.ArcGIS.AnalysisTools
{
    /// <summary>Polygons at buffer_distance_or_field around the features; dissolve "ALL" gives one.</summary>
    public class Buffer : GPTool
    {
        public object in_features;
        public object out_feature_class;
        public object buffer_distance_or_field;
        public object dissolve_option;

        internal override string Run(Geoprocessor.Geoprocessor gp)
        {
            var input = gp.FeaturesOf(in_features);
            // Only a plain number is read here, while ArcGIS also takes a field name or a distance
            // with units such as "100 Meters", which fail to convert here.
            double distance = Convert.ToDouble(buffer_distance_or_field, CultureInfo.InvariantCulture);
            var buffers = input.Features.Select(f => f.Geometry.Buffer(distance)).ToList();
            if (string.Equals(dissolve_option as string, "ALL", StringComparison.OrdinalIgnoreCase))
                buffers = new List<NtsGeometry> { UnaryUnionOp.Union(buffers) };
            string path = gp.PathOf(out_feature_class);
            var output = new ShapefileClass(path, null, ShapeType.Polygon);
            // The output has only FID, Shape and Id, with Id always 0, while ArcGIS's Buffer
            // without dissolve keeps the input attributes and adds BUFF_DIST and ORIG_FID.
            output.FieldList.Add(new Field { Name = "FID", Type = esriFieldType.esriFieldTypeOID });
            output.FieldList.Add(new Field { Name = "Shape", Type = esriFieldType.esriFieldTypeGeometry });
            output.FieldList.Add(new Field { Name = "Id", Type = esriFieldType.esriFieldTypeInteger, DefaultValue = 0 });
            foreach (var b in buffers)
                output.Add(new object[] { null, new GeometryClass(b), 0 });
            output.Save();
            return path;
        }
    }

    /// <summary>The input features (only the selected ones of a layer with a selection) cut by the clip features.</summary>
    public class Clip : GPTool
    {
        public object in_features;
        public object clip_features;
        public object out_feature_class;

        internal override string Run(Geoprocessor.Geoprocessor gp)
        {
            var input = gp.FeaturesOf(in_features);
            var selection = (in_features as FeatureLayer)?.Selection;
            var mask = Spatial.Union(gp.FeaturesOf(clip_features));
            string path = gp.PathOf(out_feature_class);
            var output = ShapefileClass.Like(input, path);
            int shape = input.AllFields.FindField("Shape");
            foreach (var f in input.Features.Where(f => selection == null || selection.Contains(f.OID)))
            {
                // Only polygon parts of each cut are kept here, so line or point inputs give an
                // empty output, while ArcGIS's Clip keeps the input's shape type.
                var cut = Spatial.Polygons(f.Geometry.Intersection(mask));
                if (cut.IsEmpty)
                    continue;
                var values = (object[])f.Values.Clone();
                values[shape] = new GeometryClass(cut);
                output.Add(values);
            }
            output.Save();
            return path;
        }
    }
}

namespace ESRI.ArcGIS.DataManagementTools
{
    /// <summary>Deletes a shapefile with its side files, or a raster with its world file.</summary>
    public class Delete : GPTool
    {
        public object in_data;

        internal override string Run(Geoprocessor.Geoprocessor gp)
        {
            string path = gp.PathOf(in_data);
            if (!File.Exists(path))
                throw new FileNotFoundException("Nothing to delete", path);
            bool shapefile = Path.GetExtension(path).Equals(".shp", StringComparison.OrdinalIgnoreCase);
            // For a raster, only the .tfw beside the TIFF is removed and side files such as
            // .aux.xml stay, while ArcGIS's Delete removes the whole dataset.
            var extensions = shapefile ? new[] { ".shp", ".shx", ".dbf", ".prj", ".cpg", ".sbn", ".sbx" } : new[] { ".tfw" };
            File.Delete(path);
            foreach (var extension in extensions)
                File.Delete(Path.ChangeExtension(path, extension));
            return null;
        }
    }
}

namespace ESRI.ArcGIS.SpatialAnalystTools
{
    /// <summary>Distance from each cell centre to the nearest source shape, 0 inside.</summary>
    public class EucDistance : GPTool
    {
        public object in_source_data;
        public object out_distance_raster;

        internal override string Run(Geoprocessor.Geoprocessor gp)
        {
            var source = Spatial.Union(gp.FeaturesOf(in_source_data));
            var grid = gp.Grid(source.EnvelopeInternal);
            var inside = PreparedGeometryFactory.Prepare(source);
            var facets = new IndexedFacetDistance(source);
            for (int i = 0; i < grid.Data.Length; i++)
            {
                var centre = Spatial.Center(grid, i);
                // Distance is measured to the exact shape edge, while ArcGIS turns the source into
                // cells first and measures between cell centres, so values can differ.
                grid.Data[i] = inside.Intersects(centre) ? 0f : (float)facets.Distance(centre);
            }
            return Written(gp, grid, out_distance_raster);
        }
    }

    /// <summary>
    /// Least accumulated cost from the source cells (centres inside the source shape) over the
    /// cost raster, moving to the 8 neighbours at the mean cost of the two cells times the step.
    /// </summary>
    public class CostDistance : GPTool
    {
        public object in_source_data;
        public object in_cost_raster;
        public object out_distance_raster;

        internal override string Run(Geoprocessor.Geoprocessor gp)
        {
            var source = Spatial.Union(gp.FeaturesOf(in_source_data));
            var costRaster = gp.RasterOf(in_cost_raster);
            var grid = gp.Grid(source.EnvelopeInternal);
            int n = grid.Data.Length, width = grid.Width;
            var cost = new double[n];
            var distance = new double[n];
            var open = new SortedSet<(double, int)>();
            var inside = PreparedGeometryFactory.Prepare(source);
            for (int i = 0; i < n; i++)
            {
                int at = costRaster.IndexAt(grid.CenterX(i), grid.CenterY(i));
                cost[i] = at < 0 ? double.NaN : costRaster.Data[at];
                distance[i] = double.PositiveInfinity;
                if (inside.Intersects(Spatial.Center(grid, i)))
                    open.Add((distance[i] = 0, i));
            }
            if (open.Count == 0)
            {
                var point = source.InteriorPoint;
                int at = grid.IndexAt(point.X, point.Y);
                if (at >= 0)
                    open.Add((distance[at] = 0, at));
            }
            while (open.Count > 0)
            {
                var (d, i) = open.Min;
                open.Remove(open.Min);
                int row = i / width, col = i % width;
                for (int dr = -1; dr <= 1; dr++)
                    for (int dc = -1; dc <= 1; dc++)
                    {
                        int r = row + dr, c = col + dc, next = r * width + c;
                        if ((dr == 0 && dc == 0) || r < 0 || c < 0 || r >= grid.Height || c >= width || double.IsNaN(cost[next]))
                            continue;
                        double step = (dr != 0 && dc != 0 ? Math.Sqrt(2) : 1) * grid.Cell;
                        double reach = d + (cost[i] + cost[next]) / 2 * step;
                        if (reach < distance[next])
                        {
                            open.Remove((distance[next], next));
                            open.Add((distance[next] = reach, next));
                        }
                    }
            }
            for (int i = 0; i < n; i++)
                grid.Data[i] = double.IsInfinity(distance[i]) ? float.NaN : (float)distance[i];
            return Written(gp, grid, out_distance_raster);
        }
    }

    /// <summary>Cell by cell sum of two rasters or a raster and a number.</summary>
    public class Plus : GPTool
    {
        public object in_raster_or_constant1;
        public object in_raster_or_constant2;
        public object out_raster;

        internal override string Run(Geoprocessor.Geoprocessor gp)
        {
            var a = Operand(gp, in_raster_or_constant1);
            var b = Operand(gp, in_raster_or_constant2);
            // The grid and cell order come from the first raster, with no alignment, while
            // ArcGIS's Plus by default works on the intersection of the inputs' extents.
            var grid = (a as Raster ?? b as Raster ?? throw new ArgumentException("Plus needs a raster")).Like();
            for (int i = 0; i < grid.Data.Length; i++)
                grid.Data[i] = (float)(Value(a, i) + Value(b, i));
            return Written(gp, grid, out_raster);
        }

        private static object Operand(Geoprocessor.Geoprocessor gp, object value)
        {
            if (value is IConvertible && !(value is string))
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            return gp.RasterOf(value);
        }

        private static double Value(object operand, int index)
        {
            return operand is Raster r ? r.Data[index] : (double)operand;
        }
    }

    /// <summary>For each zone polygon, the minimum of the cells whose centres lie inside, as a .dbf.</summary>
    public class ZonalStatisticsAsTable : GPTool
    {
        public object in_zone_data;
        public object zone_field;
        public object in_value_raster;
        public object out_table;

        internal override string Run(Geoprocessor.Geoprocessor gp)
        {
            var zones = gp.FeaturesOf(in_zone_data);
            var raster = gp.RasterOf(in_value_raster);
            int zoneIndex = zones.AllFields.FindField(zone_field.ToString());
            if (zoneIndex < 0)
                throw new ArgumentException("No zone field " + zone_field);
            var zoneField = zones.FieldList[zoneIndex];
            DbfField zoneDbf = zoneField.Type == esriFieldType.esriFieldTypeOID
                ? new DbfNumericInt32Field(zoneField.Name) : ShapefileClass.ToDbf(zoneField);
            string path = gp.PathOf(out_table);
            // Only the zone field and MIN are written here, while ArcGIS's table also has COUNT
            // and AREA and, by default, every statistic.
            using (var writer = new DbfWriter(path, new List<DbfField> { zoneDbf, new DbfNumericDoubleField("MIN") }, Encoding.UTF8))
            {
                // Each feature gets its own row, so features that share a zone value give several
                // rows, while ArcGIS merges them into one zone.
                foreach (var zone in zones.Features)
                {
                    var inside = PreparedGeometryFactory.Prepare(zone.Geometry);
                    var min = Enumerable.Range(0, raster.Data.Length)
                        .Where(i => !float.IsNaN(raster.Data[i]) && inside.Contains(Spatial.Center(raster, i)))
                        .Select(i => (double?)raster.Data[i]).Min();
                    if (min == null)
                        continue;
                    object zoneValue = zone.get_Value(zoneIndex);
                    writer.Fields[0].Value = zoneField.Type == esriFieldType.esriFieldTypeOID
                        ? Convert.ToInt32(zoneValue) : ShapefileClass.ToDbfValue(zoneField, zoneValue);
                    writer.Fields[1].Value = min.Value;
                    writer.Write();
                }
            }
            return path;
        }
    }

    /// <summary>1 where the where clause ("Value &gt;= a AND Value &lt; b") holds, else 0; NoData stays.</summary>
    public class Test : GPTool
    {
        public object in_raster;
        public object where_clause;
        public object out_raster;

        internal override string Run(Geoprocessor.Geoprocessor gp)
        {
            var conditions = new List<Func<double, bool>>();
            foreach (var part in Regex.Split(where_clause.ToString(), @"\s+AND\s+", RegexOptions.IgnoreCase))
            {
                var m = Regex.Match(part, @"^\s*Value\s*(>=|<=|<>|=|>|<)\s*(\S+)\s*$", RegexOptions.IgnoreCase);
                // Only comparisons of Value with numbers, joined by AND, are understood here,
                // while ArcGIS takes a full SQL clause with OR and NOT.
                if (!m.Success)
                    throw new NotSupportedException("Where clause not understood: " + where_clause);
                double bound = double.Parse(m.Groups[2].Value, NumberStyles.Float, CultureInfo.InvariantCulture);
                switch (m.Groups[1].Value)
                {
                    case ">=": conditions.Add(v => v >= bound); break;
                    case "<=": conditions.Add(v => v <= bound); break;
                    case "<>": conditions.Add(v => v != bound); break;
                    case "=": conditions.Add(v => v == bound); break;
                    case ">": conditions.Add(v => v > bound); break;
                    default: conditions.Add(v => v < bound); break;
                }
            }
            var input = gp.RasterOf(in_raster);
            var output = input.Like();
            for (int i = 0; i < output.Data.Length; i++)
            {
                float v = input.Data[i];
                output.Data[i] = float.IsNaN(v) ? float.NaN : conditions.All(c => c(v)) ? 1f : 0f;
            }
            return Written(gp, output, out_raster);
        }
    }
}
