/*
 * Test helpers that give each test its own temporary folder with generated data, open a map on
 * that data, and close message boxes. Workplace creates a new folder, sets Helper's static
 * settings, writes polygon shapefiles and float rasters into it, and opens a map over chosen layer
 * files with a Nastaveni command created on it. Dispose clears Helper.WorkingFolder and deletes
 * the folder. Data files must be written before Open is called. MessageBoxes runs an action while
 * closing any message box forms and collecting their texts, and Controls finds one named control
 * inside a form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ArcMap;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.Geodatabase;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using VeldadexB;
using Xunit;
using GeometryClass = ESRI.ArcGIS.Geometry.Geometry;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Koner.Tests
{
    /// <summary>A document folder of its own with data made here, opened in the ArcMap stand-in.</summary>
    internal sealed class Workplace : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, so each instance gets its own folder
        /// under the system temp path.
        /// </summary>
        internal readonly string Folder = Path.Combine(Path.GetTempPath(), "koner-" + Guid.NewGuid().ToString("N"));
        internal ArcMapApplication Application;

        internal Workplace()
        {
            Directory.CreateDirectory(Path.Combine(Folder, "temp"));
            // The working folder sits inside Folder, so deleting Folder in Dispose also removes
            // whatever was written there.
            Helper.WorkingFolder = Path.Combine(Folder, "temp");
            // These are reset on every construction, so each test starts from the same settings
            // whatever an earlier test changed.
            Helper.Rozliseni = 5;
            Helper.OblastVlivu = 3000;
            Helper.Alfa = 1.5;
        }

        internal string this[string name] { get { return Path.Combine(Folder, name); } }

        /// <summary>Opens the map with these layer files and creates a command on it, as the host does.</summary>
        internal ArcMapApplication Open(params string[] layerFiles)
        {
            Application = new ArcMapApplication(this["map.mxd"], layerFiles.Select(f => this[f]));
            new Nastaveni().OnCreate(Application);
            return Application;
        }

        /// <summary>A polygon shapefile of rectangles (x0, y0, x1, y1) with idkat and SHAPE_AREA.</summary>
        internal void Polygons(string name, params (double x0, double y0, double x1, double y1, int idkat, double area)[] rectangles)
        {
            var fc = new ShapefileClass(this[name], null, ShapeType.Polygon);
            fc.FieldList.Add(new Field { Name = "FID", Type = esriFieldType.esriFieldTypeOID });
            fc.FieldList.Add(new Field { Name = "Shape", Type = esriFieldType.esriFieldTypeGeometry });
            fc.FieldList.Add(new Field { Name = "idkat", Type = esriFieldType.esriFieldTypeInteger });
            fc.FieldList.Add(new Field { Name = "SHAPE_AREA", Type = esriFieldType.esriFieldTypeDouble });
            var factory = new GeometryFactory();
            foreach (var r in rectangles)
            {
                // The ring goes through the four corners and returns to its start, as a closed
                // ring must. For example, (0, 0, 10, 5) gives a 10 by 5 rectangle; the area is
                // stored as given, not computed from the geometry.
                var polygon = factory.CreatePolygon(new[] { new Coordinate(r.x0, r.y0), new Coordinate(r.x0, r.y1),
                    new Coordinate(r.x1, r.y1), new Coordinate(r.x1, r.y0), new Coordinate(r.x0, r.y0) });
                // FID is left null.
                fc.Add(new object[] { null, new GeometryClass(polygon), r.idkat, r.area });
            }
            fc.Save();
        }

        /// <summary>A float32 TIFF with its world file, every cell holding value(column, row).</summary>
        internal void Raster(string name, int width, int height, double x0, double y0, double cell, Func<int, int, float> value)
        {
            var raster = new Raster(width, height, x0, y0, cell);
            for (int i = 0; i < raster.Data.Length; i++)
                raster.Data[i] = value(i % width, i / width);
            raster.Write(this[name]);
        }

        /// <summary>The value of the raster's cell holding the point, read back from the file.</summary>
        internal static double Cell(string path, double x, double y)
        {
            var raster = ESRI.ArcGIS.Geodatabase.Raster.Load(path);
            return raster.Data[raster.IndexAt(x, y)];
        }

        public void Dispose()
        {
            Helper.WorkingFolder = null;
            // An IOException, such as from a file that is still open, is ignored, so the folder
            // may remain.
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }

    /// <summary>Closes every message box that the action shows, and gives back their texts.</summary>
    internal static class MessageBoxes
    {
        internal static List<string> Closed(Action action)
        {
            var texts = new List<string>();
            // The timer ticks on the UI message loop, which a modal message box keeps running, so
            // boxes are closed while the action waits inside them.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // ToList takes a copy because closing a form changes OpenForms during the loop.
                foreach (var box in System.Windows.Forms.Application.OpenForms.Cast<Form>()
                    .Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    var text = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    // If the form has no such private field, the form's caption is recorded
                    // instead.
                    texts.Add((string)text?.GetValue(box) ?? box.Text);
                    box.Close();
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return texts;
        }
    }

    internal static class Controls
    {
        internal static T Find<T>(Form form, string name) where T : Control
        {
            // The search includes nested controls, and Single throws unless exactly one control
            // matches.
            return (T)form.Controls.Find(name, true).Single();
        }
    }
}
