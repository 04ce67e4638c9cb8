// Stand-in for ESRIRegAsm.exe, the registration tool of ArcGIS Desktop:
//   ESRIRegAsm.exe "<dll>" /p:Desktop [/u] /s
// records each public class with a Guid in the registry (its CLSID key with class and code base,
// its ProgId key) and runs its [ComRegisterFunction]; with /u runs [ComUnregisterFunction] and
// removes those records.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace ESRIRegAsm
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string dll = args.FirstOrDefault();
            if (dll == null || !File.Exists(dll))
            {
                Console.Error.WriteLine("Usage: ESRIRegAsm.exe \"<dll>\" /p:Desktop [/u] /s");
                return 1;
            }
            // Only /u is read here; /p:Desktop and /s are accepted and ignored in this stub,
            // whereas the ArcGIS tool takes /p as the product to register for and /s as silent
            // mode.
            bool unregister = args.Skip(1).Contains("/u", StringComparer.OrdinalIgnoreCase);
            var assembly = Assembly.LoadFrom(Path.GetFullPath(dll));
            foreach (var type in assembly.GetExportedTypes().Where(t => t.IsClass && t.IsDefined(typeof(GuidAttribute), false)))
            {
                string clsid = @"CLSID\{" + type.GUID + "}";
                string progId = type.GetCustomAttribute<ProgIdAttribute>()?.Value ?? type.FullName;
                if (unregister)
                {
                    Invoke(type, typeof(ComUnregisterFunctionAttribute));
                    Registry.ClassesRoot.DeleteSubKeyTree(clsid, false);
                    Registry.ClassesRoot.DeleteSubKeyTree(progId, false);
                    continue;
                }
                using (var key = Registry.ClassesRoot.CreateSubKey(clsid))
                {
                    key.SetValue("", type.FullName);
                    using (var server = key.CreateSubKey("InprocServer32"))
                    {
                        server.SetValue("Class", type.FullName);
                        server.SetValue("Assembly", assembly.FullName);
                        server.SetValue("CodeBase", assembly.Location);
                    }
                    key.CreateSubKey("ProgId").SetValue("", progId);
                }
                using (var key = Registry.ClassesRoot.CreateSubKey(progId))
                {
                    key.SetValue("", type.FullName);
                    key.CreateSubKey("CLSID").SetValue("", "{" + type.GUID + "}");
                }
                Invoke(type, typeof(ComRegisterFunctionAttribute));
            }
            return 0;
        }

        private static void Invoke(Type type, Type attribute)
        {
            const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (var method in type.GetMethods(all).Where(m => m.IsDefined(attribute, false)))
                method.Invoke(null, new object[] { type });
        }
    }
}
