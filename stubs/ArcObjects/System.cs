// Stand-in for ArcObjects (ArcGIS Desktop), which no registry serves: the esriSystem, Framework,
// ArcMapUI and SystemUI types that 002_VeldadexB and the ArcMap stand-in call, and no more.
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;

namespace ESRI.ArcGIS.esriSystem
{
    public interface IStepProgressor
    {
        int Position { get; set; }
        int MinRange { get; set; }
        int MaxRange { get; set; }
        int StepValue { get; set; }
        string Message { get; set; }
        void Step();
        void Show();
        void Hide();
    }

    /// <summary>No member is 0: the extension reads 0 as "no state set yet".</summary>
    public enum esriExtensionState { esriESEnabled = 1, esriESDisabled = 2, esriESUnavailable = 4 }

    public interface UID
    {
        object Value { get; set; }
    }

    public class UIDClass : UID
    {
        public object Value { get; set; }
    }

    public interface IVariantStream { }

    public interface IPersistVariant
    {
        UID ID { get; }
        void Load(IVariantStream Stream);
        void Save(IVariantStream Stream);
    }

    public interface IExtension
    {
        string Name { get; }
        void Startup(ref object initializationData);
        void Shutdown();
    }

    public interface IExtensionConfig
    {
        string Description { get; }
        string ProductName { get; }
        esriExtensionState State { get; set; }
    }
}

namespace ESRI.ArcGIS.Framework
{
    public interface IApplication
    {
        IDocument Document { get; }
        ITemplates Templates { get; }
        IStatusBar StatusBar { get; }
        int hWnd { get; }
    }

    public interface IDocument { }

    /// <summary>The templates the application loaded; the last entry is the open document's path.</summary>
    public interface ITemplates
    {
        int Count { get; }
        string this[int index] { get; }
    }

    public interface IStatusBar
    {
        IStepProgressor ProgressBar { get; }
    }
}

namespace ESRI.ArcGIS.ArcMapUI
{
    public interface IMxApplication { }

    public interface IMxDocument : IDocument
    {
        IMap FocusMap { get; }
        IActiveView ActiveView { get; }
        void UpdateContents();
    }
}

namespace ESRI.ArcGIS.SystemUI
{
    /// <summary>What the host calls on each item of a toolbar.</summary>
    public interface ICommand
    {
        string Caption { get; }
        bool Enabled { get; }
        void OnCreate(object hook);
        void OnClick();
    }
}
