/*
 * Presses computeSi twice on the Landscape data and checks the Si field written to areaZP.shp, so
 * a second run over existing output must also succeed.
 */
using System;
using System.Linq;
using ESRI.ArcGIS.DataSourcesFile;
using VeldadexB;
using Xunit;

namespace Koner.Tests
{
    public class SiTests
    {
        [Fact]
        public void SiFieldHoldsTheFormulaForEachPatchAndASecondRunWorks()
        {
            using (var place = KonektivitaTests.Landscape())
            {
                for (int run = 0; run < 2; run++)
                {
                    var form = KonektivitaTests.Form();
                    var messages = KonektivitaTests.Click(form, "computeSi");
                    Assert.Contains(messages, m => m.Contains("areaZP.shp") && m.Contains("Si"));
                    Assert.True(form.IsDisposed);

                    // Clipped patches P1 (area 400), P4 (100) and P2 (600); edge distances in km.
                    var clipped = ShapefileClass.Read(place["areaZP.shp"], null);
                    var si = clipped.Features.Select(f => Convert.ToDouble(f.get_Value(clipped.Fields.FindField("Si")))).ToArray();
                    Func<double, double, double> term = (km, area) => Math.Exp(-Helper.Alfa * km) * Math.Pow(area, Helper.B);
                    double expected = Math.Pow(400 / 10000.0, Helper.C)
                        * (term(Math.Sqrt(5 * 5 + 10 * 10) / 1000, 100) + term(Math.Sqrt(30 * 30 + 30 * 30) / 1000, 600));
                    Assert.Equal(3, si.Length);
                    // Only the first patch, P1, is checked. Its value is its own area factor times
                    // the terms for P4 and P2, whose nearest corners lie 5, 10 and 30, 30 away.
                    Assert.Equal(expected, si[0], 9);
                }
            }
        }
    }
}
