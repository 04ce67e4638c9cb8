/*
 * Drives the KonektForm dialog on a small landscape and checks the SRi raster and the clipped
 * patch layer it produces against a closed formula. Landscape builds the shapefiles and a cost
 * raster in a Workplace and opens them in the map. Form selects the area and land-use layers.
 * Click presses a button and returns the texts of the message boxes closed meanwhile. Computed
 * runs the dialog with a chosen distance method and compares one cell with the sum of Term for
 * patches P1 and P2.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.Geodatabase;
using VeldadexB;
using Xunit;

namespace Koner.Tests
{
    public class KonektivitaTests
    {
        /// <summary>
        /// Area 0..100; patches P1 (10..30, 10..30, SHAPE_AREA 20000), P3 of idkat 2, P4 with
        /// SHAPE_AREA 0 and P2 (60..80, 60..90, 30000); a cost raster of 2 over the buffer.
        /// </summary>
        internal static Workplace Landscape()
        {
            // The Czech culture writes numbers with a decimal comma, as the dialog texts checked
            // in these tests expect; it stays set on the thread afterwards.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("cs-CZ");
            var place = new Workplace();
            Helper.OblastVlivu = 50;
            place.Polygons("area.shp", (0, 0, 100, 100, 0, 10000));
            place.Polygons("landuse.shp", (10, 10, 30, 30, 1, 20000), (40, 10, 50, 20, 2, 100),
                (35, 40, 45, 50, 1, 0), (60, 60, 80, 90, 1, 30000));
            // The raster has 22 × 22 cells of 10 m, starting at x -60 with top y 160, so it covers
            // -60..160. That is wider than the area 0..100 grown by the 50 set in OblastVlivu,
            // which gives -50..150.
            place.Raster("cost.tif", 22, 22, -60, 160, 10, (c, r) => 2f);
            place.Open("area.shp", "landuse.shp", "cost.tif");
            return place;
        }

        internal static KonektForm Form(string landuse = "landuse")
        {
            var form = new KonektForm();
            form.Show();
            Controls.Find<ComboBox>(form, "cmbInterestArea").SelectedItem = "area";
            Controls.Find<ComboBox>(form, "cmbLanduse").SelectedItem = landuse;
            return form;
        }

        internal static System.Collections.Generic.List<string> Click(Form form, string button)
        {
            return MessageBoxes.Closed(() => Controls.Find<Button>(form, button).PerformClick());
        }

        private static double Term(double distance, double area)
        {
            // The distance in metres becomes kilometres and the area in m² becomes hectares, so
            // 20000 m² gives 2.
            return Math.Exp(-Helper.Alfa * distance / 1000) * Math.Pow(area / 10000, Helper.B);
        }

        private static double Computed(string method, string price, double d1, double d2, Workplace place)
        {
            var form = Form();
            Controls.Find<ComboBox>(form, "cmbSpatialMethod").SelectedItem = method;
            Controls.Find<ComboBox>(form, "cmbPriceRaster").SelectedItem = price;
            Controls.Find<TextBox>(form, "txtSaveTo").Text = place["sri.tif"];
            Assert.Contains(Click(form, "btnRunKonekt"), m => m.StartsWith("Výpočet trval"));
            Assert.True(form.IsDisposed);

            // Only P1 and P2 are summed. The sum is then scaled by one cell's area in hectares,
            // Rozliseni squared over 10000, raised to C.
            double expected = (Term(d1, 20000) + Term(d2, 30000)) * Math.Pow(Helper.Rozliseni * Helper.Rozliseni / 10000.0, Helper.C);
            // The cell at 42.5, 17.5 lies inside P3; the cell 10 m further west is nearer to P1
            // and must score higher.
            Assert.Equal(expected, Workplace.Cell(place["sri.tif"], 42.5, 17.5), 6);
            Assert.True(Workplace.Cell(place["sri.tif"], 32.5, 17.5) > Workplace.Cell(place["sri.tif"], 42.5, 17.5));
            return expected;
        }

        [Fact]
        public void SRiRasterFollowsTheFormulaForEuclideanAndCostDistance()
        {
            using (var place = Landscape())
            {
                // The nearest edges from 42.5, 17.5 are P1's east side at x 30, 12.5 away, and
                // P2's corner at 60, 60, which is 17.5 and 42.5 off.
                Computed("Euklidovská vzdálenost", null, 12.5, Math.Sqrt(17.5 * 17.5 + 42.5 * 42.5), place);
                var names = ((ESRI.ArcGIS.ArcMapUI.IMxDocument)place.Application.Document).FocusMap.Layer.Select(l => l.Name);
                // The new raster and both derived layers go to the top of the map, with the raster
                // first.
                Assert.Equal(new[] { "sri.tif", "areaZP", "areaOV" }, names.Take(3));
                var clipped = ShapefileClass.Read(place["areaZP.shp"], null);
                // Only patches of idkat 1 are kept (P1, P4 and P2, so P3 drops out), and they are
                // renumbered 1, 2, 3.
                Assert.Equal(new object[] { 1, 1, 1 }, clipped.Features.Select(f => f.get_Value(clipped.Fields.FindField("idkat"))));
                Assert.Equal(new object[] { 1, 2, 3 }, clipped.Features.Select(f => f.get_Value(clipped.Fields.FindField("Id"))));

                // Least cost over cells of cost 2: 3 straight steps from P1; 4 diagonal and 5 straight from P2.
                Computed("Nejmenší cena", "cost.tif", 2 * 3 * 5, 2 * (4 * 5 * Math.Sqrt(2) + 5 * 5), place);

                // Patch Ids past 32767 fit the 32-bit Id field of the one-patch source.
                var patches = (ShapefileClass)((ESRI.ArcGIS.Carto.IFeatureLayer)Helper.GetLayerByName("areaZP")).FeatureClass;
                patches.Features.ForEach(f => f.set_Value(patches.Fields.FindField("Id"), 40000));
                var area = (ESRI.ArcGIS.Carto.IFeatureLayer)Helper.GetLayerByName("areaOV");
                Assert.NotNull(Helper.RastrKonektivity(area, patches, new ESRI.ArcGIS.SpatialAnalystTools.EucDistance(), null, place["Konekt"], Helper.WorkingFolder));
            }
        }

        [Fact]
        public void MissingLandUseIsReportedAndTheDialogShowsTheCostBoxForLeastCostOnly()
        {
            using (var place = Landscape())
            {
                // With no land-use layer chosen, the run must stop with a single message and write
                // no raster.
                var form = Form(landuse: null);
                var method = Controls.Find<ComboBox>(form, "cmbSpatialMethod");
                var price = Controls.Find<ComboBox>(form, "cmbPriceRaster");
                Assert.Equal("Nejmenší cena", method.SelectedItem);
                Assert.True(price.Visible);
                method.SelectedItem = "Euklidovská vzdálenost";
                Assert.False(price.Visible);

                Controls.Find<TextBox>(form, "txtSaveTo").Text = place["sri.tif"];
                Assert.Single(Click(form, "btnRunKonekt"));
                Assert.False(File.Exists(place["sri.tif"]));

                // Cancel closes and disposes the dialog.
                Click(form, "btnCancel");
                Assert.True(form.IsDisposed);
            }
        }
    }
}
