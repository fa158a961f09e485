using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using devDept.Eyeshot.Entities;
using devDept.Eyeshot.Translators;
using devDept.Geometry;
using devDept.Geometry.Entities;
using devDept.Eyeshot;

namespace garlaFen
{
    static partial class SymerixEyeshotGeometry
    {
        /// <summary>
        /// Get the visible opening section (closed contour) in a front view, taking into account the filling element.
        /// </summary>
        public static bool GetOpeningSection(SymerixEyeshot.EventHandlerIfc eventHandlerIfc, string wallGuid, string openingGuid, string fillingGuid, bool isRecess, bool cutOpeningMesh, List<Point3D> section)
        {
            // Every result goes through Assert, so each failure path also trips the assertion;
            // success passes true and only reports the outcome.
            bool GetResultValue(bool value) { Assert(value); return value; }

            // The output list is cleared first, so on any false return the caller gets an empty
            // section, never a partial contour.
            section.Clear();

            try
            {
                Point3D wallStart = null, wallEnd = null, arcCenter = null;
                // arcCenter is null for a straight wall; when it is set, the wall is treated as an arc
                // and arcCenter serves as the reference point for the eye plane.
                if (!GetWallAxis(eventHandlerIfc, wallGuid, 1e-5, out wallStart, out wallEnd, out arcCenter))
                    return GetResultValue(false);

                // these classes will filled by BuildMeshes method ...
                Mesh openingMesh = null;
                IIfcEntity openingEntity = eventHandlerIfc.GetIfcEntity(openingGuid);
                if (null == openingEntity)
                    return GetResultValue(false);
                List<Mesh> tmpMeshesFace = new List<Mesh>();
                List<Mesh> openingMeshes = new List<Mesh>();
                // The opening mesh is the fourth argument, unlike GetOpeningFrontView which reads
                // the third; exactly one mesh is required below, otherwise the method fails.
                BuildMeshes(eventHandlerIfc, openingEntity as Entity, ref tmpMeshesFace, ref openingMeshes, null);
                // ... it is useless to use tmpMeshesFace anymore
                if (1 != openingMeshes.Count)
                    return GetResultValue(false);
                openingMesh = openingMeshes[0];

                // set opening mesh cut plane if a filling element is present
                if (!String.IsNullOrEmpty(fillingGuid))
                {
                    IIfcEntity fill = eventHandlerIfc.GetIfcEntity(fillingGuid);
                    if (null != fill)
                    {
                        Point3D pointFill = new Point3D();
                        // Transforming the origin gives the placement point of the filling element
                        // in world coordinates.
                        pointFill.TransformBy(fill.GlobalTransformation);
                        double z;
                        GetMinZ(new List<Mesh>() { openingMesh }, out z);
                        // The mesh is cut only when the filling sits strictly above the lowest
                        // opening point (tolerance 1e-5); a filling at or below the bottom leaves
                        // the mesh whole.
                        if (1 == Utility.Compare(1e-5, pointFill.Z, z))
                        {
                            // The normal points down, so the cut keeps the part of the opening
                            // from the filling level upward.
                            Plane pl = new Plane(new Point3D(0, 0, pointFill.Z), Vector3D.AxisMinusZ);
                            booleanFailureType bft = openingMesh.CutBy(pl, true);
                            // NoCut only trips the assertion and the uncut mesh goes on; after a
                            // real cut, Weld merges duplicate vertices so later face grouping sees
                            // shared edges.
                            if (booleanFailureType.NoCut == bft)
                                Assert(false);
                            else
                                openingMesh.Weld(1e-5);
                        }
                    }
                }

                Plane eyePlane = null;
                Vector3D wallVectorX = null;
                if (null == arcCenter)
                {
                    // it is a rectangular wall
                    Vector2D wallDir = new Vector2D(wallStart, wallEnd);
                    wallDir.Normalize();
                    // The eye plane normal is horizontal and at right angles to the wall axis, so
                    // its distances measure depth through the wall thickness.
                    wallVectorX = LeftOrtho(wallDir);
                    eyePlane = new Plane(wallStart, wallVectorX);

                    // a rectangular opening inside an arc wall has already been processed, in a correct way, as the transformation of the wall is applied
                    if (cutOpeningMesh)
                    {
                        // we want to cut the opening mesh by the faces of the wall, wall being the container of the opening
                        IIfcEntity wallIfc = eventHandlerIfc.GetIfcEntity(wallGuid);
                        if (null == wallIfc)
                            return GetResultValue(false);
                        List<Mesh> tmpMeshesFace1 = new List<Mesh>();
                        List<Mesh> wallMeshesFace = null;
                        BuildMeshes(eventHandlerIfc, wallIfc as Entity, ref tmpMeshesFace1, ref wallMeshesFace, null);
                        if (tmpMeshesFace1.Count > 0)
                        {
                            List<Point3D> meshPoints = new List<Point3D>();
                            foreach (Mesh m in tmpMeshesFace1)
                                meshPoints.AddRange(m.Vertices);
                            // min and max bound the wall faces along the eye plane normal; each
                            // cut plane is pulled inward by one fiftieth of that span, e.g. a
                            // depth range from 0 to 0.25 gives an increment of 0.005 and cuts at
                            // 0.245 and 0.005.
                            GetPlaneDistances(eyePlane, meshPoints, out double min, out double max);
                            double incr = (max - min) / 50;
                            Plane p1p = new Plane(eyePlane.Origin + eyePlane.AxisZ * (max - incr), wallVectorX);
                            Vector3D vec = (Vector3D)(wallVectorX.Clone());
                            vec.Negate();
                            Plane p2p = new Plane(eyePlane.Origin + eyePlane.AxisZ * (min + incr), vec);
                            // The two cuts face opposite ways, so the opening is trimmed to just
                            // inside both wall faces; welding after each cut keeps the mesh
                            // connected.
                            openingMesh.CutBy(p1p);
                            openingMesh.Weld(1e-5);
                            openingMesh.CutBy(p2p);
                            openingMesh.Weld(1e-5);
                        }
                    }
                }
                else
                {
                    // the wall or the opening is an arc wall ...

                    IIfcEntity fill = eventHandlerIfc.GetIfcEntity(fillingGuid);
                    // On an arc wall, with no filling element both eyePlane and wallVectorX stay
                    // null and the code after this block throws; the catch then returns false.
                    if (null != fill)
                    {
                        Point3D pointFill = new Point3D();
                        pointFill.TransformBy(fill.GlobalTransformation);
                        Point3D v2 = pointFill - arcCenter;
                        // The view direction is horizontal and runs from arcCenter to the filling
                        // placement point.
                        wallVectorX = new Vector3D(v2.X, v2.Y, 0);
                        eyePlane = new Plane(arcCenter, wallVectorX);
                    }
                }

                // An open mesh is replaced by its convex hull only when every distinct vertex lies
                // on that hull, so a concave opening keeps its own mesh.
                if (!openingMesh.IsClosed)
                {
                    // Set the opening mesh with the convex hull of its points
                    // This will help to find close vertices and triangle faces
                    GMesh hull = Utility.ConvexHull(openingMesh.Vertices, 0, true, true);
                    if (null != hull)
                    {
                        // check that all opening mesh vertices are on the convex hull
                        SortedSet<Point3D> pts = new SortedSet<Point3D>(new Point3DCmp(1e-5));
                        pts.UnionWith(openingMesh.Vertices);
                        int onCount = 0;
                        // The first vertex found strictly inside the hull, or any exception, stops
                        // the loop, and then onCount cannot reach pts.Count; the lock keeps the
                        // counter correct across threads.
                        Parallel.ForEach(pts, (point, state) =>
                        {
                            try
                            {
                                if (hull.IsPointInside(point))
                                    state.Stop();
                                else
                                    lock (openingMesh)
                                        ++onCount;
                            }
                            catch (Exception)
                            {
                                state.Stop();
                            }
                        });
                        if (pts.Count == onCount)
                            openingMesh = new Mesh(hull);
                    }
                }

                // ptDist1 and ptDist2 are the least and greatest depth of the opening; p1min lies
                // at the far side facing wallVectorX and p2max at the near side facing the other
                // way.
                GetPlaneDistances(eyePlane, openingMesh.Vertices, out double ptDist1, out double ptDist2);
                Vector3D reverseWallVectorX = (Vector3D)(wallVectorX.Clone());
                reverseWallVectorX.Negate();
                Plane p1min = new Plane(eyePlane.Origin + eyePlane.AxisZ * ptDist2, wallVectorX);
                Plane p2max = new Plane(eyePlane.Origin + eyePlane.AxisZ * ptDist1, reverseWallVectorX);

                List<List<int>> facesIndex = new List<List<int>>();
                GetFaces(openingMesh, facesIndex);
                // parmi les faces avec un vecteur normal horizontal, il peut y avoir des faces intérieures dans le cas d'un mesh opening avec revêtement extérieur
                // c'est pourquoi on va rechercher la face la + éloignée du contour Wall
                List<int> indexP1 = new List<int>();
                List<int> indexP2 = new List<int>();
                List<int> indexDump = new List<int>();
                double area1 = 0, area2 = 0, area = 0, dist11 = 0, dist22 = 0;
                // Faces are split by normal: those facing wallVectorX go to set 1, those facing
                // the reverse go to set 2, and all others are ignored.
                for (int iFace = 0; iFace < facesIndex.Count; ++iFace)
                {
                    Vector3D normal = null;
                    if (GetFaceNormal(openingMesh, facesIndex, iFace, ref normal))
                    {
                        if (AreEqual3D(1E-4, wallVectorX, normal))
                        {
                            Point3D pt1Set1 = GetFaceVertex(openingMesh, facesIndex, iFace); // indpdt de l'ordre des points dans facesIndex[iFace], on utilise le premier de la ligne
                            // For faces facing wallVectorX, p1min passes through the farthest
                            // vertex, so an outer face has distance zero and any other value means
                            // an inner face.
                            double dist = p1min.DistanceTo(pt1Set1);
                            if (!isRecess)
                            {
                                // Outside a recess, an off-plane face is skipped only if it is an
                                // inner face; otherwise the whole section is given up.
                                if (System.Math.Abs(dist) > 1e-5)
                                {
                                    // it seems we always have the inner face of the opening mesh (the other faces have normals not axis aligned)
                                    IsInsideFace(openingMesh, facesIndex, iFace, p1min.AxisZ, System.Math.Abs(dist) / 4, out bool isInside);
                                    if (isInside)
                                        continue;
                                    return GetResultValue(false); // # face intérieure ?? non contenue dans le plan considéré
                                }
                            }
                            else
                            {
                                // In a recess, a face in front of the bounding plane is not
                                // handled and makes the method fail.
                                if (dist > 1e-5)
                                {
                                    return GetResultValue(false); // # still unsolved cases in recess processing
                                }
                                if (indexP1.Count > 0)
                                {
                                    // Later faces must be at the same depth as the first kept face
                                    // (dist11); a face at a different depth is skipped if inner,
                                    // otherwise the section fails.
                                    if (0 != Utility.Compare(1e-5, dist, dist11))
                                    {
                                        // these checks are very useful when we have several "wall contours" in the opening
                                        IsInsideFace(openingMesh, facesIndex, iFace, p1min.AxisZ, System.Math.Abs(dist) / 4, out bool isInside);
                                        if (isInside)
                                            continue;
                                        return GetResultValue(false); // # face intérieure non contenue dans le plan considéré ... still unsolved cases in recess processing
                                    }
                                }
                                else
                                {
                                    IsInsideFace(openingMesh, facesIndex, iFace, p1min.AxisZ, System.Math.Abs(dist) / 4, out bool isInside);
                                    if (isInside)
                                        continue;
                                    dist11 = dist; // we must keep dist11 so set the value before the dist11 / dist22 check
                                    // If both sides have their first face set back from their
                                    // bounding planes, the recess cannot be resolved, so the
                                    // method fails.
                                    if (IsNegative(1e-5, dist11) && indexP2.Count > 0 && IsNegative(1e-5, dist22))
                                    {
                                        return GetResultValue(false); // # still unsolved cases in recess processing
                                    }
                                }
                            }
                            indexP1.Add(iFace);
                            GetFaceArea(openingMesh, facesIndex, iFace, ref area);
                            area1 += area;
                        }
                        else if (AreEqual3D(1E-4, reverseWallVectorX, normal))
                        {
                            Point3D pt1Set2 = GetFaceVertex(openingMesh, facesIndex, iFace); // indpdt de l'ordre des points dans facesIndex[iFace], on utilise le premier de la ligne
                            // This mirrors the set 1 checks, measured from p2max and tracked with
                            // dist22.
                            double dist = p2max.DistanceTo(pt1Set2);
                            if (!isRecess)
                            {
                                if (System.Math.Abs(dist) > 1e-5)
                                {
                                    // it seems we always have the inner face of the opening mesh (the other faces have normals not axis aligned)
                                    IsInsideFace(openingMesh, facesIndex, iFace, p2max.AxisZ, System.Math.Abs(dist) / 4, out bool isInside);
                                    if (isInside)
                                        continue;
                                    return GetResultValue(false); // # face intérieure ?? non contenue dans le plan considéré
                                }
                            }
                            else
                            {
                                if (dist > 1e-5)
                                {
                                    return GetResultValue(false); // # still unsolved cases in recess processing
                                }
                                if (indexP2.Count > 0)
                                {
                                    if (0 != Utility.Compare(1e-5, dist, dist22))
                                    {
                                        // these checks are very useful when we have several "wall contours" in the opening
                                        IsInsideFace(openingMesh, facesIndex, iFace, p2max.AxisZ, System.Math.Abs(dist) / 4, out bool isInside);
                                        if (isInside)
                                            continue;
                                        return GetResultValue(false); // # face intérieure non contenue dans le plan considéré ... still unsolved cases in recess processing
                                    }
                                }
                                else
                                {
                                    IsInsideFace(openingMesh, facesIndex, iFace, p2max.AxisZ, System.Math.Abs(dist) / 4, out bool isInside);
                                    if (isInside)
                                        continue;
                                    dist22 = dist; // we must keep dist22 so set the value before the dist11 / dist22 check
                                    if (IsNegative(1e-5, dist22) && indexP1.Count > 0 && IsNegative(1e-5, dist11))
                                    {
                                        return GetResultValue(false); // # still unsolved cases in recess processing
                                    }
                                }
                            }
                            indexP2.Add(iFace);
                            GetFaceArea(openingMesh, facesIndex, iFace, ref area);
                            area2 += area;
                        }
                        else
                            indexDump.Add(iFace);
                    }
                }
                // Both sides need at least one face, or the opening has no through outline.
                if (0 == indexP1.Count || 0 == indexP2.Count)
                    return GetResultValue(false);

                if (cutOpeningMesh)
                {
                    // When cut to the wall faces, the side with the larger area is used as the
                    // outline; if the areas differ by 1e-5 or less, side 1 is kept.
                    if (System.Math.Abs(area1 - area2) > 1e-5)
                    {
                        if (area1 < area2)
                        {
                            indexP1.Clear();
                            indexP1.AddRange(indexP2);
                        }
                    }
                }
                else
                {
                    // Without the wall cut, both sides must have matching areas (tolerance 1e-4),
                    // or the opening is not a straight prism through the wall.
                    if (0 != Utility.Compare(1e-4, area1, area2))
                        return GetResultValue(false);
                }

                List<List<int>> faceToRetainList = new List<List<int>>();
                foreach (int index in indexP1)
                    faceToRetainList.Add(facesIndex[index]);

                if (faceToRetainList.Count > 1)
                {
                    // Merge faces, if possible, with the same plane
                    SortedDictionary<int, List<int>> facesWithContourData = new SortedDictionary<int, List<int>>();
                    // Several coplanar faces must merge into one face, because only a single face
                    // can give one outer contour.
                    TryJoinFacesByPlane(openingMesh, ref faceToRetainList, ref facesWithContourData);
                    if (faceToRetainList.Count != 1)
                        return GetResultValue(false);
                }

                if (!GetFaceOuterContour(openingMesh, faceToRetainList, 0, 1e-5, out FaceData faceData, false, 1e-6))
                    return GetResultValue(false);

                List<Point3D> contour = RemoveCollinearPoints(1e-5, faceData.WcsOuterContour);
                if (null == contour || contour.Count < 3)
                    return GetResultValue(false);

                double unitScale = 1;
                if (GetMeterToFileLengthUnitScale(eventHandlerIfc.GetDatabase(), out double fileUnitScale))
                    unitScale = fileUnitScale;

                RemoveChamferTest();
                // Chamfers up to 2 cm, scaled from meters to file units, are removed from the
                // contour; with no unit scale, file units are taken as meters.
                RemoveChamfer(1e-5, 0.02 * unitScale, contour);

                section.AddRange(contour);

                TryGetDoorWindowWidthHeight(eventHandlerIfc.GetDatabase(), fillingGuid, out WidthHeight widthHeight);
                // The contour is then adjusted to the filling element's width and height, if they
                // can be found.
                SetFillingRectangle(section, 1e-5, unitScale, false, widthHeight);

                return GetResultValue(true);
            }
            catch (Exception ex)
            {
                Assert(ex);
                return GetResultValue(false);
            }
        }
        /// <summary>
        /// Get the opening visible section in the front view (closed contour), considering only the opening, so without filling element.
        /// </summary>
        public static bool GetOpeningFrontView(in SymerixEyeshot.EventHandlerIfc eventHandlerIfc, in string wallGuid, in string openingGuid, in List<Point3D> section)
        {
            bool GetResultValue(bool value) { Assert(value); return value; }

            section.Clear();

            try
            {
                // If the scale cannot be read, unitScale may keep whatever value the method wrote
                // to it; here the result flag is ignored.
                GetMeterToFileLengthUnitScale(eventHandlerIfc.GetDatabase(), out double unitScale);

                IIfcEntity wallEntity = eventHandlerIfc.GetIfcEntity(wallGuid);
                if (null == wallEntity)
                    return GetResultValue(false);

                Point3D wallStart = null, wallEnd = null, arcCenter = null;
                if (!GetWallAxis(eventHandlerIfc, wallGuid, 1e-5, out wallStart, out wallEnd, out arcCenter))
                    return GetResultValue(false);

                IIfcEntity ieOpening = eventHandlerIfc.GetIfcEntity(openingGuid);
                if (null == ieOpening)
                    return GetResultValue(false);
                List<Mesh> openingMeshes = new List<Mesh>();
                List<Mesh> tmpMeshes = null;
                // Here the opening meshes are read from the third argument, and any number above
                // zero is allowed.
                BuildMeshes(eventHandlerIfc, ieOpening as Entity, ref openingMeshes, ref tmpMeshes, null);
                if (0 == openingMeshes.Count)
                    return GetResultValue(false);

                // project opening points in wall plane and gets a silhouette ...
                if (null == arcCenter)
                {
                    Vector3D v = new Vector3D(wallStart, wallEnd);
                    v.Z = 0;
                    v.Normalize();
                    // wallPlaneX measures position along the wall, and z measures height; together
                    // they give the opening's front extent.
                    Plane wallPlaneX = new Plane(wallStart, v);
                    Vector3D wallVectorY = LeftOrtho(v);
                    Plane wallPlaneY = new Plane(wallStart, wallVectorY);

                    double minX = double.MaxValue, maxX = double.MinValue, minY = double.MaxValue, maxY = double.MinValue;
                    int countX = 0, countY = 0;
                    foreach (Mesh m in openingMeshes)
                    {
                        Point3D[] meshPoints = m.Vertices;

                        // look for silhoutte 
                        if (GetPlaneDistances(wallPlaneX, meshPoints, out double distMin, out double distMax))
                        {
                            if (distMin < minX)
                                minX = distMin;
                            if (distMax > maxX)
                                maxX = distMax;
                            ++countX;
                        }

                        for (int i = 0; i < meshPoints.Length; ++i)
                        {
                            double z = meshPoints[i].Z;
                            if (minY > z)
                                minY = z;
                            if (maxY < z)
                                maxY = z;
                            ++countY;
                        }
                    }
                    if (0 == countX || 0 == countY)
                        return GetResultValue(false);
                    double deltaMax = Math.Max(maxX - minX, maxY - minY);
                    // The starting region is a square of half size deltaMax, centred at the
                    // origin; after the transform the opening's centre is at the origin, so the
                    // square contains the whole projection.
                    GRegion projtest = new GRegion(new GLinearPath(new List<Point3D> { new Point3D(-deltaMax, -deltaMax, 0), new Point3D(deltaMax, -deltaMax, 0), new Point3D(deltaMax, deltaMax, 0), new Point3D(-deltaMax, deltaMax, 0), new Point3D(-deltaMax, -deltaMax, 0) }));

                    Point3D origin1 = wallStart + v * ((minX + maxX) * 0.5);
                    origin1.Z = (minY + maxY) * 0.5;
                    // This frame has X along the wall, Y vertical and Z across the wall; its
                    // inverse maps wall sections flat onto the local XY plane.
                    Transformation openingToWorld = new Transformation(origin1, v, Vector3D.AxisZ, Vector3D.Cross(v, Vector3D.AxisZ));
                    Transformation worldToOpening = (Transformation)(openingToWorld.Clone());
                    worldToOpening.Invert();

                    SortedSet<double> distances = new SortedSet<double>(new DoubleCmp(1e-6));
                    int count;
                    Plane wallPlaneYBis = new Plane(wallStart, wallVectorY);
                    foreach (Mesh m in openingMeshes)
                    {
                        distances.Clear();

                        // look for intermediary levels ...

                        // get distances between points and base wall plane
                        foreach (Point3D p in m.Vertices)
                        {
                            double dist = p.DistanceTo(wallPlaneY);
                            distances.Add(dist);
                        }

                        SortedSet<double> usedDistances = new SortedSet<double>(new DoubleCmp(1e-6));

                        // tolerance for the recess cut ... will determine the interior boundaries of the parrallelipiped
                        double toleranceRecess = 1.0e-4 * unitScale;

                        // get distances from the wall plane ...
                        count = -1;
                        foreach (double dist in distances)
                        {
                            ++count;
                            // First and last points are not cut to avoid empty section
                            if (0 == count)
                                usedDistances.Add(dist + toleranceRecess);
                            else if (count == distances.Count - 1)
                                usedDistances.Add(dist - toleranceRecess);
                            else
                            {
                                usedDistances.Add(dist + toleranceRecess);
                                usedDistances.Add(dist - toleranceRecess);
                            }
                        }

                        // then cut the opening mesh with planes parallel to the wall and passing through the opening points
                        // to keep only common areas ...
                        count = -1;
                        foreach (double dist in usedDistances)
                        {
                            ++count;

                            wallPlaneYBis.Origin = wallStart + wallVectorY * dist;
                            // useful when recess to check what happened on the left of the wall at the opening level
                            ICurve[] curves = m.Section(wallPlaneYBis, 1e-5);
                            if (null != curves)
                            {
                                foreach (ICurve c in curves)
                                {
                                    LinearPath lp = c as LinearPath;
                                    // Only closed sections can become regions; a curve that is not
                                    // a LinearPath makes lp null and throws, which the outer catch
                                    // turns into false.
                                    if (lp.IsClosed)
                                    {
                                        lp.TransformBy(worldToOpening);
                                        double z = lp.Vertices[0].Z;
                                        // Sections come from different depths; flattening them to
                                        // z = 0 lets them be subtracted within one plane.
                                        if (Math.Abs(z) > 1e-5)
                                            lp.Translate(0, 0, -z);
                                        GRegion rg = new GRegion(lp.Primitive);
                                        GRegion[] diff = null;
                                        try
                                        {
                                            // Each section is cut out of the square, so the
                                            // resulting hole is the area common to all sections,
                                            // which is the see-through part of the opening. A
                                            // failed difference keeps the previous region.
                                            diff = GRegion.Difference(projtest, rg);
                                            if (diff != null && diff.Length > 0)
                                                projtest = diff[0];
                                        }
                                        catch (Exception ex)
                                        {
                                            Assert(ex);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // With no hole, nothing goes through at every depth, so there is no visible
                    // section.
                    if (!projtest.HasHoles)
                        return GetResultValue(false);

                    projtest.TransformBy(openingToWorld);

                    List<Point3D> tmpSection = new List<Point3D>();

                    void addPointsFromGLinearPath(GLinearPath glp)
                    {
                        foreach (Point3D p in glp.Vertices)
                        {
                            if (0 == tmpSection.Count)
                                tmpSection.Add(p);
                            else
                            {
                                if (!AreEqual3D(1e-5, tmpSection[tmpSection.Count - 1], p))
                                    tmpSection.Add(p);
                            }
                        }
                    }

                    // ContourList[1] is taken as the first hole; it can be a composite curve or a
                    // single polyline.
                    GCompositeCurve gcc = projtest.ContourList[1] as GCompositeCurve;
                    if (null != gcc)
                    {
                        foreach (IGCurve c in gcc.CurveList)
                        {
                            GLinearPath glp = c as GLinearPath;
                            if (null != glp)
                                addPointsFromGLinearPath(glp);
                        }
                    }
                    else
                    {
                        GLinearPath glp = projtest.ContourList[1] as GLinearPath;
                        if (null == glp)
                            return GetResultValue(false);
                        addPointsFromGLinearPath(glp);
                    }

                    // the closing point
                    if (tmpSection.Count > 0)
                    {
                        // Polylines repeat their first point at the end; it is dropped here so the
                        // section is an open list of distinct corners.
                        if (AreEqual3D(1e-5, tmpSection[0], tmpSection[tmpSection.Count - 1]))
                            tmpSection.RemoveAt(tmpSection.Count - 1);
                    }

                    tmpSection = RemoveCollinearPoints(1e-5, tmpSection);

                    if (tmpSection.Count < 3)
                        return GetResultValue(false);

                    tmpSection.Reverse(); // to be consistent with other output results

                    section.AddRange(tmpSection);

                    return GetResultValue(true);
                }

                // Arc walls are not handled by this method, so it always fails for them.
                return GetResultValue(false);
            }
            catch (Exception ex)
            {
                Assert(ex);
                return GetResultValue(false);
            }
        }
        /// <summary>
        /// Get the left and right points which defines the wall direction.
        /// </summary>
        public static bool GetLeftRightXYPoints(Point3D arcCenter, List<Point3D> points, out Point3D xyLeft, out Point3D xyRight)
        {
            xyLeft = xyRight = null;

            int i = 0;
            // Points that match the arc centre in XY, within 1e-4, are skipped, because they give
            // no direction; if every point matches, the method fails.
            for (; i < points.Count && AreEqual2D(0.0001, arcCenter, points[i]); ++i) ;
            if (i >= points.Count)
                return false;

            Point3D zero = new Point3D(arcCenter.X, arcCenter.Y, 0.0);
            xyLeft = (Point3D)points[i].Clone();
            xyLeft.Z = 0.0;
            xyRight = (Point3D)points[i].Clone();
            xyRight.Z = 0.0;
            Point3D tmp = new Point3D();
            Vector3D v0 = new Vector3D();
            Vector3D v1 = new Vector3D();
            Vector3D v = new Vector3D();

            SetVector(zero, xyLeft, v0);
            SetVector(zero, xyRight, v1);

            for (++i; i < points.Count; ++i)
            {
                tmp.X = points[i].X;
                tmp.Y = points[i].Y;
                SetVector(zero, tmp, v);
                // A point counterclockwise from the current left limit, seen from the centre,
                // becomes the new left limit; one clockwise from the right limit becomes the new
                // right limit. The result is the angular span of the points, assuming it is under
                // a half turn.
                if (Vector3D.Cross(v0, v).Z > 0)
                {
                    xyLeft.X = tmp.X;
                    xyLeft.Y = tmp.Y;
                    SetVector(zero, xyLeft, v0); // the new xyLeft has become one of the limits
                }
                else if (Vector3D.Cross(v1, v).Z < 0)
                {
                    xyRight.X = tmp.X;
                    xyRight.Y = tmp.Y;
                    SetVector(zero, xyRight, v1); // the new xyRight has become one of the limits
                }
            }

            return true;
        }
    }
}
