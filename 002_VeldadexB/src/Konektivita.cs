/*
 * ArcMap command that, when clicked, shows KonektForm as a modal dialog owned by ArcMap. COM
 * registration places it in the MxCommands category. OnCreate stores the application in a field
 * and in the static Helper.Application, which KonektForm reads to reach the map, so the command
 * must be created before the form is used. Clickability comes from
 * KonektivitaExt.IsExtensionEnabled.
 */
using ESRI.ArcGIS.ADF.CATIDs;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Framework;
using System.Windows.Forms;

namespace VeldadexB
{
    /// <summary>
    /// Spuštění výpočtu konektivity
    /// </summary>
    [Guid("75300513-c6a0-4c58-8a1c-64d44d6e2bc6")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("VeldadexB.Konektivita")]
    public sealed class Konektivita : ESRI.ArcGIS.ADF.BaseClasses.BaseCommand
    {
        #region COM Registration Function(s)
        /// <summary>
        /// Called by COM registration (for example regasm), so ArcMap can list the command under
        /// its commands category.
        /// </summary>
        [ComRegisterFunction]
        [ComVisible(false)]
        static void RegisterFunction(Type registerType)
        {
            ArcGISCategoryRegistration(registerType);
        }

        [ComUnregisterFunction]
        [ComVisible(false)]
        static void UnregisterFunction(Type registerType)
        {
            ArcGISCategoryUnregistration(registerType);
        }
        
        private static void ArcGISCategoryRegistration(Type registerType)
        {
            // Doubled braces yield literal braces, giving HKEY_CLASSES_ROOT\CLSID\{guid} for this
            // class.
            string regKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
            MxCommands.Register(regKey);
        }

        private static void ArcGISCategoryUnregistration(Type registerType)
        {
            string regKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
            MxCommands.Unregister(regKey);
        }
        #endregion

        private ESRI.ArcGIS.Framework.IApplication m_application;
        
        public Konektivita()
        {
            m_category = "Konektivita"; //localizable text 
            m_caption = "Konektivita";	//localizable text
            m_message = "Ohodnotí funkční a strukturní konektivitu území"; //localizable text
            m_toolTip = "Konektivita";  //localizable text
            m_name = "Konektivita_Konektivita";   //unique id, non-localizable (e.g. "MyCategory_ArcMapCommand")

            try
            {
                // Loads the embedded resource "Konektivita.bmp" next to this type. If it is
                // missing, the exception is only traced and the command has no icon.
                string pathName = GetType().Name + ".bmp";
                m_bitmap = new System.Drawing.Bitmap(GetType(), pathName);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message, "Invalid Bitmap");
            }
        }
        /// <summary>
        /// Occurs when this command is created
        /// </summary>
        /// <param name="hook">Instance of the application</param>
        public override void OnCreate(object hook)
        {
            // A null hook leaves both m_application and Helper.Application unchanged.
            if (hook == null)
                return;
            
            m_application = hook as IApplication;
            if (hook is ESRI.ArcGIS.ArcMapUI.IMxApplication)
                m_enabled = true;
            else
                m_enabled = false;
            // Helper.Application is static, so the last created command's application is the one
            // every form uses.
            Helper.Application = m_application;
        }
        /// <summary>
        /// Occurs when this command is clicked
        /// </summary>
        public override void OnClick()
        {
            try
            {
                KonektForm f = new KonektForm();
                // The wrapper is the owner passed to ShowDialog, so it must implement
                // IWin32Window.
                ArcMapWrapper wrap = new ArcMapWrapper() { Application = m_application };  //wrapper to pass to the form
                f.ShowDialog( wrap );
                // ShowDialog does not dispose the form, so it is released here after the dialog
                // closes.
                f.Dispose();
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.ToString(), e1.Source);
            }           
        }
        public override bool Enabled
        {
            get
            {
                // Overrides the base Enabled, so the command follows the extension's state and not
                // m_enabled.
                return KonektivitaExt.IsExtensionEnabled(); 
            }
        }
    }
}
