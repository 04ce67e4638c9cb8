using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using System;
using System.Runtime.InteropServices;
namespace VeldadexB
{
  [ClassInterface(ClassInterfaceType.None)]
  [ProgId("VeldadexB.KonektivitaTB")]
  [Guid("335adae1-7ad9-4643-8280-81945ca1a3fb")]
  public sealed class KonektivitaTB : BaseToolbar
  {
    #region COM Registration Function(s)
    [ComRegisterFunction()]
    [ComVisible(false)]
    private static void RegisterFunction(Type registerType)
    {
      // Required for ArcGIS Component Category Registrar support
      ArcGISCategoryRegistration(registerType);
    }

    [ComUnregisterFunction()]
    [ComVisible(false)]
    private static void UnregisterFunction(Type registerType)
    {
      // Required for ArcGIS Component Category Registrar support
      ArcGISCategoryUnregistration(registerType);
    }

    #region ArcGIS Component Category Registrar generated code
    /// <summary>
    /// Required method for ArcGIS Component Category registration -
    /// Do not modify the contents of this method with the code editor.
    /// </summary>
    private static void ArcGISCategoryRegistration(Type registerType)
    {
      string regKey = string.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", registerType.GUID);
      MxCommandBars.Register(regKey);

    }
    /// <summary>
    /// Required method for ArcGIS Component Category unregistration -
    /// Do not modify the contents of this method with the code editor.
    /// </summary>
    private static void ArcGISCategoryUnregistration(Type registerType)
    {
      string regKey = string.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", registerType.GUID);
      MxCommandBars.Unregister(regKey);

    }

    #endregion
    #endregion

    /// <summary>
    /// Items are referenced by ProgId strings. Renaming a command's ProgId attribute without
    /// updating these strings drops it from the toolbar.
    /// </summary>
    public KonektivitaTB()
    {
      // Each BeginGroup starts a separator-delimited group. Settings sit in a group of their own,
      // after the two analysis commands.
      BeginGroup();
      AddItem("VeldadexB.Konektivita");
      AddItem("VeldadexB.Navrhy");
      BeginGroup();
      AddItem("VeldadexB.Nastaveni");

    }

    public override string Caption
    {
      get
      {
        return "Konektivita";
      }
    }

    public override string Name
    {
      get
      {
        return "Konektivita";
      }
    }
  }
}
