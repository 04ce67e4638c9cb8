// Stand-in for ESRI.ArcGIS.Geometry (ArcGIS Desktop): geometries wrap NetTopologySuite ones.
using NtsGeometry = NetTopologySuite.Geometries.Geometry;

namespace ESRI.ArcGIS.Geometry
{
    public interface IGeometry { }

    public interface IArea
    {
        double Area { get; }
    }

    public interface IProximityOperator
    {
        double ReturnDistance(IGeometry other);
    }

    public interface IEnvelope
    {
        double XMin { get; }
        double YMin { get; }
        double XMax { get; }
        double YMax { get; }
    }

    public enum esriGeometryType { esriGeometryPolygon = 4 }

    public interface ISpatialReference { }

    public interface ISpatialReferenceResolution
    {
        void ConstructFromHorizon();
    }

    public interface ISpatialReferenceTolerance
    {
        void SetDefaultXYTolerance();
    }

    public interface ISpatialReferenceFactory
    {
        ISpatialReference CreateProjectedCoordinateSystem(int wkid);
    }

    public class SpatialReferenceEnvironment : ISpatialReferenceFactory
    {
        public ISpatialReference CreateProjectedCoordinateSystem(int wkid)
        {
            // Any code is accepted and only stored here, while ArcObjects throws for a code it
            // does not know.
            return new SpatialReference { Wkid = wkid };
        }
    }

    /// <summary>A projected system known by its code; resolution and tolerance in metres.</summary>
    internal class SpatialReference : ISpatialReference, ISpatialReferenceResolution, ISpatialReferenceTolerance
    {
        internal int Wkid;
        internal double Resolution;
        internal double XYTolerance;

        public void ConstructFromHorizon()
        {
            // A fixed value here, while ArcObjects derives the resolution from the extent of the
            // system's horizon.
            Resolution = 0.0001;
        }

        public void SetDefaultXYTolerance()
        {
            XYTolerance = 10 * Resolution;
        }
    }

    internal class Geometry : IGeometry, IArea, IProximityOperator
    {
        internal readonly NtsGeometry Value;

        internal Geometry(NtsGeometry value)
        {
            Value = value;
        }

        public double Area { get { return Value.Area; } }

        /// <summary>The shortest distance between the two shapes; 0 where they touch or overlap.</summary>
        public double ReturnDistance(IGeometry other)
        {
            return Value.Distance(((Geometry)other).Value);
        }
    }

    internal class Envelope : IEnvelope
    {
        internal Envelope(double xMin, double yMin, double xMax, double yMax)
        {
            XMin = xMin; YMin = yMin; XMax = xMax; YMax = yMax;
        }

        public double XMin { get; }
        public double YMin { get; }
        public double XMax { get; }
        public double YMax { get; }
    }
}
