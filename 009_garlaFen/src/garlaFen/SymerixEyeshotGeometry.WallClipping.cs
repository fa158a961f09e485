#define DEBUG_PRINT

using System;
using System.Collections.Generic;
using devDept.Geometry;
using devDept.Eyeshot.Entities;
using Xbim.Ifc4.SharedComponentElements;
using Xbim.Ifc4.Interfaces;
using Xbim.Ifc.Extensions;
using Xbim.Common.Geometry;
#if !DEBUG_NO_EXCEPTION_HANDLING
using Microsoft.Win32;
#endif

namespace garlaFen
{
    internal static partial class SymerixEyeshotGeometry
    {
        private partial class WallData
        {
            public List<Point3D> AxisPoints { get; set; }

            public List<DwoData> Dwos { get; set; } = new List<DwoData>();

            public WallData(IIfcWall val)
            {
                Wall = val;
            }
        }

        private class TestBooleanClippingAlgo
        {
            private IIfcWall m_wall;
            private XbimVector3D wallDir;
            private double m_eps = 1e-05;
            public List<devDept.Geometry.Plane> parallelPlanes = new List<devDept.Geometry.Plane>();

            public bool TestPlaneNormal(in IIfcWall wall, in Point3D start, in Point3D end)
            {
                bool found = false;
                m_wall = wall;
                var direction = new devDept.Geometry.Vector3D(start, end);
                direction.Normalize();
                wallDir = new XbimVector3D(direction.X, direction.Y, direction.Z);

                var representations = m_wall.Representation?.Representations;
                if (representations == null)
                    return found;

                foreach (IIfcRepresentation representation in representations)
                {
                    foreach (IIfcRepresentationItem item in representation.Items)
                    {
                        var clippingResult = item as IIfcBooleanClippingResult;
                        if (clippingResult != null && TestPlaneNormal(clippingResult))
                            found = true;
                    }
                }
                return found;
            }

            private void AddPlane(XbimPoint3D planeOrigin, XbimVector3D planeNormal)
            {
                var normal = new devDept.Geometry.Vector3D(planeNormal.X, planeNormal.Y, planeNormal.Z);
                normal.Normalize();
                var plane = new devDept.Geometry.Plane(new Point3D(planeOrigin.X, planeOrigin.Y, planeOrigin.Z), normal);
                parallelPlanes.Add(plane);
            }

            public bool TestPlaneNormal(IIfcBooleanClippingResult bcr)
            {
                bool found = false;
                if (bcr.Operator != IfcBooleanOperator.DIFFERENCE)
                    return found;

                IIfcHalfSpaceSolid halfSpace = null;
                var firstClipping = bcr.FirstOperand as IIfcBooleanClippingResult;
                if (firstClipping != null)
                {
                    TestPlaneNormal(firstClipping);
                    halfSpace = bcr.SecondOperand as IIfcHalfSpaceSolid;
                }
                else
                {
                    var secondClipping = bcr.SecondOperand as IIfcBooleanClippingResult;
                    if (secondClipping != null)
                    {
                        TestPlaneNormal(secondClipping);
                        halfSpace = bcr.FirstOperand as IIfcHalfSpaceSolid;
                    }
                    else
                    {
                        halfSpace = bcr.FirstOperand as IIfcHalfSpaceSolid;
                        if (halfSpace == null)
                            halfSpace = bcr.SecondOperand as IIfcHalfSpaceSolid;
                    }
                }

                if (halfSpace != null)
                {
                    var plane = halfSpace.BaseSurface as IIfcPlane;
                    if (plane != null)
                    {
                        XbimPoint3D origin;
                        XbimVector3D normal;
                        if (!GetPlaneData(in plane, out origin, out normal))
                            return found;

                        found = true;
                        normal = m_wall.ObjectPlacement.ToMatrix3D().Transform(normal);
                        double absZ = Math.Abs(normal.Z);
                        if (absZ > m_eps && absZ < 1.0 - m_eps)
                        {
                            var horizontalNormal = new XbimVector3D(normal.X, normal.Y, 0.0);
                            double tolerance = 1e-06;
                            if (IsParallel(in wallDir, in horizontalNormal, in tolerance))
                            {
                                origin = m_wall.ObjectPlacement.ToMatrix3D().Transform(origin);
                                AddPlane(origin, normal);
                            }
                        }
                    }
                }
                return found;
            }
        }

        public enum IsRectangularCuboidMeshEnum
        {
            Ok = 0,
            LessThan6FaceCount,
            ConvexHullCountDiff4,
            Not90VertexAngle,
            NonConvex,
            DirectionDiff,
            InvalidInput
        };
    }
}
