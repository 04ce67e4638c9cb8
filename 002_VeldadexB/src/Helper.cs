/*
 * Static helpers for an ArcGIS extension that compute a raster connectivity surface, plus file,
 * layer and geoprocessing utilities around it. RastrKonektivity drives the main path. It copies
 * each source polygon alone into a temporary shapefile and computes a Euclidean or cost distance
 * raster from it through ComputeDistance. ZiskejDilciSoucet turns that raster into a weighted
 * contribution and adds it to a running sum raster, then RastrKonektivity scales the final sum by
 * a resolution factor. The shared static state (Application, pProgBar and the model parameters)
 * must be set before use: the layer and document helpers read Application, and RastrKonektivity
 * dereferences pProgBar without a null check. Intermediate rasters are named by VytvorJmenoSouboru
 * and removed with geoprocessor Delete calls.
 */
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.AnalysisTools;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataManagementTools;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.GeoAnalyst;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.Geoprocessor;
using ESRI.ArcGIS.SpatialAnalystTools;
using ESRI.ArcGIS.SystemUI;
using System;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using ESRI.ArcGIS.esriSystem;
using System.IO;

namespace VeldadexB
{
    public static class Helper
    {
        /// <summary>
        /// Host application. GetActiveDocumentPath and GetLayerByName read it directly, so it must
        /// be assigned before they are called.
        /// </summary>
        public static IApplication Application { get; set; }
        /// <summary>
        /// Progress bar shared by Info and RastrKonektivity. Info skips it when null, but
        /// RastrKonektivity sets its range and steps it unconditionally.
        /// </summary>
        public static IStepProgressor pProgBar;


        /// <summary>
        /// Cell size passed to the distance tools as the cellSize environment; ComputeDistance may
        /// halve it on failure for a single fragment, but the final scale factor always uses this
        /// stored value.
        /// </summary>
        public static int Rozliseni = 5;
        /// <summary>
        /// Exponent applied to the fragment area divided by 10000 in ZiskejDilciSoucet; for area
        /// 40000 this gives 4^0.3 ≈ 1.516.
        /// </summary>
        public static double B = 0.30;
        /// <summary>
        /// Exponent of the final scale factor (Rozliseni²/10000)^C applied to the summed raster in
        /// RastrKonektivity.
        /// </summary>
        public static double C = 0.2;
        /// <summary>
        /// Decay rate on distance divided by 1000: a cell 1000 units away gets e^(-1.5) ≈ 0.223 of
        /// the area term.
        /// </summary>
        public static double Alfa = 1.50;
        /// <summary>
        /// Buffer distance used by GetBuffer, in the units of the input layer's coordinate system.
        /// </summary>
        public static int OblastVlivu = 3000;


        /// <summary>
        /// Preferred temporary directory; GetTempDir falls back to c:\temp when it is null or does
        /// not exist.
        /// </summary>
        public static string WorkingFolder;


       



        #region Pomocne metody a funkce

        #region GetTempFolder, GetActiveDocumentPath

        /// <summary>
        /// A null or missing WorkingFolder makes Directory.Exists return false, so the fallback
        /// path is created if needed and returned.
        /// </summary>
        internal static string GetTempDir()
        {
            if (Directory.Exists(WorkingFolder))
            {
                return WorkingFolder;
            }
            else
            {
                if (!Directory.Exists("c:\\temp"))
                {
                    Directory.CreateDirectory("c:\\temp");
                }
                return "c:\\temp";

            }

        }

        /// <summary>
        /// Takes the directory of the last entry in Application.Templates (index Count - 1),
        /// appends adr as a subfolder when it is given, and creates the resulting directory if it
        /// is missing.
        /// </summary>
        internal static string GetActiveDocumentPath(string adr = "")
        {
            string sdi = string.Empty;
            ITemplates pTemplates = Application.Templates;

            string path = pTemplates[pTemplates.Count - 1];
            sdi = System.IO.Path.GetDirectoryName(path);

            if (!string.IsNullOrEmpty(adr))
            {
                sdi = sdi + "\\" + adr;
            }
            if (!Directory.Exists(sdi))
            {
                Directory.CreateDirectory(sdi);
            }
            return sdi;
        }


        #endregion

