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
    /// Command that opens the settings dialog.
    /// </summary>
    [Guid("ad50dc81-4e8c-4e5c-8448-b974b4d9919c")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("VeldadexB.Nastaveni")]
    public sealed class Nastaveni : BaseCommand
    {
        #region Private members
        private IApplication m_application;
        #endregion

        #region COM Registration Function(s)
        [ComRegisterFunction()]
        [ComVisible(false)]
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



        public Nastaveni()
        {
            // Same category as Navrhy, so both are listed together in the customize dialog.
            base.m_category = "Konektivita"; //localizable text
            base.m_caption = "Nastavení";  //localizable text 
            base.m_message = "Nastavení";  //localizable text
            base.m_toolTip = "Nastavení";  //localizable text 
            // m_name must stay unique among all commands in the host. Unlike the captions, it is
            // not localized.
            base.m_name = "Konektivita_Nastaveni";   //unique id, non-localizable (e.g. "MyCategory_ArcMapCommand")

            try
            {
                // Loads the embedded resource "Nastaveni.bmp" next to this type. A missing
                // resource is only traced, and the command still works without an icon.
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
            if (hook == null)
                return;

            m_application = hook as IApplication;
            // Publishes the application to shared helpers. A null hook returns before this line,
            // so an earlier value is kept.
            Helper.Application = m_application;
            //Disable if it is not ArcMap
            if (hook is IMxApplication)
                base.m_enabled = true;
            else
                base.m_enabled = false;
        }

        /// <summary>
        /// Occurs when this command is clicked
        /// </summary>
        public override void OnClick()
        {
            try
            {
                var f = new NastaveniForm();
                // The wrapper carrying the application is passed as the dialog owner. The dialog
                // therefore stays modal to the host window.
                f.ShowDialog(new ArcMapWrapper() { Application = m_application });
                f.Dispose();
            }
            catch (Exception ex)
            {
                // Any failure is shown in full rather than thrown, so it does not propagate into
                // the host.
                MessageBox.Show(ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Overrides the m_enabled flag set in OnCreate. Availability depends only on the extension
        /// state.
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
