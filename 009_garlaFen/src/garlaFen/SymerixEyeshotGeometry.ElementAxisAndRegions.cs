/*
 * Finds a building element's axis from Eyeshot geometry. If the IFC entity's own axis curves give
 * exactly two distinct points, those are used. Otherwise the element's mesh vertices are flattened
 * to the XY plane and boxed twice: once by the library's oriented bounding box and once by a
 * search over convex hull edges, and the box with the narrower short side is kept. The longer
 * horizontal side of that box becomes the axis, together with a vertical plane and an outline
 * path, all mapped from box space to world space. Helpers merge modifier meshes, extrude a box
 * footprint into a mesh, and union planar regions to collect their outer contours.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

namespace garlaFen
{
    internal static partial class SymerixEyeshotGeometry
    {
        /// <summary>
        /// Public entry point that keeps only the axis points. axisPoints is cleared and refilled;
        /// it ends empty if no usable axis can be derived.
        /// </summary>
        public static void BuildingElementAxis(SymerixEyeshot.EventHandlerIfc eventHandlerIfc,
                                               devDept.Eyeshot.Entities.Entity ifcEntity,
                                               ref List<Point3D> axisPoints,
                                               double eps)
        {
            // Throwaway plane and path satisfy the ref parameters of the full overload; their
            // results are discarded.
            var axisZPlane = new Plane();
            var orientedBBoxPath = new devDept.Eyeshot.Entities.LinearPath(new Point3D[] { });
            BuildingElementAxis(eventHandlerIfc, ifcEntity, ref axisPoints, ref axisZPlane, ref orientedBBoxPath, eps);
        }

        /// <summary>
        /// Snaps and rounds the vector's components without rescaling it to unit length: (1e-10,
        /// 0.7071067812, -2) with the defaults gives (0, 0.707106781, -2).
        /// </summary>
        public static Vector3D NormalizedVector(Vector3D vector3D, double tolerance = 1e-09, int digits = 9)
        {
            return new Vector3D(Math.Abs(vector3D.X) < tolerance ? 0 : Math.Round(vector3D.X, digits),
                                Math.Abs(vector3D.Y) < tolerance ? 0 : Math.Round(vector3D.Y, digits),
                                Math.Abs(vector3D.Z) < tolerance ? 0 : Math.Round(vector3D.Z, digits));
        }

        /// <summary>
        /// Same snapping and rounding as NormalizedVector, applied to a point's coordinates.
        /// </summary>
        public static Point3D NormalizedVertice(Point3D point3D, double tolerance = 1e-09, int digits = 9)
        {
            return new Point3D(Math.Abs(point3D.X) < tolerance ? 0 : Math.Round(point3D.X, digits),
                               Math.Abs(point3D.Y) < tolerance ? 0 : Math.Round(point3D.Y, digits),
                               Math.Abs(point3D.Z) < tolerance ? 0 : Math.Round(point3D.Z, digits));
        }

        /// <summary>
        /// Reads the horizontal footprint of a library oriented box. The first axis with a non-zero
        /// Z is treated as the vertical one, and the other two indices are the horizontal pair. If
        /// the vertical one is axis 2, or no axis has a Z component, the defaults are used. The
        /// pair is swapped when Utility.Compare on their sizes is negative, so width belongs to
        /// axisX. Returns false, with null or zero outputs, when Size is not a Size3D.
        /// </summary>
        static bool GetWallOrientedBoundingBox2DData(devDept.Eyeshot.OrientedBoundingBox obb, out Point3D origin, out Vector3D axisX, out Vector3D axisY, out double width, out double depth)
        {
            origin = null; axisX = null; axisY = null; width = depth = 0;
            var axis = obb.GetAxis();

            int idx3rd = 0;
            for (int i = 0; i < axis.Length; i++)
            {
                double dz = (axis[i] as Vector3D).Z;
                if (Math.Abs(dz) > 0)
                {
                    idx3rd = i;
                    break;
                }
            }

            int idx0 = 0;
            int idx1 = 1;

            if (0 == idx3rd)
            {
                idx0 = 1;
                idx1 = 2;
            }
            else if (1 == idx3rd)
            {
                idx0 = 0;
                idx1 = 2;
            }

            var siz3D = obb.Size as Size3D;
            if (siz3D != null)
            {
                if (Utility.Compare(1e-5, siz3D[idx0], siz3D[idx1]) < 0)
                {
                    int temp = idx0;
                    idx0 = idx1;
                    idx1 = temp;
                }

                var o2d = obb.GetOrigin();

                // The origin is dropped to Z = 0; the caller later lifts it to the lowest mesh
                // vertex.
                origin = new Point3D(o2d.X, o2d.Y, 0);
                axisX = axis[idx0].Clone() as Vector3D;
                axisY = axis[idx1].Clone() as Vector3D;
                width = siz3D[idx0];
                depth = siz3D[idx1];
                return true;
            }

            return false;
        }

        /// <summary>
        /// Collects the lowest and highest value of plane.DistanceTo over the points, lifted to 3D.
        /// The caller uses max − min as the extent across the plane. With an empty sequence it
        /// still returns true, leaving MaxValue and MinValue.
        /// </summary>
        static bool ComputePlaneDistances(Plane plane, IEnumerable<Point2D> points, out double minDist, out double maxDist)
        {
            minDist = double.MaxValue;
            maxDist = double.MinValue;
            if (plane == null || points == null) { return false; }
            var p3d = new Point3D();
            double dist = 0;
            foreach (var p2d in points)
            {
                SetPointCoords2D(p2d, p3d);
                dist = plane.DistanceTo(p3d);
                if (dist < minDist) { minDist = dist; }
                if (dist > maxDist) { maxDist = dist; }
            }
            return true;
        }


        /// <summary>
        /// Minimum-depth rectangle around the points. For each convex hull edge, the spread of hull
        /// vertices across the edge's perpendicular is the depth, and the edge with the smallest
        /// depth wins. For a 2 by 1 rectangle hull, the long edges give depth 1 and the short edges
        /// depth 2, so the result is width 2 and depth 1.
        /// </summary>
        static bool GetOrientedBoundingBox2DData(List<Point2D> points,
                                                 out Point3D origin, out Vector3D axisX, out Vector3D axisY,
                                                 out double width, out double depth)
        {
            origin = null; axisX = axisY = null; width = depth = 0;

            var poly = Utility.ConvexHull2D(points);
            // A hull with fewer than three vertices has no area, so no box is reported.
            if (poly == null || poly.Vertices.Length < 3) { return false; } //return deafult oriented bounding box

            var plane = new Plane();
            var origin_calc = new Point3D();
            var axisX_calc = new Vector3D();
            var axisY_calc = new Vector3D();
            double min = 0;
            double max = 0;
            double edgeDepth = 0;

            double bestDepth = double.MaxValue;
            double bestWidth = 0;

            int iter = 0;

            bool bClockwise = poly.IsOrientedClockwise(Plane.XY);

            // pi starts at the last vertex, so the first edge tested is the closing edge from last
            // to first.
            int pi = poly.Vertices.Length - 1;
            for (int i = 0; i < poly.Vertices.Length; i++)
            {
                // Coincident consecutive vertices give no direction; pi still advances so the next
                // edge starts here.
                if (AreEqual2D(0.0001, poly.Vertices[pi], poly.Vertices[i]))
                {
                    pi = i;
                    continue;
                }

                var axis = new Vector2D(poly.Vertices[pi], poly.Vertices[i]);
                if (!axis.Normalize()) { Assert(false); pi = i; continue; }

                Vector3D axisZ;
                // The perpendicular side is chosen by hull winding, so both windings measure the
                // same way.
                if (bClockwise)
                {
                    axisZ = RightOrtho(axis);
                }
                else
                {
                    axisZ = LeftOrtho(axis);
                }
                SetVectorCoords2D(axisZ, plane.AxisZ);
                // Zeroing Z keeps the measuring plane vertical, so distances are purely
                // horizontal.
                plane.AxisZ.Z = 0;
                SetPointCoords2D(poly.Vertices[pi], plane.Origin);

                if (ComputePlaneDistances(plane, poly.Vertices, out min, out max))
                {
                    edgeDepth = max - min;
                    if (edgeDepth < bestDepth)
                    {
                        ++iter;

                        bestDepth = edgeDepth;

                        SetPointCoords2D(plane.Origin, origin_calc);
                        // Moves the origin onto the hull's minimum extent across the edge.
                        origin_calc += (plane.AxisZ * min);
                        SetVectorCoords2D(axis, axisX_calc);
                        SetVectorCoords2D(plane.AxisZ, axisY_calc);
                        // The plane's normal is temporarily turned along the edge to measure the
                        // width. This is safe because the plane is reset at the start of the next
                        // edge.
                        SetVectorCoords2D(axis, plane.AxisZ);
                        plane.AxisZ.Z = 0;
                        ComputePlaneDistances(plane, poly.Vertices, out min, out max);
                        bestWidth = max - min;
                        // Also shifts the origin to the minimum extent along the edge, so origin,
                        // axisX and axisY span the box from its corner.
                        origin_calc += (plane.AxisZ * min);
                    }
                }

                pi = i;
            }

            origin = origin_calc; axisX = axisX_calc; axisY = axisY_calc; width = bestWidth; depth = bestDepth;

            // iter counts improvements. It is zero only when no edge was measured, for example
            // when every edge collapsed.
            return iter > 0;
        }

        /// <summary>
        /// Ifc Wall Axis from Entity Oriented Bounding Box
        /// </summary>
        static void BuildingElementAxis(SymerixEyeshot.EventHandlerIfc eventHandlerIfc, devDept.Eyeshot.Entities.Entity ifcEntity, ref List<Point3D> axisPoints, ref Plane axisZPlane, ref devDept.Eyeshot.Entities.LinearPath orientedBBoxPath, double eps)
        {
            // Clearing first lets callers reuse the same list. Every early return leaves at most
            // the entity's own axis points.
            axisPoints.Clear();
            if (ifcEntity == null) { Assert(false); return; }

            var boxTransformation = new Transformation();
            boxTransformation.Identity();
            bool hasAxis = false;

            try
            {
                var axes = (ifcEntity as devDept.Eyeshot.Translators.IIfcEntity)?.Axes;
                if (axes != null)
                {
                    foreach (var curve in axes)
                    {
                        // Points from all axis curves are concatenated, each curve deduplicated
                        // within eps.
                        var points = UtilityEx.GetSignificantPointsOnICurve(curve);
                        points = Utility.RemoveDuplicates(points, eps);

                        axisPoints.AddRange(points);
                    }
                }

                // Only an axis of exactly two points is usable directly; longer polylines and
                // empty results take the box fallback.
                hasAxis = axisPoints.Count() == 2;
                // Points of an unusable axis are dropped, so the fallback starts from an empty list.
                if (!hasAxis)
                    axisPoints.Clear();

                var meshes = new List<devDept.Eyeshot.Entities.Mesh>();
                List<devDept.Eyeshot.Entities.Mesh> meshesClosed = null;
                // Meshes are built even when an axis exists, so an entity without mesh vertices
                // throws in both cases.
                BuildMeshes(eventHandlerIfc, ifcEntity, ref meshes, ref meshesClosed, null, false, null, eps);

                // Vertices are flattened to Z = 0 and merged within 1e-5 by the comparer, while
                // the true Z range is tracked separately for the height.
                var allPoints = new SortedSet<Point2D>(new Point2DCmp(1e-5));

                double z_min = double.MaxValue;
                double z_max = double.MinValue;

                foreach (var mesh in meshes)
                {
                    foreach (var pv in mesh.Vertices)
                    {
                        allPoints.Add(new Point3D(pv.X, pv.Y, 0));
                        if (pv.Z < z_min) { z_min = pv.Z; }
                        if (pv.Z > z_max) { z_max = pv.Z; }
                    }
                }


                if (allPoints.Count == 0) { throw new Exception("(0 == allPoints.Count)"); }

                var allPointsbox = allPoints.ToList();

                var bboxtest = new devDept.Eyeshot.OrientedBoundingBox(allPointsbox);

                // If the library box has no 3D size, the method returns with axisPoints holding
                // only a direct axis or nothing, and with the plane and path untouched.
                if (!GetWallOrientedBoundingBox2DData(bboxtest, out Point3D origin, out Vector3D axisX, out Vector3D axisY, out double width, out double depth))
                {
                    return;
                }

                {
                    if (GetOrientedBoundingBox2DData(allPointsbox, out Point3D origin_calc, out Vector3D axisX_calc, out Vector3D axisY_calc, out double width_calc, out double depth_calc))
                    {
                        double min = Math.Min(width, depth);
                        double min_calc = Math.Min(width_calc, depth_calc);
                        // The hull box replaces the library box only if its short side is narrower
                        // by more than 1e-5. Library 0.30 against hull 0.25 switches to the hull
                        // box; 0.300005 against 0.30 keeps the library box.
                        if (Math.Abs(min - min_calc) > 1e-5 && min > min_calc)
                        {
                            origin = origin_calc;
                            width = width_calc;
                            depth = depth_calc;
                            axisX = axisX_calc;
                            axisY = axisY_calc;
                        }
                    }
                }

                // The box base sits at the lowest vertex. The height's sign follows the handedness
                // of the horizontal axes and is negated when their cross product has negative Z.
                origin.Z = z_min;
                double height = z_max - z_min;
                if (Vector3D.Cross(axisX, axisY).Z < 0) { height = -height; }

                var orientedBBox = new devDept.Eyeshot.OrientedBoundingBox(origin, axisX, axisY, width, depth, height);

                var axis = orientedBBox.GetAxis();
                var orientedBBoxSiz = orientedBBox.Size as Size3D;
                if (orientedBBoxSiz != null)
                {
                    // With a direct axis, both lengths equal the axis segment's length, so the
                    // wall branch below is always taken. Without one, the lengths come from the
                    // box's X and Y sizes.
                    Vector3D unitizer = hasAxis ? (axisPoints[1] - axisPoints[0]).AsVector : new Vector3D();
                    Vector3D unitizerX = new Vector3D(orientedBBoxSiz.AsVector.AsPoint.X, 0, 0);
                    Vector3D unitizerY = new Vector3D(0, orientedBBoxSiz.AsVector.AsPoint.Y, 0);
                    var lenX = hasAxis ? unitizer.Length : unitizerX.Length; //v axisPoints vektor X in Y sta v istem cw smeri
                    var lenY = hasAxis ? unitizer.Length : unitizerY.Length;  // zato je kriterij po saiz vectorjih in ne po orign vektorjih
                    unitizer.Normalize();
                    unitizer = NormalizedVector(unitizer, SymerixEyeshotGeometry.PrecisionGeneralWeak, SymerixEyeshotGeometry.RoundDigitsWeak);

                    // IfcMesh entities use the box's own Transformation; other entities use the
                    // full transformation. Either one maps the box-local points below into world
                    // space.
                    boxTransformation = (ifcEntity is devDept.Eyeshot.Translators.IfcMesh) ? orientedBBox.Transformation : orientedBBox.GetFullTransformation();


                    var unitizerA = hasAxis ? unitizer : new Vector3D((axis[0] as Vector3D).ToArray());
                    var unitizerB = hasAxis ? unitizer : new Vector3D((axis[1] as Vector3D).ToArray());
                    var unitizerC = hasAxis ? unitizer : new Vector3D((axis[2] as Vector3D).ToArray());

                    unitizerA.Normalize();
                    unitizerB.Normalize();
                    unitizerC.Normalize();
                    unitizerA = NormalizedVector(unitizerA, SymerixEyeshotGeometry.PrecisionGeneralWeak, SymerixEyeshotGeometry.RoundDigitsWeak);
                    unitizerB = NormalizedVector(unitizerB, SymerixEyeshotGeometry.PrecisionGeneralWeak, SymerixEyeshotGeometry.RoundDigitsWeak);
                    _ = NormalizedVector(unitizerC, SymerixEyeshotGeometry.PrecisionGeneralWeak, SymerixEyeshotGeometry.RoundDigitsWeak);
                    unitizerX.Normalize();
                    unitizerY.Normalize();

                    // Points at the box's X, Y and Z extents in box-local space, snapped and
                    // rounded with the weak precision settings.
                    var originX = NormalizedVertice(new Point3D(orientedBBoxSiz.AsVector.AsPoint.X, 0, 0), SymerixEyeshotGeometry.PrecisionGeneralWeak, SymerixEyeshotGeometry.RoundDigitsWeak);
                    var originY = NormalizedVertice(new Point3D(0, orientedBBoxSiz.AsVector.AsPoint.Y, 0), SymerixEyeshotGeometry.PrecisionGeneralWeak, SymerixEyeshotGeometry.RoundDigitsWeak);
                    var originZ = NormalizedVertice(new Point3D(0, 0, orientedBBoxSiz.AsVector.AsPoint.Z), SymerixEyeshotGeometry.PrecisionGeneralWeak, SymerixEyeshotGeometry.RoundDigitsWeak);


                    // A box of size 5 by 0.2 gives lenX 5 ≥ 0.2, so the axis runs from the local
                    // origin to (5, 0, 0) and the plane is spanned by X and Z. When the Y size is
                    // longer, the axis follows local Y instead.
                    if (lenX >= lenY) //wall
                    {
                        if (!hasAxis)
                        {
                            axisPoints.Add(new Point3D());
                            axisPoints.Add(originX);
                        }
                        axisZPlane = new Plane(axisPoints[0], Vector3D.AxisX, Vector3D.AxisZ);
                    }
                    else if (lenX <= lenY) //slab
                    {
                        if (!hasAxis)
                        {
                            axisPoints.Add(new Point3D());
                            axisPoints.Add(originY);
                        }
                        axisZPlane = new Plane(axisPoints[0], Vector3D.AxisY, Vector3D.AxisZ);
                    }

                    // The outline is built in box-local coordinates and moved to world space
                    // further down.
                    if (!hasAxis) { orientedBBoxPath = OrientedBBoxPath(ifcEntity, axisPoints[0], originX, originY, originZ); }
                }

                if (axisPoints.Count == 2)
                {
                    if (!hasAxis)
                    {
                        // Only fallback points are transformed; points from the entity's own axis
                        // are already in model coordinates.
                        axisPoints[0].TransformBy(boxTransformation);
                        axisPoints[1].TransformBy(boxTransformation);

                        // Coincident transformed endpoints mean a degenerate box, which is treated
                        // as an error.
                        if (AreEqual3D(1e-6, axisPoints[0], axisPoints[1])) { throw new Exception("(true == AreEqual3D(1e-6, axisPoints[0], axisPoints[1]))"); }
                    }
                }

                if (!hasAxis)
                {
                    // The plane and path are mapped to world space only in the fallback. With a
                    // direct axis, the plane stays built on the untransformed axis point.
                    if (axisZPlane != null) { axisZPlane.TransformBy(boxTransformation); }

                    if (orientedBBoxPath != null) { orientedBBoxPath.TransformBy(boxTransformation); }
                }
            }
            catch (Exception ex)
            {
                // The exception is reported through Assert before propagating to the caller.
                Assert(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Builds a closed vertical outline in the local XZ plane: from the origin along the X
        /// extent, up to the Z height, back over to above the origin, and down to the start. pointY
        /// and entity are not read.
        /// </summary>
        static devDept.Eyeshot.Entities.LinearPath
            OrientedBBoxPath(devDept.Eyeshot.Entities.Entity entity, Point3D origin, Point3D pointX, Point3D pointY, Point3D pointZ)
        {
            var ol = new devDept.Eyeshot.Entities.LinearPath(new[]
            {
                new Point3D(origin.ToArray()),
                new Point3D(pointX.ToArray()),
                new Point3D(pointX.X, pointX.Y, pointZ.Z),
                new Point3D(pointX.X, pointZ.Y, pointZ.Z),
                new Point3D(pointZ.ToArray()),
                new Point3D(origin.ToArray())
            });

            // Reversed when Utility.IsOrientedClockwise reports clockwise, so the returned loop
            // never has that orientation.
            if (Utility.IsOrientedClockwise(ol.Vertices)) { ol.Reverse(); }

            return ol;
        }

        /// <summary>
        /// Extrudes the box's bottom rectangle at bbMin.Z into a mesh. The footprint is transformed
        /// when a non-identity transformation is given, but the extrusion length is the
        /// untransformed height bbMax.Z − bbMin.Z. Returns null for an invalid region.
        /// </summary>
        static Mesh GetEntityBBoxAsMesh(Point3D bbMin, Point3D bbMax, Transformation transformation, double eps)
        {
            var region = new Point3D[] {
                new Point3D(bbMin.X, bbMin.Y, bbMin.Z),
                new Point3D(bbMax.X, bbMin.Y, bbMin.Z),
                new Point3D(bbMax.X, bbMax.Y, bbMin.Z),
                new Point3D(bbMin.X, bbMax.Y, bbMin.Z),
                new Point3D(bbMin.X, bbMin.Y, bbMin.Z)
                };
            if (!transformation.IsIdentity()) { foreach (var pt in region) { pt.TransformBy(transformation); } }

            var r = new Region(new devDept.Eyeshot.Entities.LinearPath(region));

            double sz = bbMin.DistanceTo(new Point3D(bbMin.X, bbMin.Y, bbMax.Z));
            if (!r.IsValid()) { return null; }
            return r.ExtrudeAsMesh(sz, eps, NewMeshNatureType);
        }

        /// <summary>
        /// Each modifier entity is built against parentEntity with the flag set to true, and its
        /// output is merged into one mesh. That mesh is appended to meshesMerge, and the whole list
        /// is merged again. UpdateMesh runs only when a single merged mesh results.
        /// </summary>
        static void AddModifiers(SymerixEyeshot.EventHandlerIfc eventHandlerIfc, List<devDept.Eyeshot.Entities.Entity> entitiesModifiers, devDept.Eyeshot.Entities.Entity parentEntity, ref List<Mesh> meshes, ref List<Mesh> meshesMerge, double eps)
        {
            var meshesModifier = new List<Mesh>();
            foreach (var em in entitiesModifiers)
            {
                List<Mesh> meshes_m = new List<Mesh>();
                BuildMeshes(eventHandlerIfc, em, ref meshes, ref meshes_m, parentEntity, true, null, eps);
                meshesModifier.AddRange(meshes_m);
            }

            MergeMeshesArray(ref meshesModifier);

            meshesMerge.AddRange(meshesModifier);

            MergeMeshesArray(ref meshesMerge);

            if (meshesMerge.Count() == 1)
            {
                UpdateMesh(meshesMerge[0]);
            }
        }

        /// <summary>
        /// Same per-modifier BuildMeshes calls without merging. Each meshes_m is local, so only the
        /// shared meshes list carries results out.
        /// </summary>
        static void AddModifiersNoMerge(SymerixEyeshot.EventHandlerIfc eventHandlerIfc, List<devDept.Eyeshot.Entities.Entity> entitiesModifiers, devDept.Eyeshot.Entities.Entity parentEntity, ref List<Mesh> meshes, double eps)
        {
            foreach (var em in entitiesModifiers)
            {
                List<Mesh> meshes_m = new List<Mesh>();
                BuildMeshes(eventHandlerIfc, em, ref meshes, ref meshes_m, parentEntity, true, null, eps);
            }
        }

        /// <summary>
        /// With two or more meshes, the first one is cloned, keeps the original's EntityData, and
        /// absorbs the rest; the list is then replaced by that single mesh. Three meshes become
        /// one. Lists of zero or one mesh are left as they are.
        /// </summary>
        static void MergeMeshesArray(ref List<Mesh> meshesMerge)
        {
            if (meshesMerge.Count() > 1)
            {
                var meshClone = meshesMerge[0].Clone() as Mesh;
                meshClone.EntityData = meshesMerge[0].EntityData;
                for (int i = 1; i < meshesMerge.Count(); i++)
                {
                    meshClone.MergeWith(meshesMerge[i], false);
                }

                meshesMerge.Clear();
                UpdateMesh(meshClone);
                meshesMerge.Add(meshClone);
            }
        }

        /// <summary>
        /// Appends the outer contour of each unioned region to outerContourList without clearing
        /// it. Only the first contour of each region is considered, and it is skipped when it is
        /// clockwise on the plane.
        /// </summary>
        static void DetectRegionsOuterContour(List<Region> allRegions, Plane plane, ref List<ICurve> outerContourList, double eps)
        {
            var joinedRegions = new List<Region>();
            UnionRgions(allRegions, plane, ref joinedRegions);
            if (joinedRegions.Count == 0) { return; }

            //v joned regions so lahko versko zaporedoma ali/in lukenj -> prepozna se vgnezdene konture
            foreach (var jr in joinedRegions)
            {
                if (jr == null) { continue; }
                if (jr.ContourList.Count() == 0) { continue; }

                var jc = jr.ContourList[0];
                if (jc == null) { continue; }

                if (jc is devDept.Eyeshot.Entities.LinearPath jcLp && jcLp.IsOrientedClockwise(plane)) { continue; }

                if (jc is devDept.Eyeshot.Entities.CompositeCurve compoCrv)
                {
                    if (compoCrv.IsOrientedClockwise(plane)) { continue; }

                    // An open composite contour whose end lies at least eps from its start is
                    // closed with a straight line back to the start.
                    if (!jc.IsClosed)
                    {
                        var d = Point3D.Distance(compoCrv.CurveList[0].StartPoint, compoCrv.CurveList[compoCrv.CurveList.Count - 1].EndPoint);
                        if (!compoCrv.IsClosed && d >= eps)
                        {
                            compoCrv.CurveList.Add(new devDept.Geometry.Entities.GLine(compoCrv.CurveList[compoCrv.CurveList.Count - 1].EndPoint, compoCrv.CurveList[0].StartPoint));
                        }
                    }
                }

                outerContourList.Add(CurveFromGCurve(jc));
            }
        }

        /// <summary>
        /// Groups the regions with Joiner, then always keeps the first group. Each later group is
        /// dropped if its union with the first group gives a single region, meaning it still
        /// connects to the first. Only the first group's boundary is used for this test; it is not
        /// grown by the dropped groups.
        /// </summary>
        static void UnionRgions(List<Region> allRegions, Plane plane, ref List<Region> joinedRegions)
        {
            var joined = Joiner(allRegions, plane);
            if (joined.Count() == 0) { return; }

            var firstPoly = joined[0];
            var firstBoundary = firstPoly.ContourList.FirstOrDefault();

            var polyRegion = new PolyRegion2D(new List<Polygon2D>() { firstBoundary });
            polyRegion.SortAndOrient(null);

            
            foreach (var p in joined)
            {
                if (p != firstPoly)
                {
                    var testBoundary = p.ContourList.FirstOrDefault();
                    var testPoly = new PolyRegion2D(new List<Polygon2D>() { testBoundary });
                    testPoly.SortAndOrient(null);
                    var resp = PolyRegion2D.Union(polyRegion, testPoly);
                    if (resp.Length == 1) { continue; }
                }

                var rpt = p.ToRegion(plane);
                joinedRegions.Add(new Region(rpt));
            }
        }

        /// <summary>
        /// Greedy merge: the head polygon is unioned with the first polygon it connects to, and the
        /// result is pushed back to the front to be tested again. A head with no connection is
        /// final. With A overlapping B and C apart, the output is [A∪B, C]. Each merge shortens the
        /// list by one, so the loop ends.
        /// </summary>
        static List<PolyRegion2D> Joiner(IEnumerable<Region> polygons, Plane plane)
        {
            var result = new List<PolyRegion2D>();

            var list = new LinkedList<PolyRegion2D>();
            foreach (var r in polygons) { list.AddLast(PolyRegion2D.FromRegion(new devDept.Geometry.Entities.GRegion(r.ContourList), plane, 0)); }

            while (list.Count > 0)
            {
                var p = list.First.Value;
                list.RemoveFirst();

                var node = FindConnected(p, list, out PolyRegion2D union, plane);

                if (node == null) { result.Add(p); }
                else
                {
                    list.Remove(node);
                    list.AddFirst(union);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the first node whose union with poly comes back as exactly one region, along
        /// with that union. Returns null with union null when none connects. Each call may run one
        /// union per remaining polygon.
        /// </summary>
        static LinkedListNode<PolyRegion2D> FindConnected(PolyRegion2D poly, LinkedList<PolyRegion2D> polys, out PolyRegion2D union, Plane plane)
        {
            for (var node = polys.First; node != null; node = node.Next)
            {
                var resp = PolyRegion2D.Union(poly, node.Value);
                if (resp.Length == 1)
                {
                    union = resp[0];
                    return node;
                }
            }

            union = null;
            return null;
        }

        /// <summary>
        /// Wraps a geometry curve in the matching entity type, testing composite curves first. Any
        /// other type gives null, which DetectRegionsOuterContour adds to its list as it is.
        /// </summary>
        static ICurve CurveFromGCurve(devDept.Geometry.Entities.IGCurve igCurve)
        {
            if (igCurve is devDept.Geometry.Entities.GCompositeCurve compoCurve)
            {
                return new devDept.Eyeshot.Entities.CompositeCurve(compoCurve);
            }

            if (igCurve is devDept.Geometry.Entities.GCurve curve)
            {
                return new devDept.Eyeshot.Entities.Curve(curve);
            }

            if (igCurve is devDept.Geometry.Entities.GLinearPath linearPath)
            {
                return new devDept.Eyeshot.Entities.LinearPath(linearPath);
            }

            return null;
        }
    }
}
