/*
 * Runs InstallKoner.exe as a separate process and checks what ArcMap sees afterwards. The
 * installer finds its registration tool through the InstallDir value under the ESRI ArcGIS key in
 * HKLM. WithInstallDir points that value at a folder for one run and restores the earlier value
 * afterwards. RunInstaller waits for the installer and requires exit code 0. One test gives the
 * installer a tool that runs too long; the other uses the ESRIRegAsm program from the stubs folder
 * to install and then uninstall.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using ArcMap;
using ESRI.ArcGIS.ADF.BaseClasses;
using Microsoft.Win32;
using Xunit;

namespace Koner.Tests
{
    public class InstallTests
    {
        private const string ArcGISKey = @"SOFTWARE\Wow6432Node\ESRI\ArcGIS";

        /// <summary>Writes InstallDir at once, so that the installer's own process finds it.</summary>
        private static void SetInstallDir(object value)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(ArcGISKey))
            {
                key.SetValue("InstallDir", value);
                key.Flush();
            }
        }

        /// <summary>Runs with InstallDir pointing at the folder, then puts the old value back.</summary>
        private static void WithInstallDir(string folder, System.Action run)
        {
            object before = Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + ArcGISKey, "InstallDir", null);
            SetInstallDir(folder);
            try
            {
                run();
            }
            finally
            {
                // When no InstallDir existed before, the test's folder is left in the registry
                // rather than removed.
                if (before != null)
                    SetInstallDir(before);
            }
        }

        private static void RunInstaller(string argument)
        {
            string folder = System.AppDomain.CurrentDomain.BaseDirectory;
            using (var installer = Process.Start(new ProcessStartInfo(Path.Combine(folder, "InstallKoner.exe"), argument) { UseShellExecute = false }))
            {
                // WaitForExit returns false after 60 s, which fails the test instead of letting it
                // hang.
                Assert.True(installer.WaitForExit(60000));
                Assert.Equal(0, installer.ExitCode);
            }
        }

        [Fact]
        public void InstallEndsWhenTheRegistrationToolOutlastsTheTimeout()
        {
            string slow = Path.Combine(Path.GetTempPath(), "KonerSlowRegAsm");
            string tool = Path.Combine(slow, "bin", "ESRIRegAsm.exe");
            Directory.CreateDirectory(Path.GetDirectoryName(tool));
            // The script sleeps 11 seconds, yet the installer must still exit with 0 within the 60
            // s above, so it has to stop waiting on the tool by itself.
            File.WriteAllText(tool, "#!/bin/sh\nsleep 11\n");
            Process.Start("chmod", "+x " + tool).WaitForExit();
            WithInstallDir(slow + "/", () => RunInstaller("I"));
        }

        [Fact]
        public void InstallRegistersTheAddInForArcMapAndUninstallRemovesIt()
        {
            // Four folders above the test binaries; with the layout of the test above, the tool is
            // then looked for at stubs/ESRIRegAsm/bin/ESRIRegAsm.exe.
            string root = Path.GetFullPath(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", ".."));
            WithInstallDir(Path.Combine(root, "stubs", "ESRIRegAsm") + "/", () =>
            {
                RunInstaller("I");
                using (var place = new Workplace())
                {
                    var app = place.Open();
                    Assert.Equal("KonektivitaExt", app.StartExtensions().Single().Name);
                    var toolbar = app.CreateToolbars().Single();
                    Assert.Equal("Konektivita", toolbar.Key.Caption);
                    Assert.Equal(new[] { "Konektivita", "Návrh opatření", "Nastavení" }, toolbar.Value.Select(i => i.Key.Caption));
                    Assert.Equal(new[] { true, false, true }, toolbar.Value.Select(i => i.Value));
                }

                RunInstaller("U");
                // After U, the ProgId key written at registration is gone, and a fresh application
                // finds neither an extension nor a toolbar.
                Assert.Null(Registry.ClassesRoot.OpenSubKey("VeldadexB.Konektivita"));
                var empty = new ArcMapApplication("map.mxd", new string[0]);
                Assert.Empty(empty.StartExtensions());
                Assert.Empty(empty.CreateToolbars());
            });
        }
    }
}
