/*
 * Dialog that takes a raster layer and a feature layer from the active map, plus an area typed by
 * the user, then derives a lower raster threshold and writes a selected raster. On load it fills
 * the two combo boxes from the map and sets the working folders. The run button chains four steps:
 * a zonal statistics table in the temp folder, a scan of that table for its lowest MIN, the
 * threshold formula, and a second geoprocessing step whose output is added to the map.
 */
using System;
using System.IO;
using System.Globalization;
using System.Windows.Forms;

using System.ComponentModel;

using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.Geoprocessor;
using ESRI.ArcGIS.SpatialAnalystTools;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;

namespace VeldadexB
{
    public class NavrhyKonForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set in the Load handler and read by the run handler; the temp folder receives the
        /// intermediate konstat.dbf and is emptied on every load.
        /// </summary>
        string TempDir;
        string ProjectDir;
        /// <summary>
        /// Folder for the final sel.tif output, taken from the active document path with the
        /// NavrhyKon argument.
        /// </summary>
        string SpecDir;

        #region Vygenerováno

        private System.ComponentModel.IContainer components;


        private System.Windows.Forms.Label lblMinRoz;
        private System.Windows.Forms.Label lblMinSRi;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnRunNavrhy;
        private System.Windows.Forms.TextBox txtMaxArea;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cmbDruhy;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cmbSRi;
        private System.Windows.Forms.Label label3;


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NavrhyKonForm));
            this.lblMinRoz = new System.Windows.Forms.Label();
            this.lblMinSRi = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnRunNavrhy = new System.Windows.Forms.Button();
            this.txtMaxArea = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cmbDruhy = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbSRi = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblMinRoz
            // 
            this.lblMinRoz.AutoSize = true;
            this.lblMinRoz.Location = new System.Drawing.Point(130, 137);
            this.lblMinRoz.Name = "lblMinRoz";
            this.lblMinRoz.Size = new System.Drawing.Size(79, 13);
            this.lblMinRoz.TabIndex = 32;
            this.lblMinRoz.Text = "Min SRi Návrh:";
            // 
            // lblMinSRi
            // 
            this.lblMinSRi.AutoSize = true;
            this.lblMinSRi.Location = new System.Drawing.Point(15, 137);
            this.lblMinSRi.Name = "lblMinSRi";
            this.lblMinSRi.Size = new System.Drawing.Size(47, 13);
            this.lblMinSRi.TabIndex = 33;
            this.lblMinSRi.Text = "Min SRi:";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(73, 176);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 30;
            this.btnCancel.Text = "Zruš";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnRunNavrhy
            // 
            this.btnRunNavrhy.Location = new System.Drawing.Point(154, 176);
            this.btnRunNavrhy.Name = "btnRunNavrhy";
            this.btnRunNavrhy.Size = new System.Drawing.Size(100, 23);
            this.btnRunNavrhy.TabIndex = 31;
            this.btnRunNavrhy.Text = "Spusť výpočet";
            this.btnRunNavrhy.UseVisualStyleBackColor = true;
            this.btnRunNavrhy.Click += new System.EventHandler(this.btnRunNavrhy_Click);
            // 
            // txtMaxArea
            // 
            this.txtMaxArea.Location = new System.Drawing.Point(154, 99);
            this.txtMaxArea.Name = "txtMaxArea";
            this.txtMaxArea.Size = new System.Drawing.Size(103, 20);
            this.txtMaxArea.TabIndex = 29;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 102);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(112, 13);
            this.label7.TabIndex = 28;
            this.label7.Text = "Návrhová plocha (m²):";
            // 
            // cmbDruhy
            // 
            this.cmbDruhy.FormattingEnabled = true;
            this.cmbDruhy.Location = new System.Drawing.Point(84, 50);
            this.cmbDruhy.Name = "cmbDruhy";
            this.cmbDruhy.Size = new System.Drawing.Size(173, 21);
            this.cmbDruhy.TabIndex = 27;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 53);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(68, 13);
            this.label4.TabIndex = 26;
            this.label4.Text = "Výskyt druhů";
            // 
            // cmbSRi
            // 
            this.cmbSRi.FormattingEnabled = true;
            this.cmbSRi.Location = new System.Drawing.Point(84, 23);
            this.cmbSRi.Name = "cmbSRi";
            this.cmbSRi.Size = new System.Drawing.Size(173, 21);
            this.cmbSRi.TabIndex = 25;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 26);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(52, 13);
            this.label3.TabIndex = 24;
            this.label3.Text = "Rastr SRi";
            // 
            // NavrhyKonForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 220);
            this.Controls.Add(this.lblMinRoz);
            this.Controls.Add(this.lblMinSRi);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnRunNavrhy);
            this.Controls.Add(this.txtMaxArea);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.cmbDruhy);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cmbSRi);
            this.Controls.Add(this.label3);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "NavrhyKonForm";
            this.Text = "Návrhy opatření";
            this.Load += new System.EventHandler(this.NavrhyKonForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #endregion

        public NavrhyKonForm()
        {
            InitializeComponent();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void NavrhyKonForm_Load(object sender, System.EventArgs e)
        {
            PopulateCombos();
            TempDir = Helper.GetTempDir();
            ProjectDir = Helper.GetActiveDocumentPath("");
            SpecDir = Helper.GetActiveDocumentPath("NavrhyKon");
            // Clearing the temp folder here means an intermediate table from an earlier dialog
            // session never carries over into a new one.
            Helper.DeleteFilesAndFoldersInFolder(TempDir);
        }

        private void PopulateCombos()
        {
            IMxDocument pDoc = Helper.Application.Document as IMxDocument;
            IMap pMap = pDoc.FocusMap;
            // A null UID with recursive true enumerates every layer, including ones nested inside
            // group layers.
            IEnumLayer pLayers = pMap.get_Layers(null, true);
            ILayer pLayer = pLayers.Next();

            while (pLayer != null)
            {
                // Feature layers feed the species combo and raster layers the SRi combo; any other
                // layer type is skipped.
                if (pLayer is IFeatureLayer)
                {
                    cmbDruhy.Items.Add(pLayer.Name);
                }
                else if (pLayer is IRasterLayer)
                {
                    cmbSRi.Items.Add(pLayer.Name);
                }
                pLayer = pLayers.Next();
            }
        }

        private void btnRunNavrhy_Click(object sender, System.EventArgs e)
        {
            // Without both selections the click does nothing and shows no message; the area text
            // box is not checked here.
            if (cmbDruhy.SelectedItem == null || cmbSRi.SelectedItem == null)
            {
                return;
            }

            IDocument pDoc = Helper.Application.Document;
            IFeatureLayer pDruhLayer = Helper.GetLayerByName(cmbDruhy.SelectedItem.ToString()) as IFeatureLayer;
            var pDruhFClass = pDruhLayer.FeatureClass;
            IRasterLayer pSRiLayer = Helper.GetLayerByName(cmbSRi.SelectedItem.ToString()) as IRasterLayer;
            var pSRiRast = pSRiLayer.Raster;

            try
            {
                //
                // ZonStat Tabulka
                //

                ZonalStatisticsAsTable pZonStat = new ZonalStatisticsAsTable();
                pZonStat.in_value_raster = pSRiLayer;
                pZonStat.in_zone_data = pDruhLayer;
                pZonStat.out_table = TempDir + "\\konstat.dbf";
                // Zoning by FID makes each feature its own zone, so the table holds one MIN per
                // feature.
                pZonStat.zone_field = "FID";

                Geoprocessor pGp = new Geoprocessor();
                pGp.OverwriteOutput = true;

                pGp.AddOutputsToMap = false;
                // OverwriteOutput lets repeated runs replace konstat.dbf, and AddOutputsToMap
                // false keeps this intermediate table out of the map.
                pGp.Execute(pZonStat, null);

                //
                // Minimum ze ZonStat Tabulky
                //
                IWorkspaceFactory pWorksFact = new ShapefileWorkspaceFactoryClass();
                // The dbf is read through a shapefile workspace opened on the temp folder; the
                // table name passed on is just the file name konstat.dbf.
                IWorkspace pWork = pWorksFact.OpenFromFile(TempDir, 0);
                IFeatureWorkspace pFWork = pWork as IFeatureWorkspace;
                string tableName = Path.GetFileName(TempDir + "\\konstat.dbf");
                ITable pTable = pFWork.OpenTable(tableName);

                ESRI.ArcGIS.Geodatabase.ICursor pCursor = pTable.Search(null, false);
                IRow pRow = pCursor.NextRow();

                // Starting at double.MaxValue lets the first row always become the minimum; an
                // empty table is rejected just below and reported through the catch block.
                double minSRi = double.MaxValue;

                if (pRow == null)
                {
                    throw new System.Exception("Prázdná tabulka!");
                }

                int minHodnotaFieldIndex = pRow.Fields.FindField("MIN");

                while (pRow != null)
                {
                    double hodnota = Convert.ToDouble(pRow.get_Value(minHodnotaFieldIndex));

                    if (hodnota < minSRi)
                    {
                        minSRi = hodnota;
                    }

                    pRow = pCursor.NextRow();
                }

                //
                // Výpočet navrhované minimální hodnoty SRi
                //
                double availableArea = Convert.ToDouble(txtMaxArea.Text);
                // The area above is parsed with the current culture, so empty or non-numeric text
                // throws and ends in the message box.
                double deltaS = 0.2;

                // Poměr
                double poměr = availableArea / Math.Pow(Helper.Rozliseni, 2);
                double poměrMocDeltaS = Math.Pow(poměr, deltaS);

                // Dividing by the ratio raised to 0.2 lowers the threshold as the area grows. For
                // example, an area of 10000 with Helper.Rozliseni 10 gives a ratio of 100 and
                // 100^0.2 ≈ 2.512, so a minSRi of 5 yields minRoz ≈ 1.99; an area equal to
                // Helper.Rozliseni squared leaves minSRi unchanged.
                double minRoz = minSRi / poměrMocDeltaS;

                lblMinSRi.Text = string.Format("Min SRi:{0:0.00}", minSRi);
                lblMinRoz.Text = string.Format("Min SRi Navrh:{0:0.00}", minRoz);

                //
                // Selekce na základě minimální hodnoty a výstup layeru
                //
                Test pSelect = new Test();
                pSelect.in_raster = pSRiLayer;
                // Invariant culture keeps a dot as the decimal separator in the expression
                // whatever the system locale; the range runs from minRoz up to but excluding
                // minSRi.
                pSelect.where_clause = string.Format(CultureInfo.InvariantCulture, "Value >= {0} AND Value < {1}", minRoz, minSRi);
                pSelect.out_raster = SpecDir + "\\sel.tif";

                pGp = new Geoprocessor();
                // Unlike the zonal table, this output is added to the map.
                pGp.AddOutputsToMap = true;
                pGp.OverwriteOutput = true;
                pGp.Execute(pSelect, null);
            }
            catch (Exception ex)
            {
                // Any geoprocessing, parsing or table error inside the block ends here as a
                // message box, leaving the form open.
                MessageBox.Show(ex.Message, ex.Source);
            }
        }
    }
}
