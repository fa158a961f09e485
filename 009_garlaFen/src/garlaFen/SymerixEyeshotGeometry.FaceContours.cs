/*
 * Rebuilds planar face outlines and holes from triangle regions, and prunes faces down to one
 * plane. GetRegionOuterContour reads a region's first contour without repeated or collinear
 * vertices. The two contour builders feed each three-corner result into a map of directed edges,
 * where opposite edges cancel, and walk the leftover edges into loops. They retry up to three
 * times with a tolerance scaled by DefaultMinTriangleArea, then rank loops by area and test
 * containment. The outer builder keeps enclosing loops or their covering convex hull; the hole
 * builder keeps loops that enclose no smaller loop. RemoveFacesByPlaneDist works on FaceData lists
 * on its own.
 */
using System.Collections.Generic;
using System.Linq;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace garlaFen
{
    internal static partial class SymerixEyeshotGeometry
    {
        /// <summary>
        /// Keeps in allFaceData only the faces of faceData that share one plane, and removes every
        /// other face of faceData from it. Each candidate face defines a plane through its first
        /// outer contour point and along its normal. Later faces within 0.0001 of that plane join
        /// its group, and faces on the side picked by the first face's normal Z sign reject the
        /// candidate. Faces on the other side are marked so they are never tried as candidates.
        /// faceData must hold at least one face, since faceData[0] is read.
        /// </summary>
        private static void RemoveFacesByPlaneDist(List<FaceData> faceData, List<FaceData> allFaceData)
        {
            var plane = new Plane();
            var removeFaceIndices = new SortedSet<int>();
            var faceIndices = new SortedSet<int>();
            bool normZPos = faceData[0].normal.Z > 0;
            for (int i = 0; i < faceData.Count; i++)
            {
                if (!removeFaceIndices.Contains(i))
                {
                    var currentFaceData = faceData[i];
                    plane.Origin = currentFaceData.WcsOuterContour[0];
                    plane.AxisZ = currentFaceData.normal;

                    faceIndices.Clear();
                    faceIndices.Add(i);
                    for (int j = i + 1; j < faceData.Count; j++)
                    {
                        if (!removeFaceIndices.Contains(j))
                        {
                            // Only the first outer contour point of face j is measured, so each
                            // face is judged by that single vertex.
                            double d = faceData[j].WcsOuterContour[0].DistanceTo(plane);
                            if (System.Math.Abs(d) < 0.0001)
                            {
                                faceIndices.Add(j);
                                removeFaceIndices.Add(j);
                            }
                            else
                            {
                                // Example with normZPos true and normals along +Z: the candidate
                                // at z=0 sees a face at z=5, d=5, so its group is cleared. The
                                // next candidate at z=5 sees a face at z=2, d=-3, which is marked,
                                // and the group holding only that candidate survives.
                                if (normZPos ? d > 0 : d < 0)
                                {
                                    faceIndices.Clear();
                                    break;
                                }

                                // Faces behind the candidate plane stay excluded from later
                                // candidacy even if this candidate is rejected afterwards, since
                                // removeFaceIndices is not reset between candidates.
                                removeFaceIndices.Add(j);
                            }
                        }
                    }

                    // The first candidate that reaches the end of the inner loop without being
                    // rejected wins, and its group is final.
                    if (0 < faceIndices.Count) break;
                }
            }

            // Every face of faceData outside the winning group is removed from allFaceData by
            // reference.
            for (int i = 0; i < faceData.Count; i++)
            {
                if (!faceIndices.Contains(i))
                {
                    allFaceData.Remove(faceData[i]);
                }
            }
        }

        /// <summary>
        /// Returns the first contour of region as a vertex list, with points repeated within 0.0001
        /// and the inner points of straight runs removed, and without a closing duplicate. It
        /// returns null when that contour is neither a GLinearPath nor a LinearPath, or when fewer
        /// than three corners remain.
        /// </summary>
        private static List<Point3D> GetRegionOuterContour(Region region)
        {
            List<Point3D> outerContour = null;
            Point3D[] outerContourPts = null;

            var g_linear_path = region.ContourList[0] as devDept.Geometry.Entities.GLinearPath;
            if (g_linear_path != null) outerContourPts = g_linear_path.Vertices;
            else
            {
                var linearPath = region.ContourList[0] as LinearPath;
                if (linearPath != null) outerContourPts = linearPath.Vertices;
            }

            if (outerContourPts != null)
            {
                //duplicate verticies could cause an error here so this while block finds the first set of verticies that are not equal and the next
                //vertex will be used to calculate a normalized vector from first vertex to that vertex
                outerContour = new List<Point3D>();
                outerContour.Add(outerContourPts[0]);
                int ix = 1, ixCount = outerContourPts.Length;
                // Finds the first vertex distinct from the start, so the initial direction v1 is
                // never a zero vector.
                for (; ix < ixCount; ix++)
                {
                    if (!AreEqual3D(0.0001, outerContour.Last(), outerContourPts[ix]))
                    {
                        outerContour.Add(outerContourPts[ix]);
                        break;
                    }
                }
                // This needs a second distinct vertex; if all vertices are equal within 0.0001,
                // the region is skipped like one with fewer than three corners.
                if (outerContour.Count < 2)
                {
                    return null;
                }
                var v1 = (outerContour[1] - outerContour[0]).AsVector;
                v1.Normalize();

                //skip the first v with dimension 0 or are equal
                ix++;
                for (; ix < ixCount; ix++)
                {
                    //Find a new vertex that is different that last vertex, if same than continue removal
                    if (!AreEqual3D(0.0001, outerContour.Last(), outerContourPts[ix]))
                    {
                        //Get normalized vector between last vertex in contour and most recent, different, vertex
                        var v2 = (outerContourPts[ix] - outerContour.Last()).AsVector;
                        // Both directions are unit vectors, so the 1e-2 test compares direction
                        // only; a turn back in the opposite direction does not match and keeps the
                        // vertex.
                        v2.Normalize();

                        //if the vectors are parallel then remove previous vertex otherwise add it to the contours
                        if (AreEqual3D(1e-2, v1, v2))
                        {
                            //remove last contour as it is redundant
                            outerContour.RemoveAt(outerContour.Count - 1);
                        }

                        // Example: (0,0),(1,0),(2,0),(2,2),(0,2),(0,0) starts with (0,0),(1,0). At
                        // (2,0) the direction (1,0) repeats, so (1,0) is dropped. (2,2), (0,2) and
                        // the closing (0,0) are then appended, and the closing point is removed
                        // below, leaving four corners.
                        outerContour.Add(outerContourPts[ix]);
                        v1 = v2;
                    }
                }

                //Confirm start and end are equal so that it is a closed contour
                if (AreEqual3D(0.0001, outerContour[0], outerContour.Last()))
                {
                    // The first vertex itself is never tested for collinearity with its neighbours
                    // and is always kept.
                    outerContour.RemoveAt(outerContour.Count - 1);
                }

                if (outerContour.Count < 3)
                {
                    return null;
                }
            }

            return outerContour;
        }

        /// <summary>
        /// Builds a frame whose X axis is dirInPlane, whose Y axis is the normal crossed with
        /// dirInPlane and whose Z axis is the plane normal; dirInPlane is assumed to be unit length
        /// and perpendicular to planeNormal, since only the Y axis is normalized here.
        /// </summary>
        private static Transformation GetPlaneToWorldTransf(Point3D planeOrig, Vector3D planeNormal, Vector3D dirInPlane)
        {
            // Cross(normal, X) gives Y so that X cross Y points along the normal; for example,
            // normal (0,0,1) and dirInPlane (1,0,0) give Y (0,1,0).
            var planeCoordSys2 = Vector3D.Cross(planeNormal, dirInPlane);
            planeCoordSys2.Normalize();
            return new Transformation(planeOrig, dirInPlane, planeCoordSys2, planeNormal);
        }

        /// <summary>
        /// Rebuilds a face outline from its triangle regions into outerContours, which is cleared
        /// first. Edges shared by two triangles in opposite directions cancel, and the leftover
        /// boundary edges are chained into loops. With several loops, loops inside a larger one are
        /// dropped, and survivors that are each touched by every convex hull edge are replaced by
        /// that hull. outerContours stays empty when every pass of the edge walk fails.
        /// </summary>
        private static void GetFaceOuterContours(List<Region> triangleRegions, List<List<Point3D>> outerContours)
        {
            outerContours.Clear();
            double pointSnapTolerance = 0.001;
            List<List<Point3D>> contoursLong = null;

            // Up to three passes run. Each failed pass multiplies the point snap tolerance by
            // DefaultMinTriangleArea and rebuilds the edge map from scratch.
            int snapRetries = 0;
            while (snapRetries < 3)
            {
                var pointCmp = new Point2DCmp(pointSnapTolerance);
                // Maps each start point to its successors, with a count of the uncancelled
                // directed edges between them. Keys and successors are matched with pointCmp, so
                // points within the tolerance act as one point.
                var edges = new SortedDictionary<Point3D, SortedDictionary<Point3D, int>>(pointCmp);

                var regionPoints = new SortedSet<Point3D>(pointCmp);
                for (int iTri = 0; iTri < triangleRegions.Count; iTri++)
                {
                    List<Point3D> outerContourLong = GetRegionOuterContour(triangleRegions[iTri]);

                    if (outerContourLong != null)
                    {
                        //Ensure that all region points are unique
                        //this will also sort the points so that the comparison below works
                        regionPoints.Clear();
                        foreach (var point in outerContourLong)
                        {
                            regionPoints.Add(point);
                        }

                        // Regions with other than three distinct points at the current tolerance
                        // contribute no edges.
                        if (regionPoints.Count() == 3)
                        {
                            // prev starts at 2, so the edges visited are 2 to 0, 0 to 1 and 1 to
                            // 2, which closes the triangle.
                            int prev = 2;
                            for (int iVert = 0; iVert < 3; iVert++)
                            {
                                Point3D ptA = outerContourLong[prev];
                                Point3D ptB = outerContourLong[iVert];

                                SortedDictionary<Point3D, int> pointEdgesA, pointEdgesB;
                                int edgeCount;
                                // If the reverse edge B to A is recorded, this edge is shared with
                                // a neighbour of opposite winding and cancels one occurrence; an
                                // emptied successor map stays under its key for the walk to clear.
                                // Example: triangles (a,b,c) and (c,b,d) share b-c, so the first
                                // records b to c and the second's c to b removes it.
                                if (edges.TryGetValue(ptB, out pointEdgesA) && pointEdgesA.TryGetValue(ptA, out edgeCount))
                                {
                                    if (1 == edgeCount)
                                    {
                                        //remove the edge since it is duplicated
                                        pointEdgesA.Remove(ptA);
                                    }
                                    else
                                    {
                                        pointEdgesA[ptA] = edgeCount - 1;
                                    }
                                }
                                else if (edges.TryGetValue(ptA, out pointEdgesB))
                                {
                                    // The same direction seen again raises the count instead of
                                    // cancelling.
                                    if (!pointEdgesB.TryGetValue(ptB, out edgeCount))
                                    {
                                        pointEdgesB.Add(ptB, 1);
                                    }
                                    else pointEdgesB[ptB] = edgeCount + 1;
                                }
                                else
                                {
                                    edges.Add(ptA, new SortedDictionary<Point3D, int>(pointCmp) { { ptB, 1 } });
                                }

                                prev = iVert;
                            }
                        }
                    }
                }

                bool noContours = false;

                contoursLong = new List<List<Point3D>>();
                // Each iteration walks one chain of edges, starting from the first remaining key
                // in pointCmp order.
                while (0 < edges.Count)
                {
                    int count = edges.Count;

                    var outerContourLong = new List<Point3D>();

                    var pt = edges.First().Key;
                    outerContourLong.Add(pt);
                    SortedDictionary<Point3D, int> pointMap;
                    // The walk continues while the current point still has a key. Since a key is
                    // removed when its last successor is taken, a closed loop ends on its start
                    // point, which appears both first and last. Example: edges a to b, b to c and
                    // c to a give [a,b,c,a].
                    while (edges.TryGetValue(outerContourLong.Last(), out pointMap))
                    {
                        // An empty successor map left by cancellation is removed, and the loop
                        // retests the same point, which now fails the lookup and ends the walk.
                        if (0 == pointMap.Count())
                        {
                            if (!edges.Remove(outerContourLong.Last()))
                            {
                                noContours = true;
                                break;
                            }
                            continue;
                        }

                        // With several successors, the one that sorts last under pointCmp is
                        // taken.
                        var mapPair = pointMap.Last();
                        if (1 == pointMap.Count())
                        {
                            // A single successor means this is the point's last outgoing entry, so
                            // the whole key goes together with that entry's count.
                            if (!edges.Remove(outerContourLong.Last()))
                            {
                                noContours = true;
                                break;
                            }
                        }
                        else
                        {
                            if (1 == mapPair.Value)
                            {
                                //Remove the last since the counter is 1
                                if (!pointMap.Remove(mapPair.Key))
                                {
                                    noContours = true;
                                    break;
                                }
                            }
                            else
                            {
                                //Decrement the counter, do not remove last as thier are more edges to select
                                pointMap[mapPair.Key] = mapPair.Value - 1;
                            }
                        }

                        outerContourLong.Add(mapPair.Key);
                    }

                    // A failed removal abandons the whole pass, not just this chain, and moves on
                    // to the next retry.
                    if (noContours)
                    {
                        break;
                    }

                    if (count == edges.Count)
                    {
                        //This is needed because the outer while loop is checking to see if edges is empty
                        //This keeps the while loop from running forever
                        if (!edges.Remove(edges.First().Key))
                        {
                            noContours = true;
                            break;
                        }
                    }

                    // Chains of two points or fewer are discarded; a closed triangle boundary has
                    // four entries because its start repeats.
                    if (2 < outerContourLong.Count)
                    {
                        contoursLong.Add(outerContourLong);
                    }
                }

                if (!noContours)
                {
                    break;
                }

                // Clearing the result means that a third failed pass leaves outerContours empty.
                contoursLong = null;

                ++snapRetries;
                pointSnapTolerance *= DefaultMinTriangleArea;
            }

            //export
            if (contoursLong != null)
            {
                // A single loop is taken as the outline as it is.
                if (1 == contoursLong.Count)
                {
                    outerContours.Add(contoursLong[0]);
                }
                else
                {
                    //Ensure the largest contour is created first
                    var orderedIndices = new SortedDictionary<double, List<List<Point3D>>>(new DoubleCmp(0.0001));
                    // Loops are bucketed by absolute area, with keys compared by
                    // DoubleCmp(0.0001), so a loop whose area matches an existing key joins that
                    // bucket. The loops below treat the last bucket as the largest.
                    double outerContArea = 0;
                    for (int iOCont = 0; iOCont < contoursLong.Count; iOCont++)
                    {
                        outerContArea = System.Math.Abs(Utility.PolygonArea(contoursLong[iOCont]));
                        List<List<Point3D>> outerContListLong;
                        if (orderedIndices.TryGetValue(outerContArea, out outerContListLong))
                        {
                            outerContListLong.Add(contoursLong[iOCont]);
                        }
                        else
                        {
                            orderedIndices.Add(outerContArea, new List<List<Point3D>>() { contoursLong[iOCont] });
                        }
                    }

                    // From the largest bucket down to the second smallest, each surviving loop
                    // becomes a polygon region. Any loop in a smaller bucket whose first point
                    // falls inside it is nulled, so only enclosing loops remain. Loops in the same
                    // bucket are not tested against each other.
                    for (int iOCont = orderedIndices.Count() - 1; iOCont > 0; iOCont--)
                    {
                        var contList = orderedIndices.ElementAt(iOCont);
                        for (int i = 0; i < contList.Value.Count; i++)
                        {
                            if (contList.Value[i] != null)
                            {
                                var polRegion = CreatePolygonRegion3D(contList.Value[i].ToArray(), 0.0001);
                                for (int iPreviousCont = iOCont - 1; iPreviousCont >= 0; iPreviousCont--)
                                {
                                    var prevContList = orderedIndices.ElementAt(iPreviousCont);
                                    for (int j = 0; j < prevContList.Value.Count; j++)
                                    {
                                        if (prevContList.Value[j] != null && polRegion.IsPointInside(prevContList.Value[j][0]))
                                        {
                                            prevContList.Value[j] = null;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Survivors with at least three points are emitted, largest bucket first.
                    for (int i = orderedIndices.Count() - 1; i >= 0; i--)
                    {
                        var contList = orderedIndices.ElementAt(i);
                        for (int j = 0; j < contList.Value.Count; j++)
                        {
                            if (contList.Value[j] != null && 3 <= contList.Value[j].Count)
                            {
                                outerContours.Add(contList.Value[j]);
                            }
                        }
                    }

                    // With a single survivor the result is final and no hull is built.
                    if (outerContours.Count() == 1)
                        return;

                    var contPoints = new List<Point2D>();
                    Point3D pt3;
                    for (int i = 0; i < outerContours.Count; i++)
                    {
                        contPoints.AddRange(outerContours[i]);
                    }

                    // The hull is built from every point of every surviving loop, used as 2D
                    // points.
                    var ch = Utility.ConvexHull2D(contPoints);
                    if (ch != null && 2 < ch.Vertices.Length)
                    {
                        int l = ch.Vertices.Length - 1;
                        // Each hull edge from ch.Vertices[l] to ch.Vertices[j], starting with the
                        // closing edge from last to first, needs some loop segment with both
                        // endpoints on it within 0.0001. One such segment is enough; full coverage
                        // of the edge is not checked. Zero-length hull edges are skipped.
                        for (int j = 0; j < ch.Vertices.Length; j++)
                        {
                            if (!AreEqual2D(0.0001, ch.Vertices[l], ch.Vertices[j]))
                            {
                                bool withinTolerance = false;
                                for (int k = 0; !withinTolerance && k < outerContours.Count(); k++)
                                {
                                    List<Point3D> cont = outerContours[k];
                                    int iCont = cont.Count - 1;
                                    // iCont trails i by one, so segments cover each consecutive
                                    // pair and also the wrap from last to first.
                                    for (int i = 0; !withinTolerance && i < cont.Count; i++)
                                    {
                                        if (Utility.IsPointOnSegment(cont[iCont], ch.Vertices[l], ch.Vertices[j], 0.0001))
                                        {
                                            if (Utility.IsPointOnSegment(cont[i], ch.Vertices[l], ch.Vertices[j], 0.0001))
                                            {
                                                withinTolerance = true;
                                            }
                                        }
                                        iCont = i;
                                    }
                                }
                                //Expected behavior for intersecting regions
                                if (!withinTolerance) return;
                            }
                            l = j;
                        }

                        // Example: unit squares spanning x 0..1 and x 2..3 at y 0..1 give a hull
                        // of 0..3 by 0..1. Every hull edge carries a square side, so both loops
                        // are replaced by one rectangle that spans the gap.
                        var lstp = new List<Point3D>();
                        // Hull vertices are copied with X and Y only, so the merged outline has Z
                        // zero, and consecutive points within 0.0001 are merged.
                        lstp.Add(new Point3D(ch.Vertices[0].X, ch.Vertices[0].Y));
                        for (int j = 1; j < ch.Vertices.Length; j++)
                        {
                            pt3 = ch.Vertices[j];
                            if (!AreEqual2D(0.0001, lstp.Last(), pt3))
                            {
                                lstp.Add(new Point3D(pt3.X, pt3.Y));
                            }
                        }

                        // The hull replaces the loops only if at least three distinct points
                        // remain.
                        if (2 < lstp.Count)
                        {
                            outerContours.Clear();
                            outerContours.Add(lstp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects into holeContours, cleared first, the boundary loops of a face's triangles that
        /// contain no smaller loop. The edge map, walk and retries work as in GetFaceOuterContours.
        /// If the triangles form one loop or none, no holes are returned.
        /// </summary>
        private static void GetFaceHoleContours(List<Region> triangleRegions, List<List<Point3D>> holeContours)
        {
            holeContours.Clear();
            List<List<Point3D>> contoursLong = null;
            double pointSnapTolerance = 0.001;

            int snapRetries = 0;
            while (snapRetries < 3)
            {
                var pointCmp = new Point2DCmp(pointSnapTolerance);
                var edges = new SortedDictionary<Point3D, SortedDictionary<Point3D, int>>(pointCmp);

                var regionPoints = new SortedSet<Point3D>(pointCmp);
                for (int iTri = 0; iTri < triangleRegions.Count; iTri++)
                {
                    List<Point3D> outerContourLong = GetRegionOuterContour(triangleRegions[iTri]);

                    if (outerContourLong != null)
                    {
                        //Ensure that all region points are unique
                        //this will also sort the points so that the comparison below works
                        regionPoints.Clear();
                        foreach (var point in outerContourLong)
                        {
                            regionPoints.Add(point);
                        }

                        if (regionPoints.Count() == 3)
                        {
                            int prev = 2;
                            for (int iVert = 0; iVert < 3; iVert++)
                            {
                                Point3D ptA = outerContourLong[prev];
                                Point3D ptB = outerContourLong[iVert];

                                SortedDictionary<Point3D, int> pointEdgesA, pointEdgesB;
                                int edgeCount;
                                if (edges.TryGetValue(ptB, out pointEdgesA) && pointEdgesA.TryGetValue(ptA, out edgeCount))
                                {
                                    if (1 == edgeCount)
                                    {
                                        //remove the edge since it is duplicated
                                        pointEdgesA.Remove(ptA);
                                    }
                                    else
                                    {
                                        pointEdgesA[ptA] = edgeCount - 1;
                                    }
                                }
                                else if (edges.TryGetValue(ptA, out pointEdgesB))
                                {
                                    if (!pointEdgesB.TryGetValue(ptB, out edgeCount))
                                    {
                                        pointEdgesB.Add(ptB, 1);
                                    }
                                    else pointEdgesB[ptB] = edgeCount + 1;
                                }
                                else
                                {
                                    var valDic = new SortedDictionary<Point3D, int>(pointCmp);
                                    valDic.Add(ptB, 1);
                                    edges.Add(ptA, valDic);
                                }

                                prev = iVert;
                            }
                        }
                    }
                }

                bool noContours = false;

                contoursLong = new List<List<Point3D>>();
                while (0 < edges.Count)
                {
                    int count = edges.Count;

                    var outerContourLong = new List<Point3D>();

                    var pt = edges.First().Key;
                    outerContourLong.Add(pt);
                    SortedDictionary<Point3D, int> pointMap;
                    while (edges.TryGetValue(outerContourLong.Last(), out pointMap))
                    {
                        // As in the outer contour walk, an empty successor map is removed here
                        // and the walk continues from the same point, which then ends the walk
                        // because its key is gone.
                        if (0 == pointMap.Count())
                        {
                            if (!edges.Remove(outerContourLong.Last()))
                            {
                                noContours = true;
                                break;
                            }
                            continue;
                        }

                        var mapPair = pointMap.Last();
                        if (1 == pointMap.Count())
                        {
                            if (!edges.Remove(outerContourLong.Last()))
                            {
                                noContours = true;
                                break;
                            }
                        }
                        else
                        {
                            if (1 == mapPair.Value)
                            {
                                //Remove the last since the counter is 1
                                if (!pointMap.Remove(mapPair.Key))
                                {
                                    noContours = true;
                                    break;
                                }
                            }
                            else
                            {
                                //Decrement the counter, do not remove last as thier are more edges to select
                                pointMap[mapPair.Key] = mapPair.Value - 1;
                            }
                        }

                        outerContourLong.Add(mapPair.Key);
                    }

                    if (noContours)
                    {
                        break;
                    }

                    if (count == edges.Count)
                    {
                        //This is needed because the outer while loop is checking to see if edges is empty
                        //This keeps the while loop from running forever
                        if (!edges.Remove(edges.First().Key))
                        {
                            noContours = true;
                            break;
                        }
                    }

                    if (2 < outerContourLong.Count)
                    {
                        contoursLong.Add(outerContourLong);
                    }
                }

                if (!noContours)
                {
                    break;
                }

                contoursLong = null;

                ++snapRetries;
                pointSnapTolerance *= DefaultMinTriangleArea;
            }

            if (contoursLong != null)
            {
                // With one loop or none there is no loop inside the outline, so holeContours stays
                // empty.
                if (1 < contoursLong.Count)
                {
                    //Ensure the largest contour is created first which should be the overall outer contour.
                    var orderedIndices = new SortedDictionary<double, List<List<Point3D>>>(new DoubleCmp(0.0001));
                    double outerContArea = 0;
                    for (int iOCont = 0; iOCont < contoursLong.Count; iOCont++)
                    {
                        // Areas are taken as absolute values, so loop winding does not affect the
                        // order.
                        outerContArea = System.Math.Abs(Utility.PolygonArea(contoursLong[iOCont]));
                        List<List<Point3D>> outerContListLong;
                        if (orderedIndices.TryGetValue(outerContArea, out outerContListLong))
                        {
                            outerContListLong.Add(contoursLong[iOCont]);
                        }
                        else
                        {
                            orderedIndices.Add(outerContArea, new List<List<Point3D>>() { contoursLong[iOCont] });
                        }
                    }

                    //Create a polygonal region of all contours from the largest contour to the second smallest.
                    //If the smaller polygons lies within the larger polygon then it is a hole
                    for (int iOCont = orderedIndices.Count() - 1; iOCont > 0; iOCont--)
                    {
                        var contList = orderedIndices.ElementAt(iOCont);
                        for (int i = 0; i < contList.Value.Count; i++)
                        {
                            if (contList.Value[i] != null)
                            {
                                var polRegion = CreatePolygonRegion3D(contList.Value[i].ToArray(), 0.0001);
                                // A loop is nulled as soon as any loop in a smaller bucket starts
                                // inside it, which removes the outer boundary and any loop
                                // enclosing another. Scanning of smaller buckets continues after
                                // that, and stops only if no polygon region could be built.
                                for (int iPreviousCont = iOCont - 1; iPreviousCont >= 0 && null != polRegion; iPreviousCont--)
                                {
                                    var prevContList = orderedIndices.ElementAt(iPreviousCont);
                                    for (int j = 0; j < prevContList.Value.Count; j++)
                                    {
                                        if (prevContList.Value[j] != null && polRegion.IsPointInside(prevContList.Value[j][0]))
                                        {
                                            // Example: an outline with two holes gives three
                                            // loops. The outline contains the first point of each
                                            // hole and is nulled, while neither hole contains the
                                            // other, so both holes remain.
                                            contList.Value[i] = null;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //Add all remaining contours to the list of holes
                    for (int iOCont = orderedIndices.Count() - 1; iOCont >= 0; iOCont--)
                    {
                        var contList = orderedIndices.ElementAt(iOCont);
                        for (int i = 0; i < contList.Value.Count; i++)
                        {
                            // Loops in the smallest bucket are never tested as containers, so they
                            // are always kept when they have three or more points.
                            if (contList.Value[i] != null && 3 <= contList.Value[i].Count)
                            {
                                holeContours.Add(contList.Value[i]);
                            }
                        }
                    }
                }
            }
        }
    }
}
