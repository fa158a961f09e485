/*
 * Groups an Eyeshot mesh into planar faces and works on those groups; each face is a list of
 * indices into mesh.Triangles, built by GetFaces. From these lists the code derives face normals
 * and areas, builds XY footprints by projecting upward-facing faces to 2D regions and unioning
 * them, and merges coplanar faces in place in TryJoinFacesByPlane. A second path reduces a mesh's
 * XY convex hull to its corners and checks for a four-corner rectangle with right angles aligned
 * to a given direction. It also measures the extents of an IFC entity's meshes against the
 * entity's first axis curve. The face-indexed methods expect face lists built for the same mesh,
 * because the stored triangle indices are read straight from mesh.Triangles and mesh.Vertices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using devDept.Eyeshot.Entities;
using devDept.Eyeshot.Translators;
using devDept.Geometry;
using devDept.Geometry.Entities;

namespace garlaFen
{
    /// <summary>
    /// Topolology, Geometry utilities for Eyeshot GeometryEntities
    /// </summary>
    static partial class SymerixEyeshotGeometry
    {
        /// <summary>
        /// get mesh face normal
        /// </summary>
        /// <param name="faceIdx">zero based face index in list</param>
        /// <param name="facePoint">output point on face plane</param>
        /// <param name="dirInFacePlane">output direction in face plane</param>
        /// <param name="minTriangleArea">triangles with smaller area are skipped</param>
        public static bool GetFaceNormal(Mesh mesh, List<List<int>> meshFaces, int faceIdx, ref Vector3D normal, Point3D facePoint = null, Vector3D dirInFacePlane = null, double minTriangleArea = DefaultMinTriangleArea)
        {
            // An index at or past the end of the face list yields false without touching normal or
            // the optional outputs.
            if (meshFaces.Count <= faceIdx)
            {
                return false;
            }

            var faceTriangles = meshFaces[faceIdx];

            for (int faceTriangleIdx = 0; faceTriangleIdx < faceTriangles.Count; faceTriangleIdx++)
            {
                // Face lists hold triangle indices, so each entry goes through mesh.Triangles to
                // reach its three vertex indices.
                var faceTriangle = mesh.Triangles[faceTriangles[faceTriangleIdx]];

                // skip small triangles
                if (Math.Abs(Utility.TriangleArea(mesh.Vertices[faceTriangle.V1], mesh.Vertices[faceTriangle.V2], mesh.Vertices[faceTriangle.V3])) <= minTriangleArea)
                {
                    // Sliver triangles at or below minTriangleArea give unstable edge directions;
                    // if every triangle of the face is skipped, the method falls through to false.
                    continue;
                }

                // trying every vertex of the triangle as reference point to omit edge cases
                for (int i = 0, i0 = 1, i1 = 2; i < 3; ++i)
                {
                    // n1 and n2 are the two edges leaving the reference vertex i, towards i0 and
                    // i1; both are normalized in the test below, so their cross product is a
                    // unit-scale normal candidate.
                    var n1 = (mesh.Vertices[faceTriangle[i0]] - mesh.Vertices[faceTriangle[i]]).AsVector;
                    var n2 = (mesh.Vertices[faceTriangle[i1]] - mesh.Vertices[faceTriangle[i]]).AsVector;

                    // A vertex is used only if both edges have length to normalize and are not
                    // parallel within 0.01; a near-zero angle at one corner of a thin triangle is
                    // rejected and the next corner is tried.
                    if (n1.Normalize() && n2.Normalize() && !Vector3D.AreParallel(n1, n2, 0.01))
                    {
                        // The cross product follows the triangle's vertex order, so the normal
                        // points to the side given by the right-hand rule on V1, V2, V3.
                        normal = Vector3D.Cross(n1, n2);

                        if (normal.Normalize())
                        {
                            if (null != facePoint)
                            {
                                // The face point is taken from V1 rather than the reference
                                // vertex; any triangle vertex lies on the face plane. The
                                // coordinates are copied into the caller's object, which is how
                                // this non-ref parameter returns a value.
                                var faceRefVertex = mesh.Vertices[faceTriangle.V1];
                                facePoint.X = faceRefVertex.X;
                                facePoint.Y = faceRefVertex.Y;
                                facePoint.Z = faceRefVertex.Z;
                            }
                            if (null != dirInFacePlane)
                            {
                                // The in-plane direction is the unit edge from the reference
                                // vertex, so it lies in the face plane and is perpendicular to the
                                // normal.
                                dirInFacePlane.X = n1.X;
                                dirInFacePlane.Y = n1.Y;
                                dirInFacePlane.Z = n1.Z;
                                dirInFacePlane.Normalize();
                            }
                            return true;
                        }
                    }

                    // Rotating the indices gives the orders (0,1,2), (1,2,0) and (2,0,1): every
                    // vertex serves once as reference and the cyclic order keeps the normal's sign
                    // the same for all three attempts.
                    i0 = i1;
                    i1 = i;
                }
            }

            // No triangle produced a usable normal; normal may already hold the unnormalizable
            // cross product from the last attempt.
            return false;
        }


        public static bool GetFaceArea(Mesh mesh, List<List<int>> meshFaces, int faceIdx, ref double area)
        {
            // area is reset first, so even the out-of-range false result reports 0.
            area = 0;

            if (meshFaces.Count <= faceIdx)
            {
                return false;
            }

            var faceTriangles = meshFaces[faceIdx];

            for (int faceTriangleIdx = 0; faceTriangleIdx < faceTriangles.Count; faceTriangleIdx++)
            {
                var faceTriangle = mesh.Triangles[faceTriangles[faceTriangleIdx]];
                // Areas are summed as TriangleArea returns them, without the Math.Abs or
                // small-triangle filter used in GetFaceNormal; an empty face gives 0 and true.
                area += Utility.TriangleArea(mesh.Vertices[faceTriangle.V1], mesh.Vertices[faceTriangle.V2], mesh.Vertices[faceTriangle.V3]);
            }

            return true;
        }

        /// <summary>
        /// Get faces of the mesh
        /// </summary>
        /// <param name="faces">list of faces</param>
        public static void GetFaces(Mesh mesh, List<List<int>> faces)
        {
            // An invalid mesh leaves faces unchanged; faces is only appended to, so a caller
            // wanting just this mesh's faces must pass an empty list.
            if (!mesh.IsValid())
            {
                return;
            }

            // Triangle normals are recomputed before the planar grouping below.
            mesh.UpdateNormals();

            // set to store the index of checked triangles
            var checkedTriangles = new SortedSet<int>();

            // loop through the triangles, search the same plane triangles recursively for the start triangle
            for (int i = 0; i < mesh.Triangles.Length; i++)
            {
                // check if it's part of a planar polygon
                if (!checkedTriangles.Contains(i))
                {
                    // Collects, with a 1e-06 tolerance, the triangle indices of the planar face
                    // that contains triangle i; a null result adds no face.
                    var faceTriangles = mesh.GetFaceTriangles(i, 1e-06);

                    if (null != faceTriangles)
                    {
                        // Marking i and all its face triangles as checked means later iterations
                        // never start a new face from a triangle already placed in one.
                        checkedTriangles.Add(i);
                        checkedTriangles.UnionWith(faceTriangles);
                        faces.Add(faceTriangles);
                    }
                }
            }
        }

        /// <summary>
        /// Drops Z and builds a 2D triangle region in the XY plane; a triangle whose projected area
        /// is below eps, such as one from a vertical wall, returns null instead of a degenerate
        /// region.
        /// </summary>
        public static Region GetTriangle2DRegion(Point3D[] meshVertices, IndexTriangle triangle, double eps)
        {
            var contourVertices = new Point2D[3];
            var p = meshVertices[triangle.V1];
            contourVertices[0] = new Point2D(p.X, p.Y);
            p = meshVertices[triangle.V2];
            contourVertices[1] = new Point2D(p.X, p.Y);
            p = meshVertices[triangle.V3];
            contourVertices[2] = new Point2D(p.X, p.Y);

            if (Math.Abs(Utility.PolygonArea(contourVertices)) < eps)
            {
                return null;
            }

            return Region.CreatePolygon(contourVertices);
        }

        public static void GetFaceRegions(Mesh mesh, List<int> faceTriangles, double eps, out List<Region> regions)
        {
            // regions stays null unless the union below yields at least one region.
            regions = null;

            List<Region> triangleRegions = new List<Region>();

            for (int faceTriangleIdx = 0; faceTriangleIdx < faceTriangles.Count; faceTriangleIdx++)
            {
                // The inner loop continues with the same index, so an exception on one triangle is
                // reported by Assert and the outer loop's increment skips just that triangle.
                // Example with five triangles where index 2 throws: 0 and 1 are added, the catch
                // runs, the outer loop moves to 3, and the inner loop adds 3 and 4.
                try
                {
                    for (; faceTriangleIdx < faceTriangles.Count; faceTriangleIdx++)
                    {
                        var faceTriangle = mesh.Triangles[faceTriangles[faceTriangleIdx]];
                        var r = GetTriangle2DRegion(mesh.Vertices, faceTriangle, eps);
                        if (null != r)
                        {
                            triangleRegions.Add(r);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Assert(ex);
                }
            }

            List<Region> unitedRegions = new List<Region>();
            
            // All non-degenerate triangle footprints of the face are unioned in the XY plane into
            // unitedRegions.
            UnionRgions(triangleRegions, Plane.XY, ref unitedRegions);

            if (unitedRegions.Count > 1)
            {
                // union second time for sure
                var firstUnion = new List<Region>(unitedRegions);
                // The first union result is copied and the target cleared, so the second pass
                // reads from and writes to different lists.
                unitedRegions.Clear();
                UnionRgions(firstUnion, Plane.XY, ref unitedRegions);
            }

            if (unitedRegions.Count > 0)
            {
                // An empty union leaves regions null, which callers such as GetUpRegions treat as
                // nothing to add.
                regions = unitedRegions;
            }
        }

        /// <summary>
        /// Remove contours with zero area
        /// </summary>
        public static void RemoveZeroAreaContours(List<Region> regions, double eps)
        {
            if (null == regions)
            {
                return;
            }

            // The index advances only when nothing is removed, because RemoveAt shifts the next
            // item into the current slot. With regions A, B, C where B loses all contours, B is
            // removed at index 1 and C is then examined at index 1.
            for (int regionIdx = 0; regionIdx < regions.Count;)
            {
                var region = regions[regionIdx];
                for (int contourIdx = 0; contourIdx < region.ContourList.Count;)
                {
                    // Contours that are not linear paths cannot be measured here and are always
                    // kept.
                    var contour = region.ContourList[contourIdx] as GLinearPath;

                    if (null != contour)
                    {
                        // Area uses Math.Abs, so clockwise and counter-clockwise contours are
                        // treated alike; only contours below eps are dropped.
                        if (Math.Abs(Utility.PolygonArea(contour.Vertices)) < eps)
                        {
                            region.ContourList.RemoveAt(contourIdx);
                        }
                        else
                        {
                            contourIdx++;
                        }
                    }
                    else
                    {
                        contourIdx++;
                    }
                }

                // remove region if no contour left
                if (0 == region.ContourList.Count)
                {
                    regions.RemoveAt(regionIdx);
                }
                else
                {
                    regionIdx++;
                }
            }
        }

        /// <summary>
        /// Union regions and reduce their count
        /// </summary>
        public static List<Region> GetUpRegions(Mesh mesh, List<List<int>> meshFaces, double eps)
        {
            // all faces are triangular -> their union gives a planar region
            // get triangles of each triangle
            var regions = new List<Region>();
            // One vector instance is reused for every face's normal.
            Vector3D normal = new Vector3D();

            for (int faceIdx = 0; faceIdx < meshFaces.Count; faceIdx++)
            {
                // Faces with no usable normal (triangles up to 0.001 in area are ignored) or with
                // normal Z at or below eps are skipped, so only upward-facing faces contribute.
                // With eps 0.00001 a wall face with normal (1,0,0) is dropped, while a sloped roof
                // face with normal Z of 0.7 is kept.
                if (!GetFaceNormal(mesh, meshFaces, faceIdx, ref normal, null, null, 0.001) || normal.Z <= eps)
                {
                    continue;
                }

                List<Region> newRegions = null;
                // Each kept face contributes its own XY footprint, already unioned across its
                // triangles.
                GetFaceRegions(mesh, meshFaces[faceIdx], eps, out newRegions);
                if (null != newRegions)
                {
                    regions.AddRange(newRegions);
                }
            }

            var resultRegions = new List<Region>();
            // Footprints of different faces are unioned again so that overlapping roof parts merge
            // into a single outline.
            UnionRgions(regions, Plane.XY, ref resultRegions);

            // The union can leave contours with no area; they and any region left without contours
            // are removed.
            RemoveZeroAreaContours(resultRegions, eps);

            return resultRegions;
        }

        /// <summary>
        /// remove collinear points from non-closed path
        /// </summary>
        public static List<int> GetNonCollinearPointsIndexesList(IList<Point3D> vertices, double eps)
        {
            // The result holds indices into the caller's vertices list, not into the deduplicated
            // list built below.
            var ret = new List<int>();

            if (null == vertices || 0 == vertices.Count)
            {
                return ret;
            }

            // remove 2D identical successive points
            var removedIdenticalPts = new List<Tuple<Point3D, int>>{ new Tuple<Point3D, int>(vertices[0], 0) };
            // Each point is compared with the last kept point, not its direct predecessor, so a
            // run of points within eps of each other in 2D collapses to its first member. Each
            // tuple keeps the point's original index.
            for (int vertIdx = 1; vertIdx < vertices.Count; vertIdx++)
            {
                if (!AreEqual2D(eps, removedIdenticalPts.Last().Item1, vertices[vertIdx]))
                {
                    removedIdenticalPts.Add(new Tuple<Point3D, int>(vertices[vertIdx], vertIdx));
                }
            }

            int prevIdx = 0, currIdx = 1, nextIdx = 2;

            // triangle check needs 2 vertices before and after the ref, thus:
            // remove last if f == l - 2 (remove the last vertex)
            // remove both if f == l (remove the last now first coincident vertices)

            if (AreEqual2D(eps, removedIdenticalPts.First().Item1, removedIdenticalPts.Last().Item1))
            {
                // A closed path stores its first point again at the end, so A, B, A gives three
                // entries and is rejected, while A, B, C, A passes.
                if (removedIdenticalPts.Count < 4)// 3 points can't have both front and back triangle check
                {
                    return ret;
                }
                // The previous point of the first vertex is the last distinct point, at Count - 2,
                // since the final entry repeats the first.
                prevIdx = removedIdenticalPts.Count - 2;
                currIdx = 0;
                nextIdx = 1;
            }
            else
            {
                // An open path needs at least three distinct points to form one triangle.
                if (removedIdenticalPts.Count < 3)
                {
                    return ret;
                }
                // For an open path a copy of the first point is appended, so the path is still
                // treated as wrapping around: the last point is the previous point of the first,
                // and the first is the next point of the last.
                removedIdenticalPts.Add(removedIdenticalPts.First());
                prevIdx = removedIdenticalPts.Count - 2;
                currIdx = 0;
                nextIdx = 1;
            }

            // The loop tests every point of the path exactly once as currIdx; the final entry, a
            // copy of the first, only ever acts as next. For A, B, C, D, A the triples are
            // (D,A,B), (A,B,C), (B,C,D) and (C,D,A).
            for (; nextIdx < removedIdenticalPts.Count; prevIdx = currIdx, currIdx = nextIdx, ++nextIdx)
            {
                // Duplicates were removed in 2D with eps, but collinearity uses the 3D triangle
                // area with a fixed 1e-06 threshold. Example: closed square
                // (0,0),(1,0),(2,0),(2,2),(0,2),(0,0) drops (1,0), whose triangle with its
                // neighbours has zero area, returning indices 0, 2, 3, 4.
                if (Math.Abs(Utility.TriangleArea(removedIdenticalPts[prevIdx].Item1, removedIdenticalPts[currIdx].Item1, removedIdenticalPts[nextIdx].Item1)) > 1e-06)
                {
                    ret.Add(removedIdenticalPts[currIdx].Item2);
                }
            }

            return ret;
        }

        /// <summary>
        /// remove collinear points from way contour
        /// </summary>
        public static List<int> GetNonCollinearPointsIndexes(GLinearPath path, double eps)
        {
            var ret = new List<int>();

            // A null or invalid path yields an empty list, never null.
            if (null == path || !path.IsValid())
            {
                return ret;
            }
            
            ret = GetNonCollinearPointsIndexesList(path.Vertices, eps);

            return ret;
        }

        public static IsRectangularCuboidMeshEnum IsXYRectangleMesh(Mesh mesh, Vector2D direction, double eps)
        {
            // Assert reports the bad call, but the method still returns a status instead of
            // throwing.
            if (null == mesh || null == direction)
            {
                Assert(false);
                return IsRectangularCuboidMeshEnum.InvalidInput;
            }

            var faces = new List<List<int>>();
            GetFaces(mesh, faces);

            // A box has six planar faces, so a mesh grouping into fewer cannot be a rectangular
            // cuboid.
            if (faces.Count < 6)
            {
                // invalid xy rectangle
                return IsRectangularCuboidMeshEnum.LessThan6FaceCount;
            }

            // unique ref point
            // get convex hull of all building vertices (xy plane)
            var pts = new List<Point2D>();
            // Vertices are added to a list of 2D points, so Z is dropped before the hull is built.
            for (int i = 0; i < mesh.Vertices.Length; i++)
            {
                pts.Add(mesh.Vertices[i]);
            }
            var hull = Utility.ConvexHull2D(pts);

            // Collinear hull points are removed, so a rectangle whose hull carries extra points
            // along its sides still reduces to four corners.
            var hullIdxList = GetNonCollinearPointsIndexes(hull, eps);

            // Exactly four remaining corners are required; a triangle, pentagon or empty hull
            // fails here.
            if (null == hullIdxList || 4 != hullIdxList.Count)
            {
                return IsRectangularCuboidMeshEnum.ConvexHullCountDiff4;
            }

            var hullUnqPts = new List<Point3D>();

            for (int hullIdxListIdx = 0; hullIdxListIdx < hullIdxList.Count; hullIdxListIdx++)
            {
                hullUnqPts.Add(hull.Vertices[hullIdxList[hullIdxListIdx]]);
            }

            // prevIdx starts at the last corner so that the first loop step checks the edge that
            // closes the hull, from corner 3 to corner 0.
            int prevIdx = hullUnqPts.Count - 1;
            // refDir is the edge from corner 2 to corner 3, the edge just before the closing edge;
            // it also serves to check that the given direction is aligned with the rectangle.
            var refDir = new Vector2D(hullUnqPts[hullUnqPts.Count - 2], hullUnqPts[prevIdx]);
            refDir.Normalize();
            var dir = new Vector2D();
            int currIdx = 0;
            // This tolerance applies only to the parallel and orthogonal direction tests.
            const double POS_EPS = 0.01;
            
            // The direction must be parallel or perpendicular to a hull edge; a rectangle rotated
            // against it by more than the tolerance returns DirectionDiff before any angle is
            // measured.
            if (!Vector2D.AreParallel(direction, refDir, POS_EPS) && !Vector2D.AreOrthogonal(direction, refDir, POS_EPS))
            {
                return IsRectangularCuboidMeshEnum.DirectionDiff;
            }

            // Each step compares edge (prevIdx,currIdx) with the previous edge. The first comparison uses
            // the last edge, so all four corners are checked against 90 degrees with a 0.4 degree
            // tolerance.
            for (; currIdx < hullUnqPts.Count; prevIdx = currIdx++, refDir.X = dir.X, refDir.Y = dir.Y)
            {
                // dir is the unit edge into the current corner; after each step refDir takes its
                // value, so consecutive edges are compared. For corners (0,0),(4,0),(4,2),(0,2)
                // the first step compares (0,2) minus (4,2) with (0,0) minus (0,2), i.e. (-1,0)
                // against (0,-1).
                dir.X = hullUnqPts[currIdx].X - hullUnqPts[prevIdx].X;
                dir.Y = hullUnqPts[currIdx].Y - hullUnqPts[prevIdx].Y;
                dir.Normalize();

                var deg = Utility.RadToDeg(Vector2D.AngleBetween(refDir, dir));

                // Any corner more than 0.4 degrees off a right angle rejects the mesh.
                if (Math.Abs(90 - deg) > 0.4)
                {
                    return IsRectangularCuboidMeshEnum.Not90VertexAngle;
                }
            }

            return IsRectangularCuboidMeshEnum.Ok;
        }

        public static IsRectangularCuboidMeshEnum IsXYRectangleMeshes(List<Mesh> individualMeshes, Vector2D direction)
        {
            // An empty mesh list returns InvalidInput.
            var ret = IsRectangularCuboidMeshEnum.InvalidInput;
            if (individualMeshes.Count > 0)
            {
                const double POLY_EPS = 0.00001;
                ret = IsXYRectangleMesh(individualMeshes[0], direction, POLY_EPS);

                if (ret == IsRectangularCuboidMeshEnum.Ok)
                {
                    // Meshes are checked in order and the loop stops at the first non-Ok status,
                    // which is what the method returns.
                    for (int meshIdx = 1; meshIdx < individualMeshes.Count && ret == IsRectangularCuboidMeshEnum.Ok; meshIdx++)
                    {
                        ret = IsXYRectangleMesh(individualMeshes[meshIdx], direction, POLY_EPS);
                    }

                    return ret;
                }
            }

            return ret;
        }

        public static bool EvaluateWallGeometry(SymerixEyeshot.EventHandlerIfc eh, string guid, out bool isXYRectangle, out bool hasEyeshotAxes)
        {
            // Both flags are cleared first so every return path leaves them defined.
            isXYRectangle = false;
            hasEyeshotAxes = false;

            // If the entity cannot be found, Assert reports it and false is returned without
            // evaluation.
            var ett = eh.GetIfcEntity(guid);
            if (null == ett)
            {
                Assert(false);
                return false;
            }

            Vector2D refDirAxis = null;
            double POLY_EPS = 0.00001; // distance over which we consider points given coincident

            try
            {
                if (ett.Axes != null && ett.Axes.Count > 0)
                {
                    // hasEyeshotAxes becomes true as soon as an axis exists, even when the axis is
                    // then found too short and false is returned.
                    hasEyeshotAxes = true;
                    if (ett.Axes[0].Length() < POLY_EPS)
                    {
                        // An axis shorter than POLY_EPS gives no usable direction.
                        return false;
                    }

                    if (ett.Axes[0] is LinearPath lp)
                    {
                        if (2 != lp.Vertices.Length)
                        {
                            // A polyline axis without exactly two vertices returns true with
                            // isXYRectangle still false, so true means the call completed, not
                            // that the wall is a rectangle.
                            return true;
                        }

                        // The reference direction runs from the first to the second axis vertex
                        // and is normalized below.
                        refDirAxis = new Vector2D(lp.Vertices[0], lp.Vertices[1]);
                    }
                    else if (ett.Axes[0] is Line l)
                    {
                        refDirAxis = new Vector2D(l.StartPoint, l.EndPoint);
                    }
                    else
                    {
                        // Axis curves other than a line or a two-point polyline also return true
                        // without a rectangle check.
                        return true;
                    }
                    
                    refDirAxis.Normalize();
                }
                else
                {
                    return false;
                }

                var individualMeshes = new List<Mesh>();
                // The entity's geometry is split into separate meshes in individualMeshes, using
                // POLY_EPS as the coincidence distance.
                BuildMeshesByIfcMesh(eh, ett as Entity, ref individualMeshes, null, null, false, null, POLY_EPS);

                var status = IsXYRectangleMeshes(individualMeshes, refDirAxis);

                // Only an Ok status counts as a rectangle; any other status still returns true.
                isXYRectangle = (status == IsRectangularCuboidMeshEnum.Ok);

                return true;
            }
            catch (Exception ex)
            {
                Assert(ex);
            }

            return false;
        }

        /// <summary>
        /// Results go into the two caller-supplied points: X receives the minimum and Y the maximum
        /// distance, measured to a plane normal to the axis and to a second plane through the axis
        /// start.
        /// </summary>
        public static bool GetAxisDists(SymerixEyeshot.EventHandlerIfc eh, string guid, Point2D axisDists, Point2D perpAxisDists)
        {
            var ett = eh.GetIfcEntity(guid);
            if (null == ett)
            {
                Assert(false);
                return false;
            }

            Vector2D refDirAxis = null;
            const double POLY_EPS = 0.00001; // distance over which we consider points given coincident

            Point3D refP = null;

            try
            {
                if (ett.Axes != null && ett.Axes.Count > 0)
                {
                    // Unlike EvaluateWallGeometry, every unusable axis shape here returns false
                    // and the output points are not touched.
                    if (ett.Axes[0].Length() < POLY_EPS)
                    {
                        return false;
                    }

                    if (ett.Axes[0] is LinearPath lp)
                    {
                        if (2 != lp.Vertices.Length)
                        {
                            return false;
                        }

                        refDirAxis = new Vector2D(lp.Vertices[0], lp.Vertices[1]);
                        // The axis start is cloned to serve as origin for both planes below.
                        refP = lp.Vertices[0].Clone() as Point3D;
                    }
                    else if (ett.Axes[0] is Line l)
                    {
                        refDirAxis = new Vector2D(l.StartPoint, l.EndPoint);
                        refP = l.StartPoint.Clone() as Point3D;
                    }
                    else
                    {
                        return false;
                    }

                    refDirAxis.Normalize();
                }
                else
                {
                    return false;
                }

                var individualMeshes = new List<Mesh>();
                BuildMeshesByIfcMesh(eh, ett as Entity, ref individualMeshes, null, null, false, null, POLY_EPS);

                // This plane's normal is the horizontal axis direction, so its distance measures
                // how far a vertex lies along the axis from its start.
                var axisPlane = new Plane(refP, new Vector3D(refDirAxis.X, refDirAxis.Y, 0));
                var perpAxisPlane = new Plane(refP, LeftOrtho(refDirAxis));

                double dist = 0;
                // Minimum slots start at double.MaxValue and maximum slots at double.MinValue, so
                // the first vertex sets both; with no mesh vertices these sentinels remain and
                // true is still returned.
                axisDists.X = perpAxisDists.X = double.MaxValue;
                axisDists.Y = perpAxisDists.Y = double.MinValue;

                foreach (var mesh in individualMeshes)
                {
                    foreach (var v in mesh.Vertices)
                    {
                        // Every vertex of every mesh is measured against both planes, in the form
                        // Plane.DistanceTo reports.
                        dist = axisPlane.DistanceTo(v);
                        if (dist < axisDists.X)
                        {
                            axisDists.X = dist;
                        }
                        if (dist > axisDists.Y)
                        {
                            axisDists.Y = dist;
                        }

                        dist = perpAxisPlane.DistanceTo(v);
                        if (dist < perpAxisDists.X)
                        {
                            perpAxisDists.X = dist;
                        }
                        if (dist > perpAxisDists.Y)
                        {
                            perpAxisDists.Y = dist;
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Assert(ex);
            }

            return false;
        }


        /// <summary>
        /// Calculate min/max distances of face vertices from plane origin measured along the normal of the plane
        /// </summary>
        private static void GetFaceMinMaxByPlane(Vector3D planeNormal, Mesh mesh, List<int> face, out double dMin, out double dMax)
        {
            // An empty face leaves dMin at MaxValue and dMax at MinValue.
            dMin = Double.MaxValue;
            dMax = Double.MinValue;

            foreach (var ti in face)
            {
                var tri = mesh.Triangles[ti];
                for (int i = 0; i < 3; ++i)
                {
                    // The dot product of the vertex position with the normal is its coordinate
                    // along the normal; with normal (1,0,0) and vertices at x = 2 to 5 the result
                    // is dMin 2, dMax 5. Shared vertices are visited more than once without
                    // changing the result.
                    double f = mesh.Vertices[tri[i]].AsVector * planeNormal;
                    if (dMin > f) dMin = f;
                    if (dMax < f) dMax = f;
                }
            }
        }


        /// <summary>
        /// Merges faces lying in the same plane and appends each merged face's triangle indices to
        /// the face it joins. Merged faces and faces without a normal are removed from faces.
        /// idxToFace maps each surviving face's index before removal to its triangle list.
        /// </summary>
        public static void TryJoinFacesByPlane(Mesh mesh, ref List<List<int>> faces, ref SortedDictionary<int, List<int>> idxToFace)
        {
            Vector3D currFaceNormal = new Vector3D();
            Point3D currFacePoint = new Point3D();

            Plane xyPlane = new Plane();
            Vector3D otherFaceNormal = new Vector3D();
            Point3D otherFacePoint = new Point3D();

            var adjacentFaceKinds = new SortedDictionary<int, List<int>>();
            var checkedFaces = new SortedSet<int>();
            var unkowNormalFaceKinds = new SortedSet<int>();

            // Phase one groups later faces under the first unchecked face whose normal and plane
            // they share; a face placed in a group is marked checked and never starts a group of
            // its own.
            for (int faceIdx = 0; faceIdx < faces.Count; ++faceIdx)
            {
                if (checkedFaces.Contains(faceIdx))
                {
                    continue;
                }

                // The reference face is marked checked here, so faces it rejects remain available
                // to later references.
                checkedFaces.Add(faceIdx);

                // GetFaceNormal writes the face point into currFacePoint, which is reused for
                // every reference face.
                if (!GetFaceNormal(mesh, faces, faceIdx, ref currFaceNormal, currFacePoint))
                {
                    unkowNormalFaceKinds.Add(faceIdx);
                    continue;
                }

                // Vertical faces start no group; since grouped faces must share the reference
                // normal, vertical faces are never merged.
                if (Math.Abs(currFaceNormal.Z) < 0.0001)
                {
                    continue;
                }

                // The plane through the reference face point with the reference normal is used to
                // test whether other faces lie in it.
                xyPlane.AxisZ = currFaceNormal;
                xyPlane.Origin = currFacePoint;

                for (int otherFaceIdx = faceIdx + 1; otherFaceIdx < faces.Count; ++otherFaceIdx)
                {
                    if (checkedFaces.Contains(otherFaceIdx))
                    {
                        continue;
                    }

                    // Faces without a normal are marked checked and recorded so that the final
                    // removal drops them.
                    if (!GetFaceNormal(mesh, faces, otherFaceIdx, ref otherFaceNormal, otherFacePoint))
                    {
                        checkedFaces.Add(otherFaceIdx);
                        unkowNormalFaceKinds.Add(otherFaceIdx);
                        continue;
                    }

                    // same orientation, check distance from the current face plane
                    if (AreEqual3D(0.001f, currFaceNormal, otherFaceNormal) && Math.Abs(xyPlane.DistanceTo(otherFacePoint)) < 0.00001)
                    {
                        // adjacentFaceKinds maps a reference face index to the same-plane faces
                        // after it, in ascending order.
                        if (adjacentFaceKinds.TryGetValue(faceIdx, out var fv))
                        {
                            fv.Add(otherFaceIdx);
                        }
                        else
                        {
                            adjacentFaceKinds.Add(faceIdx, new List<int>
                            {
                                otherFaceIdx
                            });
                        }

                        // A grouped face leaves the candidate pool so it joins only one reference.
                        checkedFaces.Add(otherFaceIdx);
                    }
                }
            }
            
            var unifiedSameNormalFaceKinds = new SortedDictionary<int, SortedSet<int>>();
            var processedVertRefSet = new SortedSet<int>();
            // Faces without a normal are treated as already processed from the start, so no merge
            // step touches them and the final step removes them.
            processedVertRefSet.UnionWith(unkowNormalFaceKinds);
            foreach (var refAndSameNormalKv in adjacentFaceKinds)
            {
                // refFaceVertIdxs grows as faces merge, so faces that touch only a face merged
                // earlier are still reached.
                var refFaceVertIdxs = GetFaceVertexIdx(mesh, faces, refAndSameNormalKv.Key);

                // collect unify targets for processed face
                unifiedSameNormalFaceKinds.Clear();
                foreach (var i in refAndSameNormalKv.Value)
                {
                    unifiedSameNormalFaceKinds.Add(i, GetFaceVertexIdx(mesh, faces, i));
                }

                // Repeats passes until one merges nothing, making the merge transitive over shared
                // vertex indices. Example: reference {0,1,2,3}, face 3 {10,11,12}, face 5
                // {3,4,10}: pass one skips face 3 and merges face 5, pass two merges face 3
                // through vertex 10, pass three finds nothing.
                for (bool repeatProcessing = false; /*once*/; repeatProcessing = false)
                {
                    repeatProcessing = false;

                    // run through faces having same normals, let's see if they are adjacent to the actually processed
                    foreach (var otherFaceVertRefs in unifiedSameNormalFaceKinds)
                    {
                        if (processedVertRefSet.Contains(otherFaceVertRefs.Key))// continue if it's been already processed
                        {
                            continue;
                        }

                        foreach (var vertIdx in otherFaceVertRefs.Value)
                        {
                            // Adjacency here means sharing a vertex index; faces touching at equal
                            // positions under different vertex indices are handled by the position
                            // pass below.
                            if (refFaceVertIdxs.Contains(vertIdx))
                            {
                                // ok, other face has a shared vertex union
                                refFaceVertIdxs.UnionWith(otherFaceVertRefs.Value);

                                // store the processed face idx
                                faces[refAndSameNormalKv.Key].AddRange(faces[otherFaceVertRefs.Key]);

                                // remember as removable
                                processedVertRefSet.Add(otherFaceVertRefs.Key);

                                // repeat check for sure
                                repeatProcessing = true;
                                // This break only leaves the vertex loop, so the pass continues
                                // with the next candidate face.
                                break;
                            }
                        }
                    }

                    // do while
                    if (!repeatProcessing)
                    {
                        break;
                    }
                }

                // ok, now set 3D processing
                SortedSet<Point3D> vertices3D = null;
                // do while
                for (bool repeatProcessing = false; /*once*/; repeatProcessing = false)
                {
                    // The position pass compares vertex coordinates instead of indices, for faces
                    // still unmerged after the index pass, and also repeats until a pass merges
                    // nothing.
                    repeatProcessing = false;
                    foreach (var otherFaceIdx in refAndSameNormalKv.Value)
                    {
                        // already processed
                        if (processedVertRefSet.Contains(otherFaceIdx))
                        {
                            continue;
                        }

                        if (null == vertices3D)
                        {
                            // The point set is built once per group from the reference face, which
                            // already includes faces merged by index, and is ordered by Point3DCmp
                            // created with 0.0001.
                            vertices3D = new SortedSet<Point3D>(new Point3DCmp(0.0001));
                            foreach (var fi in faces[refAndSameNormalKv.Key])
                            {
                                var t1 = mesh.Triangles[fi];
                                vertices3D.Add(mesh.Vertices[t1.V1]);
                                vertices3D.Add(mesh.Vertices[t1.V2]);
                                vertices3D.Add(mesh.Vertices[t1.V3]);
                            }
                        }

                        // have a look if this face is adjacent to the face being processed
                        bool foundCommonVertex = false;
                        // One triangle with any vertex in the point set is enough to treat the
                        // face as adjacent.
                        foreach (var fi in faces[otherFaceIdx])
                        {
                            var t = mesh.Triangles[fi];
                            if (vertices3D.Contains(mesh.Vertices[t.V1]) || vertices3D.Contains(mesh.Vertices[t.V2]) || vertices3D.Contains(mesh.Vertices[t.V3]))
                            {
                                foundCommonVertex = true;
                                repeatProcessing = true;
                                break;
                            }
                        }

                        // The merged face's vertices are added to the point set so that later
                        // candidates can connect through it.
                        if (foundCommonVertex)
                        {
                            // merge actual unified vertices
                            foreach (var fi in faces[otherFaceIdx])
                            {
                                var t1 = mesh.Triangles[fi];
                                vertices3D.Add(mesh.Vertices[t1.V1]);
                                vertices3D.Add(mesh.Vertices[t1.V2]);
                                vertices3D.Add(mesh.Vertices[t1.V3]);
                            }
                            faces[refAndSameNormalKv.Key].AddRange(faces[otherFaceIdx]);

                            // remember as removable
                            processedVertRefSet.Add(otherFaceIdx);
                        }
                    }

                    // do while
                    if (!repeatProcessing)
                    {
                        break;
                    }
                }
            }

            // join faces with the same plane and joinable distances
            foreach (var refAndSameNormalKv in adjacentFaceKinds)
            {
                // Phase three uses the normal of the reference face after the merges above, taken
                // from its first usable triangle.
                GetFaceNormal(mesh, faces, refAndSameNormalKv.Key, ref currFaceNormal);

                // A face whose normal is within 0.0001 of +Z is horizontal; it has no horizontal
                // in-plane direction to project on and is skipped.
                if (AreEqual3D(0.0001, Vector3D.AxisZ, currFaceNormal))
                {
                    continue;
                }

                // check nominal orientation
                var projAxis = Vector3D.Cross(Vector3D.AxisZ, currFaceNormal);
                // project normal to XY plane
                if (!projAxis.Normalize())
                {
                    // The cross product of +Z with the normal is horizontal and perpendicular to
                    // the normal, so it runs along the face; for normal (1,0,0) it is (0,1,0). It
                    // cannot be normalized when the normal is parallel to Z, e.g. a downward face.
                    continue;
                }

                double cMin, cMax;
                // The reference face's extent along projAxis is stored as a 1D interval on the X
                // coordinates of a segment whose Y values stay zero.
                GetFaceMinMaxByPlane(projAxis, mesh, faces[refAndSameNormalKv.Key], out cMin, out cMax);

                Segment2D axisProjSegm = new Segment2D();
                axisProjSegm.P0.X = cMin;
                axisProjSegm.P1.X = cMax;

                Segment2D otherProjSegm = new Segment2D();

                foreach (var otherFaceIdx in refAndSameNormalKv.Value)
                {
                    // already merged
                    if (processedVertRefSet.Contains(otherFaceIdx))
                    {
                        continue;
                    }

                    double oMinb, oMaxb;
                    GetFaceMinMaxByPlane(projAxis, mesh, faces[otherFaceIdx], out oMinb, out oMaxb);

                    otherProjSegm.P0.X = oMinb;
                    otherProjSegm.P1.X = oMaxb;

                    // Same-plane faces whose intervals along projAxis overlap the reference
                    // interval are merged even without a shared vertex; e.g. reference 0 to 4 and
                    // candidate 3 to 6 overlap. The reference interval is not widened after a
                    // merge.
                    if (Segment2D.AreOverlapping(axisProjSegm, otherProjSegm))
                    {
                        faces[refAndSameNormalKv.Key].AddRange(faces[otherFaceIdx]);
                        processedVertRefSet.Add(otherFaceIdx);
                    }
                }
            }

            // Keys are positions before removal; Add throws if idxToFace already holds any of
            // them, so the caller must pass a dictionary without these keys.
            for (int i = 0; i < faces.Count; ++i)
            {
                idxToFace.Add(i, faces[i]);
            }

            // drops merged faces and faces without a normal
            for (int i = processedVertRefSet.Count - 1; i >= 0; --i)
            {
                // Indices come from a sorted set and are removed from the highest down, so earlier
                // removals do not shift the indices still waiting. With {2,5}, 5 is removed before
                // 2; idxToFace keeps the original keys of the surviving faces.
                faces.RemoveAt(processedVertRefSet.ElementAt(i));
                idxToFace.Remove(processedVertRefSet.ElementAt(i));
            }
        }

        /// <summary>
        /// Returns the distinct vertex indices used by the face's triangles; positions are not
        /// compared, and an empty face gives an empty set.
        /// </summary>
        public static SortedSet<int> GetFaceVertexIdx(Mesh mesh, List<List<int>> faces, int faceIdx)
        {
            var vertIdxList = new SortedSet<int>();

            foreach (var f in faces[faceIdx])
            {
                var t = mesh.Triangles[f];
                vertIdxList.Add(t.V1);
                vertIdxList.Add(t.V2);
                vertIdxList.Add(t.V3);
            }

            return vertIdxList;
        }
    }
}
