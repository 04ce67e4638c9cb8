// Stand-in for ESRI.ArcGIS.Carto (ArcGIS Desktop): maps, feature and raster layers.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Carto
{
    /// <summary>
    /// Layers are plain objects. A feature layer's extent is recomputed from its features and its
    /// selection is a set of OIDs.
    /// </summary>
    public interface IMap
    {
        int LayerCount { get; }
        IList<ILayer> Layer { get; }
        IEnumLayer get_Layers(UID uid, bool recursive);
        void AddLayer(ILayer layer);
    }

    public interface IEnumLayer
    {
        /// <summary>The next layer, null after the last.</summary>
        ILayer Next();
    }

    public interface IActiveView
    {
        IMap FocusMap { get; }
        void Refresh();
    }

    public interface ILayer
    {
        string Name { get; set; }
        IEnvelope AreaOfInterest { get; }
    }

    public interface IFeatureLayer : ILayer
    {
        IFeatureClass FeatureClass { get; set; }
    }

    public enum esriSelectionResultEnum { esriSelectionResultNew = 0 }

    public interface IFeatureSelection
    {
        void SelectFeatures(IQueryFilter filter, esriSelectionResultEnum method, bool justOne);
    }

    public interface IRasterRenderer { }

    public interface IRasterLayer : ILayer
    {
        void CreateFromDataset(IRasterDataset dataset);
        IRasterRenderer Renderer { get; set; }
        IRaster Raster { get; }
    }

    public class FeatureLayer : IFeatureLayer, IFeatureSelection
    {
        public string Name { get; set; }
        public IFeatureClass FeatureClass { get; set; }

        /// <summary>OIDs of the selected features; null while nothing was selected.</summary>
        internal HashSet<int> Selection;

        public IEnvelope AreaOfInterest
        {
            get
            {
                var e = ((ShapefileClass)FeatureClass).Extent();
                return new Envelope(e.MinX, e.MinY, e.MaxX, e.MaxY);
            }
        }

        public void SelectFeatures(IQueryFilter filter, esriSelectionResultEnum method, bool justOne)
        {
            var found = ((ShapefileClass)FeatureClass).Matching(filter).Select(f => f.OID);
            Selection = new HashSet<int>(justOne ? found.Take(1) : found);
        }
    }

    public class RasterLayerClass : IRasterLayer
    {
        public string Name { get; set; }
        public IRasterRenderer Renderer { get; set; }
        public IRaster Raster { get; private set; }

        public IEnvelope AreaOfInterest
        {
            get
            {
                var r = (Raster)Raster;
                return new Envelope(r.X0, r.Y0 - r.Height * r.Cell, r.X0 + r.Width * r.Cell, r.Y0);
            }
        }

        /// <summary>
        /// Leaves Renderer null, where ArcObjects gives the new layer a default renderer.
        /// </summary>
        public void CreateFromDataset(IRasterDataset dataset)
        {
            Raster = dataset.CreateDefaultRaster();
            Name = Path.GetFileName(((Raster)dataset).Path);
        }
    }
}
