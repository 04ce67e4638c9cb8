using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using System;
using System.Reflection;

namespace InstallKoner {
    class Program {
        static void Main(string[] args) {
            if (args.Length > 0 && args[0] == "I") {
                Install();
                return;
            }

            Uninstall();
        }

        private static void Uninstall() {

            bool IS64 = IntPtr.Size == 8;
            string path = null;
            String installpath = null;

            if (IS64) {
                RegistryKey ourKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\ESRI\ArcGIS");
                installpath = ourKey.GetValue("InstallDir").ToString();
                ourKey.Close();
            } else {
                RegistryKey ourKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ESRI\ArcGIS");
                installpath = ourKey.GetValue("InstallDir").ToString();
                ourKey.Close();
            }
            
            path = installpath + @"bin\ESRIRegAsm.exe";

            string strEntryPoint = Assembly.GetExecutingAssembly().Location;
            strEntryPoint = Path.GetDirectoryName(strEntryPoint) + @"\";

            foreach (string dllName in new string[] { "VeldadexB.dll" }) {
                string dllPath = strEntryPoint + dllName;
                string parameterString = " /p:Desktop /u /s";
                string arguments = " \"" + dllPath + "\"" + parameterString;
                ExecuteCommand(path, arguments, 10000);
            }
        }

        private static void Install() {

            bool IS64 = IntPtr.Size == 8;
            string path = null;
            String installpath = null;

            if (IS64) {
                RegistryKey ourKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\ESRI\ArcGIS");
                installpath = ourKey.GetValue("InstallDir").ToString();
                ourKey.Close();
            } else {
                RegistryKey ourKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ESRI\ArcGIS");
                installpath = ourKey.GetValue("InstallDir").ToString();
                ourKey.Close();
            }

            
            path = installpath + @"bin\ESRIRegAsm.exe";

            string strEntryPoint = Assembly.GetExecutingAssembly().Location;
            strEntryPoint = Path.GetDirectoryName(strEntryPoint) + @"\";

            foreach (string dllName in new string[] { "VeldadexB.dll" }) {
                string dllPath = strEntryPoint + dllName;
                string parameterString = " /p:Desktop /s";
                string arguments = " \"" + dllPath + "\"" + parameterString;
                ExecuteCommand(path, arguments, 10000);
            }
        }

        public static int ExecuteCommand(string exe, string arguments, int Timeout) {

            ProcessStartInfo psi = new ProcessStartInfo(exe, arguments);
            psi.CreateNoWindow = true;
            psi.UseShellExecute = false;
            psi.ErrorDialog = true;
            psi.Verb = "runas";
            Process p = Process.Start(psi);
            int ExitCode = p.WaitForExit(Timeout) ? p.ExitCode : -1;
            p.Close();
            return ExitCode;
        }
    }
}
