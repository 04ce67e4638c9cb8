/*
 * Plain value type pairing an integer with a boolean flag; both fields are public and default to
 * zero and false.
 */
using System.Windows.Forms;

using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geoprocessor;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.DataManagementTools;
using ESRI.ArcGIS.SpatialAnalystTools;


namespace VeldadexB
{
    public struct StrukturaHodnoty
    {
        public int hodnota;
        public bool zdrojova;
    }
}
