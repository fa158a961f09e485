/*
 * Runs shape tests on the meshes of IFC elements shown in Eyeshot. It can check whether an element
 * is an axis-aligned box, take the top cap and base height of a vertical right prism, find
 * openings that pass through wall-like faces, and measure trimmed circular arcs. The mesh routines
 * share one path: look up the entity by guid, build meshes, group triangles into planar faces with
 * GetFaces, then use per-face normals, areas and 2D regions to get contours. Most bool methods
 * return whether the check could run. The actual answer goes into an out flag or an output list,
 * so true with a false flag means "checked, not matched".
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;

using System.Data.SQLite;


using static System.Math;

using devDept.Geometry;
using devDept.Eyeshot;
using devDept.Graphics;
using devDept.Eyeshot.Control;
using devDept.Eyeshot.Entities;
using devDept.Eyeshot.Translators;
using devDept.Eyeshot.Labels;

using SECavityType = garlaFen.SymerixEyeshot.EventHandlerIfc2.SECavityType;
using SECavityDimSource = garlaFen.SymerixEyeshot.EventHandlerIfc2.SECavityDimSource;
using SECavityInfo = garlaFen.SymerixEyeshot.EventHandlerIfc2.SECavityInfo;
using SECavityInfoParams = garlaFen.SymerixEyeshot.EventHandlerIfc2.SECavityInfoParams;
using SEConnectionGeometry = garlaFen.SymerixEyeshot.EventHandlerIfc2.SEConnectionGeometry;
using SESpatialElement = garlaFen.SymerixEyeshot.EventHandlerIfc2.SESpatialElement;
using SESpatialElementRelation = garlaFen.SymerixEyeshot.EventHandlerIfc2.SESpatialElementRelation;
using SESpatialElementRelations = garlaFen.SymerixEyeshot.EventHandlerIfc2.SESpatialElementRelations;
using IfcToEyeshotTransl = garlaFen.SymerixEyeshot.EventHandlerIfc2.IfcToEyeshotTransl;
using SESpatialElementGeometry = garlaFen.SymerixEyeshot.EventHandlerIfc2.SESpatialElementGeometry;
using SESpatialElementMesh = garlaFen.SymerixEyeshot.EventHandlerIfc2.SESpatialElementMesh;
using SENorm = garlaFen.SymerixEyeshot.EventHandlerIfc2.SENorm;



namespace garlaFen
{
    static partial class SymerixEyeshotGeometry
    {

        //------------------------------------------------------------------
        public static bool GetIsRectangle(double eps, Vector3D zAxis, Point3D[] points, out bool isRectangle)
        {
            // Clearing the flag first means every early return below reports "not a rectangle"
            // unless the full corner test passes.
            isRectangle = false;

            // ret_val asserts its argument, so only a false return raises an assertion. True
            // returns with isRectangle still false are the normal "not a rectangle" answers.
            Func<bool, bool> ret_val = (value) => { Assert(value); return value; };

            if (null == zAxis || points == null)
            {
                Assert(false);
                return ret_val(false);
            }

            // Fewer than four points cannot have four corners, so this counts as a finished check
            // with a negative result.
            if (points.Length < 4)
                return ret_val(true);

            var dstPoints = new List<Point2D>();

            // A zAxis lying in the XY plane means a vertical face. Before the 2D hull is taken,
            // the points are transformed by a frame built at points[0] from world Z, xAxis and
            // zAxis.
            if (Math.Abs(zAxis.Z) < eps)
            {
                // xAxis is horizontal and perpendicular to zAxis. For example, zAxis (1,0,0)
                // crossed with (0,0,1) gives (0,-1,0).
                var xAxis = Vector3D.Cross(zAxis, Vector3D.AxisZ);
                var trf = new Transformation(points[0], Vector3D.AxisZ, xAxis, zAxis);
                for (int i = 0; i < points.Length; i++)
                {
                    var dstPoint = points[i].Clone() as Point3D;
                    dstPoint.TransformBy(trf);
                    // Point3D values go into the Point2D list, and the hull below works on their X
                    // and Y.
                    dstPoints.Add(dstPoint);
                }
            }
            else if (0 == Utility.Compare(eps, 1.0, Math.Abs(zAxis.Z)))
            {
                for (int i = 0; i < points.Length; i++)
                {
                    dstPoints.Add(points[i].Clone() as Point2D);
                }
            }
            else
                return ret_val(true);

            // Only the convex outline matters, so interior vertices of the mesh do not disturb the
            // corner count.
            var convexHull = Utility.ConvexHull2D(dstPoints);
            if (null == convexHull)
                return ret_val(true);

            // test is rectangle
            var nonCollinearPointsList = GetNonCollinearPointsIndexes(convexHull, eps);
            // Hull vertices that lie on a straight run are dropped. A rectangle must leave exactly
            // four corners.
            if (nonCollinearPointsList == null || 4 != nonCollinearPointsList.Count)
                return ret_val(true);

            var nonCollinearPoints = new List<Point3D>();
            for (int i = 0; i < nonCollinearPointsList.Count; i++)
                nonCollinearPoints.Add(convexHull.Vertices[nonCollinearPointsList[i]]);

            // The walk starts with the edge from the second-to-last corner to the last one, then
            // visits each corner in turn, so every corner is checked once. For the square
            // (0,0),(1,0),(1,1),(0,1), the first pair is (-1,0) and (0,-1), giving 90 degrees.
            int last = nonCollinearPoints.Count - 1;
            var v12 = new Vector2D(nonCollinearPoints[nonCollinearPoints.Count - 2], nonCollinearPoints[last]);
            v12.Normalize();
            var v23 = new Vector2D();
            for (int i = 0; i < nonCollinearPoints.Count; ++i)
            {
                v23.X = nonCollinearPoints[i].X - nonCollinearPoints[last].X;
                v23.Y = nonCollinearPoints[i].Y - nonCollinearPoints[last].Y;
                v23.Normalize();
                var angle = Utility.RadToDeg(Vector2D.AngleBetween(v12, v23));
                // Each corner may differ from 90 degrees by at most 0.4 degrees.
                if (Math.Abs(90 - angle) > 0.4)
                    return ret_val(true);

                // The current edge becomes the incoming edge for the next corner.
                last = i;
                v12.X = v23.X;
                v12.Y = v23.Y;
            }

            isRectangle = true;
            return true;
        }

        //------------------------------------------------------------------
        public static bool IsXYCuboid(garlaFen.SymerixEyeshot.EventHandlerIfc eh, string guid, out bool isXYCuboid)
        {
            // Stays false on every early exit and on exceptions. It is set only after all face,
            // axis and rectangle tests pass.
            isXYCuboid = false;

            try
            {
                Func<bool, bool> ret_val = (value) => { Assert(value); return value; };

                // An unknown guid is an input error, so the assertion fires and false is returned.
                var ent = eh.GetIfcEntity(guid);
                if (null == ent)
                {
                    Assert(false);
                    return ret_val(false);
                }

                //--- checks for right angle parallelepiped - polysurface is not compound, maximum number of mesh faces are 6, polysurfaces has 3 face orientations parallel to each XYZ planes.

                // 011019 base on reasons above we can build only one mesh with meshNormalTolerance so all segment's vertices are welded and non-manifold triangles are kept.
                double meshChordTolerance = 1e-5;
                double meshNormalTolerance = 1e-3; // 0.001 rad or 0.057 degrees tolerances

                // With these tolerances the element is expected to give a single mesh. More than
                // one is treated as a compound body and reported as not a cuboid.
                var meshes = new List<Mesh>();
                BuildMeshesByIfcMesh(eh, ent as Entity, ref meshes, null, null, false, null, meshChordTolerance);
                if (meshes.Count > 1)
                    return ret_val(true);
                // An empty mesh list makes this index throw, and the catch below turns that into a
                // false return.
                var mesh = meshes[0];

                var faces = new List<List<int>>();
                GetFaces(mesh, faces);
                if (faces.Count < 6) // minimum triangle mesh of cube is 6
                    return ret_val(true);

                // Directions within 1e-3 are treated as equal by the set, so slightly noisy
                // normals collapse onto one axis.
                var comparer = new Vector3DCmp(meshNormalTolerance);
                SortedSet<Vector3D> axes = new SortedSet<Vector3D>(comparer);

                {
                    // Faces whose normal cannot be found are tolerated up to half the face count.
                    // For example, with 6 faces the fourth failure ends the check as "not a
                    // cuboid".
                    var nonManifoldFacesCount = 0;

                    for (int idx = 0; idx < faces.Count; ++idx)
                    {
                        Vector3D n = null;
                        if (!GetFaceNormal(mesh, faces, idx, ref n, null, null, 0.01))
                        {
                            // only clear mesh are expected, so because of this mesh fault return true to decide that element belongs to cavities
                            ++nonManifoldFacesCount; // May be this is bad way to deal with this, but it seems reasonale, because of clear mesh is expected. The maximum nonManifoldFacesCount value expected is 2.
                            if (nonManifoldFacesCount <= faces.Count / 2)
                                continue;

                            return ret_val(true);
                        }
                        // Only the Z component is tested. Horizontal normals pass here whatever
                        // their X/Y direction, and all others must be within tolerance of straight
                        // up or down.
                        var absZ = Math.Abs(n.Z);
                        if (absZ > meshChordTolerance)
                        {
                            //as we expect clear mesh, this means that face z normal is not parallel to XYZ or YZ plane
                            if (Math.Abs(absZ - 1) > meshChordTolerance)
                                return ret_val(true);
                        }

                        // try add axis or add negate axis, or return false on collision
                        if (!axes.Contains(n))
                        {
                            // A normal and its opposite belong to the same axis. n is negated in
                            // place to look up the opposite, then restored, so the axis is stored
                            // with the sign first seen.
                            n.Negate();
                            if (!axes.Contains(n))
                            {
                                n.Negate();
                                axes.Add(n);
                            }
                        }

                        // return false on collision
                        if (axes.Count > 3)
                            return ret_val(true);
                    }
                }

                // A box has exactly three face directions. Two would be a degenerate shape, and
                // four or more means extra or slanted faces.
                if (3 != axes.Count)
                    return ret_val(true);

                {
                    // evaluate 2 parallel faces parallel to XY and one to Z

                    int countXY = 0;
                    int countX = 0;
                    foreach (var axis in axes)
                    {
                        // Horizontal normals (vertical faces) count into countXY, and normals
                        // along world Z count into countX. A box needs two of the first and one of
                        // the second.
                        if (Math.Abs(axis.Z) < meshChordTolerance)
                        {
                            ++countXY;
                        }
                        else
                        {
                            int compare = Utility.Compare(meshChordTolerance, 1.0, Math.Abs(axis.Z));
                            if (0 != compare)
                                return ret_val(true);
                            else
                            {
                                ++countX;
                            }
                        }
                    }

                    if (2 != countXY || 1 != countX)
                        return ret_val(true);

                    foreach (var axis in axes)
                    {
                        // current cavity check expects faces to be XY rectngles
                        // evaluate by polygon points if we have rectangle

                        bool isRect;
                        // For each axis, all mesh vertices are projected and their hull must be a
                        // rectangle. The returned bool is ignored because isRect stays false on
                        // failure as well.
                        GetIsRectangle(meshChordTolerance, axis, mesh.Vertices, out isRect);
                        if (!isRect)
                            return ret_val(true);
                    }
                }

                isXYCuboid = true;
                return true;
            }
            catch (Exception e)
            {
                // Any exception raises an assertion and returns false, leaving isXYCuboid false.
                Assert(e);
            }

            return false;
        }

        //------------------------------------------------------------------
        public static bool GetRightPrismBaseFaceContours(Mesh mesh, List<List<int>> faces, int faceIdx, double eps, List<List<Point3D>> contours)
        {
            // On success, contours[0] is the single outer contour and any further entries are
            // holes. All of them are back at the face's own position.
            contours.Clear();

            Func<bool, bool> ret_val = (value) => { return value; };

            Point3D pt = new Point3D();
            Vector3D axis = new Vector3D();
            // Gives the face normal and a point on the face. A face whose normal cannot be found
            // makes the whole call fail.
            if (!GetFaceNormal(mesh, faces, faceIdx, ref axis, pt, null, 1e-6))
                return ret_val(false);

            double area = 0;
            // The area value is not used further. A failed area computation still rejects the
            // face.
            if (!GetFaceArea(mesh, faces, faceIdx, ref area))
                return ret_val(false);

            // Both transforms are pure translations by the face point, with no rotation. The face
            // is therefore assumed to be horizontal already when its triangles are turned into 2D
            // regions.
            Transformation toAxesTransform = new Transformation();
            toAxesTransform.Translation(pt.AsVector);

            Transformation toPlaneTransform = new Transformation();
            toPlaneTransform.Translation(pt.AsVector * (-1));

            List<Region> lstFaceRegs = new List<Region>();

            // Holds the 2D vertices produced while projecting triangles and is handed to every
            // GetTriangle2DRegionByTransf call for this face.
            SortedDictionary<int, Point2D> planeVertices = new SortedDictionary<int, Point2D>();
            {
                // build regions from faces triangles
                var lstTriangles = faces[faceIdx];

                List<Region> lstOffPlaneRegs = new List<Region>();

                for (int i = 0; i < lstTriangles.Count; ++i)
                {
                    // The inner loop shares i with the outer one. If one triangle throws, the
                    // catch asserts and the outer ++i resumes with the next triangle, so one bad
                    // triangle is skipped instead of ending the face.
                    try
                    {
                        for (; i < lstTriangles.Count; ++i)
                        {
                            int invalidZ = 0;
                            Region reg = GetTriangle2DRegionByTransf(mesh.Vertices, planeVertices, mesh.Triangles[lstTriangles[i]], toPlaneTransform, 1E-05, ref invalidZ, false);
                            // Triangles that give no region are simply left out of the face.
                            if (null == reg)
                                continue;

                            lstFaceRegs.Add(reg);
                            // Triangles with vertices off the plane still take part in the
                            // contours; they are only recorded separately.
                            if (invalidZ > 0)
                            {
                                lstOffPlaneRegs.Add(reg);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Assert(e);
                    }
                }
            }

            // getting outer contours
            List<List<Point3D>> lstOuterContours = new List<List<Point3D>>();
            GetFaceOuterContours(lstFaceRegs, lstOuterContours);
            if (0 == lstOuterContours.Count)
            {
                // Should be at least one outer contour
                Assert(false);
                return ret_val(false);
            }

            List<Point3D> maxContour = null;

            for (int i = 0; i < lstOuterContours.Count; ++i)
            {
                // Collinear points are removed. A contour with fewer than three remaining corners
                // makes the whole face unusable.
                var nonCollinearPointsList = GetNonCollinearPointsIndexesList(lstOuterContours[i], eps);
                if (nonCollinearPointsList == null || nonCollinearPointsList.Count < 3)
                    return ret_val(false);

                List<Point3D> duplicatedContour = new List<Point3D>();
                for (int j = 0; j < nonCollinearPointsList.Count; ++j)
                {
                    var ptIdx = nonCollinearPointsList[j];

                    duplicatedContour.Add(lstOuterContours[i][ptIdx].Clone() as Point3D);
                    // Each kept point is moved back by the face point, which restores the original
                    // coordinates, including the cap's Z.
                    duplicatedContour.Last().TransformBy(toAxesTransform);
                }

                // simplify contour a little: remove coincident last point
                if (AreEqual3D(eps, duplicatedContour[0], duplicatedContour.Last()))
                    duplicatedContour.RemoveAt(duplicatedContour.Count - 1);

                // The sign of the polygon area separates the outer boundary (positive) from holes
                // (non-positive). A second positive contour is rejected as an invalid face.
                if (Utility.PolygonArea(duplicatedContour) > 0)
                {
                    if (null == maxContour)
                    {
                        maxContour = duplicatedContour;
                    }
                    else
                    {
                        // we get here when face as multiple contours which are supposed to be holes, but with positive area, that break the rules
                        return ret_val(false);
                    }
                }
                else
                    contours.Add(duplicatedContour);
            }

            if (null != maxContour)
            {
                // The outer contour is put first, ahead of the holes added during the loop.
                contours.Insert(0, maxContour);
                return ret_val(true);
            }

            // If only hole-like contours were found, there is no outer boundary and the face is
            // rejected.
            return ret_val(false);
        }

        //------------------------------------------------------------------
        public static bool GetRightPrismBaseContours(Mesh mesh, List<List<Point3D>> maxZpoints, ref double minZ)
        {
            // This overload does not assert on false, because "not a right prism" is a normal
            // answer for a mesh.
            Func<bool, bool> ret_val = (value) => { return value; };

            if (null == mesh || maxZpoints == null)
                return ret_val(false);

            maxZpoints.Clear();

            double eps = 1e-5; // 0.01 mm
            double flat_eps = 1E-4; // to check face normal 

            Point3D boundingBoxMin;
            Point3D boundingBoxMax;
            // The bounding box Z range defines the base (min Z) and top (max Z) levels used to
            // classify horizontal faces.
            Utility.ComputeBoundingBox(mesh.Vertices, out boundingBoxMin, out boundingBoxMax);

            List<List<int>> faces = new List<List<int>>();
            GetFaces(mesh, faces);

            var indexesOnMinZ = new List<int>();
            var indexesOnMaxZ = new List<int>();
            Vector3D normal = new Vector3D();

            // Keys within 1e-6 are treated as equal, so faces at the same level with the same
            // facing share a group.
            Dictionary<double, List<int>> normalXvertexZ = new Dictionary<double, List<int>>(new DoubleComparerWithPrecision(1e-6));

            for (int faceIdx = 0, count = faces.Count(); faceIdx < count; ++faceIdx)
            {
                if (!GetFaceNormal(mesh, faces, faceIdx, ref normal, null, null, 1e-6))
                    continue;

                var absNz = Math.Abs(normal.Z);

                // Vertical side walls have near-zero normal Z and play no part in the cap tests.
                if (absNz <= flat_eps)
                    continue; // skip faces faces with normal not parallel to Z axis

                // A face that is neither vertical nor horizontal means the body is not a vertical
                // right prism.
                if (Math.Abs(absNz - 1) >= flat_eps) // when not flat egde faces normals does not matter
                {
                    // should be no sloping faces
                    return ret_val(false);
                }


                {
                    // getting face vertex
                    Point3D vertex = GetFaceVertex(mesh, faces, faceIdx);
                    if (null == vertex)
                        continue;

                    // One vertex is enough to place the face, because horizontal faces are flat in
                    // Z.
                    if (0 == Utility.Compare(eps, boundingBoxMin.Z, vertex.Z))
                    {
                        // face lays on base
                        indexesOnMinZ.Add(faceIdx);
                        continue;
                    }

                    if (0 == Utility.Compare(eps, boundingBoxMax.Z, vertex.Z))
                    {
                        // face lays on top
                        indexesOnMaxZ.Add(faceIdx);
                        continue;
                    }

                    // The key combines height and facing. An upward face at Z=2 gives 2, and a
                    // downward face at the same height gives -2, so steps facing different ways
                    // are kept apart.
                    var key = vertex.Z * normal.Z;
                    if (!normalXvertexZ.ContainsKey(key))
                        normalXvertexZ[key] = new List<int>();

                    normalXvertexZ[key].Add(faceIdx);
                }
            }

            var countBase = indexesOnMinZ.Count();
            var countTop = indexesOnMaxZ.Count();

            // A prism needs at least one face on the bottom level and one on the top.
            if (0 == countBase || 0 == countTop)
            {
                return ret_val(false);
            }

            double areaBase = 0;
            double areaTop = 0;
            double faceArea = 0;

            for (int i = 0; i < indexesOnMinZ.Count(); ++i)
            {
                // When GetFaceArea fails, that face adds nothing to the sum.
                if (!GetFaceArea(mesh, faces, indexesOnMinZ[i], ref faceArea))
                    continue;

                areaBase += faceArea;
            }

            for (int i = 0; i < indexesOnMaxZ.Count(); ++i)
            {
                if (!GetFaceArea(mesh, faces, indexesOnMaxZ[i], ref faceArea))
                    continue;
                areaTop += faceArea;
            }

            // Base and top must have the same total area within eps, as the two caps of a right
            // prism do.
            if (0 != Utility.Compare(eps, areaBase, areaTop))
            {
                return ret_val(false);
            }

            // Every intermediate horizontal group must also match the top area, so inner steps or
            // ledges make the test fail.
            foreach (var kvp in normalXvertexZ)
            {
                double areaFaceSet = 0;
                for (int i = 0; i < kvp.Value.Count(); ++i)
                {
                    if (!GetFaceArea(mesh, faces, kvp.Value[i], ref faceArea))
                        continue;
                    areaFaceSet += faceArea;
                }

                if (0 != Utility.Compare(eps, areaFaceSet, areaTop))
                {
                    return ret_val(false);
                }
            }

            // All top faces are merged into the first one, and the others are emptied, so the
            // contour step below sees the whole top cap as one face. This changes only the local
            // faces list.
            if (indexesOnMaxZ.Count() > 1)
            {
                var capIndexX = indexesOnMaxZ[0];
                for (int i = 1; i < indexesOnMaxZ.Count(); ++i)
                {
                    var mergeWithIndexX = indexesOnMaxZ[i];

                    faces[capIndexX].AddRange(faces[mergeWithIndexX]);
                    faces[mergeWithIndexX].Clear();
                }
            }

            // The prism is described by its top-cap contours plus minZ. The extrusion height is
            // the contours' Z minus minZ.
            if (!GetRightPrismBaseFaceContours(mesh, faces, indexesOnMaxZ[0], eps, maxZpoints))
                return ret_val(false);

            minZ = boundingBoxMin.Z;
            return ret_val(true);
        }

        //------------------------------------------------------------------
        public static bool GetRightPrismBaseContours(garlaFen.SymerixEyeshot.EventHandlerIfc eh, string guid, List<List<Point3D>> maxZpoints, ref double minZ)
        {
            // Here ret_val asserts, so each false return from this overload also raises an
            // assertion.
            Func<bool, bool> ret_val = (value) => { Assert(value); return value; };

            try
            {
                var ent = eh.GetIfcEntity(guid);
                if (null == ent)
                {
                    Assert(false);
                    return ret_val(false);
                }

                var meshes = new List<Mesh>();
                var nonManifoldMeshes = new List<Mesh>();

                // BuildMeshes fills separate lists for manifold and non-manifold meshes built from
                // the entity.
                BuildMeshes(eh, ent as Entity, ref meshes, ref nonManifoldMeshes, null, false, null, 1e-5);

                Mesh mesh = null;
                // A single manifold mesh is preferred. Otherwise a single non-manifold mesh is
                // accepted, and any other count cannot be treated as one prism.
                if (1 == meshes.Count)
                    mesh = meshes[0];
                else if (nonManifoldMeshes.Count == 1)
                    mesh = nonManifoldMeshes[0];
                else
                    return ret_val(false);

                return GetRightPrismBaseContours(mesh, maxZpoints, ref minZ);
            }
            catch (Exception e)
            {
                // Exceptions from lookup, meshing or the geometry tests raise an assertion and end
                // in a false return.
                Assert(e);
            }

            return ret_val(false);
        }

        /************************************************************************/
        public static bool IsTrimmedCircleCurveByLength(Xbim.Ifc2x3.GeometryResource.IfcTrimmedCurve trimmedCurve, double unitLENGTH, bool planeAngleInDegree)
        {
            // Both IFC schema overloads compute the arc length in model units and share the same
            // length test.
            var length = GetTrimmedCircleCurveLength(trimmedCurve, planeAngleInDegree);
            return IsTrimmedCircleCurveByLength(length, unitLENGTH, planeAngleInDegree);
        }

        /************************************************************************/
        public static bool IsTrimmedCircleCurveByLength(Xbim.Ifc4.GeometryResource.IfcTrimmedCurve trimmedCurve, double unitLENGTH, bool planeAngleInDegree)
        {
            var length = GetTrimmedCircleCurveLength(trimmedCurve, planeAngleInDegree);
            return IsTrimmedCircleCurveByLength(length, unitLENGTH, planeAngleInDegree);
        }

        /************************************************************************/
        private static bool IsTrimmedCircleCurveByLength(double length, double unitLENGTH, bool planeAngleInDegree)
        {
            // unitLENGTH converts the model length into the unit of the 0.8 limit. For example,
            // radius 100 with unitLENGTH 0.001 and a 90-degree sweep gives 157.08 × 0.001 = 0.157,
            // which passes.
            length *= unitLENGTH;
            return length > 0 && length < 0.8 /*800 mm*/;
        }

        public static double GetTrimmedCircleCurveLength(Xbim.Ifc2x3.GeometryResource.IfcTrimmedCurve trimmedCurve, bool planeAngleInDegree)
        {

            // Only an IfcParameterValue holding a double is accepted as a trim angle. Anything
            // else, including a missing trim from FirstOrDefault, throws and is caught below.
            double GetParameterValue(Xbim.Ifc2x3.GeometryResource.IfcTrimmingSelect trim)
            {
                if ((trim is Xbim.Ifc2x3.MeasureResource.IfcParameterValue) && (((Xbim.Ifc2x3.MeasureResource.IfcParameterValue)trim).Value is double))
                    return (double)((Xbim.Ifc2x3.MeasureResource.IfcParameterValue)trim).Value;
                else
                    throw new InvalidOperationException("Unexpected trimming value type.");
            }

            if (trimmedCurve == null)
                return 0.0;

            // Only arcs of circles are measured. Other basis curves and a null curve give length
            // 0, which the length test rejects.
            if (!(trimmedCurve.BasisCurve is Xbim.Ifc2x3.GeometryResource.IfcCircle))
                return 0.0;

            var circle = (Xbim.Ifc2x3.GeometryResource.IfcCircle)trimmedCurve.BasisCurve;
            Xbim.Ifc2x3.MeasureResource.IfcPositiveLengthMeasure r = circle.Radius;
            double startAngle = 0.0, endAngle = 0.0;
            try
            {
                // Only the first trimming select of each end is used. A bad value makes the whole
                // length 0.
                startAngle = GetParameterValue(trimmedCurve.Trim1.FirstOrDefault());
                endAngle = GetParameterValue(trimmedCurve.Trim2.FirstOrDefault());
            }
            catch (Exception)
            {
                return 0.0;
            }

            return GetAnglesLength(startAngle, endAngle, r, planeAngleInDegree);
        }

        public static double GetTrimmedCircleCurveLength(Xbim.Ifc4.GeometryResource.IfcTrimmedCurve trimmedCurve, bool planeAngleInDegree)
        {

            double GetParameterValue(Xbim.Ifc4.GeometryResource.IfcTrimmingSelect trim)
            {
                if ((trim is Xbim.Ifc4.MeasureResource.IfcParameterValue) && (((Xbim.Ifc4.MeasureResource.IfcParameterValue)trim).Value is double))
                    return (double)((Xbim.Ifc4.MeasureResource.IfcParameterValue)trim).Value;
                else
                    throw new InvalidOperationException("Unexpected trimming value type.");
            }

            if (trimmedCurve == null)
                return 0.0;

            // Same checks as the IFC2x3 version: null or non-circle basis curves give length 0.
            if (!(trimmedCurve.BasisCurve is Xbim.Ifc4.GeometryResource.IfcCircle))
                return 0.0;

            var circle = (Xbim.Ifc4.GeometryResource.IfcCircle)trimmedCurve.BasisCurve;
            Xbim.Ifc4.MeasureResource.IfcPositiveLengthMeasure r = circle.Radius;
            double startAngle = 0.0, endAngle = 0.0;
            try
            {
                // A trim that is not a double parameter value throws in GetParameterValue and
                // results in length 0.
                startAngle = GetParameterValue(trimmedCurve.Trim1.FirstOrDefault());
                endAngle = GetParameterValue(trimmedCurve.Trim2.FirstOrDefault());
            }
            catch (Exception)
            {
                return 0.0;
            }

            return GetAnglesLength(startAngle, endAngle, r, planeAngleInDegree);
        }

        public static double GetAnglesLength(double startAngle, double endAngle, double radius, bool planeAngleInDegree)
        {
            double angleLENGTH = 0.0;
            // With start before end, the sweep is end minus start. Otherwise it wraps through
            // zero: start 300, end 60 degrees gives 360 − 240 = 120. Equal angles give a full
            // circle.
            if (startAngle < endAngle) // here angles clockwise negative
                angleLENGTH = endAngle - startAngle;
            else
                angleLENGTH = planeAngleInDegree ? (360.0 - (startAngle - endAngle)) : (2.0 * Math.PI - (startAngle - endAngle));

            // The sweep is turned into arc length. Radians are multiplied by the radius directly,
            // and degrees are converted first, so 120 degrees at radius 2 gives 2 × π × 120 / 180
            // ≈ 4.19.
            if (!planeAngleInDegree)
                return radius * angleLENGTH;
            else
                return radius * Math.PI * angleLENGTH / 180.0;
        }

        //------------------------------------------------------------------
        public static void GetFaceHoles(Mesh mesh, List<int> faceTriangles, Vector3D faceNormal, List<List<Point3D>> holes)
        {
            // some magic epsilon to check the vertex alignment on YZ plane
            double eps = 1e-5; // 0.01 mm
            // The first vertex of the first triangle anchors the face plane, so faceTriangles must
            // not be empty.
            var pt = mesh.Vertices[mesh.Triangles[faceTriangles[0]].V1];
            var zAxis = Vector3D.Cross(faceNormal, Vector3D.AxisZ);
            // project flat polysurface region to Z == 0
            var toFaceTransform = GetPlaneToWorldTransf(pt, faceNormal, zAxis);
            // toPlaneTransform is the inverse of the plane-to-world frame. It flattens the
            // triangles into the face plane, and toFaceTransform later puts the hole points back.
            var toPlaneTransform = toFaceTransform.Clone() as Transformation; toPlaneTransform.Invert();
            var lstFaceRegs = new List<Region>();

            SortedDictionary<int, Point2D> planeVertices = new SortedDictionary<int, Point2D>();
            {
                var lstOffPlaneRegs = new List<Region>();
                // Same skip-on-exception loop as in the base-face contours: a throwing triangle is
                // asserted and passed over.
                for (int i = 0; i < faceTriangles.Count; ++i)
                {
                    try
                    {
                        for (; i < faceTriangles.Count; ++i)
                        {
                            int invalidZ = 0;
                            Region reg = GetTriangle2DRegionByTransf(mesh.Vertices, planeVertices, mesh.Triangles[faceTriangles[i]], toPlaneTransform, eps, ref invalidZ, false);
                            if (null == reg)
                                continue;
                            lstFaceRegs.Add(reg);

                            if (invalidZ > 0)
                            {
                                lstOffPlaneRegs.Add(reg);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Assert(e);
                    }
                }
            }


            // getting holes regions
            var lstHolesOuterContours = new List<List<Point3D>>();
            // Only contours recognised as holes of the face regions are collected. A face without
            // holes adds nothing to holes.
            GetFaceHoleContours(lstFaceRegs, lstHolesOuterContours);
            if (0 == lstHolesOuterContours.Count)
                return; // no holes

            for (int i = 0; i < lstHolesOuterContours.Count; ++i)
            {
                // Holes with fewer than three non-collinear corners are skipped, not treated as
                // failures.
                var nonCollinearPointsList = GetNonCollinearPointsIndexesList(lstHolesOuterContours[i], eps);
                if (nonCollinearPointsList == null || nonCollinearPointsList.Count < 3)
                    continue;

                var ptList = new List<Point3D>();
                for (int j = 0; j < nonCollinearPointsList.Count; ++j)
                {
                    var ptIdx = nonCollinearPointsList[j];
                    ptList.Add(lstHolesOuterContours[i][ptIdx].Clone() as Point3D);
                    ptList.Last().TransformBy(toFaceTransform);
                }

                // simplify contour a little: remove coincident last point
                if (AreEqual3D(eps, ptList[0], ptList.Last()))
                    ptList.RemoveAt(ptList.Count - 1);

                // Holes are stored counter-clockwise so all contours passed on share one
                // orientation.
                if (Utility.IsOrientedClockwise(ptList))
                    ptList.Reverse();

                // Results are appended; the caller's list is not cleared here.
                holes.Add(ptList);
            }

        }

        //------------------------------------------------------------------
        public static void GetMeshHoles(Mesh mesh, Vector3D faceNormal, List<List<Point3D>> holes)
        {
            // Unlike GetFaceHoles, this method resets the output before collecting.
            holes.Clear();            

            List<List<int>> faces = new List<List<int>>();
            GetFaces(mesh, faces);

            // Faces are grouped by plane position, with distances within 1e-5 treated as the same
            // plane, and the groups are visited in ascending order.
            SortedDictionary<double, List<List<int>>> sortedPlanes = new SortedDictionary<double, List<List<int>>>(new DoubleCmp(1e-5));

            // A plane through the origin with the requested normal serves as the reference from
            // which each face's offset is measured.
            Plane plane = new Plane(Point3D.Origin, faceNormal);

            Vector3D normal = new Vector3D();
            Point3D pt = new Point3D();
            for (int i = 0; i < faces.Count; ++i)
            {
                if (!GetFaceNormal(mesh, faces, i, ref normal, pt, null, 1e-6))
                    continue; // something wrong with faces
                // Only faces whose normal matches faceNormal within 1e-5 are considered. Faces
                // with the opposite normal are left out.
                if (!AreEqual3D(1e-5, normal, faceNormal))
                    continue; // not hole face
                {
                    var distance = pt.DistanceTo(plane);
                    if (sortedPlanes.ContainsKey(distance))
                    {
                        sortedPlanes[distance].Add(faces[i]);
                    }
                    else
                    {
                        var newGroup = new List<List<int>>();
                        newGroup.Add(faces[i]);
                        sortedPlanes.Add(distance, newGroup);
                    }
                }
            }

            SortedDictionary<int, List<int>> processedTriangles = new SortedDictionary<int, List<int>>();
            foreach (var entry in sortedPlanes)
            {
                // A plane holding one face made of a single triangle cannot surround a hole.
                if (1 == entry.Value.Count && 1 == entry.Value[0].Count)
                    continue; // no holes on plane with single surface with one face polygon at a time

                // The record of processed triangles starts empty for each plane.
                processedTriangles.Clear();
                if (entry.Value.Count > 1)
                {
                    //try to join all to one group
                    var testFaces = entry.Value;
                    // Several faces on one plane are first joined where possible, so a hole split
                    // across faces can show up as one contour.
                    TryJoinFacesByPlane(mesh, ref testFaces, ref processedTriangles);
                }

                for (int i = 0; i < entry.Value.Count; ++i)
                {
                    var lstPoints = new List<List<Point3D>>();
                    GetFaceHoles(mesh, entry.Value[i], faceNormal, lstPoints);
                    holes.AddRange(lstPoints);
                }                
            }
        }
        //------------------------------------------------------------------
        public static void GetMeshHoles(Mesh mesh, Point3D axisStart, Point3D axisEnd, List<List<Point3D>> holes)
        {
            Vector3D n = new Vector3D();
            SetVector(axisStart, axisEnd, n);
            // Only the horizontal direction of the axis is used, so the side normals are
            // horizontal.
            n.Z = 0;
            n.Normalize();

            Vector3D orthoLeft = LeftOrtho(n);
            Vector3D orthoRight = RightOrtho(n);

            List<List<Point3D>> faceHolesHGroups = new List<List<Point3D>>();
            // Holes are gathered separately on faces facing each side of the axis. Each call
            // clears only its own list.
            GetMeshHoles(mesh, orthoLeft, faceHolesHGroups);

            List<List<Point3D>> faceHolesVGroups = new List<List<Point3D>>();
            GetMeshHoles(mesh, orthoRight, faceHolesVGroups);

            // Each hole on the right-facing side can confirm at most one left-side hole.
            SortedSet<int> usedRightHoles = new SortedSet<int>();

            // here insert holes in horizontal groups (2 face holes; Vertical group should be inserted if necessary)

            for (int i = 0; i < faceHolesHGroups.Count; ++i)
            {
                // The left hole's plane runs through its first point with the left normal.
                // Right-side hole points are projected onto it for comparison.
                Plane hPlane = new Plane(faceHolesHGroups[i][0], orthoLeft);

                // Points within 1e-5 count as the same, so projected corners match despite small
                // numeric noise.
                SortedSet<Point3D> holeHPoints = new SortedSet<Point3D>(new Point3DCmp(1e-5));
                foreach (var pt3d in faceHolesHGroups[i])
                {
                    holeHPoints.Add(pt3d);
                }

                for (int j = 0; j < faceHolesVGroups.Count; ++j)
                {
                    if (usedRightHoles.Contains(j))
                        continue;

                    for (int k = 0; k < faceHolesVGroups[j].Count; ++k)
                    {
                        double u, v;
                        hPlane.Project(faceHolesVGroups[j][k], out u, out v);
                        var pt = hPlane.PointAt(u, v);
                        // A right-side corner that lands on a left-side corner after projection
                        // shows the opening goes through both faces. Only the left contour is
                        // stored.
                        if (holeHPoints.Contains(pt))
                        {
                            // insert I
                            holes.Add(faceHolesHGroups[i]);
                            usedRightHoles.Add(j);

                            // This break only ends the scan over the current right hole's points.
                            // Later unused right holes are still tested against the same left
                            // hole.
                            break;
                        }
                    }
                }
            }
        }
        //------------------------------------------------------------------
        // For now we expect single contour on hole. So we get fist vector not parallel to faceNormal, then for two other vectors we find perpendiclar vector that being cross are not parallel to face normal
        private static Vector3D GetHoleNormal(List<Point3D> hole)
        {
            // Stays null when no usable normal is found, for example when there are fewer than
            // three points or all points are collinear or coincident.
            Vector3D v = null;
            Vector3D v21 = new Vector3D();
            var eps = 1E-5; // 0.01 mm
            int i = 1; // hole.size() > i is checked!!111
            // Finds the first point more than eps away from hole[0], giving the first edge
            // direction.
            for (; i < hole.Count; ++i)
            {
                SetVector(hole[0], hole[i], v21);
                if (v21.Length > eps)
                    break;
            }

            if (i < hole.Count)
            {
                Vector3D v32 = new Vector3D();
                // Looks for a later point whose edge from hole[i] is long enough and not parallel
                // to v21, so their cross product is not near zero.
                for (int j = i + 1; j < hole.Count; ++j)
                {
                    SetVector(hole[i], hole[j], v32);
                    if (v32.Length > eps)
                    {
                        v = Vector3D.Cross(v21, v32);
                        // The threshold applies to the raw cross product, so it depends on edge
                        // lengths. For example, edges (1,0,0) and (0,1,0) give (0,0,1), length 1,
                        // which passes.
                        if (v.Length > eps)
                        {
                            v /= v.Length;
                            break;
                        }
                    }
                }
            }

            // The result is a unit normal whose sign follows the order of the points.
            return v;
        }

    }
}
