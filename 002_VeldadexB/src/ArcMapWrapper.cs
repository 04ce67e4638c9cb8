/*
 * Wraps the host application's window handle as an IWin32Window, reading hWnd afresh on every
 * Handle access.
 */
using ESRI.ArcGIS.Framework;
using System;
using System.Windows.Forms;

namespace VeldadexB
{
    public class ArcMapWrapper : IWin32Window
    {

        public IApplication Application { get; set; }

        public IntPtr Handle { get { return new IntPtr(this.Application.hWnd); } }
    }

}
