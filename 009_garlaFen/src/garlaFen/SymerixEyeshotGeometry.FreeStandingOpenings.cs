/*
 * Finds wall openings for IFC doors, windows and opening elements that are not linked to a void.
 * It first sorts products into door/window, opening and wall lists and builds Eyeshot meshes for
 * them. It then pairs openings with doors or windows by edge contact, and attaches each remaining
 * item to a wall, either through its IFC void relation or by z-range and edge contact. Finally it
 * looks for holes in each wall mesh and gives each attached item the hole nearest to its mesh.
 * Every long loop checks the import's cancel flag and stops early when it is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using devDept.Geometry;
using devDept.Eyeshot.Entities;
using devDept.Eyeshot.Translators;
using devDept.Eyeshot.Labels;
using Xbim.Ifc4.Interfaces;
using Xbim.Common.Geometry;
using Xbim.Ifc.Extensions;
using DevExpress.Data.Filtering;
using Xbim.Common;

namespace garlaFen
{
    /// <summary>
    /// To make deep copies make all SymerixEyeshotGeometry safe for multi-threading!!!
    /// </summary>
    internal static partial class SymerixEyeshotGeometry
    {
        /// <summary>
        /// Get index of the hole closest to the mesh
        /// </summary>
        /// <param name="mesh"></param>
        /// <param name="holes"></param>
        /// <returns></returns>
        public static int GetMinDistHole(Mesh mesh, List<List<Point3D>> holes)
        {
            // Holds squared distances so the loop avoids a square root per pair; the root is taken
            // once, after the search.
            double dist = double.MaxValue;
            double curDist;
            int idxH = -1;
            for (int i = 0; i < holes.Count; ++i)
            {
                var hole = holes[i];
                // A hole whose normal comes back null is skipped, so it can never be chosen.
                var normal = GetHoleNormal(hole);
                if(null != normal)
                {
                    Plane plane = new Plane(hole[0], normal);
                    List<Point3D> projVert = new List<Point3D>();
                    foreach (Point3D vertex in mesh.Vertices)
                    {
                        // Moves each vertex along the normal by its distance to the hole plane.
                        // The result lies on the plane when the normal has unit length, so mesh
                        // and hole are compared in the same plane.
                        projVert.Add(vertex - (normal * plane.DistanceTo(vertex)));
                    }
                    // Brute-force search over every hole point and every projected vertex. It
                    // remembers which hole owns the single closest pair found across all holes.
                    for (int j = 0; j < hole.Count; ++j)
                    {
                        Point3D pnthole = hole[j];
                        for (int k = 0; k < projVert.Count; ++k)
                        {
                            curDist = Point3D.DistanceSquared(projVert[k], pnthole);
                            if (curDist < dist)
                            {
                                dist = curDist;
                                idxH = i;
                            }
                        }
                    }
                }
            }
            if (-1 != idxH)
            {
                curDist = Math.Sqrt(dist);
                // The closest pair must nearly coincide. For example, a squared distance of 4e-8
                // gives 2e-4, which is above 1e-4, so the result becomes -1. With no holes or no
                // vertices the method also returns -1.
                if (curDist > 0.0001) idxH = -1;
            }
            return idxH;
        }

        /// <summary>
        /// Records the point's distance to the segment in minDist even when the test fails, so
        /// callers collect the smallest distance seen. The projection parameter is accepted
        /// strictly inside 0..1 or within eps of either end. For example, par = -0.000005 counts as
        /// on the segment. The same eps serves as both the distance and the parameter tolerance.
        /// </summary>
        private static bool IsPointOnSegment(double eps, Segment3D seg, Point3D point, ref double minDist)
        {
            double dist = point.DistanceTo(seg);
            if (dist < minDist)
                minDist = dist;
            if (dist < eps)
            {
                double par = seg.Project(point); // returns value in 0-1 range if projection is within segment
                if ((0 < par && par < 1) || ((Math.Abs(par) < eps )|| (Math.Abs(par-1) < eps)))
                    return true;
            }
            return false;
        }
        
        /// <summary>
        /// Two mesh sets overlap when an endpoint of some edge in one set lies on an edge of the
        /// other. Empty inputs give overlap false and mindDist double.MaxValue.
        /// </summary>
        private static void MeshOverlap(List<Mesh> meshesA, List<Mesh> meshesB, out bool overlap, out double mindDist)
        {
            mindDist = double.MaxValue;
            overlap = false;
            // Both segments are reused and refilled for every edge instead of being allocated per
            // pair.
            Segment3D segA = new Segment3D();
            Segment3D segB = new Segment3D();
            double eps = 0.00001;
            
            for (int i = 0; i < meshesA.Count; i++)
            {
                Mesh meshA = meshesA[i];
                IndexLine[] edgeA = meshA.Edges;
                for(int j=0;j< edgeA.Length; j++)
                {
                    segA.P0 = meshA.Vertices[edgeA[j].V1];
                    segA.P1 = meshA.Vertices[edgeA[j].V2];
                    for (int k = 0; k < meshesB.Count; k++)
                    {
                        Mesh meshB = meshesB[k];
                        IndexLine[] edgeB = meshB.Edges;
                        for (int l = 0; l < edgeB.Length; l++)
                        {
                            segB.P0 = meshB.Vertices[edgeB[l].V1];
                            segB.P1 = meshB.Vertices[edgeB[l].V2];
                            // Only the four endpoint-on-edge tests are made. Edges that cross
                            // without either endpoint touching the other edge do not count as
                            // overlap.
                            if (IsPointOnSegment(eps, segA, segB.P0, ref mindDist))
                            {
                                overlap = true;
                            }
                            else if (IsPointOnSegment(eps, segA, segB.P1, ref mindDist))
                            {
                                overlap = true;
                            }
                            else if (IsPointOnSegment(eps, segB, segA.P0, ref mindDist))
                            {
                                overlap = true;
                            }
                            else if (IsPointOnSegment(eps, segB, segA.P1, ref mindDist))
                            {
                                overlap = true;
                            }

                            // The method returns at the first contact, so mindDist is then only
                            // the minimum over the pairs examined so far.
                            if (overlap)
                                return;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Accepts the mesh only when its convex hull is a box. It subtracts the mesh from that
        /// box, and each leftover piece is cut by a plane parallel to the wall axis to give one
        /// hole outline. It returns true only when at least one outline was produced.
        /// </summary>
        private static bool GetHolesFromCuboidConvexHull(Mesh mesh, Point2D startAxis, Point2D endAxis, List<List<Point3D>> holes)
        {
            if (null == mesh || null == startAxis || null == endAxis || null == holes)
            {
                Assert(false);
                return false;
            }
            // The caller's list is emptied first. A later false return can still leave outlines
            // that were added before the failing piece.
            holes.Clear();
            try
            {
                devDept.Geometry.Entities.GMesh convexHullMesh = devDept.Geometry.Utility.ConvexHull(mesh.Vertices);
                if (null == convexHullMesh)
                    return false;
                // Welding and normal repair come first because the face normals are read just
                // below to classify the hull.
                convexHullMesh.Weld();
                convexHullMesh.FixNormals();
                convexHullMesh.UpdateNormals();

                // The comparer treats normals within 1e-05 as equal, so faces sharing a direction
                // collapse into one entry.
                SortedSet<Vector3D> planeNormals = new SortedSet<Vector3D>(new Vector3DCmp(1e-05));
                var negNormal = new Vector3D();
                ///Get 3 unique plane normals keeping into account that we might have opposing duplicates
                foreach (var normal in convexHullMesh.Normals)
                {
                    if (!(planeNormals.Contains(normal)))
                    {
                        
                        negNormal.X = normal.X;
                        negNormal.Y = normal.Y;
                        negNormal.Z = normal.Z;
                        // A box has opposite faces with negated normals. Checking the negated copy
                        // keeps one entry per face direction, so a box yields exactly three.
                        negNormal.Negate();

                        if (!(planeNormals.Contains(negNormal)))
                        {
                            // A fourth distinct direction means the hull is not a box, so the scan
                            // stops at once.
                            if (3 == planeNormals.Count)
                                return false;
                            planeNormals.Add((Vector3D)normal.Clone());
                        }
                    }
                }
                
                if (3 != planeNormals.Count)
                    return false;

                var normals = planeNormals.ToArray();
                // All three directions must be pairwise orthogonal for the hull to be a box.
                if (!Vector3D.AreOrthogonal(normals[0], normals[1]))
                    return false;

                if (!Vector3D.AreOrthogonal(normals[0], normals[2]))
                    return false;

                if (!Vector3D.AreOrthogonal(normals[1], normals[2]))
                    return false;

                // The hull is converted to the input's mesh nature so both solids in the
                // difference are built from the same kind of mesh.
                if (convexHullMesh.MeshNature != mesh.Primitive.MeshNature)
                    convexHullMesh = convexHullMesh.ConvertToMesh(mesh.Primitive.MeshNature);

                var meshCHSolid = new devDept.Eyeshot.Entities.Solid(convexHullMesh.ConvertToSolid());
                var meshSolid = new devDept.Eyeshot.Entities.Solid(mesh.Primitive.ConvertToSolid());

                // What the hull has and the mesh lacks, within tolerance 0.001, are the recesses
                // and through-holes. An empty result means there is nothing to report.
                var subtractSolids = devDept.Eyeshot.Entities.Solid.Difference(meshCHSolid, meshSolid, 0.001);
                if (null == subtractSolids || 0 == subtractSolids.Length)
                    return false;

                
                // Builds a vertical plane through the axis start at z = 0, with a normal
                // perpendicular to the axis in XY. Distances to it measure position across the
                // wall thickness.
                Vector3D axismidOrtho = LeftOrtho(new Vector2D(startAxis, endAxis));
                Point3D axisStart = new Point3D(startAxis.X, startAxis.Y, 0);
                Plane axisSplitPlane = new Plane(axisStart, axismidOrtho);

                for (int i = 0; i < subtractSolids.Length; i++)
                {
                    var solid = subtractSolids[i];

                    double minDist, maxDist, curDist;
                    minDist = double.MaxValue;
                    // double.MinValue is the most negative double, so the first vertex always
                    // replaces it.
                    maxDist = double.MinValue;
                    curDist = 0;
                    for (int j = 0; j < solid.Portions.Count; j++)
                    {
                        var porVertices = solid.Portions[j].Vertices;
                        foreach (var p in porVertices)
                        {
                            curDist = axisSplitPlane.DistanceTo(p);
                            if (curDist < minDist)
                                minDist = curDist;

                            if (curDist > maxDist)
                                maxDist = curDist;
                        }
                    }
                    // The section plane sits halfway between the piece's extreme distances. For
                    // example, vertices ranging from 0.05 to 0.25 place it 0.15 along the normal
                    // from the axis plane.
                    var plane = new Plane(axisStart + (axismidOrtho * (minDist+maxDist) * 0.5),axismidOrtho);
                    var sectionCurves = solid.Section(plane);
                    // Each piece must cut into exactly one closed curve. A piece giving none or
                    // several curves makes the whole method fail.
                    if (null == sectionCurves || 1 != sectionCurves.Length)
                        return false;
                    // A curve that is not a LinearPath leaves path null; the next line then throws
                    // into the catch, and the method returns false.
                    var path = sectionCurves[0] as LinearPath;
                    List<Point3D> hole = new List<Point3D>();
                    // The hole outline is the section's vertices after duplicate removal.
                    hole.AddRange(Utility.RemoveDuplicates(path.Vertices));
                    holes.Add(hole);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported and the method fails, even when earlier pieces already
                // produced holes.
                Assert(ex);
                return false;
            }
            return holes.Count > 0;
        }


        /// <summary>
        /// Get openings in walls from freestanding doors and windows
        /// </summary>
        /// <param name="eh"></param>
        /// <param name="wallDwoData"></param>
        public static void GetFreeStandingWallDwoData(SymerixEyeshot.EventHandlerIfc eh, out List<Tuple<string, string, List<Point3D>>> wallDwoData)
        {
            // The output list is created before any early return, so callers always receive a
            // list, possibly empty.
            wallDwoData = new List<Tuple<string, string, List<Point3D>>>();
            List<DwoData> doorsWindows = new List<DwoData>();
            List<DwoData> openings = new List<DwoData>();
            List<WallData> walls = new List<WallData>();
            // The first pass classifies products. Doors and windows must fill no void. Openings
            // must have no filling, a set predefined type, and that type must not be RECESS. Walls
            // must have a built entity and axis points.
            foreach (var ifcProduct in eh.GetDatabase().Instances.OfType<IIfcProduct>())
            {
                if (eh.GetCancelImport())
                    return;
                if (ifcProduct is Xbim.Ifc4.Interfaces.IIfcWindow || ifcProduct is Xbim.Ifc4.Interfaces.IIfcDoor)
                {
                    if ((ifcProduct as Xbim.Ifc4.Interfaces.IIfcBuildingElement).FillsVoids.Count() == 0)
                        doorsWindows.Add(new DwoData(ifcProduct as IIfcBuildingElement));
                }
                else if (ifcProduct is Xbim.Ifc4.Interfaces.IIfcOpeningElement)
                {
                    if ((ifcProduct as Xbim.Ifc4.Interfaces.IIfcOpeningElement).HasFillings.Count() == 0)
                    {
                        var predefType = (ifcProduct as Xbim.Ifc4.Interfaces.IIfcOpeningElement).PredefinedType;
                        // Openings without a predefined type are dropped.
                        if (predefType.HasValue)
                        {
                            predefType = (ifcProduct as Xbim.Ifc4.Interfaces.IIfcOpeningElement).PredefinedType;
                            if (predefType.GetValueOrDefault() != Xbim.Ifc4.Interfaces.IfcOpeningElementTypeEnum.RECESS)
                                openings.Add(new DwoData(ifcProduct as IIfcOpeningElement));
                        }
                    }
                }
                else if (ifcProduct is Xbim.Ifc4.Interfaces.IIfcWall)
                {
                    List<Point3D> axisPoints = new List<Point3D>();
                    // Walls without a built Eyeshot entity, or with no axis points, are left out
                    // and cannot receive openings.
                    var element = eh.GetIfcEntity(ifcProduct.GlobalId);
                    if (null != element)
                    {
                        BuildingElementAxis(eh, element as Entity, ref axisPoints);
                        if (0 != axisPoints.Count && null != axisPoints)
                        {
                            var wall = new WallData(ifcProduct as IIfcWall);
                            wall.AxisPoints = axisPoints;
                            axisPoints = null;
                            walls.Add(wall);
                        }
                    }
                }
            }

            if (eh.GetCancelImport())
                return;


            // Work goes on only when there is at least one wall and at least one door, window or
            // opening.
            if ((0 == doorsWindows.Count && 0 == openings.Count) || (0 == walls.Count))
                return;

            List<DwoData> dwoEntities = new List<DwoData>();
            dwoEntities.AddRange(doorsWindows);
            dwoEntities.AddRange(openings);

            // Mesh building runs for every candidate. When it yields nothing, the entry keeps
            // whatever IndividualMeshes it already had.
            foreach (DwoData data in dwoEntities)
            {
                if (eh.GetCancelImport())
                    return;
                List<Mesh> meshes = new List<Mesh>();
                List<Mesh> mergedMeshes = null; // not needed but helps in filtering for wall
                var element = eh.GetIfcEntity(data.Product.GlobalId);
                BuildMeshes(eh, element as Entity, ref meshes, ref mergedMeshes);
                if (0 != meshes.Count)
                {
                    data.IndividualMeshes = meshes;
                    meshes = null;
                }
            }
            // Each opening is paired with the first still-unpaired door or window whose meshes
            // touch it. The unpaired check and the break keep the pairing one-to-one.
            for (int i = 0; i < openings.Count; i++)
            {
                for (int j = 0; j < doorsWindows.Count; j++)
                {
                    if (eh.GetCancelImport())
                        return;
                    if (null == doorsWindows[j].OpeningData)
                    {
                        bool overlap;
                        double mindDist;
                        MeshOverlap(openings[i].IndividualMeshes, doorsWindows[j].IndividualMeshes, out overlap, out mindDist);
                        if (overlap)
                        {
                            doorsWindows[j].OpeningData = openings[i];
                            openings[i].DoorWndData = doorsWindows[j];
                            break;
                        }
                    }
                }


                // An opening voiding a wall is linked to the matching collected wall by GlobalId.
                // If the voided element is not a wall, the opening is marked Ignore. If no
                // collected wall matches, WallData stays null.
                if ((openings[i].Product as IIfcOpeningElement).VoidsElements != null)
                {
                    var elementVoid = ((openings[i].Product as IIfcOpeningElement).VoidsElements.RelatingBuildingElement as IIfcWall);
                    if (null != elementVoid)
                    {
                        foreach (var wall in walls)
                        {
                            if (wall.Wall.GlobalId == elementVoid.GlobalId)
                            {
                                openings[i].WallData = wall;
                                break;
                            }
                        }
                    }
                    else
                        openings[i].Ignore = true;
                }
            }

            // Reused buffer, cleared per wall, used to compute that wall's bounding box.
            List<Point3D> wallVertices = new List<Point3D>();

            foreach (var wall in walls)
            {
                List<Mesh> meshes = new List<Mesh>();
                List<Mesh> mergedMeshes = new List<Mesh>();

                var element = eh.GetIfcEntity(wall.Wall.GlobalId);
                BuildMeshes(eh, element as Entity, ref meshes, ref mergedMeshes);

                if (0 != meshes.Count)
                {
                    wall.IndividualMeshes = meshes;
                    meshes = null;
                    wallVertices.Clear();

                    foreach (var mesht in wall.IndividualMeshes)
                        wallVertices.AddRange(mesht.Vertices);

                    // Bounding box
                    Point3D min, max;
                    Utility.ComputeBoundingBox(wallVertices, out min, out max);
                    wall.BBoxMin = min;
                    wall.BBoxMax = max;
                    // Counts candidates already settled: linked to a wall, ignored, or an opening
                    // paired with a door or window. If every candidate was settled before this
                    // wall, the method returns, since no candidate remains to attach.
                    int count = 0;
                    for (int j = 0; j < dwoEntities.Count; j++)
                    {
                        if (eh.GetCancelImport())
                            return;
                        var dwo = dwoEntities[j];
                        if (null != dwo.WallData || dwo.Ignore || null != dwo.DoorWndData)
                        {
                            ++count;
                            continue;
                        }
                        // A candidate without a lowest z value is reported and skipped for this
                        // wall.
                        var minZ = dwo.GetMinZ();
                        if (null == minZ)
                        {
                            Assert(false);
                            continue;
                        }

                        var minWallZ = wall.BBoxMin.Z;
                        var maxWallZ = wall.BBoxMax.Z;

                        // Expand walls slightly in the direction of the z-axis ( 1e-05 ), because the doors and windows are sometimes “floating” above or below the walls
                        if (Utility.Compare(1e-05, minZ.Value, minWallZ) < 0 || Utility.Compare(1e-05, minZ.Value, maxWallZ) >= 0)
                            continue;
                        bool overlap;
                        double mindDist;
                        MeshOverlap(wall.IndividualMeshes, dwo.GetMeshes(), out overlap, out mindDist);
                        if (overlap)
                        {
                            // The first wall in list order that touches a candidate claims it.
                            // Later walls skip it because WallData is now set.
                            dwo.WallData = wall;
                            wall.Dwos.Add(dwo);
                        }
                    }
                    if (count == dwoEntities.Count)
                        return;
                    if (wall.Dwos.Count > 0)
                    {
                        // Hole search needs a single mesh. When the wall came as several meshes,
                        // it is rebuilt and the first merged mesh is used instead.
                        Mesh mesh = wall.IndividualMeshes.First();
                        // If there is more than 1 mesh for a wall (ifcWall != ifcWallStandard)
                        if (wall.IndividualMeshes.Count > 1)
                        {
                            // get combined wall
                            wall.IndividualMeshes.Clear();
                            // After the clear, the rebuild refills IndividualMeshes, and mergedMeshes
                            // supplies the combined wall mesh used for hole detection.
                            var individual = wall.IndividualMeshes;
                            BuildMeshes(eh, element as Entity, ref individual, ref mergedMeshes);
                            mesh = mergedMeshes.First();
                        }

                        var tmpHoles = new List<List<Point3D>>();
                        // The first two axis points give the wall direction used to search the
                        // mesh for holes.
                        GetMeshHoles(mesh, wall.AxisPoints[0], wall.AxisPoints[1], tmpHoles);
                        // If no holes were found
                        if (0 == tmpHoles.Count)
                        {
                            for (int j = 0; j < wall.Dwos.Count; j++)
                            {
                                if (eh.GetCancelImport())
                                    return;
                                // With no holes found, each attached item is still reported, with
                                // a null outline.
                                wallDwoData.Add(new Tuple<string, string, List<Point3D>>(wall.Wall.GlobalId, wall.Dwos[j].Product.GlobalId, null));
                            }
                        }
                        else
                        {
                            for (int j = 0; j < wall.Dwos.Count; j++)
                            {
                                if (eh.GetCancelImport())
                                    return;
                                List<Point3D> hole = null;
                                if (tmpHoles.Count > 0)
                                {
                                    int idx = -1;
                                    // Tries the item's meshes in order until one lies on a hole
                                    // within 1e-4. The first hit decides the hole.
                                    foreach (Mesh dwoMesh in wall.Dwos[j].GetMeshes())
                                    {
                                        idx = SymerixEyeshotGeometry.GetMinDistHole(dwoMesh, tmpHoles);
                                        if (idx > -1)
                                            break;
                                    }
                                    if (idx > -1)
                                    {
                                        hole = tmpHoles[idx];
                                        // A hole is removed once assigned, so it goes to only one
                                        // item. Items earlier in Dwos win, and later ones get null
                                        // once all holes are used.
                                        tmpHoles.RemoveAt(idx);
                                    }
                                }
                                wallDwoData.Add(new Tuple<string, string, List<Point3D>>(wall.Wall.GlobalId, wall.Dwos[j].Product.GlobalId, hole));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Check if two vectors are parallel
        /// </summary>
        /// <param name="vector1"></param>
        /// <param name="vector2"></param>
        /// <returns></returns>
        public static bool IsParallel(in XbimVector3D vector1, in XbimVector3D vector2, in double tolerance = 0.000001)
        {
            // The cross product is not normalized, so the test scales with vector length. Unit
            // vectors pass when the sine of their angle is below tolerance, about 1e-6 rad by
            // default. A zero vector counts as parallel to every vector.
            return vector1.CrossProduct(vector2).Length < tolerance;
        }

        /// <summary>
        /// Get plane origin and normal from Ifc plane
        /// </summary>
        /// <param name="plane"></param>
        /// <param name="planeOrigin"></param>
        /// <param name="planeNormal"></param>
        /// <returns></returns>
        public static bool GetPlaneData(in IIfcPlane plane, out XbimPoint3D planeOrigin, out XbimVector3D planeNormal)
        {
            // Outputs are zeroed first so a false return leaves defined values.
            planeOrigin = XbimPoint3D.Zero;
            planeNormal = XbimVector3D.Zero;
            if (null == plane || null == plane.Position)
                return false;
            var unitNormal = new XbimVector3D(0, 0, 1);
            
            var transform = plane.Position.ToMatrix3D();

            // The origin and the local Z direction of the plane's placement, mapped through its
            // matrix, give the plane's origin and normal.
            planeOrigin = transform.Transform(XbimPoint3D.Zero);
            planeNormal = transform.Transform(unitNormal);
            return true;
        }

        /// <summary>
        /// The two tests are independent, so with bounds starting at MaxValue and MinValue the
        /// first value sets both.
        /// </summary>
        private static void SetMinMax(in double value, ref double minValue, ref double maxValue)
        {
            if (value < minValue)
                minValue = value;
            if (value > maxValue)
                maxValue = value;
        }

        /// <summary>
        /// For each mesh edge with both endpoints within 1e-5 of a plane, adds the edge midpoint
        /// paired with that plane.
        /// </summary>
        private static void GetPlaneMids(in List<Mesh> meshes, in List<Plane> planes,
            List<Tuple<Point3D,Plane>> midPoints)
        {
            double tol = 0.00001;
            foreach (var mesh in meshes)
            {
                // Edges are recomputed here so the Edges array matches the current vertices.
                mesh.ComputeEdges();
                int numEdge = mesh.Edges.Length;
                for (int i = 0; i < numEdge; ++i)
                {
                    IndexLine l = mesh.Edges[i];
                    Point3D p1 = mesh.Vertices[l.V1];
                    foreach(Plane plane in planes)
                    {
                        // The absolute value makes the test work whether the distance is signed or
                        // not.
                        if (Math.Abs(plane.DistanceTo(p1)) < tol)
                        {
                            Point3D p2 = mesh.Vertices[l.V2];
                            if (Math.Abs(plane.DistanceTo(p2)) < tol)
                            {
                                midPoints.Add(new Tuple<Point3D, Plane>(Point3D.MidPoint(p1, p2),plane));
                                // Only the first matching plane is recorded, so each edge adds at
                                // most one midpoint.
                                break;
                            }
                        }
                    }
                }
            }
        }
    }
}
