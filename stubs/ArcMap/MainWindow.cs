// Stand-in for ArcMap's window (ArcGIS Desktop): the document's layers, the Extensions check
// boxes, the registered toolbars and a status bar with the progressor.
//   ArcMap.exe <map document path> [layer files...]
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;

namespace ArcMap
{
    /// <summary>
    /// Shows the stub host. A list of the map's layers is redrawn on each map change. Check boxes
    /// in an Extensions menu set each extension's state and then show the state it keeps. Each
    /// registered toolbar gets a strip whose buttons call OnClick, and a status bar follows the
    /// progressor. Button Enabled states are polled every 250 ms and after each state change.
    /// </summary>
    public class MainWindow : Form
    {
        private readonly ArcMapApplication m_application;
        private readonly ListBox m_layers = new ListBox { Dock = DockStyle.Fill, Name = "layers" };
        private readonly ToolStripStatusLabel m_message = new ToolStripStatusLabel();
        private readonly ToolStripProgressBar m_progress = new ToolStripProgressBar { Visible = false };
        private readonly Timer m_enabling = new Timer { Interval = 250 };

        public MainWindow(ArcMapApplication application)
        {
            m_application = application;
            Text = "ArcMap - " + Path.GetFileName(application.Templates[application.Templates.Count - 1]);
            Width = 640;
            Height = 480;
            Controls.Add(m_layers);
            var status = new StatusStrip();
            status.Items.AddRange(new ToolStripItem[] { m_message, m_progress });
            Controls.Add(status);

            var extensionsMenu = new ToolStripMenuItem("Extensions");
            foreach (var extension in application.StartExtensions())
            {
                var config = (IExtensionConfig)extension;
                var check = new ToolStripMenuItem(config.ProductName) { CheckOnClick = true, ToolTipText = config.Description };
                check.CheckedChanged += (s, e) => SetState(config, check);
                extensionsMenu.DropDownItems.Add(check);
            }
            var menu = new MenuStrip();
            menu.Items.Add(extensionsMenu);

            foreach (var toolbar in application.CreateToolbars())
            {
                var strip = new ToolStrip { Text = toolbar.Key.Caption, Name = toolbar.Key.Name };
                foreach (var item in toolbar.Value)
                {
                    if (item.Value && strip.Items.Count > 0)
                        strip.Items.Add(new ToolStripSeparator());
                    var command = item.Key;
                    var button = new ToolStripButton(command.Caption) { Tag = command };
                    if (command is BaseCommand baseCommand)
                    {
                        button.Image = baseCommand.Bitmap;
                        button.ToolTipText = baseCommand.Tooltip;
                    }
                    button.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                    button.Click += (s, e) => command.OnClick();
                    strip.Items.Add(button);
                }
                Controls.Add(strip);
            }
            Controls.Add(menu);
            MainMenuStrip = menu;

            application.Map.Changed += ShowLayers;
            var progressor = (StepProgressor)application.ProgressBar;
            progressor.Changed += () => ShowProgress(progressor);
            m_enabling.Tick += (s, e) => EnableCommands();
            m_enabling.Start();
            ShowLayers();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            m_application.hWnd = Handle.ToInt32();
        }

        private void SetState(IExtensionConfig config, ToolStripMenuItem check)
        {
            try
            {
                config.State = check.Checked ? esriExtensionState.esriESEnabled : esriExtensionState.esriESDisabled;
            }
            catch (COMException ex)
            {
                MessageBox.Show(this, ex.Message, config.ProductName);
            }
            check.Checked = config.State == esriExtensionState.esriESEnabled;
            EnableCommands();
        }

        private void EnableCommands()
        {
            foreach (var strip in Controls.OfType<ToolStrip>())
                foreach (var button in strip.Items.OfType<ToolStripButton>())
                    button.Enabled = ((ESRI.ArcGIS.SystemUI.ICommand)button.Tag).Enabled;
        }

        private void ShowLayers()
        {
            m_layers.Items.Clear();
            var map = m_application.Map;
            for (int i = 0; i < map.LayerCount; i++)
                m_layers.Items.Add(map.Layer[i].Name + (map.Layer[i] is IRasterLayer ? "  (raster)" : "  (features)"));
        }

        private void ShowProgress(StepProgressor progressor)
        {
            m_message.Text = progressor.Visible ? progressor.Message : "";
            m_progress.Visible = progressor.Visible;
            m_progress.Minimum = progressor.MinRange;
            m_progress.Maximum = Math.Max(progressor.MaxRange, progressor.MinRange);
            m_progress.Value = Math.Max(m_progress.Minimum, Math.Min(progressor.Position, m_progress.Maximum));
            Update();
        }

        [STAThread]
        private static void Main(string[] args)
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            var application = new ArcMapApplication(args[0], args.Skip(1));
            System.Windows.Forms.Application.Run(new MainWindow(application));
        }
    }
}
