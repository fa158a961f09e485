/*
 * Helpers that tidy and measure door and window geometry taken from Eyeshot meshes and an xBIM IFC
 * model. SetFillingRectangle edits a four-corner filling section in place: it flattens small
 * slopes and snaps nearly vertical sides so the outline comes closer to a rectangle.
 * TryGetDoorWindowWidthHeight reads the overall width and height of a door or window from the IFC
 * model. That result can be passed to SetFillingRectangle as the width to match. The two wall
 * routines scan mesh triangles against a plane perpendicular to the wall direction: one tests
 * whether low triangles cross that plane, the other finds the lowest upward-facing horizontal
 * triangle below a reference height.
 */
using devDept.Geometry;
using devDept.Graphics;
using devDept.Eyeshot;
using devDept.Eyeshot.Control;
using devDept.Eyeshot.Entities;
using devDept.Eyeshot.Labels;
using devDept.Eyeshot.Translators;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.Drawing.Printing;
using System.Linq;
using Xbim.Common;
using Xbim.Common.Geometry;
using Xbim.Ifc4;
using Xbim.Ifc;
using Xbim.Ifc4.ExternalReferenceResource;
using Xbim.Ifc4.Interfaces;
using Xbim.Ifc4.Kernel;
using Xbim.Ifc4.MeasureResource;
using Xbim.Ifc4.ProductExtension;
using Xbim.Ifc4.ActorResource;
using Xbim.Ifc4.ConstructionMgmtDomain;
using Xbim.Ifc4.DateTimeResource;
using Xbim.Ifc4.SharedFacilitiesElements;
using Xbim.Ifc4.PresentationAppearanceResource;

