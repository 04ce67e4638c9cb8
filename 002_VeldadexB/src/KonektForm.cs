/*
 * Windows Forms dialog inside ArcMap for scoring habitat connectivity from an interest-area layer,
 * a land-use layer, a distance method and an optional cost raster. Both buttons first buffer the
 * interest area into a shapefile in ProjectDir. They then select land-use features with idkat = 1,
 * clip them by that buffer, add the clip to the map and renumber its Id field. The SRi button
 * passes the clipped habitats to Helper.RastrKonektivity with EucDistance or CostDistance and
 * saves the result to the chosen tif. The Si button instead writes a distance-decayed score for
 * every habitat into an Si field. KonektForm_Load must run first, because it fills the combos,
 * resolves the directories and fetches the progressor that Info and Helper share.
 */
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataManagementTools;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geoprocessor;
using ESRI.ArcGIS.GeoAnalyst;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.SpatialAnalystTools;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using esri = ESRI;
using System.Linq;
namespace VeldadexB
{
    public class KonektForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set once in KonektForm_Load. TempDir and SpecDir are emptied at the start of each SRi
        /// run, and ProjectDir receives the buffer and clip shapefiles and is where the save dialog
        /// opens.
        /// </summary>
        private string TempDir;
        private string ProjectDir;
        private string SpecDir;
        private string SimDir;
        /// <summary>
        /// Display text of the chosen cmbSpatialMethod item, copied by its change handler. It is
        /// compared with the literal "Euklidovská vzdálenost", so the combo items and that literal
        /// must match exactly or the cost-distance branch is taken.
        /// </summary>
        private string MetodaVypoctu;
        private IStatusBar pStatusBar;
        /// <summary>
        /// Taken from the ArcMap status bar in Load and also stored in Helper.pProgBar, so messages
        /// from this form and from Helper go to one progressor.
        /// </summary>
        private IStepProgressor pProgBar;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox grpVystupy;
        private System.Windows.Forms.Button btnSelectDestFile;
        private System.Windows.Forms.TextBox txtSaveTo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox grpVstupy;
        private System.Windows.Forms.ComboBox cmbInterestArea;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmbPriceRaster;
        private System.Windows.Forms.Label lblPrice;
        private System.Windows.Forms.ComboBox cmbSpatialMethod;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cmbLanduse;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button computeSi;
        private System.Windows.Forms.Button btnRunKonekt;

        public KonektForm()
        {
            InitializeComponent();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Writes to the shared progressor, which is null until KonektForm_Load has run.
        /// </summary>
        private void Info(string message)
        {
            pProgBar.Message = message;
            pProgBar.Show();
        }

        /// <summary>
        /// Enumerates all layers of the focus map, including those inside group layers (no UID
        /// filter, recursive flag true). Feature layers go to both the interest-area and land-use
        /// combos, and raster layers to the cost-raster combo. Only names are stored, so later code
        /// finds the layers again by name through Helper.GetLayerByName.
        /// </summary>
        private void PopulateCombos()
        {
            IMxDocument pMxDoc = Helper.Application.Document as IMxDocument;
            IMap pMap = pMxDoc.FocusMap;
            IEnumLayer pEnumL = pMap.get_Layers(null, true);
            ILayer pLayer = pEnumL.Next();

            while (pLayer != null)
            {
                if (pLayer is IFeatureLayer)
                {
                    cmbInterestArea.Items.Add(pLayer.Name); 
                    cmbLanduse.Items.Add(pLayer.Name); 
                }
                if (pLayer is IRasterLayer)
                {
                    cmbPriceRaster.Items.Add(pLayer.Name); 
                }
                pLayer = pEnumL.Next();
            }
        }

        /// <summary>
        /// Only fills txtSaveTo with the chosen path. Cancelling leaves the previous text, and
        /// nothing here checks the path.
        /// </summary>
        private void btnSelectDestFile_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog SaveFileDiag = new SaveFileDialog();
            SaveFileDiag.Filter = "Soubory tif (*.tif)|*.tif|All files (*.*)|*.*";
            SaveFileDiag.InitialDirectory = ProjectDir;
            if (SaveFileDiag.ShowDialog() == DialogResult.OK)
            {
                txtSaveTo.Text = SaveFileDiag.FileName;
            }

        }