        /// <summary>
        /// Odstraň všechny rastry v dané infomaci
        /// </summary>
        /// <param name="pathDir"></param>
        public static void DeleteFilesAndFoldersInFolder(string pathDir)
        {
            // Deletes rasters first and then feature classes that the geoprocessor lists in
            // pathDir; files that it does not list as datasets are left in place.
            RemoveFeaturesAndRasters(pathDir);
        }

        internal static void DeleteResultFile(string path)
        {
            // The existence check makes deleting a missing file a no-op instead of an exception.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }


        // My method getLayerByName
       public static ILayer GetLayerByName(string selLayerName)
        {
            IMxDocument mxDocument = Application.Document as IMxDocument;
            IMap map = mxDocument.FocusMap;
            // Linear scan over the top-level layers of the focus map that returns the first
            // case-sensitive name match, or null when none matches; layers nested inside group
            // layers are not visited.
            for (int i = 0; i < map.LayerCount; i++)
            {
                if (map.Layer[i].Name == selLayerName)
                {
                    return map.Layer[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Runs the Buffer tool with the OblastVlivu distance and writes to path, replacing any
        /// existing output and leaving the result out of the map.
        /// </summary>
        public static void GetBuffer(IFeatureLayer pFeatureLayer, string path, int vzdalenost)
        {
            try
            {
                Geoprocessor gp = new Geoprocessor();
                gp.OverwriteOutput = true;
                gp.AddOutputsToMap = false;
                ESRI.ArcGIS.AnalysisTools.Buffer buffer = new ESRI.ArcGIS.AnalysisTools.Buffer();
                buffer.in_features = pFeatureLayer;
                buffer.out_feature_class = path;


                buffer.buffer_distance_or_field = OblastVlivu;
                // "ALL" dissolves the buffers of every input feature into one merged output.
                buffer.dissolve_option = "ALL";
                gp.Execute(buffer, null);
            }
            catch (Exception ex)
            {
                // The inner exception is shown when present because it usually carries the tool's
                // own error; the bare throw then rethrows the original with its stack intact.
                MessageBox.Show((ex.InnerException ?? ex).ToString(), "Chyba výpočtu bufferu");
                throw;
            }
        }


        /// <summary>
        /// The directory becomes a shapefile workspace and the file name the feature class name;
        /// the layer takes the class alias, is added to the focus map, and the table of contents
        /// and view are refreshed.
        /// </summary>
        public static IFeatureLayer AddShapefileToMap(IMxDocument pDoc, string path)
        {
            string pathName = System.IO.Path.GetDirectoryName(path);
            string fileName = System.IO.Path.GetFileName(path);
            IWorkspaceFactory pWorkspaceFactory = new ShapefileWorkspaceFactory();
            IFeatureWorkspace pFeatureWorkspace = pWorkspaceFactory.OpenFromFile(pathName, 0) as IFeatureWorkspace;
            IFeatureLayer pFeatureLayer = new FeatureLayer();
            pFeatureLayer.FeatureClass = pFeatureWorkspace.OpenFeatureClass(fileName);
            pFeatureLayer.Name = pFeatureLayer.FeatureClass.AliasName;
            IMap pMap = pDoc.FocusMap;
            pMap.AddLayer(pFeatureLayer);
            pDoc.UpdateContents();
            pDoc.ActiveView.Refresh();
            return pFeatureLayer;
        }

        public static void SelectLayerByAttribute(IFeatureLayer pFeatureLayer, string sQuery)
        {
            IQueryFilter pQueryFilter = new QueryFilterClass();
            pQueryFilter.WhereClause = sQuery;
            IFeatureSelection pFeatureSelection = pFeatureLayer as IFeatureSelection;
            // esriSelectionResultNew replaces any existing selection on the layer rather than
            // adding to it; the layer must implement IFeatureSelection.
            pFeatureSelection.SelectFeatures(pQueryFilter, esriSelectionResultEnum.esriSelectionResultNew, false);
        }


        /// <summary>
        /// Clips the input layer's features to the mask layer's shapes and writes them to
        /// orezanySoubor, overwriting an existing output; errors are shown and then rethrown.
        /// </summary>
        public static void Clip(IFeatureLayer pFLInput, IFeatureLayer pFLMaska, string orezanySoubor)
        {

            try
            {
                ESRI.ArcGIS.AnalysisTools.Clip Clip = new ESRI.ArcGIS.AnalysisTools.Clip();

                Geoprocessor gp = new Geoprocessor();
                gp.AddOutputsToMap = false;
                gp.OverwriteOutput = true;

                Clip.in_features = pFLInput;
                Clip.clip_features = pFLMaska;
                Clip.out_feature_class = orezanySoubor;                
                gp.Execute(Clip, null);
            }
            catch (Exception ex)
            {
                MessageBox.Show((ex.InnerException ?? ex).ToString(), "Chyba ořezu");
                throw;
            }            
        }

        public static void RemoveFeaturesAndRasters(string pathDir)
        {
            RemoveRasters(pathDir);
            RemoveFeatureClasses(pathDir);
        }

        public static void RemoveFeatureClasses(string pathDir)
        {

            try
            {
                Geoprocessor GP = new Geoprocessor();
                GP.SetEnvironmentValue("workspace", pathDir);
                // Lists every feature class in the workspace set above; the enumerator returns an
                // empty string once exhausted, which ends the loop.
                IGpEnumList ELFeatureClasses = GP.ListFeatureClasses("*",  "All", "");
                string FeatureClassToDelete = ELFeatureClasses.Next();
                    Delete pDeleteTool = new Delete();

                while (FeatureClassToDelete != "")
                {
                    // One Delete tool instance is reused, with only in_data changed per dataset;
                    // the first failure wraps into ApplicationException and stops the remaining
                    // deletions.
                    pDeleteTool.in_data = FeatureClassToDelete;
                    GP.Execute(pDeleteTool, null);
                    FeatureClassToDelete = ELFeatureClasses.Next();


                }
            }
            catch (Exception e)
            {
                throw new ApplicationException("Nelze odstranit soubor:", e);
            }


        }

        /// <summary>
        /// Deletes one dataset by its full path through the geoprocessor Delete tool; it is used
        /// for the intermediate Sj sum rasters.
        /// </summary>
        private static void RemoveJustFile(string cesta)
        {

            try
            {
                //Nastav prostředí
                Geoprocessor GP = new Geoprocessor();
                Delete pDeleteTool = new Delete();
                pDeleteTool.in_data = cesta;
                GP.Execute(pDeleteTool, null);
            }
            catch (Exception e)
            {
                throw new ApplicationException(string.Format("Nelze odstranit soubor {0}", cesta), e);
            }


        }

        /// <summary>
        /// For each source feature with positive SHAPE_AREA, copies it alone into
        /// TempDir\tempc.shp, computes a distance raster over the interest layer's extent, and adds
        /// its weighted contribution to a running sum in SpecDir. The sum is then scaled by
        /// (Rozliseni²/10000)^C and returned as an in-memory raster. genid becomes the leading part
        /// of each distance raster's file name.
        /// </summary>
        public static IRaster RastrKonektivity(IFeatureLayer pInterestAreaFL, IFeatureClass pSourceFC, IGPProcess spatialTool, IRaster pRPrice, string SpecDir, string TempDir, int genid = 0)
        {

            IQueryFilter pQueryFilter = new QueryFilterClass();

            // The interest layer's extent becomes the geoprocessing extent, so every fragment's
            // distance raster covers the same area.
            string el = PrepareEnvelopeForClip(pInterestAreaFL.AreaOfInterest);

            // An empty query filter selects all source features; the cursor is non-recycling
            // because each feature is kept while the temp class is rewritten.
            IFeatureCursor pFCursor = pSourceFC.Search(pQueryFilter, false);

            IFeature iFeature = pFCursor.NextFeature();

            IWorkspaceFactory pWorkspaceFactory = new ShapefileWorkspaceFactory();
            IWorkspace pWorkspace = pWorkspaceFactory.OpenFromFile(TempDir, 0);

            IFeatureWorkspace pFeatureWorkspace = pWorkspace as IFeatureWorkspace;
            string f = TempDir + "\\" + "tempc.shp";

            IFeatureClass pFeatureClass;

            // An existing tempc.shp is reused as is; otherwise it is created as a polygon class
            // with an integer Id field.
            if (!File.Exists(f))
            {
                pFeatureClass = CreateFC("tempc.shp", pFeatureWorkspace, esriGeometryType.esriGeometryPolygon, "Id", esriFieldType.esriFieldTypeInteger);
            }
            else
            {
                pFeatureClass = GetFeatureClassByPath(f);
            }

            IFieldEdit pField2;
            // SHAPE_AREA is added when absent so the source area can be copied onto the temporary
            // feature; a failure here is only shown, and the lookup below then returns -1.
            if (pFeatureClass.Fields.FindField("SHAPE_AREA") < 0)
            {
                pField2 = new FieldClass();
                pField2.Name_2 = "SHAPE_AREA";
                pField2.Type_2 = esriFieldType.esriFieldTypeDouble;
                pField2.DefaultValue_2 = 0;
                try
                {
                    pFeatureClass.AddField(pField2);
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, e.Source);
                }
            }
            int indexShapeArea = pFeatureClass.Fields.FindField("SHAPE_AREA");

            // The progress range equals the source feature count, and the loop steps once per
            // feature whether or not it was processed.
            int res = pSourceFC.FeatureCount(null);

            pProgBar.Position = 0;
            pProgBar.MinRange = 0;
            pProgBar.MaxRange = res;
            pProgBar.StepValue = 1;

            // Field indices are taken from the first feature and reused for all of them, so every
            // source feature must have Shape, SHAPE_AREA and Id in the same schema.
            int shape = iFeature.Fields.FindField("Shape");
            int shape_area = iFeature.Fields.FindField("SHAPE_AREA");

            IWorkspaceEdit pWorkspaceEdit = (IWorkspaceEdit)pFeatureWorkspace;

            string nameSavedFile;
            // i2 numbers the successful fragments from 1 and names their rasters; after the loop,
            // i2 - 1 is the index of the last sum raster.
            int i2 = 1;
            try
            {
                //Start editing and start edit operation
                pWorkspaceEdit.StartEditing(true);
                pWorkspaceEdit.StartEditOperation();
                nameSavedFile = string.Empty;
                Info("Výpočet rastrové konektivity");
                double res2 = Rozliseni * Rozliseni / 4d;
                while (iFeature != null)
                {
                    // The temporary class is emptied first so the distance tool sees only the
                    // current fragment as its source.
                    IFeatureCursor pDelFC = pFeatureClass.Search(null, false);
                    IFeature pDelF;

                    while ((pDelF = pDelFC.NextFeature()) != null)
                    {
                        pDelF.Delete();
                    }


                    IFeatureCursor pF = pFeatureClass.Insert(true);
                    IFeatureBuffer fb = pFeatureClass.CreateFeatureBuffer();
                    IGeometry geometry = iFeature.get_Value(shape) as IGeometry;
                    fb.Shape = geometry;
                    fb.set_Value(indexShapeArea, iFeature.get_Value(shape_area));
                    double shapeArea = Convert.ToDouble(iFeature.get_Value(shape_area));
                    res2 = 0;
                    // Features with zero or negative area are skipped entirely: no distance raster
                    // and no contribution.
                    if (shapeArea > res2)
                    {
                        int indexId = iFeature.Fields.FindField("Id");
                        int valId = Convert.ToInt32(iFeature.get_Value(indexId));
                        fb.set_Value(pFeatureClass.Fields.FindField("Id"), valId);
                        pF.InsertFeature(fb);
                        // Flush writes the inserted feature to the shapefile before the
                        // geoprocessor reads it as input.
                        pF.Flush();

                        // With SpecDir "D:\\out", i2 3 and genid 0, this yields "D:\\out\\03.tif".
                        nameSavedFile = VytvorJmenoSouboru(SpecDir, i2,"", genid);
                        var spocitano = ComputeDistance(spatialTool, pRPrice, nameSavedFile, pFeatureClass, el, Rozliseni);
                        // i2 advances only after a successful distance computation, so the Sj
                        // numbering stays continuous and ZiskejDilciSoucet always finds the
                        // previous sum at i2 - 1.
                        if (spocitano)
                        {
                            ZiskejDilciSoucet(SpecDir, nameSavedFile, shapeArea, i2);
                            i2++;
                        }
                        
                    }

                    iFeature = pFCursor.NextFeature();

                    pProgBar.Step();
                }
            }
            finally
            {
                // The finally block saves the edits and removes every raster listed in TempDir
                // even when a fragment throws.
                pProgBar.Hide();

                pWorkspaceEdit.StopEditOperation();
                pWorkspaceEdit.StopEditing(true);
                
                RemoveRasters(TempDir);
            }

            try
            {
                Info("Dopočet rastrové konektivity.");

                IRasterModel pRasterModel = new RasterModelClass();
                // With Rozliseni 5 and C 0.2 the factor is (25/10000)^0.2 = 0.0025^0.2 ≈ 0.302.
                double exp = Math.Pow(Math.Pow(Rozliseni, 2) / 10000, C);
                // After three successful fragments this opens SpecDir\0Sj3.tif, the only sum file
                // left, because each step deletes its predecessor.
                string nazevRastru = VytvorJmenoSouboru(SpecDir, i2 - 1, "Sj", 0);
                IRasterDataset pRasterDataset = GetRasterDatasetByPath(nazevRastru);
                IRaster rasterInput1 = pRasterDataset.CreateDefaultRaster();
                pRasterModel.BindRaster(rasterInput1, "SR");
                // Invariant culture keeps a dot as the decimal separator inside the map-algebra
                // script, whatever the user's locale.
                string script = string.Format(CultureInfo.InvariantCulture, "[out] = [SR] * {0}", exp);
                pRasterModel.Script = script;
                pRasterModel.Execute();
                IRaster rasterOutput = pRasterModel.get_BoundRaster("out");
                pRasterModel.UnbindSymbol("SR");

                pProgBar.Hide();
                // The last intermediate sum file is deleted, so only the scaled raster returned
                // below remains as the result.
                RemoveJustFile(nazevRastru);
                return rasterOutput;
            }
            catch (Exception e)
            {
                throw new ApplicationException("Chyba dopočtu rastrové konektivity", e);
            }

        }

        /// <summary>
        /// Shows msg when given, otherwise the exception message and stack trace, and returns the
        /// same exception so it can be used in a throw expression.
        /// </summary>
        internal static Exception Display(this Exception ex, string msg = null, MessageBoxIcon img=MessageBoxIcon.Error)
        {
            string detail = string.Format("{0}\n{1}", ex.Message, ex.StackTrace);
            MessageBox.Show(msg ?? detail, "", MessageBoxButtons.OK, img);
            return ex;
        }


        public static void AddRasterLayer(IMxDocument pDoc, IRasterDataset rasterDataset, IRasterRenderer rasterRenderer)
        {
            IRasterLayer layer = new RasterLayerClass();
            layer.CreateFromDataset(rasterDataset);
            // The dataset's default renderer is kept when rasterRenderer is null.
            if (rasterRenderer != null) layer.Renderer = rasterRenderer;
            if (layer != null)
            {
                IMap pMap = pDoc.ActiveView.FocusMap;
                pMap.AddLayer(layer);
                pDoc.UpdateContents();
                pDoc.ActiveView.Refresh();
            }

        }

        /// <summary>
        /// Opens the target directory as a raster workspace and saves the raster there in TIFF
        /// format under the full path given; any failure is wrapped with that path in the message.
        /// </summary>
        public static IRasterDataset UlozRastr(string cesta, IRaster raster)
        {
            try
            {
                string directory = System.IO.Path.GetDirectoryName(cesta);
                IWorkspaceFactory pWorkspaceFactory = new RasterWorkspaceFactoryClass();
                IWorkspace pWorkspace = pWorkspaceFactory.OpenFromFile(directory, 0);
                
                ISaveAs2 pSaveAs2 = raster as ISaveAs2;

                return pSaveAs2.SaveAs(cesta, pWorkspace, "TIFF") as IRasterDataset;
            }
            catch (Exception e)
            {
                throw new ApplicationException(string.Format("Nelze uložit soubor {0}", cesta), e);
            }

        }

        /// <summary>
        /// Joins with a single backslash and no check, so a dir that already ends in a separator
        /// yields a doubled one.
        /// </summary>
        internal static string Spoj(string dir, string jmeno)
        {
            return
                string.Format("{0}\\{1}",dir,jmeno);
            }
        

        /// <summary>
        /// Same enumerate-and-delete pattern as RemoveFeatureClasses, applied to every raster the
        /// geoprocessor lists in dir.
        /// </summary>
        public static void RemoveRasters(string dir)
        {

            try
            {
                //Nastav prostředí
                Geoprocessor GP = new Geoprocessor();
                GP.SetEnvironmentValue("workspace", dir);
                IGpEnumList ELRasters = GP.ListRasters("*", "All");
                string RastrToDelet = ELRasters.Next();
                Delete pDeleteTool = new Delete();


                while (RastrToDelet != "")
                {
                    pDeleteTool.in_data = RastrToDelet;
                    GP.Execute(pDeleteTool, null);
                    RastrToDelet = ELRasters.Next();
                }
            }
            catch (Exception e)
            {
                throw new ApplicationException("Nelze odstranit raster:", e);
            }

        }

        /// <summary>
        /// Builds the "XMin YMin XMax YMax" string that the extent environment takes, with dot
        /// decimals; under a comma locale, 1,5 2 3,25 4 becomes "1.5 2 3.25 4".
        /// </summary>
        internal static string PrepareEnvelopeForClip(IEnvelope pEnvelope)
        {
            // Output Extent
            StringBuilder sbEl = new StringBuilder();
            sbEl.Append(EnglishFormOfDouble(pEnvelope.XMin));
            sbEl.Append(" ");
            sbEl.Append(EnglishFormOfDouble(pEnvelope.YMin));
            sbEl.Append(" ");
            sbEl.Append(EnglishFormOfDouble(pEnvelope.XMax));
            sbEl.Append(" ");
            sbEl.Append(EnglishFormOfDouble(pEnvelope.YMax));

            return sbEl.ToString();
        }


        /// <summary>
        /// Builds a simple feature class with an OID field, a Shape field of geoType in projected
        /// coordinate system 5514 (resolution from its horizon, default XY tolerance), and one
        /// extra field of the given name and type.
        /// </summary>
        public static IFeatureClass CreateFC(string featureClassName, IFeatureWorkspace featureWorkspace, esriGeometryType geoType, string name, esriFieldType type)
        {
            //Create the fields
            IFields pFields = new Fields();
            IFieldsEdit pFieldsEdit = pFields as IFieldsEdit;

            IField pOIDField = new ESRI.ArcGIS.Geodatabase.Field();
            IFieldEdit pOIDFieldEdit = pOIDField as IFieldEdit;
            pOIDFieldEdit.Name_2 = "OID";
            pOIDFieldEdit.Type_2 = esriFieldType.esriFieldTypeOID;
            pFieldsEdit.AddField(pOIDField);

            //Shape field

            IGeometryDef pGeoDef = new GeometryDef();
            IGeometryDefEdit pGeoDefEdit = pGeoDef as IGeometryDefEdit;
            // featuerclass type
            pGeoDefEdit.GeometryType_2 = geoType;
            ISpatialReferenceFactory pSRF = new SpatialReferenceEnvironment();
            ISpatialReference pSRPC = pSRF.CreateProjectedCoordinateSystem(5514);
            //Resolution and tolerance
            ISpatialReferenceResolution pSRResolution = pSRPC as ISpatialReferenceResolution;
            pSRResolution.ConstructFromHorizon();
            ISpatialReferenceTolerance pSpatialReferenceTolerance = pSRPC as ISpatialReferenceTolerance;
            pSpatialReferenceTolerance.SetDefaultXYTolerance();

            pGeoDefEdit.SpatialReference_2 = pSRPC;

            IField pField = new Field();
            // The field is added before it is configured; the collection holds the same object, so
            // the edits below still apply to it.
            pFieldsEdit.AddField(pField);
            IFieldEdit pFieldEdit = pField as IFieldEdit;
            pFieldEdit.Name_2 = "Shape";
            pFieldEdit.Type_2 = esriFieldType.esriFieldTypeGeometry;
            pFieldEdit.GeometryDef_2 = pGeoDef;

            IField pField2 = new Field();
            IFieldEdit pFieldEdit2 = pField2 as IFieldEdit;
            pFieldEdit2.Name_2 = name;
            pFieldEdit2.Type_2 = type;

            pFieldsEdit.AddField(pField2);

            //Perform validation on the fields collection.

            IFieldChecker pFieldChk = new FieldChecker();
            IEnumFieldError pEnumFieldError = null;
            IFields pValidatedFields = null;

            pFieldChk.ValidateWorkspace = featureWorkspace as IWorkspace;
            // Validation may rename fields that are invalid for the target workspace, so the class
            // is created from pValidatedFields rather than pFields.
            pFieldChk.Validate(pFields, out pEnumFieldError, out pValidatedFields);

            // Create the feature class
            IFeatureClass pFeatureClass = featureWorkspace.CreateFeatureClass(featureClassName, pValidatedFields,
                                                                             null, null, esriFeatureType.esriFTSimple,
                                                                             "Shape", "");
            return pFeatureClass;
        }


        internal static IFeatureClass GetFeatureClassByPath(string sFileName)
        {
            string sLoc = System.IO.Path.GetDirectoryName(sFileName);
            // Shapefile classes open by name without extension from a workspace on their
            // directory.
            string sFile = System.IO.Path.GetFileNameWithoutExtension(sFileName);
            IWorkspaceFactory pWorkspaceFactory = new ShapefileWorkspaceFactory();
            IWorkspace pWorkspace = pWorkspaceFactory.OpenFromFile(sLoc, 0);

            IFeatureWorkspace pFeatureWorkspace = pWorkspace as IFeatureWorkspace;

            return pFeatureWorkspace.OpenFeatureClass(sFile);
        }

        public static void Info(string message)
        {
            // With no progress bar set, messages are dropped silently.
            if (pProgBar != null)
            {
                pProgBar.Message = message;
                pProgBar.Show();
            }
        }



        /// <summary>
        /// Format is directory, populace, prefix, index: ("D:\\out", 2, "Sj", 0) gives
        /// "D:\\out\\0Sj2.tif".
        /// </summary>
        public static string VytvorJmenoSouboru(string SpecDir, int i, string predpona ="", int populace = 0)
        {
            return string.Format("{0}\\{1}{2}{3}.tif", SpecDir, populace, predpona, i);
        }


        internal static IRasterDataset GetRasterDatasetByPath(string sFileName)
        {
            var sLoc = System.IO.Path.GetDirectoryName(sFileName);
            // Unlike shapefiles, raster datasets open by file name with extension.
            var sFile = System.IO.Path.GetFileName(sFileName);
            IWorkspaceFactory pWorkspaceFactory = new RasterWorkspaceFactory();
            IWorkspace pWorkspace = pWorkspaceFactory.OpenFromFile(sLoc, 0);

            IRasterWorkspace rasterWorkspace = pWorkspace as IRasterWorkspace;

            return rasterWorkspace.OpenRasterDataset(sFile);
        }

        /// <summary>
        /// Computes the distance raster
        /// </summary>
        /// <param name="metodaVypoctuVzdalenosti"></param>
        /// <param name="rastrCeny"></param>
        /// <param name="vystupniSoubor">Output file</param>
        /// <param name="vychoziVrstva">FC or raster with source data</param>
        /// <param name="Rozsah"></param>
        /// <returns></returns>
        private static bool ComputeDistance(IGPProcess metodaVypoctuVzdalenosti, IRaster rastrCeny, string vystupniSoubor,
            IFeatureClass vychoziVrstva, string Rozsah, int rozliseni)
        {
            // Sets extent, cell size and workspace so every output grid aligns, then fills the
            // tool passed in with this fragment's source and output; the same tool instance is
            // mutated on each call.
            try
            {

                Geoprocessor GP = new Geoprocessor();
                GP.OverwriteOutput = true;
                GP.AddOutputsToMap = false;
                GP.SetEnvironmentValue("extent", Rozsah);                       
                GP.SetEnvironmentValue("cellSize", rozliseni);
                GP.SetEnvironmentValue("workspace", System.IO.Path.GetDirectoryName(vystupniSoubor));              


                if (metodaVypoctuVzdalenosti is EucDistance)
                {
                    EucDistance pProcess = metodaVypoctuVzdalenosti as EucDistance; //SpatialAnalystTools
                    pProcess.out_distance_raster = vystupniSoubor;
                    pProcess.in_source_data = vychoziVrstva;
                 
                    GP.Execute(pProcess, null);
                }
                else if (metodaVypoctuVzdalenosti is CostDistance)
                {
                    CostDistance calculatedCostDistance = metodaVypoctuVzdalenosti as CostDistance;

                    calculatedCostDistance.in_source_data = vychoziVrstva;
                    calculatedCostDistance.in_cost_raster = rastrCeny;
                    calculatedCostDistance.out_distance_raster = vystupniSoubor;
                
                    

                    GP.Execute(calculatedCostDistance, null);
                }

                return true;

            }
            catch (Exception)
            {
                // On failure the cell size is halved by integer division and retried: 5 fails,
                // then 2 is tried, and if that fails too, 2 < 5 returns false. A start of 20 goes
                // 20, 10, 5, 2.
                if(rozliseni < 5)
                {
                    return false;
                }
                else
                {
                    return ComputeDistance(metodaVypoctuVzdalenosti, rastrCeny, vystupniSoubor, vychoziVrstva, Rozsah, rozliseni / 2);
                }
              
            }
        }

        /// <summary>
        /// Turns a distance raster d into e^(-Alfa*d/1000) * (plocha/10000)^B and accumulates it.
        /// Example: d 2000 and plocha 40000 give e^-3 * 4^0.3 ≈ 0.0498 * 1.516 ≈ 0.0755.
        /// </summary>
        private static string ZiskejDilciSoucet(string SpecDir, string souborVzdalenosti, double plocha, int idFragmentu)
        {
            try
            {
                string sumRasterName = VytvorJmenoSouboru(SpecDir, idFragmentu, "Sj", 0);
                // Fragment 1 starts the sum; later fragments add to the sum left by the previous
                // index.
                bool prvniPruchod = idFragmentu == 1;

                IRasterDataset rasterDataset = GetRasterDatasetByPath(souborVzdalenosti);
                IRaster rasterInput1 = rasterDataset.CreateDefaultRaster();
                IRasterModel pRasterModel = new RasterModelClass();
                pRasterModel.BindRaster(rasterInput1, "obr");
                StringBuilder sbScript = new StringBuilder();
                // Invariant culture keeps dots as decimal separators in the map-algebra script,
                // and e is written as a numeric literal raised with Pow.
                sbScript.Append(string.Format(CultureInfo.InvariantCulture, @"[out] = Pow({0} , (-1) * {1} * [obr] / 1000) * Pow({2} / 10000, {3})", Math.E, Alfa, plocha, B));
                pRasterModel.Script = sbScript.ToString();
                pRasterModel.Execute();
                IRaster rasterOutputSum = pRasterModel.get_BoundRaster("out");
                pRasterModel.UnbindSymbol("obr");

                if (prvniPruchod)
                {
                    UlozRastr(sumRasterName, rasterOutputSum);
                }
                else
                {
                    // The sum is written to a new file with the next index and the previous one is
                    // deleted, so exactly one Sj file exists between fragments.
                    string puvodniRaster = VytvorJmenoSouboru(SpecDir, idFragmentu - 1, "Sj", 0);

                    SoucetRasteru(puvodniRaster, rasterOutputSum, sumRasterName);
                    RemoveJustFile(puvodniRaster);
                }

                return sumRasterName;
            }
            catch (Exception e)
            {
                throw new ApplicationException("Chyba dílčího sčítání", e);
            }
        }



        internal static void SaveRaster(IWorkspace workspace, IRaster raster, string jmeno)
        {
            // Saves the raster as a TIFF named jmeno directly inside the workspace's directory.
            UlozRastr(Spoj(workspace.PathName, jmeno), raster);
        }

        #region Import/Export String, Decimals, DateTimes
        public static string EnglishFormOfDouble(double left)
        {
            // Formats with the current culture and swaps commas for dots; under a comma locale,
            // 1234,5 becomes "1234.5".
            return left.ToString().Replace(",", ".");
        }


        #endregion


        private static void SoucetRasteru(string prvniRaster, IRaster druhyRaster, string souborSouctuRasteru)
        {
            try
            {
                // Adds the stored previous sum (a path) and the new in-memory contribution cell by
                // cell into souborSouctuRasteru.
                Geoprocessor gp = new Geoprocessor();
                Plus plus = new Plus();
                plus.in_raster_or_constant1 = prvniRaster;
                plus.in_raster_or_constant2 = druhyRaster;
                plus.out_raster = souborSouctuRasteru;
                gp.Execute(plus, null);


            }
            catch (Exception e)
            {
                throw new ApplicationException("Chyba přičítání", e);
            }
        }

        #endregion
    }
}