namespace garlaFen
{
    internal static partial class SymerixEyeshotGeometry
    {
        /// <summary>
        /// Works on the list items directly and returns nothing. A section that is not a quad, has
        /// more than two height levels after cleanup, or has fewer than three distinct plan points
        /// is left as it is. Every tolerance test goes through eps, so points closer than eps count
        /// as equal.
        /// </summary>
        private static void SetFillingRectangle(List<Point3D> section, double eps, double scaleFromMeter, bool useMinDistance, WidthHeight fillingWidthHeight)
        {
            // Only quads are handled, because all the index arithmetic below wraps modulo 4.
            if (4 != section.Count)
                return;

            // Counts distinct plan positions (X and Y within eps); a section with all corners
            // stacked on one or two plan points is not processed.
            SortedSet<Point2D> planPoints = new SortedSet<Point2D>(new Point2DCmp(eps));
            // Groups corner indices by height, sorted ascending, so the first entry is the lowest
            // level and the last is the highest.
            SortedDictionary<double, SortedSet<int>> cornersByZ = new SortedDictionary<double, SortedSet<int>>(new DoubleCmp(eps));
            for (int i = 0; i < 4; ++i)
            {
                Point3D pt = section[i];
                planPoints.Add(pt);

                SortedSet<int> corners;
                // TryGetValue leaves corners null for a new height, which starts a new group.
                cornersByZ.TryGetValue(pt.Z, out corners);
                if (null == corners)
                {
                    corners = new SortedSet<int>();
                    cornersByZ[pt.Z] = corners;
                }
                corners.Add(i);
            }

            // Handle special case: if an inclined side is created during the angle of the initial section
            if (2 < cornersByZ.Count)
            {
                // A slope is flattened only when the lowest level has a single corner; if the
                // lowest level already holds two or more corners while there are three or more
                // levels, the method gives up.
                var kvMin = cornersByZ.First();
                if (1 == kvMin.Value.Count)
                {
                    var kvMid = cornersByZ.ElementAt(1); // >= 2 --> Count > 1
                    if (1 == kvMid.Value.Count)
                    {
                        var kvMax = cornersByZ.Last();

                        double delta1 = Math.Abs(kvMin.Key - kvMid.Key);
                        double delta2 = Math.Abs(kvMax.Key - kvMid.Key);
                        // The step must be under 2 cm in model units; for example, with
                        // scaleFromMeter 1000 the limit is 20.
                        double epsAngleHeight = 0.02 * scaleFromMeter;

                        // The middle level must be closer to the lowest than to the highest and
                        // within that limit. For example, Z values 0, 0.01 and 2 at scale 1 give
                        // delta1 0.01 < 0.02, so it qualifies.
                        if (delta1 < delta2 && delta1 < epsAngleHeight)
                        {
                            int idxMin = kvMin.Value.First();
                            int idxMid = kvMid.Value.First();
                            // The two corners must be neighbours on the quad, including the wrap
                            // from 3 to 0, so that the edge they share becomes horizontal.
                            if (((idxMin + 1) % 4 == idxMid) || ((idxMid + 1) % 4 == idxMin))
                            {
                                // Lowers the middle corner to the lowest height and moves its
                                // index into the lowest group, leaving two levels for a section
                                // that had exactly three.
                                section[idxMid].Z = section[idxMin].Z;
                                cornersByZ.Remove(kvMid.Key);
                                kvMin.Value.Add(idxMid);
                            }
                        }
                    }
                }
                else
                {
                    // No slope can be repaired here, so the section stays unchanged.
                    return;
                }
            }

            // Runs only on a true top-and-bottom split with real plan extent.
            if (2 == cornersByZ.Count && planPoints.Count > 2)
            {
                if (null != fillingWidthHeight)
                {
                    double layerWidth = fillingWidthHeight.Width;

                    // Starting prevIdx at 3 makes the first edge the closing one, 3 to 0, so all
                    // four edges are visited.
                    int prevIdx = 3;
                    for (int currIdx = 0; currIdx < 4; ++currIdx)
                    {
                        bool isShortSide = (Math.Abs(section[prevIdx].Z - section[currIdx].Z) > eps);
                        if (!isShortSide)
                        {
                            // horizontal edge, test width
                            double distance = Point3D.Distance(section[prevIdx], section[currIdx]);
                            // Looks for a horizontal edge whose length equals the known filling
                            // width within eps.
                            if (Utility.Compare(eps, distance, layerWidth) == 0)
                            {
                                // beforePrevIdx and afterCurrIdx are the other two corners, which
                                // form the opposite edge of the quad.
                                int beforePrevIdx = (prevIdx + 3) % 4;
                                {
                                    int afterCurrIdx = (currIdx + 1) % 4;
                                    // test vertical width
                                    double distance2 = Point3D.Distance(section[beforePrevIdx], section[afterCurrIdx]);
                                    // Acts only when the opposite edge is longer than the width; a
                                    // shorter or equal one is left alone.
                                    if (Utility.Compare(eps, distance2, layerWidth) > 0)
                                    {
                                        // move line
                                        Vector3D dir = new Vector3D(section[prevIdx], section[currIdx]);
                                        dir.Normalize();

                                        // Limits the shift to a fifth of the width. For example,
                                        // with width 1.0 a corner that sticks out by 0.15 is
                                        // moved, but one that sticks out by 0.3 is not.
                                        double maxPlanedist = layerWidth / 5.0;

                                        // Builds a plane through a matched corner with normal
                                        // along the edge, then slides the other corner along that
                                        // direction onto the plane, which lines up the side with
                                        // the matched edge.
                                        void MovePoint(int idx, int otherIdx)
                                        {
                                            var pl = new Plane(section[idx], dir);
                                            double dist = pl.DistanceTo(section[otherIdx]);
                                            if (Math.Abs(dist) < maxPlanedist)
                                                section[otherIdx] -= dir * dist;
                                        }

                                        MovePoint(prevIdx, beforePrevIdx);
                                        MovePoint(currIdx, afterCurrIdx);
                                    }
                                }
                                // Once an edge of the right width is found, the method ends here,
                                // whether or not a corner moved, so the longest-or-shortest edge
                                // step below is skipped.
                                return;
                            }
                        }

                        prevIdx = currIdx;
                    }
                }

                // Holds the length of the chosen horizontal edge; in the useMinDistance branch it
                // stores the shortest length despite its name.
                double maxDist = 0;
                int idx0 = -1;
                int idx1 = -1;

                if (!useMinDistance)
                {
                    double maxDist2 = double.MinValue;
                    int prevIdx = 3;
                    for (int currIdx = 0; currIdx < 4; ++currIdx)
                    {
                        bool isShortSide = (Math.Abs(section[prevIdx].Z - section[currIdx].Z) > eps);
                        if (!isShortSide)
                        {
                            // Compares squared plan lengths so no square root is needed until the
                            // edge is chosen; only edges with equal end heights take part.
                            double dist = Point2D.DistanceSquared(section[prevIdx], section[currIdx]);
                            if (Utility.Compare(eps, dist, maxDist2) > 0)
                            {
                                maxDist2 = Math.Max(maxDist2, dist);
                                idx0 = prevIdx;
                                idx1 = currIdx;
                            }
                        }
                        prevIdx = currIdx;
                    }

                    // idx0 stays -1 when no horizontal edge exists, and then no snapping happens.
                    if (idx0 > -1)
                        maxDist = Math.Sqrt(maxDist2);
                }
                else
                {
                    // Same scan as above, but it keeps the shortest horizontal edge.
                    double minDist2 = double.MaxValue;
                    int prevIdx = 3;
                    for (int currIdx = 0; currIdx < 4; ++currIdx)
                    {
                        bool isShortSide = (Math.Abs(section[prevIdx].Z - section[currIdx].Z) > eps);
                        if (!isShortSide)
                        {
                            double dist = Point2D.DistanceSquared(section[prevIdx], section[currIdx]);
                            if (Utility.Compare(eps, dist, minDist2) < 0)
                            {
                                minDist2 = Math.Min(minDist2, dist);
                                idx0 = prevIdx;
                                idx1 = currIdx;
                            }
                        }
                        prevIdx = currIdx;
                    }

                    if (idx0 > -1)
                        maxDist = Math.Sqrt(minDist2);
                }

                if (idx0 > -1 && idx1 > -1)
                {
                    // A neighbouring corner whose plan offset is under 3 percent of the chosen
                    // edge length is snapped under or over its corner. For example, an offset of
                    // 0.02 on an edge of 1.0 is 2 percent, so the side becomes vertical in plan.
                    double distPercent = 3.0 / 100.0;

                    int idx0pre = (idx0 + 3) % 4;
                    int idx1post = (idx1 + 1) % 4;
                    // idx0pre is the corner before idx0 and idx1post is the corner after idx1, so
                    // each test looks at one side joining the chosen edge. Only X and Y are
                    // copied, so heights are kept.
                    if ((Point2D.Distance(section[idx0], section[idx0pre]) / maxDist) < distPercent)
                    {
                        section[idx0pre].X = section[idx0].X;
                        section[idx0pre].Y = section[idx0].Y;
                    }
                    if ((Point2D.Distance(section[idx1], section[idx1post]) / maxDist) < distPercent)
                    {
                        section[idx1post].X = section[idx1].X;
                        section[idx1post].Y = section[idx1].Y;
                    }
                }
            }
        }