        // zpracování algoritmu výpočtu

        private void btnRunKonekt_Click(object sender, System.EventArgs e)
        {
            // The whole SRi run sits in this try, so any exception ends up in Helper.Display and
            // the form stays open. That includes the NullReferenceException from
            // SelectedItem.ToString() when a combo has no selection.
            try
            {
                // Mazání dočasných souborů a souborů v Konekt
                Info("Mažu soubory v dočasném adresáři a v adresáři výsledků konektivity.");
                // Results of the previous run are wiped before anything else, so these folders
                // must not hold files that should survive a run.
                Helper.DeleteFilesAndFoldersInFolder(SpecDir);
                Helper.DeleteFilesAndFoldersInFolder(TempDir);
                Helper.DeleteResultFile(txtSaveTo.Text);                

                IFeatureLayer pLandUse = Helper.GetLayerByName(cmbLanduse.SelectedItem.ToString()) as IFeatureLayer;
                IFeatureLayer pIArea = Helper.GetLayerByName(cmbInterestArea.SelectedItem.ToString()) as IFeatureLayer;

                IMxDocument pMxDoc = Helper.Application.Document as IMxDocument;

                // Vytvořit pufr s názvem pIArea.Name + "OV" a atributem ohraniceny 1
                Info("Vytvářím oblast vlivu.");
                // Output names derive from the interest-area layer name; a layer "Area" yields
                // ProjectDir\AreaOV.shp here and AreaZP.shp for the clip below.
                string nazev = pIArea.Name;
                string nazevOV = nazev + "OV";
                string ovPath = ProjectDir + "\\" + nazevOV + ".shp";

                Helper.GetBuffer(pIArea, ovPath, Helper.OblastVlivu);

                // The buffer is loaded as a layer because it is needed twice: as the clip mask and
                // as the first argument of RastrKonektivity.
                IFeatureLayer pOV = Helper.AddShapefileToMap(pMxDoc, ovPath);

                // Označuji habitaty

                Info("Označuji zdrojové habitaty.");
                string pZPHPath = ProjectDir + "\\" + "zdrojpl.shp";

                // The selection must be in place before Clip, because the clip is taken from the
                // selected source habitats.
                Helper.SelectLayerByAttribute(pLandUse, " idkat = 1 ");
                string pZPHClipName = ProjectDir + "\\" + nazev + "ZP" + ".shp";

                // Ořezu nově vytvořený pufr jako maskou výběrem
                Helper.Clip(pLandUse, pOV, pZPHClipName);
                // Adding the clip to the map gives access to its feature class, which is then
                // edited in place.
                IFeatureLayer pZPHClip = Helper.AddShapefileToMap(pMxDoc, pZPHClipName);

                IFeatureClass pSourceFC = pZPHClip.FeatureClass;

                // Přidáme k nově vytvořené třídě prvků atrbut Id a přepočítáme jeho hodnoty
                PridejAPrepocitejId(pSourceFC);

                Stopwatch stopWatch;
                IGPProcess pProcess;
                // Both stay null for the Euclidean method; RastrKonektivity then receives a null
                // resistance raster.
                IRasterLayer pResistLayer = null;
                IRaster pResistRaster = null;

                // Rezistenci počítáme podle Euklidovské vzdálenosti nebo podle nejmenší ceny
                if (MetodaVypoctu == "Euklidovská vzdálenost")
                {
                    pProcess = new EucDistance();
                }
                else
                {
                    // Any method text other than the Euclidean literal lands here, including the
                    // initial "Nejmenší cena" set during Load.
                    pProcess = new CostDistance();
                    // Získáme ze seznamu vrstev danou rezistenci pro nejmenší cesty
                    pResistLayer = Helper.GetLayerByName(cmbPriceRaster.SelectedItem.ToString()) as IRasterLayer;
                    // The as-cast gives null when the named layer is not a raster layer. The run
                    // then stops, but the files deleted and shapefiles created above stay as they
                    // are.
                    if (pResistLayer == null)
                    {
                        MessageBox.Show("Musíte zadat vrstvu rezistence pohybu!");
                        return;
                    }
                }
                // Same test as above, so the raster is read only when a cost layer was found.
                if (MetodaVypoctu != "Euklidovská vzdálenost")
                    pResistRaster = pResistLayer.Raster;

                // Začnu měřit dobu výkonu
                stopWatch = Stopwatch.StartNew();
                IRaster pRikRaster = Helper.RastrKonektivity(pOV, pSourceFC, pProcess, pResistRaster, SpecDir, TempDir, 0);
                IRasterDataset pRasterDataset = Helper.UlozRastr(txtSaveTo.Text, pRikRaster);
                Helper.AddRasterLayer(pMxDoc, pRasterDataset, null);
                // Výpočet SRi končí, konec měření doby
                stopWatch.Stop();

                // ElapsedMilliseconds is a long, so the division truncates to whole seconds; 2999
                // ms is shown as 2 s.
                MessageBox.Show(string.Format("Výpočet trval {0} s.", (stopWatch.ElapsedMilliseconds / 1000)));
                
                // The form closes only on success; after an exception it stays open for another
                // attempt.
                Close();
            }
            catch (Exception ex)
            {
                Helper.Display(ex, null, MessageBoxIcon.Hand);
            }
        }


