/*
 * Finds the outer contours of a roof's planar faces and returns them as pairs of opposite-facing
 * faces. For one mesh, each face is projected onto its own plane, its triangles are merged into a
 * single outline, and the outline is mapped back to world coordinates with a fixed winding. Up-
 * and down-facing faces are then thinned by normal and XY overlap, and each up face is paired with
 * a down face lying on or behind its plane. Output lists hold contours two at a time, the
 * down-facing one first and the up-facing one second. For an IFC entity built from several meshes,
 * meshes are grouped by their highest Z, the first and last groups go through the single-mesh
 * path, and their pairs are combined directly, by XY overlap, or by convex-hull containment.
 */
using devDept.Eyeshot;
using devDept.Geometry;
using devDept.Eyeshot.Entities;
using Xbim.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace garlaFen
{
    internal static partial class SymerixEyeshotGeometry
    {
        /// <summary>
        /// genera l'outer contour di una faces di una mesh
        /// </summary>        
        /// <param name="minTriangleArea">minima area dei triangoli da usare per calcolare la normale della faccia</param>
        public static bool GetFaceOuterContour(Mesh mesh, List<List<int>> faces, int faceIdx, 
            double eps, out FaceData faceData, bool testNormalZ = true, double minTriangleArea = DefaultMinTriangleArea)
        {
            // Fills faceData for one face and returns false whenever the face can't give one
            // closed outline: no normal, a vertical face when testNormalZ is set, no area, other
            // than one merged contour, too little contour area, or fewer than three corners after
            // collinear points are dropped. On success the outline is stored twice, in plane
            // coordinates and in world coordinates, and the world copy is wound counterclockwise
            // for normal.Z > 0 and clockwise otherwise, as judged by IsOrientedClockwise. faceIdx
            // is set even when the call fails.
            faceData = new FaceData();
            faceData.faceIdx = faceIdx;

            //trovo l'origine del piano e la normale
            Point3D planeOrigin = new Point3D();
            Vector3D dirInPlane = new Vector3D();
            // planeOrigin and dirInPlane are filled in by the call and later define the
            // plane-to-world transformation.
            if (!GetFaceNormal(mesh, faces, faceIdx, ref faceData.normal, planeOrigin, dirInPlane, minTriangleArea))
                return false;

            //skippo le facce perpendicolari al piano XY
            if (testNormalZ && Math.Abs(faceData.normal.Z) < 1E-4)
                return false;

            //calcolo l'area della face
            double meshFaceArea = 0;
            // The area of the mesh triangles is kept so the merged outline can be checked against
            // it further down.
            if (!GetFaceArea(mesh, faces, faceIdx, ref meshFaceArea))
                return false;

            //inverse normal
            faceData.invNormal = (Vector3D)faceData.normal.Clone();
            // invNormal is what GetRoofFacesOuterContour compares against an up face's normal to
            // find the down face opposite it.
            faceData.invNormal.Negate();

            //genero la trasformazione
            faceData.PcsToWcs = GetPlaneToWorldTransf(planeOrigin, faceData.normal, dirInPlane);
            // WcsToPcs maps world points into the face's plane, where on-plane points have Z near
            // zero; PcsToWcs maps the outline back.
            faceData.WcsToPcs = (Transformation)faceData.PcsToWcs.Clone();
            faceData.WcsToPcs.Invert();

            //trasformo i triangoli
            List<Region> triangles2D = new List<Region>();
            //uso questo dictionary per salvarmi i vertici e riutilizzarli dopo averli raggruppati
            SortedDictionary<int, Point2D> planeVertices = new SortedDictionary<int, Point2D>();

            var faceTriangles = faces[faceIdx];
            List<Region> potentialOuterOpenTriangles = new List<Region>();
            for (int i = 0; i < faceTriangles.Count; ++i)
            {
                try
                {
                    int invalidZ = 0;
                    // planeVertices is shared by all triangles of the face, so each mesh vertex is
                    // projected once and neighbouring triangles get the same Point2D at shared
                    // corners. With testNormalZ set, a triangle whose plane area is under 1E-5 is
                    // dropped.
                    var triangle = GetTriangle2DRegionByTransf(mesh.Vertices, planeVertices, mesh.Triangles[faceTriangles[i]], 
                        faceData.WcsToPcs, 1E-5, ref invalidZ, testNormalZ);
                    if (null != triangle)
                    {
                        triangles2D.Add(triangle);
                        // invalidZ counts vertices that lay off the plane by 1E-5 or more when
                        // they were first projected; a vertex already in planeVertices isn't
                        // counted again.
                        if (invalidZ > 0)
                            potentialOuterOpenTriangles.Add(triangle);
                    }
                }
                catch (Exception ex) { Assert(ex); }
            }

            //genero i coutour 2D accorpando i triangoli
            //--------------------------------
            List<List<Point3D>> tri2DOuterContours = new List<List<Point3D>>();
            GetFaceOuterContours(triangles2D, tri2DOuterContours);

            //se non ottengo un risultato poco probabile l'outer contour ha un gap altrimenti ci sono buchi o altri problemi
            if (1 != tri2DOuterContours.Count)
            {
                Assert(false);
                return false;
            }

            //faccio un ultimo controllo sull'area
            double orderedArea = Utility.PolygonArea(tri2DOuterContours[0]);
            // The absolute value is stored because PolygonArea is signed by winding.
            faceData.area = Math.Abs(orderedArea);
            // Compare gives 1 when the first value exceeds the second beyond 1E-3, so the face is
            // rejected when the triangles cover more than the outline; for example triangle area
            // 12.0 against outline area 11.5.
            if (1 == Utility.Compare(1E-3, meshFaceArea, faceData.area))
            {
                Assert(false);
                return false;
            }

            //rimuovo i punti collineari
            var remainPointsIdx = GetNonCollinearPointsIndexesList(tri2DOuterContours[0], eps);
            // eps is both the collinearity tolerance and the tolerance for the closing point
            // below; a null or short list leaves faceData without an outline.
            if (null == remainPointsIdx || remainPointsIdx.Count < 3)
                return false;

            foreach (var pIdx in remainPointsIdx)
            {
                // Each kept corner is cloned twice so the world and plane lists hold separate
                // point objects; only the world copy is transformed.
                faceData.WcsOuterContour.Add(tri2DOuterContours[0][pIdx].Clone() as Point3D);
                faceData.WcsOuterContour.Last().TransformBy(faceData.PcsToWcs);
                faceData.PlaneOuterContour.Add(tri2DOuterContours[0][pIdx].Clone() as Point3D);

            }

            // A closing point equal to the first is dropped from the world list only; the plane
            // list keeps it.
            if (AreEqual3D(eps, faceData.WcsOuterContour[0], faceData.WcsOuterContour.Last()))
                faceData.WcsOuterContour.RemoveAt(faceData.WcsOuterContour.Count - 1);

            //ordinamento dell'output
            var isClockwise = devDept.Geometry.Utility.IsOrientedClockwise(faceData.WcsOuterContour);
            // Example: a pitch with normal (0, 0.6, 0.8) ends counterclockwise, its underside with
            // normal (0, -0.6, -0.8) clockwise; a normal with Z exactly 0 takes the clockwise
            // branch.
            if (faceData.normal.Z > 0)
            {
                if (isClockwise)
                    faceData.WcsOuterContour.Reverse();
            }
            else if (!isClockwise)
                faceData.WcsOuterContour.Reverse();

            return true;
        }

        /// <summary>
        /// Returns the plane position of one mesh vertex, projecting it only the first time it is
        /// met and caching it in planeVertices by vertex index. The Z left after the transform is
        /// the vertex's distance from the plane; at or above eps it trips the assert and bumps
        /// invalidZ, but the point is still kept with its X and Y.
        /// </summary>
        public static Point2D GetTrianglePoint2D(Point3D[] meshVertices, SortedDictionary<int, Point2D> planeVertices, int vertexIdx, Transformation wcsToPcs, double eps, ref int invalidZ)
        {
            Point2D point2D;
            if (planeVertices.TryGetValue(vertexIdx, out point2D))
                return point2D;

            Point3D point3D = (Point3D)meshVertices[vertexIdx].Clone();
            point3D.TransformBy(wcsToPcs);
            bool isOnPlane = Math.Abs(point3D.Z) < eps;
            Assert(isOnPlane);
            if (!isOnPlane)
                ++invalidZ;

            point2D = new Point2D(point3D.X, point3D.Y);
            planeVertices.Add(vertexIdx, point2D);
            return point2D;
        }

        /// <summary>
        /// Projects the three corners of an index triangle through GetTrianglePoint2D and builds a
        /// polygon region from them. With areaTest set, a triangle whose absolute plane area is
        /// under eps returns null, so slivers don't enter the merge; invalidZ accumulates across
        /// the three corners.
        /// </summary>
        public static Region GetTriangle2DRegionByTransf(
        Point3D[] meshVertices, SortedDictionary<int, Point2D> planeVertices, IndexTriangle triangle,
        Transformation wcsToPcs, double eps, ref int invalidZ, bool areaTest = true)
        {
            Point2D[] pts = new Point2D[3];
            pts[0] = GetTrianglePoint2D(meshVertices, planeVertices, triangle.V1, wcsToPcs, eps, ref invalidZ);
            if (null == pts[0])
                return null;

            pts[1] = GetTrianglePoint2D(meshVertices, planeVertices, triangle.V2, wcsToPcs, eps, ref invalidZ);
            if (null == pts[1])
                return null;

            pts[2] = GetTrianglePoint2D(meshVertices, planeVertices, triangle.V3, wcsToPcs, eps, ref invalidZ);
            if (null == pts[2])
                return null;

            if (areaTest && Math.Abs(Utility.PolygonArea(pts)) < eps)
                return null;

            return Region.CreatePolygon(pts);
        }

        /// <summary>
        /// Collects into segs the parts of a closed contour that lie on the plane within 1E-4,
        /// visiting each edge from the last point round to the first. An edge with both ends on the
        /// plane gives a full segment, one with a single end on the plane gives a zero-length
        /// segment at that point. Example: a square whose last and first corners touch the plane
        /// yields the edge between them, then a point segment at each of those corners from their
        /// other edges.
        /// </summary>
        private static void GetSegmentsOnPlane(Plane plane, List<Point3D> contour, List<Tuple<Point3D, Point3D>> segs)
        {
            segs.Clear();
            Point3D[] pts = new Point3D[2];
            pts[0] = contour.Last();
            pts[1] = contour[0];
            for (int i = 0; i < contour.Count; ++i)
            {
                pts[1] = contour[i];
                bool test0 = Math.Abs(pts[0].DistanceTo(plane)) < 1E-4;
                bool test1 = Math.Abs(pts[1].DistanceTo(plane)) < 1E-4;
                if (test0 && test1)
                    segs.Add(new Tuple<Point3D, Point3D>(pts[0], pts[1]));
                else if (test0)
                    segs.Add(new Tuple<Point3D, Point3D>(pts[0], pts[0]));
                else if (test1)
                    segs.Add(new Tuple<Point3D, Point3D>(pts[1], pts[1]));

                // The end of this edge becomes the start of the next, which keeps the walk closed.
                pts[0] = pts[1];
            }
        }

        /// <summary>
        /// Decides whether face B touches face A, in this order: B must reach A's plane at all;
        /// then a piece of B on A's plane lying within a piece of A on B's plane counts as a shared
        /// edge; failing that, a piece of B whose two ends both fall inside A's outline, tested in
        /// A's plane, also counts. Swapping the arguments changes which plane and outline are used.
        /// </summary>
        private static bool IsSideBySide(FaceData dataA, FaceData dataB)
        {
            List<Tuple<Point3D, Point3D>> segsOnPlane = new List<Tuple<Point3D, Point3D>>();
            GetSegmentsOnPlane(new Plane(dataA.WcsOuterContour[0], dataA.normal), dataB.WcsOuterContour, segsOnPlane);
            if (segsOnPlane.Count == 0)
                return false;

            List<Tuple<Point3D, Point3D>> segsOnPlane2 = new List<Tuple<Point3D, Point3D>>();
            GetSegmentsOnPlane(new Plane(dataB.WcsOuterContour[0], dataB.normal), dataA.WcsOuterContour, segsOnPlane2);
            if (segsOnPlane2.Count > 0)
            {
                Segment3D seg = new Segment3D();
                for (int i = 0; i < segsOnPlane.Count; ++i)
                    for (int j = 0; j < segsOnPlane2.Count; ++j)
                    {
                        seg.P0 = segsOnPlane2[j].Item1;
                        seg.P1 = segsOnPlane2[j].Item2;
                        if (segsOnPlane[i].Item1.DistanceTo(seg) < 1E-4 && segsOnPlane[i].Item2.DistanceTo(seg) < 1E-4)
                            return true;
                    }
            }

            // PlaneOuterContour is in A's plane coordinates, so B's points go through A's WcsToPcs
            // before the inside test.
            var poly2D = new Polygon2D(new List<Point2D>(dataA.PlaneOuterContour));
            poly2D.UpdateBoundingRect();

            Point3D seg0P0 = new Point3D(), seg0P1 = new Point3D();
            for (int i = 0; i < segsOnPlane.Count; ++i)
            {
                SetPointCoords3D(segsOnPlane[i].Item1, seg0P0);
                seg0P0.TransformBy(dataA.WcsToPcs);
                SetPointCoords3D(segsOnPlane[i].Item2, seg0P1);
                seg0P1.TransformBy(dataA.WcsToPcs);
                if (poly2D.IsPointInside(seg0P0) && poly2D.IsPointInside(seg0P1))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Turns one mesh into contour pairs appended to outerContours, down-facing first and
        /// up-facing second, without clearing the list. Faces are built and joined by plane,
        /// near-vertical faces are dropped, and up and down faces are handled separately. It
        /// returns false as soon as an up face finds no down face, or several equally close ones;
        /// with no up faces it returns true and adds nothing.
        /// </summary>
        public static bool GetRoofFacesOuterContour(Mesh mesh, List<List<Point3D>> outerContours)
        {
            if (null == mesh)
                return false;

            List<List<int>> faces = new List<List<int>>();
            GetFaces(mesh, faces);
            SortedDictionary<int, List<int>> faceOuterJoin2Faces = new SortedDictionary<int, List<int>>();
            TryJoinFacesByPlane(mesh, ref faces, ref faceOuterJoin2Faces);

            List<FaceData> outerFacingUpFacesData = new List<FaceData>();
            List<FaceData> outerFacingDownFacesData = new List<FaceData>();
            for (int i = 0; i < faces.Count; ++i)
            {
                try
                {
                    FaceData data;
                    // Each face is projected with eps 1E-4; a throw on one face is asserted and
                    // that face is left out instead of ending the run.
                    if (GetFaceOuterContour(mesh, faces, i, 1E-4, out data))
                    {
                        //skip faces perfectly perpendicular to XY plane
                        if (Math.Abs(data.normal.Z) < 1E-4)
                            continue;

                        if (data.normal.Z > 0)
                            outerFacingUpFacesData.Add(data);
                        else
                            outerFacingDownFacesData.Add(data);
                    }
                }
                catch (Exception ex) { Assert(ex); }
            }

            //sort descending area
            outerFacingUpFacesData.Sort(FaceData.DescendingAreaCmp);
            // Sorting by descending area makes the first face of each normal group below its
            // largest, and that face is the one later faces are measured against.
            outerFacingDownFacesData.Sort(FaceData.DescendingAreaCmp);

            //join up facing faces
            //---------------
            SortedDictionary<Vector3D, List<FaceData>> facesGroupedByNormal = new SortedDictionary<Vector3D, List<FaceData>>(new Vector3DCmp(1E-4));
            // With one face or none there is nothing to join. Otherwise faces are bucketed by
            // normal through the 1E-4 tolerance comparer, so only parallel, same-facing faces meet
            // in the overlap test.
            if (outerFacingUpFacesData.Count > 1)
            {
                for (int i = 0; i < outerFacingUpFacesData.Count; ++i)
                {
                    List<FaceData> list;
                    if (facesGroupedByNormal.TryGetValue(outerFacingUpFacesData[i].normal, out list))                    
                        list.Add(outerFacingUpFacesData[i]);                    
                    else
                        facesGroupedByNormal.Add(outerFacingUpFacesData[i].normal, new List<FaceData>() { outerFacingUpFacesData[i] });
                }

                foreach (var kvp in facesGroupedByNormal)
                {
                    if (kvp.Value.Count == 1)
                        continue;

                    // XY polygons are built only for buckets of two or more, which is why the
                    // pairing loop further down creates them on demand.
                    for (int i = 0; i < kvp.Value.Count; ++i)
                        kvp.Value[i].CreateWcsPolygon2D();

                    List<List<FaceData>> groupedOverlappingFacesByPolygon = new List<List<FaceData>>();
                    groupedOverlappingFacesByPolygon.Add(new List<FaceData>() { kvp.Value[0] });
                    // Grouping is greedy: a face joins the first group where PolygonOverlap
                    // passes, which here means covering more than 75% of that group's first face,
                    // and otherwise starts a group of its own.
                    for (int i = 1; i < kvp.Value.Count; ++i)
                    {
                        bool found = false;
                        for (int j = 0; j < groupedOverlappingFacesByPolygon.Count; ++j)
                        {
                            // Face i is compared with the first face of group j.
                            if (PolygonOverlap(kvp.Value[i].wcsPolygon, groupedOverlappingFacesByPolygon[j][0].wcsPolygon))
                            {
                                groupedOverlappingFacesByPolygon[j].Add(kvp.Value[i]);
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                            groupedOverlappingFacesByPolygon.Add(new List<FaceData>() { kvp.Value[i] });
                    }

                    // Only groups of two or more overlapping faces go to RemoveFacesByPlaneDist,
                    // together with the full up-face list.
                    for (int i = 0; i < groupedOverlappingFacesByPolygon.Count; ++i)
                        if (groupedOverlappingFacesByPolygon[i].Count >= 2)
                            RemoveFacesByPlaneDist(groupedOverlappingFacesByPolygon[i], outerFacingUpFacesData);
                }
            }

            //join down facing faces
            //---------------
            if (outerFacingDownFacesData.Count > 1)
            {
                // Same grouping as for the up faces, reusing the dictionary after clearing it.
                facesGroupedByNormal.Clear();
                for (int i = 0; i < outerFacingDownFacesData.Count; ++i)
                {
                    List<FaceData> list;
                    if (facesGroupedByNormal.TryGetValue(outerFacingDownFacesData[i].normal, out list))
                        list.Add(outerFacingDownFacesData[i]);
                    else
                        facesGroupedByNormal.Add(outerFacingDownFacesData[i].normal, new List<FaceData>() { outerFacingDownFacesData[i] });
                }

                foreach (var kvp in facesGroupedByNormal)
                {
                    if (kvp.Value.Count == 1)
                        continue;

                    for (int i = 0; i < kvp.Value.Count; ++i)
                        kvp.Value[i].CreateWcsPolygon2D();

                    List<List<FaceData>> groupedOverlappingFacesByPolygon = new List<List<FaceData>>();
                    groupedOverlappingFacesByPolygon.Add(new List<FaceData>() { kvp.Value[0] });
                    for (int i = 1; i < kvp.Value.Count; ++i)
                    {
                        bool found = false;
                        for (int j = 0; j < groupedOverlappingFacesByPolygon.Count; ++j)
                        {
                            if (PolygonOverlap(kvp.Value[i].wcsPolygon, groupedOverlappingFacesByPolygon[j][0].wcsPolygon))
                            {
                                groupedOverlappingFacesByPolygon[j].Add(kvp.Value[i]);
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                            groupedOverlappingFacesByPolygon.Add(new List<FaceData>() { kvp.Value[i] });
                    }

                    for (int i = 0; i < groupedOverlappingFacesByPolygon.Count; ++i)
                        if (groupedOverlappingFacesByPolygon[i].Count >= 2)
                            RemoveFacesByPlaneDist(groupedOverlappingFacesByPolygon[i], outerFacingDownFacesData);
                }
            }

            // Indexes in these sets are positions in the sorted up and down lists, so those lists
            // must keep their order from here on.
            Plane plane = new Plane();
            var outerFacingUpFacesToRemove = new SortedSet<int>();
            var outerFacingDownFacesToRemove = new SortedSet<int>();
            for (int i = 0; i < outerFacingUpFacesData.Count; ++i)
            {
                if (outerFacingUpFacesToRemove.Contains(i))
                    continue;

                // The plane through the up face's first corner, with its normal, is the reference
                // for which down faces lie behind it.
                plane.Origin = outerFacingUpFacesData[i].WcsOuterContour[0];
                plane.AxisZ = outerFacingUpFacesData[i].normal;

                List<int> closestOuterFacingDownIndexesList = new List<int>();
                for (int j = 0; j < outerFacingDownFacesData.Count; ++j)
                {
                    if (outerFacingDownFacesToRemove.Contains(j))
                        continue;

                    // A candidate down face needs a normal opposite to the up face within 1E-3,
                    // that is, equal to its invNormal.
                    if (!AreEqual3D(1E-3f, outerFacingUpFacesData[i].normal, outerFacingDownFacesData[j].invNormal))
                        continue;

                    // Down faces in front of the up face, at positive distance along its normal,
                    // are skipped; those on the plane or behind it stay.
                    if (plane.DistanceTo(outerFacingDownFacesData[j].WcsOuterContour[0]) > 0)
                        continue;

                    closestOuterFacingDownIndexesList.Add(j);
                }

                // One unmatched up face fails the whole mesh, even when other pairs were already
                // appended to outerContours.
                if (0 == closestOuterFacingDownIndexesList.Count)
                    return false;
                else if (1 == closestOuterFacingDownIndexesList.Count)
                {
                    int idx = closestOuterFacingDownIndexesList[0];
                    outerContours.Add(GetPoint3DListClone(outerFacingDownFacesData[idx].WcsOuterContour));
                    outerFacingDownFacesToRemove.Add(idx);
                    outerContours.Add(GetPoint3DListClone(outerFacingUpFacesData[i].WcsOuterContour));

                    // Later up faces that touch both this up face and its down face, by
                    // IsSideBySide, are marked so they aren't paired again; marking one twice is
                    // absorbed by the set.
                    for (int k = i + 1; k < outerFacingUpFacesData.Count; ++k)
                    {
                        if (IsSideBySide(outerFacingUpFacesData[i], outerFacingUpFacesData[k]) && IsSideBySide(outerFacingDownFacesData[idx], outerFacingUpFacesData[k]))
                            outerFacingUpFacesToRemove.Add(k);
                    }

                }
                else if (closestOuterFacingDownIndexesList.Count > 1)
                {
                    List<double> distList = new List<double>();
                    List<int> closestDownIndexesList = new List<int>();

                    // Distances here are zero or negative, so starting at double.MinValue lets the
                    // first overlapping candidate win the first comparison.
                    double closestDist = double.MinValue;
                    for (int k = 0; k < closestOuterFacingDownIndexesList.Count; ++k)
                    {
                        int idx = closestOuterFacingDownIndexesList[k];

                        if (null == outerFacingUpFacesData[i].wcsPolygon)
                            outerFacingUpFacesData[i].CreateWcsPolygon2D();

                        if (null == outerFacingDownFacesData[idx].wcsPolygon)
                            outerFacingDownFacesData[idx].CreateWcsPolygon2D();

                        // Several down faces qualify here, so only those whose XY footprint
                        // overlaps this up face are kept. Among those, the one closest below the
                        // up face, at the largest signed distance, wins, and ties within 1E-4 are
                        // all kept: with distances -0.3 and -0.1, -0.1 is kept.
                        if (true == PolygonOverlap(outerFacingUpFacesData[i].wcsPolygon, outerFacingDownFacesData[idx].wcsPolygon))
                        {
                            var dist = plane.DistanceTo(outerFacingDownFacesData[idx].WcsOuterContour[0]);
                            distList.Add(dist);
                            var cmp = Utility.Compare(1E-4, closestDist, dist);
                            if (0 == cmp)
                            {
                                closestDownIndexesList.Add(idx);
                                continue;
                            }
                            else if (-1 == cmp)
                            {
                                closestDownIndexesList.Clear();
                                closestDownIndexesList.Add(idx);
                                closestDist = dist;
                            }
                        }
                    }

                    // No overlapping candidate, or a tie between several, ends the whole mesh with
                    // false.
                    if (0 == closestDownIndexesList.Count)
                        return false;
                    else if (1 == closestDownIndexesList.Count)
                    {
                        int idx = closestDownIndexesList[0];
                        // These lists are appended directly, without GetPoint3DListClone as in the
                        // single-candidate branch.
                        outerContours.Add(outerFacingDownFacesData[idx].WcsOuterContour);
                        outerContours.Add(outerFacingUpFacesData[i].WcsOuterContour);
                        outerFacingDownFacesToRemove.Add(idx);

                        for (int k = i + 1; k < outerFacingUpFacesData.Count; ++k)
                        {
                            // Same marking of adjoining up faces as in the single-candidate case,
                            // skipping those already marked.
                            if (!outerFacingUpFacesToRemove.Contains(k) && IsSideBySide(outerFacingUpFacesData[i], outerFacingUpFacesData[k]) && IsSideBySide(outerFacingDownFacesData[idx], outerFacingUpFacesData[k]))
                                outerFacingUpFacesToRemove.Add(k);
                        }
                    }
                    else
                        return false; //non riesco a determina con quale delle facce funziona la foratura
                }
            }

            return true;
        }

        /// <summary>
        /// Reports whether A and B overlap enough: their intersection must come out as exactly one
        /// region, and the area of its first contour must exceed 75% of B's area. The test isn't
        /// symmetric: a large A covering a small B passes, while a small A inside a large B fails.
        /// Example: B area 10 with intersection area 8 passes (8 &gt; 7.5), while 7 fails.
        /// </summary>
        private static bool PolygonOverlap(Polygon2D polygonA, Polygon2D polygonB)
        {
            var polyRegionA = new PolyRegion2D(new List<Polygon2D>() { polygonA });
            polyRegionA.UpdateBoundingRect();
            var polyRegionB = new PolyRegion2D(new List<Polygon2D>() { polygonB });
            polyRegionB.UpdateBoundingRect();
            var intersection = PolyRegion2D.Intersection(polyRegionA, polyRegionB);
            // Two or more separate intersection pieces count as no overlap, whatever their total
            // area.
            if (null != intersection && 1 == intersection.Length)
            {
                var bArea = Math.Abs(Utility.PolygonArea(polygonB.Points));
                var iArea = Math.Abs(Utility.PolygonArea(intersection[0].ContourList[0].Points));
                if (bArea * 0.75 < iArea)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// ottiene il contour esterno di un entity
        /// </summary>
        public static bool GetRoofFacesOuterContour(SymerixEyeshot.EventHandlerIfc eh, string guid, ref List<List<Point3D>> outerContours)
        {
            // Builds the entity's meshes and returns its roof contours as down/up pairs in
            // outerContours, which is cleared first. A single mesh goes straight to the mesh
            // overload. With several meshes, only the first and last group by highest Z, in
            // DoubleCmp order, are used, and any group holding two meshes fails the call. No
            // meshes returns false.
            outerContours.Clear();

            // genero la mesh
            var entity = eh.GetIfcEntity(guid) as Entity;

            List<Mesh> meshes = new List<Mesh>();
            List<Mesh> mergedMeshes = null;
            BuildMeshes(eh, entity, ref meshes, ref mergedMeshes);

            //richiamo la funzione ottimizzata se ho un solo mesh
            if (1 == meshes.Count)
                return GetRoofFacesOuterContour(meshes[0], outerContours);

            //con più di un mesh presupppongo che rappresentino i due spioventi e qualcosa di aggiuntivo (finestre, abbaini etc)
            //ordinati per la massima Z presente, cerco di ottenere e combinare i contour
            if (meshes.Count > 1)
            {
                // Keys equal within 1E-4 fall into one group, so two meshes whose tops differ by
                // less than that share a key.
                SortedDictionary<double, List<Mesh>> dict = new SortedDictionary<double, List<Mesh>>(new DoubleCmp(1E-4));
                foreach (var mesh in meshes)
                {
                    //trovo il massimo
                    double maxZ = mesh.Vertices[0].Z;
                    // Max Z starts from the first vertex, so each mesh needs at least one vertex.
                    for (int i = 1; i < mesh.Vertices.Length; ++i)
                        if (mesh.Vertices[i].Z > maxZ)
                            maxZ = mesh.Vertices[i].Z;

                    List<Mesh> list;
                    if (dict.TryGetValue(maxZ, out list))
                        list.Add(mesh);
                    else
                        dict.Add(maxZ, new List<Mesh>() { mesh });
                }

                //se non ho più di un elemento per gruppo 
                foreach (var kvp in dict)
                {
                    if (kvp.Value.Count > 1)
                        return false;
                }

                // Each group holds one mesh and there are at least two meshes, so the first and
                // last groups are distinct.
                var topMesh = dict.First().Value[0];
                List<List<Point3D>> topOuterConters = new List<List<Point3D>>();
                if (!GetRoofFacesOuterContour(topMesh, topOuterConters))
                    return false;

                //prendo il bottom
                var botMesh = dict.Last().Value[0];
                List<List<Point3D>> botOuterConters = new List<List<Point3D>>();
                if (!GetRoofFacesOuterContour(botMesh, botOuterConters))
                    return false;

                // Each list is a sequence of down/up pairs, so equal counts mean both meshes gave
                // the same number of pairs.
                if (topOuterConters.Count != botOuterConters.Count)
                {
                    //ho forme non regolari, quindi non sono le metà di un tetto
                    //ad esempio un triangolo con due abbaini e un corpo piano non allineato

                    //trovo un punto che sta in ogni profilo e uso i punti più esterni come riferimento 
                    List<Point3D> checks = new List<Point3D>();
                    // For each top pair, the closest point on its up contour to the down contour's
                    // first corner is found, and the midpoint between them becomes a check point.
                    // A null closest point adds no check point, which makes a full match
                    // impossible.
                    for (int i = 0; i < topOuterConters.Count; i += 2)
                    {
                        var pt = GetClosestPoint(topOuterConters[i][0], topOuterConters[i + 1]);
                        if (null != pt)
                            checks.Add(Point3D.MidPoint(topOuterConters[i][0], pt));
                    }
                    //controllo se ogni punti esterno cade all'interno del contorno esterno
                    //e salvo un contatore e quando è uguale al totale, ho il risultato che mi serve
                    int count = 0;
                    List<int> matched = new List<int>();
                    // Each bottom pair is turned into the convex hull of both its contours, and
                    // every top check point not yet matched is tested against it.
                    for (int i = 0; i < botOuterConters.Count; i += 2)
                    {
                        List<Point3D> pts = new List<Point3D>();
                        pts.AddRange(botOuterConters[i]);
                        pts.AddRange(botOuterConters[i + 1]);
                        var poly = Utility.ConvexHull(pts, 0, true, true);
                        if (null != poly)
                        {
                            for (int j = 0; j < checks.Count; j++)
                            {
                                if (!matched.Contains(j) && poly.IsPointInside(checks[j]))
                                {
                                    matched.Add(j);
                                    ++count;
                                    // Success needs one matched check point per top pair. A check
                                    // point that falls inside several hulls is counted only once.
                                    if (count == topOuterConters.Count / 2)
                                    {
                                        //tutti i punti hanno combaciato
                                        outerContours.AddRange(botOuterConters);
                                        // Only the bottom contours are returned; the top ones
                                        // served only for the check points.
                                        return true;
                                    }
                                }
                            }
                        }
                    }


                    // Reached when fewer check points land in bottom hulls than there are top
                    // pairs.
                    return false;
                }
                else if (2 == topOuterConters.Count)
                {
                    //in questo caso ho due tetti in 3d e semplicemente io presupponggo che sia una falda
                    outerContours.Add(topOuterConters[0]);
                    // With one pair each, the result is the first group's down contour and the
                    // last group's up contour.
                    outerContours.Add(botOuterConters[1]);
                    return true;
                }
                else
                {
                    //devo trattare i casi dei tetti con lati paralleli al piano XY ad esempio
                    //       _
                    //      / \
                    //     / / \
                    //    / /\_\
                    //   / /  /\
                    //  / /  / /\
                    // / /_ / /_\ 
                    //  \__\/___/
                    //caso dove non c'è un abbaino ma comunque ho la continuazione del tetto
                    //_______________________________
                    //   \__ \ \ \ \ \ \ \ \ \ \ \ \ \
                    //      \ \__ \ \ \ \ \ \ \ \ \ \ \
                    //         \ \__ \ \ \ \ \ \ \ \ \ \
                    //          \ \__ \ \ \ \ \ \ \ \ \ \
                    //           \__________________\ \__\ 
                    //               \________________\__\
                    //
                    //Questo algo che sta sotto funziona solo in generale con mesh piane
                    //se si ha un'area del mesh in cui ci sono dei doppi punti allineati al centro
                    //non si riesce a calcolare l'outer contour grazie ai vinncoli fatti nell'algo
                    //di join delle facce group per distanza e soprattutto area

                    Polygon2D[] polygons = new Polygon2D[topOuterConters.Count];
                    // polygons caches the XY polygon of each top down contour, indexed like
                    // topOuterConters so only even slots are filled; visited keeps one top contour
                    // from matching two bottom pairs.
                    List<int> visited = new List<int>();
                    // Each bottom up contour, at an odd index, looks for the first unvisited top
                    // down contour, at an even index, that it overlaps. PolygonOverlap measures
                    // against the top contour's area, so the bottom contour must cover more than
                    // 75% of it.
                    for (int i = 1; i < botOuterConters.Count; i += 2)
                    {
                        var currPoly = new Polygon2D(GetPoint2DListClone(botOuterConters[i]));
                        currPoly.UpdateBoundingRect();

                        int j = 0;
                        for (; j < topOuterConters.Count; j += 2)
                        {
                            if (!visited.Contains(j))
                            {
                                if (null == polygons[j])
                                {
                                    polygons[j] = new Polygon2D(GetPoint2DListClone(topOuterConters[j]));
                                    polygons[j].UpdateBoundingRect();
                                }

                                if (PolygonOverlap(currPoly, polygons[j]))
                                {
                                    // The matched pair is written top down contour first and
                                    // bottom up contour second, keeping the down/up order of the
                                    // output.
                                    outerContours.Add(GetPoint3DListClone(topOuterConters[j]));
                                    visited.Add(j);
                                    outerContours.Add(GetPoint3DListClone(botOuterConters[i]));
                                    break;
                                }
                            }
                        }

                        // j reaches the end only when no top contour matched; one unmatched bottom
                        // pair fails the call and leaves earlier pairs in outerContours.
                        if (j >= topOuterConters.Count)
                            return false;
                    }

                    return true;
                }
            }
            return false;
        }
    }
}
