// Stand-in for the raster side of ArcObjects (ArcGIS Desktop): ESRI.ArcGIS.DataSourcesRaster and
// ESRI.ArcGIS.GeoAnalyst. A raster is one band of float32 cells, NaN for NoData, stored as a TIFF
// (BitMiracle.LibTiff.NET) with a .tfw world file beside it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BitMiracle.LibTiff.Classic;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Geodatabase
{
    /// <summary>Cells row by row from the top left corner (X0, Y0); square cells of size Cell.</summary>
    internal class Raster : IRaster, IRasterDataset, ISaveAs2, IDataset
    {
        internal int Width, Height;
        internal double X0, Y0, Cell;
        internal float[] Data;
        internal string Path;

        internal Raster(int width, int height, double x0, double y0, double cell)
        {
            Width = width; Height = height; X0 = x0; Y0 = y0; Cell = cell;
            Data = new float[width * height];
        }

        /// <summary>An empty raster on the same cells.</summary>
        internal Raster Like()
        {
            return new Raster(Width, Height, X0, Y0, Cell);
        }

        internal double CenterX(int index) { return X0 + (index % Width + 0.5) * Cell; }
        internal double CenterY(int index) { return Y0 - (index / Width + 0.5) * Cell; }

        /// <summary>The cell holding the point, -1 outside.</summary>
        internal int IndexAt(double x, double y)
        {
            int col = (int)Math.Floor((x - X0) / Cell), row = (int)Math.Floor((Y0 - y) / Cell);
            return col < 0 || row < 0 || col >= Width || row >= Height ? -1 : row * Width + col;
        }

        public IWorkspace Workspace { get; private set; }

        public IRaster CreateDefaultRaster()
        {
            // This gives the dataset object itself, so the raster and the dataset share their
            // cells, while ArcObjects makes a new raster object.
            return this;
        }

        public IDataset SaveAs(string name, IWorkspace workspace, string format)
        {
            // Only TIFF is written here, while ArcObjects also saves to formats such as GRID and
            // IMAGINE.
            if (!string.Equals(format, "TIFF", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("Raster format " + format);
            string path = System.IO.Path.IsPathRooted(name) ? name : System.IO.Path.Combine(workspace.PathName, name);
            Write(path);
            var saved = Load(path);
            saved.Workspace = workspace;
            return saved;
        }

        internal static string WorldFile(string path)
        {
            return System.IO.Path.ChangeExtension(path, ".tfw");
        }

        internal static Raster Load(string path)
        {
            using (var tiff = Tiff.Open(path, "r"))
            {
                if (tiff == null)
                    throw new FileNotFoundException("Cannot read raster", path);
                // Only single-band 32-bit float TIFFs with a .tfw world file beside them can be
                // opened here, unlike ArcObjects, which reads many raster formats and data types.
                if (tiff.GetField(TiffTag.BITSPERSAMPLE)[0].ToInt() != 32
                    || (SampleFormat)tiff.GetField(TiffTag.SAMPLEFORMAT)[0].ToInt() != SampleFormat.IEEEFP)
                    throw new NotSupportedException("Only single-band float32 TIFF is read: " + path);
                int width = tiff.GetField(TiffTag.IMAGEWIDTH)[0].ToInt();
                int height = tiff.GetField(TiffTag.IMAGELENGTH)[0].ToInt();
                var w = File.ReadAllLines(WorldFile(path)).Select(l => double.Parse(l, CultureInfo.InvariantCulture)).ToArray();
                var raster = new Raster(width, height, w[4] - w[0] / 2, w[5] - w[3] / 2, w[0]) { Path = path };
                var line = new byte[tiff.ScanlineSize()];
                for (int row = 0; row < height; row++)
                {
                    tiff.ReadScanline(line, row);
                    Buffer.BlockCopy(line, 0, raster.Data, row * width * 4, width * 4);
                }
                return raster;
            }
        }

        internal void Write(string path)
        {
            using (var tiff = Tiff.Open(path, "w"))
            {
                tiff.SetField(TiffTag.IMAGEWIDTH, Width);
                tiff.SetField(TiffTag.IMAGELENGTH, Height);
                tiff.SetField(TiffTag.SAMPLESPERPIXEL, 1);
                tiff.SetField(TiffTag.BITSPERSAMPLE, 32);
                tiff.SetField(TiffTag.SAMPLEFORMAT, SampleFormat.IEEEFP);
                tiff.SetField(TiffTag.PHOTOMETRIC, Photometric.MINISBLACK);
                tiff.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
                tiff.SetField(TiffTag.ROWSPERSTRIP, Height);
                var line = new byte[Width * 4];
                for (int row = 0; row < Height; row++)
                {
                    Buffer.BlockCopy(Data, row * Width * 4, line, 0, line.Length);
                    tiff.WriteScanline(line, row);
                }
            }
            File.WriteAllLines(WorldFile(path), new[] { Cell, 0, 0, -Cell, X0 + Cell / 2, Y0 - Cell / 2 }
                .Select(v => v.ToString("R", CultureInfo.InvariantCulture)));
        }
    }
}

namespace ESRI.ArcGIS.DataSourcesRaster
{
    public interface IRasterWorkspace
    {
        IRasterDataset OpenRasterDataset(string name);
    }

    public class RasterWorkspaceFactory : IWorkspaceFactory
    {
        public IWorkspace OpenFromFile(string path, int hWnd)
        {
            if (!Directory.Exists(path))
                throw new DirectoryNotFoundException(path);
            return new RasterWorkspace { PathName = path };
        }
    }

    public class RasterWorkspaceFactoryClass : RasterWorkspaceFactory { }

    internal class RasterWorkspace : IWorkspace, IRasterWorkspace
    {
        public string PathName { get; internal set; }

        public IRasterDataset OpenRasterDataset(string name)
        {
            return Raster.Load(Path.Combine(PathName, name));
        }
    }
}

namespace ESRI.ArcGIS.GeoAnalyst
{
    public interface IRasterModel
    {
        string Script { get; set; }
        void BindRaster(IRaster raster, string name);
        void Execute();
        IRaster get_BoundRaster(string name);
        void UnbindSymbol(string name);
    }

    /// <summary>
    /// Runs "[out] = expression" cell by cell: [names] of bound rasters, numbers, + - * /, unary
    /// minus, brackets and Pow(a, b). NoData (NaN) stays NoData.
    /// </summary>
    public class RasterModelClass : IRasterModel
    {
        private readonly Dictionary<string, Raster> m_bound = new Dictionary<string, Raster>(StringComparer.OrdinalIgnoreCase);
        private List<string> m_tokens;
        private int m_pos;
        private Raster m_grid;

        public string Script { get; set; }

        public void BindRaster(IRaster raster, string name)
        {
            m_bound[name] = (Raster)raster;
        }

        public IRaster get_BoundRaster(string name)
        {
            return m_bound[name];
        }

        public void UnbindSymbol(string name)
        {
            m_bound.Remove(name);
        }

        public void Execute()
        {
            var m = Regex.Match(Script, @"^\s*\[(\w+)\]\s*=(.*)$", RegexOptions.Singleline);
            if (!m.Success)
                throw new FormatException("Script is not [name] = expression: " + Script);
            // Map Algebra functions other than Pow are not understood here and fail to parse,
            // while ArcObjects' raster model runs the full function set.
            m_tokens = Regex.Matches(m.Groups[2].Value, @"\[\w+\]|\d+(\.\d+)?([eE][-+]?\d+)?|\w+|\S")
                .Cast<Match>().Select(t => t.Value).ToList();
            m_pos = 0;
            m_grid = null;
            var expression = Sum();
            if (m_pos < m_tokens.Count)
                throw new FormatException("Unexpected '" + m_tokens[m_pos] + "' in " + Script);
            if (m_grid == null)
                throw new FormatException("The script names no bound raster: " + Script);
            var output = m_grid.Like();
            for (int i = 0; i < output.Data.Length; i++)
                output.Data[i] = (float)expression(i);
            m_bound[m.Groups[1].Value] = output;
        }

        private string Peek { get { return m_pos < m_tokens.Count ? m_tokens[m_pos] : null; } }

        private void Expect(string token)
        {
            if (Peek != token)
                throw new FormatException("Expected '" + token + "' in " + Script);
            m_pos++;
        }

        private Func<int, double> Sum()
        {
            var left = Product();
            while (Peek == "+" || Peek == "-")
            {
                bool plus = m_tokens[m_pos++] == "+";
                var a = left; var b = Product();
                left = plus ? (Func<int, double>)(i => a(i) + b(i)) : i => a(i) - b(i);
            }
            return left;
        }

        private Func<int, double> Product()
        {
            var left = Unary();
            while (Peek == "*" || Peek == "/")
            {
                bool times = m_tokens[m_pos++] == "*";
                var a = left; var b = Unary();
                left = times ? (Func<int, double>)(i => a(i) * b(i)) : i => a(i) / b(i);
            }
            return left;
        }

        private Func<int, double> Unary()
        {
            if (Peek == "-")
            {
                m_pos++;
                var a = Unary();
                return i => -a(i);
            }
            return Primary();
        }

        private Func<int, double> Primary()
        {
            string token = Peek ?? throw new FormatException("Script ends too early: " + Script);
            m_pos++;
            if (token == "(")
            {
                var inner = Sum();
                Expect(")");
                return inner;
            }
            if (token.StartsWith("["))
            {
                var raster = m_bound[token.Trim('[', ']')];
                if (m_grid == null)
                    m_grid = raster;
                else if (raster.Width != m_grid.Width || raster.Height != m_grid.Height)
                    throw new InvalidOperationException("Bound rasters differ in size");
                return i => raster.Data[i];
            }
            if (string.Equals(token, "Pow", StringComparison.OrdinalIgnoreCase))
            {
                Expect("(");
                var a = Sum();
                Expect(",");
                var b = Sum();
                Expect(")");
                return i => Math.Pow(a(i), b(i));
            }
            double value = double.Parse(token, NumberStyles.Float, CultureInfo.InvariantCulture);
            return i => value;
        }
    }
}
