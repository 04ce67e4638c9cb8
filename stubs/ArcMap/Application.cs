// Stand-in for ArcMap (ArcGIS Desktop), the host's part and no more: the open document with its
// map of layers, its templates and status bar, and what ESRIRegAsm recorded in the registry
// (extensions and toolbars) loaded from there. MainWindow.cs shows it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.SystemUI;
using Microsoft.Win32;

namespace ArcMap
{
    /// <summary>
    /// Plays the host for add-ins. Each file given at start becomes a layer of one map. Classes
    /// registered under a category are looked up in HKEY_CLASSES_ROOT\CLSID, loaded from their
    /// CodeBase assemblies and handed this object as the hook. The map and the progressor raise
    /// Changed so the window can redraw.
    /// </summary>
    public class ArcMapApplication : IApplication, IMxApplication, IStatusBar, ITemplates
    {
        private readonly string m_documentPath;
        private readonly MxDocument m_document = new MxDocument();

        /// <summary>Opens the document: .shp files become feature layers, .tif raster layers.</summary>
        public ArcMapApplication(string documentPath, IEnumerable<string> layerFiles)
        {
            m_documentPath = Path.GetFullPath(documentPath);
            foreach (var file in layerFiles)
                m_document.FocusMap.AddLayer(OpenLayer(Path.GetFullPath(file)));
            ESRI.ArcGIS.Geoprocessor.Geoprocessor.OpenMap = m_document.FocusMap;
        }

        public IDocument Document { get { return m_document; } }
        public ITemplates Templates { get { return this; } }
        public IStatusBar StatusBar { get { return this; } }
        public IStepProgressor ProgressBar { get; } = new StepProgressor();
        public int hWnd { get; set; }
        public int Count { get { return 1; } }
        /// <summary>
        /// Lists only the document's path, so Count is 1; ArcMap's list also holds the templates
        /// the document is based on, with the document last.
        /// </summary>
        public string this[int index] { get { return new[] { m_documentPath }[index]; } }
        internal Map Map { get { return m_document.FocusMap; } }

        private static ILayer OpenLayer(string file)
        {
            string folder = Path.GetDirectoryName(file), name = Path.GetFileName(file);
            if (Path.GetExtension(file).Equals(".tif", StringComparison.OrdinalIgnoreCase))
            {
                var raster = new RasterLayerClass();
                raster.CreateFromDataset(((IRasterWorkspace)new RasterWorkspaceFactory().OpenFromFile(folder, 0)).OpenRasterDataset(name));
                return raster;
            }
            var workspace = (IFeatureWorkspace)new ShapefileWorkspaceFactory().OpenFromFile(folder, 0);
            var layer = new FeatureLayer { FeatureClass = workspace.OpenFeatureClass(name) };
            layer.Name = layer.FeatureClass.AliasName;
            return layer;
        }

        /// <summary>Each registered extension, started with the application.</summary>
        public List<IExtension> StartExtensions()
        {
            var extensions = new List<IExtension>();
            foreach (var clsid in Registered(MxExtension.CATID))
            {
                var extension = (IExtension)Create(clsid);
                object hook = this;
                extension.Startup(ref hook);
                extensions.Add(extension);
            }
            return extensions;
        }

        /// <summary>Each registered toolbar with its items, created by ProgId and given the application.</summary>
        public List<KeyValuePair<BaseToolbar, List<KeyValuePair<ICommand, bool>>>> CreateToolbars()
        {
            var toolbars = new List<KeyValuePair<BaseToolbar, List<KeyValuePair<ICommand, bool>>>>();
            foreach (var clsid in Registered(MxCommandBars.CATID))
            {
                var toolbar = (BaseToolbar)Create(clsid);
                var items = new List<KeyValuePair<ICommand, bool>>();
                foreach (var item in toolbar.Items)
                {
                    var command = (ICommand)CreateByProgId(item.Key);
                    command.OnCreate(this);
                    items.Add(new KeyValuePair<ICommand, bool>(command, item.Value));
                }
                toolbars.Add(new KeyValuePair<BaseToolbar, List<KeyValuePair<ICommand, bool>>>(toolbar, items));
            }
            return toolbars;
        }

