// Stand-in for ESRI.ArcGIS.ADF (ArcGIS Desktop): the base classes of commands and toolbars, and
// the component categories under which ArcMap finds them in the registry.
using System;
using System.Collections.Generic;
using System.Drawing;
using ESRI.ArcGIS.SystemUI;
using Microsoft.Win32;

namespace ESRI.ArcGIS.ADF.BaseClasses
{
    /// <summary>
    /// Commands get only a caption, tooltip, bitmap and enabled state, and toolbars an ordered list
    /// of ProgIds with group flags. Each category helper adds or removes
    /// HKEY_CLASSES_ROOT\CLSID\{guid}\Implemented Categories\{catid}, where the host finds classes.
    /// </summary>
    public abstract class BaseCommand : ICommand
    {
        protected string m_category;
        protected string m_caption;
        protected string m_message;
        protected string m_toolTip;
        protected string m_name;
        protected Bitmap m_bitmap;
        protected bool m_enabled;

        public virtual string Caption { get { return m_caption; } }
        public virtual string Tooltip { get { return m_toolTip; } }
        public virtual Bitmap Bitmap { get { return m_bitmap; } }
        public virtual bool Enabled { get { return m_enabled; } }
        public abstract void OnCreate(object hook);
        public virtual void OnClick() { }
    }

    public abstract class BaseToolbar
    {
        private readonly List<KeyValuePair<string, bool>> m_items = new List<KeyValuePair<string, bool>>();
        private bool m_group;

        /// <summary>ProgIds of the items in order; true where a group (a separator) starts before the item.</summary>
        public IList<KeyValuePair<string, bool>> Items { get { return m_items; } }
        public virtual string Caption { get { return Name; } }
        public virtual string Name { get { return GetType().Name; } }

        protected void BeginGroup()
        {
            m_group = true;
        }

        protected void AddItem(string progId)
        {
            m_items.Add(new KeyValuePair<string, bool>(progId, m_group));
            m_group = false;
        }
    }
}

namespace ESRI.ArcGIS.ADF.CATIDs
{
    public static class MxCommands
    {
        public const string CATID = "{84b57621-ac2c-43ed-8d93-df88e5090f9d}";
        public static void Register(string regKey) { ComponentCategory.Register(regKey, CATID); }
        public static void Unregister(string regKey) { ComponentCategory.Unregister(regKey, CATID); }
    }

    public static class MxCommandBars
    {
        public const string CATID = "{3b74b137-f998-4ba7-b519-dc6437260bfa}";
        public static void Register(string regKey) { ComponentCategory.Register(regKey, CATID); }
        public static void Unregister(string regKey) { ComponentCategory.Unregister(regKey, CATID); }
    }

    public static class MxExtension
    {
        public const string CATID = "{86deadae-0e1c-4929-afb7-214cab3d86fe}";
        public static void Register(string regKey) { ComponentCategory.Register(regKey, CATID); }
        public static void Unregister(string regKey) { ComponentCategory.Unregister(regKey, CATID); }
    }

    /// <summary>Records a class ("HKEY_CLASSES_ROOT\CLSID\{guid}") as implementing a category.</summary>
    internal static class ComponentCategory
    {
        private const string Root = @"HKEY_CLASSES_ROOT\";

        internal static void Register(string regKey, string catId)
        {
            Registry.ClassesRoot.CreateSubKey(SubKey(regKey) + @"\Implemented Categories\" + catId).Close();
        }

        internal static void Unregister(string regKey, string catId)
        {
            Registry.ClassesRoot.DeleteSubKeyTree(SubKey(regKey) + @"\Implemented Categories\" + catId, false);
        }

        private static string SubKey(string regKey)
        {
            if (!regKey.StartsWith(Root, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Not a key of HKEY_CLASSES_ROOT: " + regKey);
            return regKey.Substring(Root.Length);
        }
    }
}
