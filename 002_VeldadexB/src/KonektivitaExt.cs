using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using System;
using System.Linq;
using System.Runtime.InteropServices;
namespace VeldadexB
{
  /// <summary>
  /// COM-visible extension the host loads by this GUID and ProgId. The toolbar commands read its
  /// state through IsExtensionEnabled.
  /// </summary>
  [Guid("fc70e93f-3618-4dab-9458-d34d1b0db71e")]
  [ClassInterface(ClassInterfaceType.None)]
  [ProgId("VeldadexB.KonektivitaExt")]
  public class KonektivitaExt : IExtension, IExtensionConfig, IPersistVariant
  {

    #region ESRI Component Category Registrar generated code
    /// <summary>
    /// Ensure that this dll is registered as an extension when the Register COM method is invoked
    /// </summary>
    /// <param name="registerType">Generic type</param>
    [ComVisible(false)]
    [ComRegisterFunction()]
    static private void RegisterFunction(Type registerType)
    {
      ArcGISCategoryRegistration(registerType);
    }

    /// <summary>
    /// Make the class unregistered with ArcGIS Extension category.
    /// </summary>
    /// <param name="registerType">The type of the parameter is Generic Type</param>
    /// <remarks>
    /// UnregisterFunction is a static method and called when unregistering a dll as an ArcGIS Extension.
    /// </remarks>
    [ComVisible(false)]
    [ComUnregisterFunction()]
    static private void UnregisterFunction(Type registerType)
    {
      ArcGISCategoryUnregistration(registerType);
    }

    /// <summary>
    /// Method to add component category to the assembly's Component Category registry entry
    /// </summary>
    /// <param name="registerType">Generic type</param>
    static private void ArcGISCategoryRegistration(Type registerType)
    {
      // Doubled braces escape to literal braces, so the key ends in the GUID wrapped in {}, as the
      // CLSID hive expects.
      string regKey = string.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}",
                                      registerType.GUID);
      MxExtension.Register(regKey);
    }

    /// <summary>
    /// Method to remove component category from the assembly's Component Category registry entry
    /// </summary>
    /// <param name="registerType">Generic type</param>
    static private void ArcGISCategoryUnregistration(Type registerType)
    {
      string regKey = string.Format(@"HKEY_CLASSES_ROOT\CLSID\{{{0}}}",
                                      registerType.GUID);
      MxExtension.Unregister(regKey);
    }
    #endregion

    private IApplication m_application;
    /// <summary>
    /// Static so the commands can query it without holding this instance. Its zero default means no
    /// state has been set yet.
    /// </summary>
    static esriExtensionState m_enableState;
    #region IExtension Members

    //must be the same as the addin filename name
    public string Name
    {
      get { return "KonektivitaExt"; }
    }

    public void Shutdown()
    {
      m_application = null;
    }

    public void Startup(ref object initializationData)
    {
      m_application = initializationData as IApplication;
      if (m_application == null) return;
    }

    #endregion

    #region IExtensionConfig Members

    //displayed in the extensions list on the configure dialog extensions tab
    public string Description
    {
      get { return "Koner\r\nCopyright © VELBEVEL  2018\r\n\r\n"; }
    }

    //displayed in the extensions list on the configure dialog extensions tab
    public string ProductName
    {
      get { return "Konektivita"; }

    }

    public esriExtensionState State
    {
      get { return m_enableState; }
      set
      {
        // A repeated request is ignored only after a state has been set. The first assignment,
        // while the field is still 0, always runs through the switch.
        if((m_enableState != 0) && (value == m_enableState))
          return;

        switch(value)
        {
          case esriExtensionState.esriESEnabled:
            // An extension marked unavailable cannot be enabled. The COMException reaches the
            // host's extension dialog.
            if(m_enableState == esriExtensionState.esriESUnavailable)
              throw new COMException("Cannot enable extension");
            m_enableState = StateCheck(requestEnable: true);
            break;
          // An unset state (0) is handled the same as an explicit disable.
          case 0:
          case esriExtensionState.esriESDisabled:
            var stateRequest = StateCheck(requestEnable: false);
            if(stateRequest != m_enableState)
              m_enableState = stateRequest;
            break;
        }
      }
    }

    /// <summary>
    /// Always grants the request: enabling yields Enabled and anything else yields Disabled. No
    /// licence or data check happens here.
    /// </summary>
    private esriExtensionState StateCheck(bool requestEnable)
    {
      if(requestEnable)
        return esriExtensionState.esriESEnabled;

      return esriExtensionState.esriESDisabled;
    }

    #endregion

    #region IPersistVariant Members

    /// <summary>
    /// UID is currently unused by ArcMap.
    /// </summary>
    public UID ID
    {
      get
      {
        UID extensionUID = new UIDClass();
        // The "B" format gives the GUID in braces, matching the registry form used at
        // registration.
        extensionUID.Value = this.GetType().GUID.ToString("B");
        return extensionUID;
      }
    }

    /// <summary>
    /// Load extension settings from stream.
    /// </summary>
    /// <param name="Stream">Stream to load from.</param>
    public void Load(IVariantStream Stream)
    {
      // Nothing is read or written, so no setting survives between sessions. The stream is only
      // released.
      Marshal.ReleaseComObject(Stream);
      return;
    }

    /// <summary>
    /// Save extension settings to stream.
    /// </summary>
    /// <param name="Stream">Stream to save to.</param>
    public void Save(IVariantStream Stream)
    {
      Marshal.ReleaseComObject(Stream);
      return;
    }

    #endregion

    #region Public Members
    /// <summary>
    /// Commands use this as their Enabled value, so they grey out whenever the extension is
    /// switched off.
    /// </summary>
    internal static bool IsExtensionEnabled()
    {
      if(m_enableState == esriExtensionState.esriESEnabled)
        return true;

      return false;
    }
    #endregion
  }
}