        private static IEnumerable<string> Registered(string category)
        {
            using (var classes = Registry.ClassesRoot.OpenSubKey("CLSID"))
            {
                if (classes == null)
                    return new string[0];
                return classes.GetSubKeyNames()
                    .Where(clsid => classes.OpenSubKey(clsid + @"\Implemented Categories\" + category) != null).ToList();
            }
        }

        public static object CreateByProgId(string progId)
        {
            using (var key = Registry.ClassesRoot.OpenSubKey(progId + @"\CLSID"))
            {
                if (key == null)
                    throw new ArgumentException("Not registered: " + progId);
                return Create((string)key.GetValue(""));
            }
        }

        private static readonly HashSet<string> AddInFolders = new HashSet<string>();

        /// <summary>What an add-in needs, of whatever version, is taken from the add-in's folder.</summary>
        private static Assembly ResolveFromAddInFolders(object sender, ResolveEventArgs e)
        {
            string file = new AssemblyName(e.Name).Name + ".dll";
            var path = AddInFolders.Select(folder => Path.Combine(folder, file)).FirstOrDefault(File.Exists);
            return path == null ? null : Assembly.LoadFrom(path);
        }

        /// <summary>
        /// Loads the CodeBase assembly and calls the class's constructor directly, where ArcMap
        /// creates components through COM; an add-in's references are then looked up in every
        /// add-in folder seen so far.
        /// </summary>
        private static object Create(string clsid)
        {
            using (var server = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + clsid + @"\InprocServer32"))
            {
                string codeBase = (string)server.GetValue("CodeBase");
                if (AddInFolders.Count == 0)
                    AppDomain.CurrentDomain.AssemblyResolve += ResolveFromAddInFolders;
                AddInFolders.Add(Path.GetDirectoryName(codeBase));
                var assembly = Assembly.LoadFrom(codeBase);
                return Activator.CreateInstance(assembly.GetType((string)server.GetValue("Class"), true));
            }
        }
    }

    internal class MxDocument : IMxDocument, IActiveView
    {
        public Map FocusMap { get; } = new Map();
        IMap IMxDocument.FocusMap { get { return FocusMap; } }
        IMap IActiveView.FocusMap { get { return FocusMap; } }
        public IActiveView ActiveView { get { return this; } }

        public void UpdateContents()
        {
            FocusMap.OnChanged();
        }

        public void Refresh()
        {
            FocusMap.OnChanged();
        }
    }

    internal class Map : IMap
    {
        private readonly List<ILayer> m_layers = new List<ILayer>();

        /// <summary>Raised when a layer is added or the contents are updated.</summary>
        public event Action Changed;

        public int LayerCount { get { return m_layers.Count; } }
        public IList<ILayer> Layer { get { return m_layers.AsReadOnly(); } }

        /// <summary>
        /// Ignores both arguments and lists every layer, where ArcMap filters by the interface the
        /// UID names and, when recursive, descends into group layers.
        /// </summary>
        public IEnumLayer get_Layers(UID uid, bool recursive)
        {
            return new LayerEnumerator(m_layers.ToList());
        }

        public void AddLayer(ILayer layer)
        {
            m_layers.Insert(0, layer);
            OnChanged();
        }

        internal void OnChanged()
        {
            Changed?.Invoke();
        }
    }

    internal class LayerEnumerator : IEnumLayer
    {
        private readonly Queue<ILayer> m_layers;

        internal LayerEnumerator(IEnumerable<ILayer> layers)
        {
            m_layers = new Queue<ILayer>(layers);
        }

        public ILayer Next()
        {
            return m_layers.Count > 0 ? m_layers.Dequeue() : null;
        }
    }

    public class StepProgressor : IStepProgressor
    {
        /// <summary>Raised on every change, so the status bar can show it.</summary>
        public event Action Changed;

        public int Position { get; set; }
        public int MinRange { get; set; }
        public int MaxRange { get; set; }
        public int StepValue { get; set; }
        public string Message { get; set; }
        public bool Visible { get; private set; }

        public void Step()
        {
            Position = Math.Min(Position + StepValue, MaxRange);
            Changed?.Invoke();
        }

        public void Show()
        {
            Visible = true;
            Changed?.Invoke();
        }

        public void Hide()
        {
            Visible = false;
            Changed?.Invoke();
        }
    }
}
