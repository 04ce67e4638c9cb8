using System;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.ADF.BaseClasses;
using System.Windows.Forms;

namespace VeldadexB
{
  /// <summary>
  /// Command that opens the dialog with potential sites for proposed measures.
  /// </summary>
  [Guid("51a90955-8e97-4a1f-ac49-6f4470d58b6f")]
  [ClassInterface(ClassInterfaceType.None)]
  [ProgId("VeldadexB.Navrhy")]
  public sealed class Navrhy : BaseCommand
  {
    #region Private members
    /// <summary>
    /// Kept from OnCreate and handed to the dialog as its owner context.
    /// </summary>
    private IApplication m_application;
    #endregion

    #region COM Registration Function(s)
    [ComVisible(false)]
    [ComRegisterFunction()]
    static void RegisterFunction(Type registerType)
    {
      // Required for ArcGIS Component Category Registrar support
      ArcGISCategoryRegistration(registerType);
    }

    [ComUnregisterFunction()]
    [ComVisible(false)]
    static void UnregisterFunction(Type registerType)
    {
      // Required for ArcGIS Component Category Registrar support
      ArcGISCategoryUnregistration(registerType);
    }

    #region ArcGIS Component Category Registrar generated code
    /// <summary>
    /// Required method for ArcGIS Component Category registration -
    /// Do not modify the contents of this method with the code editor.
    /// </summary>
    static void ArcGISCategoryRegistration(Type registerType)
    {
      string regKey = string.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", registerType.GUID);
      MxCommands.Register(regKey);

    }
    /// <summary>
    /// Required method for ArcGIS Component Category unregistration -
    /// Do not modify the contents of this method with the code editor.
    /// </summary>
    static void ArcGISCategoryUnregistration(Type registerType)
    {
      string regKey = string.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", registerType.GUID);
      MxCommands.Unregister(regKey);

    }

    #endregion
    #endregion

    public Navrhy()
    {
      // Shares the "Konektivita" category with the settings command.
      base.m_category = "Konektivita"; //localizable text
      base.m_caption = "Návrh opatření";  //localizable text 
      base.m_message = "Potenciální místa návrhu";  //localizable text
      base.m_toolTip = "Potenciální místa návrhu";  //localizable text 
      // Must stay unique among the host's commands and must not be localized.
      base.m_name = "Konektivita_Navrhy";   //unique id, non-localizable (e.g. "MyCategory_ArcMapCommand")

      try
      {
        // Resource name is "Navrhy.bmp". A failure only costs the icon.
        string bitmapResourceName = GetType().Name + ".bmp";
        base.m_bitmap = new System.Drawing.Bitmap(GetType(), bitmapResourceName);
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine(ex.Message, "Invalid Bitmap");
      }
    }

    #region Overriden Class Methods

    /// <summary>
    /// Occurs when this command is created
    /// </summary>
    /// <param name="hook">Instance of the application</param>
    public override void OnCreate(object hook)
    {
      // Without a hook, neither the application nor Helper.Application is set.
      if (hook == null)
        return;

      m_application = hook as IApplication;

      //Disable if it is not ArcMap
      if (hook is IMxApplication)
        base.m_enabled = true;
      else
        base.m_enabled = false;
      // Both commands assign Helper.Application in OnCreate, so whichever is created last sets the
      // value, from the same host.
      Helper.Application = m_application;
    }

    /// <summary>
    /// Occurs when this command is clicked
    /// </summary>
    public override void OnClick()
    {
      try
      {
        var f = new NavrhyKonForm();
        // Any exception from building or showing the form is caught and displayed instead of
        // reaching the host.
        f.ShowDialog(new ArcMapWrapper(){Application = m_application});
        f.Dispose();
      }
      catch(Exception ex)
      {
        MessageBox.Show(ex.ToString());
      }
    }
    #endregion

    /// <summary>
    /// Enabled follows only the extension state and ignores the ArcMap check made in OnCreate.
    /// </summary>
    public override bool Enabled
    {
      get
      {
        return KonektivitaExt.IsExtensionEnabled();
      }
    }
  }
}
