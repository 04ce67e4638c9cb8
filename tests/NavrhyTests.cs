/*
 * Runs the NavrhyKonForm dialog on a synthetic SRi raster and two species polygons, then checks
 * the minimum SRi labels and the sel.tif selection written under NavrhyKon. Form builds the data,
 * creates the Navrhy command on the opened application and fills in the dialog. Opening the dialog
 * must delete the leftover temp/old.tif.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using VeldadexB;
using Xunit;

namespace Koner.Tests
{
    public class NavrhyTests
    {
        /// <summary>An SRi raster of 10 m cells over 0..100 holding column + 1, one cell NoData; two occurrence polygons.</summary>
        private static NavrhyKonForm Form(Workplace place, string area)
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("cs-CZ");
            Helper.Rozliseni = 10;
            // Row 9 is the bottom row, so the NaN cell spans x 20..30 and y 0..10, and it is read
            // back at 25, 5.
            place.Raster("sri.tif", 10, 10, 0, 100, 10, (c, r) => r == 9 && c == 2 ? float.NaN : c + 1);
            place.Polygons("species.shp", (30, 30, 50, 50, 0, 0), (72, 10, 98, 30, 0, 0));
            place.Raster(Path.Combine("temp", "old.tif"), 1, 1, 0, 1, 1, (c, r) => 0);
            new Navrhy().OnCreate(place.Open("species.shp", "sri.tif"));
            var form = new NavrhyKonForm();
            form.Show();
            Assert.False(File.Exists(place[Path.Combine("temp", "old.tif")]));
            Controls.Find<ComboBox>(form, "cmbDruhy").SelectedItem = "species";
            Controls.Find<ComboBox>(form, "cmbSRi").SelectedItem = "sri.tif";
            Controls.Find<TextBox>(form, "txtMaxArea").Text = area;
            return form;
        }

        [Fact]
        public void CellsBetweenTheProposedAndTheLowestSRiAreSelected()
        {
            using (var place = new Workplace())
            {
                var form = Form(place, "10000");
                Assert.Empty(KonektivitaTests.Click(form, "btnRunNavrhy"));

                // The lowest SRi inside the species polygons is 4 (column 3, x 30..40). With 10000
                // m² over cells of 100 m², the proposed minimum is 4 / 100^0.2, about 1.59.
                double minRoz = 4 / Math.Pow(10000 / 100.0, 0.2);
                Assert.Equal("Min SRi:4,00", Controls.Find<Label>(form, "lblMinSRi").Text);
                Assert.Equal(string.Format("Min SRi Navrh:{0:0.00}", minRoz), Controls.Find<Label>(form, "lblMinRoz").Text);
                string sel = place[Path.Combine("NavrhyKon", "sel.tif")];
                // Along y 55 the cells hold 1, 2, 3 and 4. Only 2 and 3 lie between 1.59 and 4;
                // the 1 below that range and the minimum 4 itself both give 0.
                Assert.Equal(new double[] { 0, 1, 1, 0 }, new[] { 5, 15, 25, 35 }.Select(x => Workplace.Cell(sel, x, 55)));
                Assert.True(double.IsNaN(Workplace.Cell(sel, 25, 5)));
                Assert.Equal("sel.tif", ((IMxDocument)place.Application.Document).FocusMap.Layer[0].Name);
            }
        }

        [Fact]
        public void NothingChosenDoesNothingAndAnAreaThatIsNoNumberShowsItsError()
        {
            using (var place = new Workplace())
            {
                var form = Form(place, "deset");
                string sel = place[Path.Combine("NavrhyKon", "sel.tif")];
                // "deset" is not a number, so the click gives one error message and writes no
                // output.
                Assert.Single(KonektivitaTests.Click(form, "btnRunNavrhy"));
                Assert.False(File.Exists(sel));

                Controls.Find<ComboBox>(form, "cmbSRi").SelectedIndex = -1;
                Controls.Find<TextBox>(form, "txtMaxArea").Text = "10000";
                // With no SRi raster chosen, the click shows nothing and writes nothing.
                Assert.Empty(KonektivitaTests.Click(form, "btnRunNavrhy"));
                Assert.False(File.Exists(sel));
            }
        }
    }
}