        /// <summary>
        /// Runs three quads in the X/Z plane with Y 0, which all fall back to the unchanged path.
        /// With scaleFromMeter 1 the slope limit is 0.02, the height step from 0 to 1 is larger, so
        /// three levels remain. All points also collapse to two plan positions.
        /// </summary>
        private static void SetFillingRectangleTest()
        {
            double eps = 0.00001;
            double scaleFromMeter = 1.0;
            SetFillingRectangle(new List<Point3D>() { new Point3D(0, 0, 0), new Point3D(3, 0, 1), new Point3D(3, 0, 3), new Point3D(0, 0, 3) }, eps, scaleFromMeter, false, null);
            SetFillingRectangle(new List<Point3D>() { new Point3D(3, 0, 1), new Point3D(3, 0, 3), new Point3D(0, 0, 3), new Point3D(0, 0, 0) }, eps, scaleFromMeter, false, null);
            SetFillingRectangle(new List<Point3D>() { new Point3D(0, 0, 3), new Point3D(0, 0, 1), new Point3D(3, 0, 0), new Point3D(3, 0, 3) }, eps, scaleFromMeter, false, null);
        }

        /// <summary>
        /// Returns true only with both overall dimensions of a door or window; on every false
        /// return widthHeight is null.
        /// </summary>
        public static bool TryGetDoorWindowWidthHeight(in IfcStore model, string guid, out WidthHeight widthHeight)
        {
            widthHeight = null;
            if (model == null || string.IsNullOrWhiteSpace(guid))
            {
                return false;
            }

            IIfcBuildingElement be = null;
            try
            {
                // Matches the first building element whose GlobalId string equals guid exactly,
                // case-sensitive.
                be = model.Instances.FirstOrDefault<IIfcBuildingElement>(d =>
                {
                    return string.Equals(d.GlobalId.ToString(), guid, StringComparison.Ordinal);
                });
                if (null == be)
                    return false;
            }
            catch
            {
            }

            // If the lookup threw, be is still null, both casts give null, and the method returns
            // false.
            var door = be as IIfcDoor;
            if (null != door)
            {
                if (door.OverallWidth.HasValue && door.OverallHeight.HasValue)
                {
                    widthHeight = new WidthHeight();
                    widthHeight.Width = door.OverallWidth.Value;
                    widthHeight.Height = door.OverallHeight.Value;
                    return true;
                }

                return false;
            }

            // Windows get the same rule as doors: both values must be set.
            var win = be as IIfcWindow;
            if (null != win)
            {
                if (win.OverallWidth.HasValue && win.OverallHeight.HasValue)
                {
                    widthHeight = new WidthHeight();
                    widthHeight.Width = win.OverallWidth.Value;
                    widthHeight.Height = win.OverallHeight.Value;
                    return true;
                }

                return false;
            }
            // Any other building element type has no overall size read here.
            return false;
        }

