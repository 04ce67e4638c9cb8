// Stand-in for ESRI.ArcGIS.Geoprocessing and ESRI.ArcGIS.Geoprocessor (ArcGIS Desktop): runs the
// tools of Tools.cs with their environment (workspace, extent, cellSize).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geoprocessing;

namespace ESRI.ArcGIS.Geoprocessing
{
    public interface IGPProcess { }

    public interface IGpEnumList
    {
        /// <summary>The next name, "" after the last.</summary>
        string Next();
    }
}

namespace ESRI.ArcGIS.Geoprocessor
{
    public class Geoprocessor
    {
        /// <summary>The map open in the host, where AddOutputsToMap puts outputs; set by the host.</summary>
        internal static IMap OpenMap;

        private readonly Dictionary<string, object> m_environment = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public bool OverwriteOutput { get; set; }
        public bool AddOutputsToMap { get; set; }

        public void SetEnvironmentValue(string name, object value)
        {
            m_environment[name] = value;
        }

        public object Execute(IGPProcess process, object trackCancel)
        {
            string output = ((GPTool)process).Run(this);
            if (AddOutputsToMap && output != null && OpenMap != null)
            {
                if (Path.GetExtension(output).Equals(".tif", StringComparison.OrdinalIgnoreCase))
                {
                    var layer = new RasterLayerClass();
                    layer.CreateFromDataset(Raster.Load(output));
                    OpenMap.AddLayer(layer);
                }
                else if (Path.GetExtension(output).Equals(".shp", StringComparison.OrdinalIgnoreCase))
                {
                    var fc = ShapefileClass.Read(output, null);
                    OpenMap.AddLayer(new FeatureLayer { FeatureClass = fc, Name = fc.AliasName });
                }
            }
            return output;
        }

        public IGpEnumList ListFeatureClasses(string wildCard, string featureType, string dataset)
        {
            return new GpEnumList(Workspace, wildCard + ".shp");
        }

        public IGpEnumList ListRasters(string wildCard, string rasterType)
        {
            return new GpEnumList(Workspace, wildCard + ".tif");
        }

        internal string Workspace
        {
            get { return m_environment.TryGetValue("workspace", out object ws) ? (string)ws : Directory.GetCurrentDirectory(); }
        }

        /// <summary>A bare name lies in the workspace; a path is taken as given.</summary>
        internal string PathOf(object value)
        {
            string path = value.ToString();
            return Path.GetFileName(path) == path ? Path.Combine(Workspace, path) : path;
        }

        /// <summary>The cells that the extent ("xmin ymin xmax ymax") and cellSize set.</summary>
        internal Raster Grid(NetTopologySuite.Geometries.Envelope fallbackExtent)
        {
            double cell = Convert.ToDouble(m_environment["cellSize"], CultureInfo.InvariantCulture);
            double[] e = { fallbackExtent.MinX, fallbackExtent.MinY, fallbackExtent.MaxX, fallbackExtent.MaxY };
            if (m_environment.TryGetValue("extent", out object extent))
                e = extent.ToString().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            int width = (int)Math.Ceiling((e[2] - e[0]) / cell - 1e-9);
            int height = (int)Math.Ceiling((e[3] - e[1]) / cell - 1e-9);
            return new Raster(Math.Max(width, 1), Math.Max(height, 1), e[0], e[3], cell);
        }

        /// <summary>A layer, a feature class or a shapefile path as a feature class.</summary>
        internal ShapefileClass FeaturesOf(object value)
        {
            if (value is IFeatureLayer layer)
                return (ShapefileClass)layer.FeatureClass;
            if (value is ShapefileClass fc)
                return fc;
            return ShapefileClass.Read(PathOf(value), null);
        }

        /// <summary>A raster layer, a raster or a TIFF path as a raster.</summary>
        internal Raster RasterOf(object value)
        {
            if (value is IRasterLayer layer)
                return (Raster)layer.Raster;
            if (value is Raster raster)
                return raster;
            return Raster.Load(PathOf(value));
        }
    }

    internal class GpEnumList : IGpEnumList
    {
        private readonly Queue<string> m_names;

        internal GpEnumList(string folder, string pattern)
        {
            m_names = new Queue<string>(Directory.GetFiles(folder, pattern).Select(Path.GetFileName));
        }

        public string Next()
        {
            return m_names.Count > 0 ? m_names.Dequeue() : "";
        }
    }

    /// <summary>A tool: Run does its work and gives the output path, or null.</summary>
    public abstract class GPTool : IGPProcess
    {
        internal abstract string Run(Geoprocessor gp);

        /// <summary>Writes the raster where the output parameter says; gives its path.</summary>
        internal static string Written(Geoprocessor gp, Raster raster, object output)
        {
            string path = gp.PathOf(output);
            raster.Write(path);
            return path;
        }
    }
}