        /// <summary>
        /// Ensures an integer Id field exists, then numbers every feature 1, 2, 3 … in cursor order
        /// inside one edit session on the feature class's workspace. If AddField throws, the
        /// message is only shown and the renumbering still runs. Existing Id values are overwritten
        /// on each call.
        /// </summary>
        private static void PridejAPrepocitejId(IFeatureClass pSourceFC)
        {
            // PŘIDÁME ID. 
            if (pSourceFC.Fields.FindField("Id") < 0)
            {
                IFieldEdit2 pFldEd = new FieldClass();
                pFldEd.Name_2 = "Id";
                pFldEd.Type_2 = esriFieldType.esriFieldTypeInteger;
                pFldEd.DefaultValue_2 = 0;
                try
                {
                    pSourceFC.AddField((IField)pFldEd);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, ex.Source);
                }
            }
            // PŘEPOČÍTEJ ID
            IDataset pDS = pSourceFC as IDataset;
            IWorkspace pWorkspace = pDS.Workspace;
            IWorkspaceEdit pWorkspaceEdit = pWorkspace as IWorkspaceEdit;
            // StartEditing(true) opens an undoable session. All Store calls fall inside one edit
            // operation and are saved together by StopEditing(true).
            pWorkspaceEdit.StartEditing(true);
            pWorkspaceEdit.StartEditOperation();
            // A non-recycling cursor (false) returns a separate object per row, as needed when
            // each fetched feature is modified and stored.
            IFeatureCursor pCur = pSourceFC.Search(null, false);
            IFeature pFeat = pCur.NextFeature();
            int TempId = 1;
            while (pFeat != null)
            {
                pFeat.set_Value(pFeat.Fields.FindField("Id"), TempId);
                TempId++;
                pFeat.Store();
                pFeat = pCur.NextFeature();
            }
            pWorkspaceEdit.StopEditOperation();
            pWorkspaceEdit.StopEditing(true);
        }

        /// <summary>
        /// Sums exp(-Alfa·d)·Area^B over every feature of pSourceFC whose OID differs from oid.
        /// Here d is the proximity distance divided by 1000, and Area is in squared map units. With
        /// Alfa = 1 and B = 0.5, a neighbour 2000 units away with area 40000 adds e^-2·200 ≈ 27.07.
        /// Touching neighbours have d = 0 and add the full Area^B. Each call scans the whole class,
        /// so n habitats mean n full scans.
        /// </summary>
        private double GetSi(IGeometry pGeo, int oid, IFeatureClass pSourceFC)
        {
            double Si = 0;
            IFeatureCursor pCur = pSourceFC.Search(null, false);
            IFeature pFeature = pCur.NextFeature();
            while (pFeature != null)
            {
                IGeometry pGeo2 = pFeature.Shape;
                IArea pArea = pGeo2 as IArea;
                double Area = pArea.Area;

                double VzdalenostM = GetVzdalenost(pGeo, pGeo2);
                double Vzdalenost = VzdalenostM / 1000; // tady převádíme vzdálenost na km

                // pokud pGeo2 je shodné s pGeo, neber ho v úvahu
                if (pFeature.OID != oid)
                    Si = Si + Math.Pow(Math.E, -Helper.Alfa * Vzdalenost) * Math.Pow(Area, Helper.B);

                pFeature = pCur.NextFeature();
            }
            return Si;
        }

        private double GetVzdalenost(IGeometry pGeo, IGeometry pGeo2)
        {
            // Polygons implement IProximityOperator. ReturnDistance gives the shortest distance
            // between the two shapes in spatial-reference units, and 0 when they touch or overlap.
            IProximityOperator pProx = pGeo as IProximityOperator;

            return pProx.ReturnDistance(pGeo2);
        }

        /// <summary>
        /// Also fires when Load sets SelectedIndex, which keeps MetodaVypoctu and the cost-raster
        /// picker's visibility in step with the combo from the start.
        /// </summary>
        private void cmbSpatialMethod_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cmbSpatialMethod.SelectedItem.ToString() == "Euklidovská vzdálenost")
            {
                cmbPriceRaster.Visible = false;
                lblPrice.Visible = false;
            }
            else
            {
                cmbPriceRaster.Visible = true;
                lblPrice.Visible = true;
            }
            MetodaVypoctu = cmbSpatialMethod.SelectedItem.ToString();
        }
        
        private void btnSoub_Click(object sender, EventArgs e)
        {
            try
            {
                // obrazová matice   
                IRasterDataset pRasterDataset = Helper.GetRasterDatasetByPath(@"D:\výzkum\konektivita\sardice\test\1.tif");
                IRaster pM1Raster = pRasterDataset.CreateDefaultRaster();

                IRasterModel rasterModel = new RasterModelClass();
                rasterModel.BindRaster(pM1Raster, "obr");

                var script = new StringBuilder();

                double g = 0.3;

                double pAreaHabitatu = 8179.450375;
                script.Append(string.Format("[out] = Pow({0} , (-1) * {1} * [obr] / 1000) * Pow({2} / 10000, {3})", Math.E, Helper.Alfa, pAreaHabitatu, g));

                string test = "test.tif";

                rasterModel.Script = script.ToString();
                rasterModel.Execute();
                rasterModel.UnbindSymbol("obr");

                IRaster pPrRaster = rasterModel.get_BoundRaster("out");

                // persistent target workspace
                IWorkspaceFactory pTempRasterWorkspaceFactory = new RasterWorkspaceFactoryClass();
                IWorkspace pTempWorkspace = pTempRasterWorkspaceFactory.OpenFromFile(Helper.GetActiveDocumentPath("test"), 0);

                Helper.SaveRaster(pTempWorkspace, pPrRaster, test);
            }
            catch (Exception ex)
            {
                MessageBox.Show((ex.InnerException ?? ex).ToString());
            }
        }
        private double GetZonalVBodeVyskytu(ITable pZonalTable, string kod)
        {
            ICursor pCursor = pZonalTable.Search(null, false);
            IRow pRow = pCursor.NextRow();
            double ret = -1;
            if (pRow == null)
            {
                MessageBox.Show("Zonální tabulka je prázdná!");
                return ret;
            }
            
            int index = pRow.Fields.FindField("MEAN");
            int indexVetev = 0;
            while (pRow != null)
            {
                string value = pRow.get_Value(indexVetev).ToString();
                if (value == kod)
                {
                    ret = Convert.ToDouble(pRow.get_Value(index).ToString());
                    break;
                }
                pRow = pCursor.NextRow();
            }
            return ret;
        }

        private bool JeDelitelnyDeseti(int pocetZpracovanychGenu)
        {
            return (pocetZpracovanychGenu % 10 == 0);
        }

        // pro každý habitat spočítá metriku konektivity SiSj a přidá ji do atributové tabulky
        private void computeSi_Click(object sender, EventArgs e)
        {
            // Repeats the buffer, selection, clip and Id steps of the SRi path, but without
            // clearing folders and without a try block. The method combo and cost raster play no
            // part here, because distances are measured directly between polygons.
            Info("Standardní výpočet konektivity");
            IMxDocument pMxDoc = Helper.Application.Document as IMxDocument;

            IFeatureLayer pIArea = Helper.GetLayerByName(cmbInterestArea.SelectedItem.ToString()) as IFeatureLayer;

            // Vytvořit pufr s názvem pIArea.Name + "OV" a atributem ohraniceny 1
            string nazev = pIArea.Name;
            string nazevOV = nazev + "OV";
            string ovPath = ProjectDir + "\\" + nazevOV + ".shp";

            Helper.GetBuffer(pIArea, ovPath, Helper.OblastVlivu);

            IFeatureLayer pOV = Helper.AddShapefileToMap(pMxDoc, ovPath);

            // Označuji habitaty

            IFeatureLayer pLandUse = Helper.GetLayerByName(cmbLanduse.SelectedItem.ToString()) as IFeatureLayer;
            Helper.SelectLayerByAttribute(pLandUse, " idkat = 1 ");
            // Ořezu nově vytvořený pufr jako maskou výběrem
            string pZPHClipName = ProjectDir + "\\" + nazev + "ZP" + ".shp";
            Helper.Clip(pLandUse, pOV, pZPHClipName);

            IFeatureLayer pZPHClip = Helper.AddShapefileToMap(pMxDoc, pZPHClipName);

            IFeatureClass pSourceFC = pZPHClip.FeatureClass;


            //------------------------------------------

            // PŘIDÁME ID.   (pro cyklus)
            PridejAPrepocitejId(pSourceFC);




            //------------------------------------------

            // Přidáme atribut "Si" ukládající Si  
            // 1. Založit nové pole typu double
            if (pSourceFC.Fields.FindField("Si") < 0)
            {
                // Si is a double defaulting to 0. An AddField failure is only reported, and the
                // code continues.
                IFieldEdit2 pFldEd = new FieldClass();
                pFldEd.Name_2 = "Si";
                pFldEd.Type_2 = esriFieldType.esriFieldTypeDouble;
                pFldEd.DefaultValue_2 = 0;
                try
                {
                    pSourceFC.AddField((IField)pFldEd);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, ex.Source);
                }
            }

            // 2. Soubor
            int FeatCount = pSourceFC.FeatureCount(null);
            IFeatureCursor pCur = pSourceFC.Search(null, false);
            IFeature pFeat = pCur.NextFeature();

            // 3. Workspace Edit
            IDataset pDS = pSourceFC as IDataset;
            IWorkspace pWorkspace = pDS.Workspace;

            IWorkspaceEdit pWorkspaceEdit = pWorkspace as IWorkspaceEdit;



            // The index is looked up once, after the field may have been added and before editing
            // begins.
            int idxSi = pSourceFC.Fields.FindField("Si");
            pWorkspaceEdit.StartEditing(true);
            pWorkspaceEdit.StartEditOperation();

            //-------------------------------
            pProgBar.Position = 0;
            pProgBar.MinRange = 0;
            pProgBar.MaxRange = FeatCount;
            pProgBar.StepValue = 1;
            //-------------------------------

            while (pFeat != null)
            {
                // The stored value is (A/10000)^C times GetSi's sum, where A is this habitat's own
                // area. With A = 50000, C = 0.5 and a sum of 27.07, the result is √5·27.07 ≈
                // 60.53.
                IGeometry pGeo = pFeat.Shape;
                IArea pArea = pGeo as IArea;
                double HabitatArea = pArea.Area;

                int oid = pFeat.OID;

                // Passing this feature's OID makes GetSi skip the habitat itself, so a lone
                // habitat gets Si = 0.
                double Si = GetSi(pGeo, oid, pSourceFC);

                Si = Math.Pow(HabitatArea / (10000), Helper.C) * Si;

                pFeat.set_Value(idxSi, Si);
                pFeat.Store();
                pFeat = pCur.NextFeature();


                // pokrok
                pProgBar.Step();

            }
            // All Si values are committed together when editing stops; the progressor is hidden
            // only after that.
            pWorkspaceEdit.StopEditOperation();
            pWorkspaceEdit.StopEditing(true);

            pProgBar.Hide();

            MessageBox.Show( string.Format( "Do vytvořené vrstvy zdrojových habitatů {0} byl přidán atribut Si s ohodnocením konektivity.", pZPHClipName  ));

            // Closes only after the last habitat has been written and the summary message
            // dismissed.
            Close();
        }



        /// <summary>
        /// Fills the combos, resolves the directories from the active document and fetches the
        /// progressor. Info and computeSi_Click depend on these fields being set here.
        /// </summary>
        private void KonektForm_Load(object sender, EventArgs e)
        {
            PopulateCombos();

            TempDir = Helper.GetTempDir();
            ProjectDir = Helper.GetActiveDocumentPath("");
            SpecDir = Helper.GetActiveDocumentPath("Konekt");
            SimDir = Helper.GetActiveDocumentPath("Sim");

            pStatusBar = Helper.Application.StatusBar;
            pProgBar = pStatusBar.ProgressBar;

            // Index 1 is "Nejmenší cena". Setting it raises the change handler, which fills
            // MetodaVypoctu and shows the cost-raster picker.
            cmbSpatialMethod.SelectedIndex = 1;
            // Helper receives the same progressor so its own progress appears in the same status
            // bar.
            Helper.pProgBar = pProgBar;
        }

        /// <summary>
        /// Standard designer disposal: the components container is disposed only on an explicit
        /// Dispose, not during finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It wires Load, the method change handler and the file-picker, Si, SRi
        /// and Zruš buttons. cmbPriceRaster and lblPrice start hidden until the method handler
        /// runs.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KonektForm));
            this.grpVystupy = new System.Windows.Forms.GroupBox();
            this.btnSelectDestFile = new System.Windows.Forms.Button();
            this.txtSaveTo = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.grpVstupy = new System.Windows.Forms.GroupBox();
            this.cmbInterestArea = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbPriceRaster = new System.Windows.Forms.ComboBox();
            this.lblPrice = new System.Windows.Forms.Label();
            this.cmbSpatialMethod = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbLanduse = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.computeSi = new System.Windows.Forms.Button();
            this.btnRunKonekt = new System.Windows.Forms.Button();
            this.grpVystupy.SuspendLayout();
            this.grpVstupy.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpVystupy
            // 
            this.grpVystupy.Controls.Add(this.btnSelectDestFile);
            this.grpVystupy.Controls.Add(this.txtSaveTo);
            this.grpVystupy.Controls.Add(this.label2);
            this.grpVystupy.Location = new System.Drawing.Point(9, 204);
            this.grpVystupy.Name = "grpVystupy";
            this.grpVystupy.Size = new System.Drawing.Size(377, 75);
            this.grpVystupy.TabIndex = 37;
            this.grpVystupy.TabStop = false;
            this.grpVystupy.Text = "Výstupy";
            // 
            // btnSelectDestFile
            // 
            this.btnSelectDestFile.AutoSize = true;
            this.btnSelectDestFile.Image = ((System.Drawing.Image)(resources.GetObject("btnSelectDestFile.Image")));
            this.btnSelectDestFile.Location = new System.Drawing.Point(338, 22);
            this.btnSelectDestFile.Name = "btnSelectDestFile";
            this.btnSelectDestFile.Size = new System.Drawing.Size(27, 23);
            this.btnSelectDestFile.TabIndex = 15;
            this.btnSelectDestFile.UseVisualStyleBackColor = true;
            this.btnSelectDestFile.Click += new System.EventHandler(this.btnSelectDestFile_Click);
            // 
            // txtSaveTo
            // 
            this.txtSaveTo.Location = new System.Drawing.Point(100, 25);
            this.txtSaveTo.Name = "txtSaveTo";
            this.txtSaveTo.Size = new System.Drawing.Size(232, 20);
            this.txtSaveTo.TabIndex = 14;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 28);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "Uložit do";
            // 
            // grpVstupy
            // 
            this.grpVstupy.Controls.Add(this.cmbInterestArea);
            this.grpVstupy.Controls.Add(this.label3);
            this.grpVstupy.Controls.Add(this.cmbPriceRaster);
            this.grpVstupy.Controls.Add(this.lblPrice);
            this.grpVstupy.Controls.Add(this.cmbSpatialMethod);
            this.grpVstupy.Controls.Add(this.label5);
            this.grpVstupy.Controls.Add(this.cmbLanduse);
            this.grpVstupy.Controls.Add(this.label6);
            this.grpVstupy.Location = new System.Drawing.Point(9, 9);
            this.grpVstupy.Name = "grpVstupy";
            this.grpVstupy.Size = new System.Drawing.Size(378, 180);
            this.grpVstupy.TabIndex = 36;
            this.grpVstupy.TabStop = false;
            this.grpVstupy.Text = "Vstupy";
            // 
            // cmbInterestArea
            // 
            this.cmbInterestArea.FormattingEnabled = true;
            this.cmbInterestArea.Location = new System.Drawing.Point(100, 27);
            this.cmbInterestArea.Name = "cmbInterestArea";
            this.cmbInterestArea.Size = new System.Drawing.Size(232, 21);
            this.cmbInterestArea.TabIndex = 15;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(14, 30);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(80, 13);
            this.label3.TabIndex = 14;
            this.label3.Text = "Zájmové území";
            // 
            // cmbPriceRaster
            // 
            this.cmbPriceRaster.FormattingEnabled = true;
            this.cmbPriceRaster.Location = new System.Drawing.Point(101, 138);
            this.cmbPriceRaster.Name = "cmbPriceRaster";
            this.cmbPriceRaster.Size = new System.Drawing.Size(231, 21);
            this.cmbPriceRaster.TabIndex = 13;
            this.cmbPriceRaster.Visible = false;
            // 
            // lblPrice
            // 
            this.lblPrice.AutoSize = true;
            this.lblPrice.Location = new System.Drawing.Point(15, 141);
            this.lblPrice.Name = "lblPrice";
            this.lblPrice.Size = new System.Drawing.Size(58, 13);
            this.lblPrice.TabIndex = 12;
            this.lblPrice.Text = "Rastr ceny";
            this.lblPrice.Visible = false;
            // 
            // cmbSpatialMethod
            // 
            this.cmbSpatialMethod.FormattingEnabled = true;
            this.cmbSpatialMethod.Items.AddRange(new object[] {
            "Euklidovská vzdálenost",
            "Nejmenší cena"});
            this.cmbSpatialMethod.Location = new System.Drawing.Point(101, 102);
            this.cmbSpatialMethod.Name = "cmbSpatialMethod";
            this.cmbSpatialMethod.Size = new System.Drawing.Size(232, 21);
            this.cmbSpatialMethod.TabIndex = 13;
            this.cmbSpatialMethod.SelectedIndexChanged += new System.EventHandler(this.cmbSpatialMethod_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(15, 105);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(84, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "Metoda výpočtu";
            // 
            // cmbLanduse
            // 
            this.cmbLanduse.FormattingEnabled = true;
            this.cmbLanduse.Location = new System.Drawing.Point(101, 64);
            this.cmbLanduse.Name = "cmbLanduse";
            this.cmbLanduse.Size = new System.Drawing.Size(232, 21);
            this.cmbLanduse.TabIndex = 13;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(15, 67);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(48, 13);
            this.label6.TabIndex = 12;
            this.label6.Text = "Landuse";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(140, 304);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 27;
            this.btnCancel.Text = "Zruš";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // computeSi
            // 
            this.computeSi.Location = new System.Drawing.Point(312, 304);
            this.computeSi.Name = "computeSi";
            this.computeSi.Size = new System.Drawing.Size(75, 23);
            this.computeSi.TabIndex = 34;
            this.computeSi.Text = "Si";
            this.computeSi.UseVisualStyleBackColor = true;
            this.computeSi.Click += new System.EventHandler(this.computeSi_Click);
            // 
            // btnRunKonekt
            // 
            this.btnRunKonekt.Location = new System.Drawing.Point(226, 304);
            this.btnRunKonekt.Name = "btnRunKonekt";
            this.btnRunKonekt.Size = new System.Drawing.Size(75, 23);
            this.btnRunKonekt.TabIndex = 35;
            this.btnRunKonekt.Text = "SRi";
            this.btnRunKonekt.UseVisualStyleBackColor = true;
            this.btnRunKonekt.Click += new System.EventHandler(this.btnRunKonekt_Click);
            // 
            // KonektForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(401, 357);
            this.Controls.Add(this.grpVystupy);
            this.Controls.Add(this.grpVstupy);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.computeSi);
            this.Controls.Add(this.btnRunKonekt);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "KonektForm";
            this.Text = "Konektivita";
            this.Load += new System.EventHandler(this.KonektForm_Load);
            this.grpVystupy.ResumeLayout(false);
            this.grpVystupy.PerformLayout();
            this.grpVstupy.ResumeLayout(false);
            this.grpVstupy.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