        /// <summary>
        /// The return value only reports usable input; the crossing result is in intersects. A true
        /// return with intersects false means no low triangle crosses the plane.
        /// </summary>
        public static bool LowerWallTrianglePlaneIntersectionTest(in double eps, in List<Mesh> meshes, in Point3D wallStart, in Vector3D wallDir, in double dirDistance, in double refZ, out bool intersects)
        {
            intersects = false;
            if (null == meshes || 0 == meshes.Count || null == wallStart || null == wallDir)
                return false;

            // The test plane sits dirDistance along the wall from wallStart and is perpendicular
            // to wallDir.
            Plane wallPerpDir = new Plane(wallStart + wallDir * dirDistance, wallDir);

            double dist0 = 0, dist1 = 0, dist2 = 0;
            int positiveCount = 0, negativeCount = 0;

            // Counts a vertex as positive or negative only when its distance is beyond eps, so
            // vertices on the plane count as neither side.
            void CountSign(in double d, in double epsilon)
            {
                if (Utility.Compare(epsilon, 0, d) < 0)
                {
                    ++positiveCount;
                }
                else if (Utility.Compare(epsilon, 0, d) > 0)
                {
                    ++negativeCount;
                }
            }

            // Only triangles lying fully at or below refZ plus eps are tested; one higher vertex
            // skips the triangle.
            double requiredZ = refZ + eps;
            foreach (var mesh in meshes)
            {
                foreach (var triangle in mesh.Triangles)
                {
                    positiveCount = 0;
                    negativeCount = 0;

                    var p0 = mesh.Vertices[triangle.V1];
                    var p1 = mesh.Vertices[triangle.V2];
                    var p2 = mesh.Vertices[triangle.V3];

                    if (p0.Z > requiredZ || p1.Z > requiredZ || p2.Z > requiredZ)
                        continue;

                    dist0 = wallPerpDir.DistanceTo(p0);
                    CountSign(in dist0, in eps);

                    dist1 = wallPerpDir.DistanceTo(p1);
                    CountSign(in dist1, in eps);

                    dist2 = wallPerpDir.DistanceTo(p2);
                    CountSign(in dist2, in eps);

                    // A crossing needs vertices strictly on both sides. For example, distances
                    // -0.5, 0 and 0.3 cross, while 0, 0.2 and 0.4 only touch.
                    if (positiveCount > 0 && negativeCount > 0)
                    {
                        intersects = true;
                        return true;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true with the lowest height found, or false with minZ left at double.MaxValue
        /// when no triangle qualifies.
        /// </summary>
        public static bool GetWallMinZUnderDoor(in double eps, in List<Mesh> wallMeshes, in Point3D wallStart, in Vector3D wallDir, in double minDirDistance, in double maxDirDistance, in double refZ, out double minZ)
        {
            minZ = double.MaxValue;
            if (null == wallMeshes || 0 == wallMeshes.Count)
            {
                return false;
            }

            // Distances to this plane measure how far each vertex lies along wallDir from
            // wallStart.
            Plane wallPerpPlane = new Plane(wallStart, wallDir);

            Vector3D triNormal = new Vector3D();
            double dist = 0;
            foreach (var mesh in wallMeshes)
            {
                foreach (var tri in mesh.Triangles)
                {
                    Point3D p0 = mesh.Vertices[tri.V1];
                    Point3D p1 = mesh.Vertices[tri.V2];
                    Point3D p2 = mesh.Vertices[tri.V3];

                    // All three vertices must lie strictly below refZ.
                    if (p0.Z >= refZ || p1.Z >= refZ || p2.Z >= refZ) continue;
                    // The triangle must be horizontal: all three heights equal within eps.
                    if (Utility.Compare(eps, p0.Z, p1.Z) != 0 || Utility.Compare(eps, p1.Z, p2.Z) != 0) continue;

                    // Each vertex must fall between minDirDistance and maxDirDistance along the
                    // wall, for example between 1 and 2 from wallStart.
                    if ((dist = wallPerpPlane.DistanceTo(p0)) < minDirDistance || dist > maxDirDistance) continue;
                    if ((dist = wallPerpPlane.DistanceTo(p1)) < minDirDistance || dist > maxDirDistance) continue;
                    if ((dist = wallPerpPlane.DistanceTo(p2)) < minDirDistance || dist > maxDirDistance) continue;

                    // The one triNormal instance is passed for every triangle; triangles for which
                    // GetTriangleNormal returns false are skipped.
                    if (!GetTriangleNormal(eps, p0, p1, p2, triNormal))
                        continue;

                    // Only normals with a Z component of 1 within eps count, so a face pointing
                    // down, with Z -1, is ignored.
                    if (Utility.Compare(eps, triNormal.Z, 1.0) != 0)
                        continue;
                    
                    // p0 is enough, because the three heights already match.
                    if(p0.Z < minZ)
                    {
                        minZ = p0.Z;
                    }
                }
            }

            // Every accepted height is below refZ, so this is true exactly when at least one
            // triangle qualified.
            return (minZ < refZ);
        }
    }
}
