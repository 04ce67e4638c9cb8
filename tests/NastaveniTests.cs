/*
 * Checks that the settings dialog opens with 3000, 5 and 1,5 and writes each edit straight into
 * the Helper statics, without any confirm button being pressed.
 */
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using VeldadexB;
using Xunit;

namespace Koner.Tests
{
    public class NastaveniTests
    {
        [Fact]
        public void SettingsDialogUpdatesHelperAsTyped()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("cs-CZ");
            using (new Workplace())
            using (var form = new NastaveniForm())
            {
                form.Show();
                var alfa = Controls.Find<ComboBox>(form, "cmbAlfa");
                var rozliseni = Controls.Find<TextBox>(form, "txRozliseni");
                var oblast = Controls.Find<TextBox>(form, "txOblastVlivu");
                Assert.Equal(new[] { "3000", "5", "1,5" }, new[] { oblast.Text, rozliseni.Text, alfa.Text });

                rozliseni.Text = "10";
                oblast.Text = "2000";
                alfa.SelectedItem = "1,0";

                Assert.Equal(10, Helper.Rozliseni);
                Assert.Equal(2000, Helper.OblastVlivu);
                Assert.Equal(1.0, Helper.Alfa);

                // The listed values are written with a decimal comma, whatever the user's locale.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                alfa.SelectedItem = "1,5";
                // The culture is set for the whole thread and outlives the test, so Czech is put
                // back before the check.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("cs-CZ");
                // Parsing "1,5" under en-US would read the comma as a group separator and give 15,
                // so getting 1.5 shows that the listed value is read with a decimal comma.
                Assert.Equal(1.5, Helper.Alfa);
            }
        }
    }
}
