// Stand-in for devDept geometry and units: points, plane, rotation, unit factors and bounding boxes, computed for real.
using System;
using System.Collections.Generic;

namespace devDept.Geometry
{
    public partial class Point2D
    {
        public double X { get; set; }
        public double Y { get; set; }

        public Point2D(double x, double y) { X = x; Y = y; }

        public static double Distance(Point2D a, Point2D b) => Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
    }

    public partial class Point3D : Point2D
    {
        public double Z { get; set; }

        public Point3D(double x, double y) : base(x, y) { }
        public Point3D(double x, double y, double z) : base(x, y) { Z = z; }

        public double DistanceTo(Point3D p) => Math.Sqrt((X - p.X) * (X - p.X) + (Y - p.Y) * (Y - p.Y) + (Z - p.Z) * (Z - p.Z));

        public static Point3D operator +(Point3D a, Point3D b) => new Point3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Point3D operator -(Point3D a, Point3D b) => new Point3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Point3D operator *(Point3D a, double f) => new Point3D(a.X * f, a.Y * f, a.Z * f);
        internal double Dot(Point3D p) => X * p.X + Y * p.Y + Z * p.Z;
    }

    /// <summary>Extents of a box.</summary>
    public partial class Size3D : Point3D
    {
        public Size3D(double x, double y, double z) : base(x, y, z) { }
        public double Diagonal => Math.Sqrt(X * X + Y * Y + Z * Z);
    }

    /// <summary>Unit rotation quaternion (X, Y, Z, W).</summary>
    public partial class Quaternion
    {
        public double X, Y, Z, W;

        public Quaternion(double x, double y, double z, double w) { X = x; Y = y; Z = z; W = w; }

        public static Quaternion Identity => new Quaternion(0, 0, 0, 1);
        internal Quaternion Conjugate => new Quaternion(-X, -Y, -Z, W);

        /// <summary>Rotates p: q p q*.</summary>
        internal Point3D Rotate(Point3D p)
        {
            // t = 2 (q.xyz x p); p' = p + W t + q.xyz x t
            double tx = 2 * (Y * p.Z - Z * p.Y), ty = 2 * (Z * p.X - X * p.Z), tz = 2 * (X * p.Y - Y * p.X);
            return new Point3D(p.X + W * tx + (Y * tz - Z * ty), p.Y + W * ty + (Z * tx - X * tz), p.Z + W * tz + (X * ty - Y * tx));
        }
    }

    public partial class Plane
    {
        public Point3D Origin { get; }
        public Point3D AxisZ { get; }

        public Plane(Point3D origin, Point3D normal) { Origin = origin; AxisZ = normal; }

        public static Plane XY => new Plane(new Point3D(0, 0, 0), new Point3D(0, 0, 1));
    }

    public enum linearUnitsType : byte
    {
        Inches = 1, Feet = 2, Miles = 3, Millimeters = 4, Centimeters = 5, Meters = 6, Kilometers = 7, Microinches = 8,
        Mils = 9, Yards = 10, Nanometers = 12, Microns = 13, Decimeters = 14, Decameters = 15
    }

    public static partial class Utility
    {
        static double Meters(linearUnitsType u)
        {
            switch (u)
            {
                case linearUnitsType.Inches: return 0.0254;
                case linearUnitsType.Feet: return 0.3048;
                case linearUnitsType.Miles: return 1609.344;
                case linearUnitsType.Millimeters: return 0.001;
                case linearUnitsType.Centimeters: return 0.01;
                case linearUnitsType.Meters: return 1;
                case linearUnitsType.Kilometers: return 1000;
                case linearUnitsType.Microinches: return 2.54e-8;
                case linearUnitsType.Mils: return 2.54e-5;
                case linearUnitsType.Yards: return 0.9144;
                case linearUnitsType.Nanometers: return 1e-9;
                case linearUnitsType.Microns: return 1e-6;
                case linearUnitsType.Decimeters: return 0.1;
                case linearUnitsType.Decameters: return 10;
            }
            throw new ArgumentOutOfRangeException(nameof(u));
        }

        /// <summary>Factor that turns a length in <paramref name="from"/> into <paramref name="to"/>.</summary>
        public static double GetLinearUnitsConversionFactor(linearUnitsType from, linearUnitsType to) => Meters(from) / Meters(to);

        /// <summary>Smallest and largest coordinates of the points (min above max for no points).</summary>
        public static void BoundingBox(IList<Point3D> points, out Point3D min, out Point3D max)
        {
            min = new Point3D(double.MaxValue, double.MaxValue, double.MaxValue);
            max = new Point3D(double.MinValue, double.MinValue, double.MinValue);
            foreach (Point3D p in points)
            {
                min = new Point3D(Math.Min(min.X, p.X), Math.Min(min.Y, p.Y), Math.Min(min.Z, p.Z));
                max = new Point3D(Math.Max(max.X, p.X), Math.Max(max.Y, p.Y), Math.Max(max.Z, p.Z));
            }
        }
    }
}
