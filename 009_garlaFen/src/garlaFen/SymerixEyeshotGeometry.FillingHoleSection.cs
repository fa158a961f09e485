/*
 * Works out the outline of the hole that a door or window filling cuts through a wall, and writes
 * it as 3D points into the caller's list. It meshes the filling and the wall, reusing wall meshes
 * from GeometryCache when present, and measures both from the wall axis. Straight and curved walls
 * follow separate branches, but each works the same way. It gathers candidate points near the
 * filling, builds a local hole frame, and maps the points into that frame's plane together with
 * their height limits. It then hands them to the tolerance-taking GetFillingHoleSection overload,
 * which builds the section. Each branch tries wall vertices first and falls back to filling
 * vertices. Every exit passes through Assert, including exceptions.
 */
using System;
using System.Collections.Generic;
using devDept.Eyeshot.Entities;
using devDept.Eyeshot.Translators;
using devDept.Geometry;

namespace garlaFen
{
    internal static partial class SymerixEyeshotGeometry
    {
        #region Get Filling Hole Section ...

        /// <summary>
        /// Returns true only when the section was built. section is emptied first and then filled
        /// in place. isDoor lets the hole bottom drop below the filling, down to the wall base or a
        /// lower wall part.
        /// </summary>
        public static bool GetFillingHoleSection(SymerixEyeshot.EventHandlerIfc eventHandlerIfc, string wallGuid, string fillingGuid, bool isDoor, bool isRecess, List<Point3D> section)
        {
            // Every result, true or false, goes through Assert before being returned, so each
            // failure exit is checked the same way.
            bool GetResultValue(bool value)
            {
                Assert(value); return value;
            }

            // The list is cleared before the guard, so any earlier content is gone even on a
            // failed call; the null-conditional lets a null list reach the guard below.
            section?.Clear();

            // Null or empty identifiers, a missing handler or a null output list all end the call
            // before any geometry is built.
            if (eventHandlerIfc == null || string.IsNullOrEmpty(wallGuid) ||
                string.IsNullOrEmpty(fillingGuid) || section is null)
            {
                return GetResultValue(false);
            }

            try
            {
                // Wall.

                var wall_ifcEntity = eventHandlerIfc.GetIfcEntity(wallGuid);
                if (wall_ifcEntity == null)
                {
                    return GetResultValue(false);
                }
                // GetWallAxis gives the axis start and end points plus an arc center; a null arc
                // center later selects the straight-wall branch.
                if (!GetWallAxis(eventHandlerIfc, wallGuid,
                    1e-05, out Point3D Wall_StartP,
                    out Point3D Wall_EndP, out Point3D Wall_ArcCenterP))
                {
                    return GetResultValue(false);
                }

                // Filling.

                var filling_ifcEntity = eventHandlerIfc.GetIfcEntity(fillingGuid);
                if (filling_ifcEntity == null)
                {
                    return GetResultValue(false);
                }

                TryGetDoorWindowWidthHeight(eventHandlerIfc.GetDatabase(), fillingGuid, out var fillingWidthHeight);

                List<Mesh> fillingMeshes = new List<Mesh>();
                List<Mesh> fillingColoredMeshes = null;
                // Filling meshes are built fresh on every call and never cached; no colored list
                // is requested for them.
                BuildMeshes(eventHandlerIfc, filling_ifcEntity as Entity, ref fillingMeshes, ref fillingColoredMeshes, null, false, null, 1e-05);

                if (fillingMeshes.Count == 0)
                {
                    return GetResultValue(false);
                }

                List<Mesh> wall_meshes_A = null;
                List<Mesh> wall_colored_meshes_A = null;
                // Wall meshes are cached under the wall GUID. On a miss they are built and stored,
                // but an empty build returns false before AddData, so nothing empty is cached.
                if (!eventHandlerIfc.GeometryCache.GetData(wallGuid,
                    out wall_meshes_A, out wall_colored_meshes_A))
                {
                    wall_meshes_A = new List<Mesh>();
                    wall_colored_meshes_A = new List<Mesh>();
                    BuildMeshes(eventHandlerIfc, wall_ifcEntity as Entity, ref wall_meshes_A, ref wall_colored_meshes_A, null, false, null, 1e-05);
                    if (wall_meshes_A.Count == 0)
                    {
                        return GetResultValue(false);
                    }
                    eventHandlerIfc.GeometryCache.AddData(wallGuid, wall_meshes_A, wall_colored_meshes_A);
                }

                // Vertical extent of the filling over all vertices of all its meshes; it bounds
                // the hole height unless the door case lowers the bottom.
                double filling_min_Z = double.MaxValue;
                double filling_max_Z = double.MinValue;

                for (int meshCounter = 0; meshCounter < fillingMeshes.Count; meshCounter++)
                {
                    var vertices = fillingMeshes[meshCounter].Vertices;
                    foreach (var p in vertices)
                    {
                        if (filling_min_Z > p.Z)
                            filling_min_Z = p.Z;
                        if (filling_max_Z < p.Z)
                            filling_max_Z = p.Z;
                    }
                }

                // The extent is padded by the same 1e-05 tolerance used throughout, so vertices
                // lying exactly on the extremes still count as inside.
                filling_min_Z -= 1e-05;
                filling_max_Z += 1e-05;

                // Nullable so a failed GetMeshesZ is detectable; the padded wall minimum and
                // maximum later supply the door bottom and the heights of wall-end points.
                double? outMinMaxZ0 = null;
                double? outMinMaxZ1 = null;
                if (GetMeshesZ(wall_meshes_A,
                    out double wallMeshesMinZ, out double wallMeshesMaxZ))
                {
                    outMinMaxZ0 = wallMeshesMinZ - 1e-05;
                    outMinMaxZ1 = wallMeshesMaxZ + 1e-05;
                }
                if (!outMinMaxZ0.HasValue || !outMinMaxZ1.HasValue)
                {
                    return GetResultValue(false);
                }

                // Metre-based constants are multiplied by this; it stays 1.0 when no file unit
                // scale is found. With a scale of 1000, the 0.02 margin below becomes 20.
                double scaleFromMeter = 1.0;
                if (GetMeterToFileLengthUnitScale(
                    eventHandlerIfc.GetDatabase(), out var fileUnitScale))
                {
                    scaleFromMeter = fileUnitScale;
                }

                // Straight wall.

                if (Wall_ArcCenterP == null)
                {
                    // Z is zeroed before the length and normalization, so the axis and
                    // wallAxisVectLength are both measured in top view, even for a sloped axis.
                    var wallAxisVect = new Vector3D(Wall_StartP, Wall_EndP);

                    wallAxisVect.Z = 0;

                    double wallAxisVectLength = wallAxisVect.Length;
                    wallAxisVect.Normalize();

                    // DistanceTo on this plane is the signed position along the wall: 0 at the
                    // start point and wallAxisVectLength at the end.
                    Plane wallStartDirPlane = new Plane(Wall_StartP, wallAxisVect);

                    // Distance of Filling Extremities from Wall Start Point along the wall axis (Top View).

                    double wallStartDirPlaneMinDist = double.MaxValue;
                    // The filling's span along the wall is merged over every mesh; the counter
                    // proves at least one mesh produced distances.
                    double wallStartDirPlaneMaxDist = double.MinValue;
                    int wallStartDirPlaneCounter = 0;

                    for (int meshCounter = 0; meshCounter < fillingMeshes.Count; meshCounter++)
                    {
                        if (GetPlaneDistances(
                            wallStartDirPlane, fillingMeshes[meshCounter].Vertices,
                            out var fillingMinDist, out var fillingMaxDist))
                        {
                            if (wallStartDirPlaneMinDist > fillingMinDist)
                                wallStartDirPlaneMinDist = fillingMinDist;

                            if (wallStartDirPlaneMaxDist < fillingMaxDist)
                                wallStartDirPlaneMaxDist = fillingMaxDist;

                            wallStartDirPlaneCounter++;
                        }
                    }

                    // No mesh gave distances, so there is no span to search within.
                    if (wallStartDirPlaneCounter == 0)
                    {
                        return GetResultValue(false);
                    }

                    // Pass 0 scans the wall vertices. Pass 1 runs only if pass 0 built no section
                    // without using filling vertices, and it goes straight to the filling
                    // vertices.
                    for (int pass = 0; pass < 2; pass++)
                    {
                        // The point list and the extent accumulators below are declared inside the
                        // loop, so each pass starts from zero; the local function captures them.
                        var holePoints = new List<Point3D>();

                        Point3D ThisPoint = (Point3D)Wall_StartP.Clone();
                        bool fillingMeshesUsed = false;

                        // A 2 cm margin, converted to file units, widens the accepted span along
                        // the wall on both sides.
                        double holeMargin = 0.02;
                        holeMargin *= scaleFromMeter;

                        // DistanceTo on this plane is the signed offset across the wall thickness:
                        // 0 on the axis and positive on the left side.
                        Plane wallOrthoPlane = new Plane(Wall_StartP, LeftOrtho(wallAxisVect));
                        double refMinDist = wallStartDirPlaneMinDist - holeMargin;
                        double refMaxDist = wallStartDirPlaneMaxDist + holeMargin;
                        // distanceA and distanceB hold the first positive (front) and first
                        // negative (back) offsets, with 0 meaning not seen yet. The min/max values
                        // are extents shared by both faces.
                        double distanceA = 0, distanceB = 0;
                        double minDist = 0, maxDist = 0;
                        double orthoMinDist = 0, orthoMaxDist = 0;

                        // Keeps only vertices inside the padded span. Vertices on the axis plane
                        // go into holePoints. Vertices at exactly the recorded front or back
                        // offset widen the extents. A vertex at a third negative offset stops the
                        // whole scan, while a differing positive offset is just passed over.
                        void GetFillingHolePoints(List<Mesh> currentMeshes)
                        {
                            bool forceBreak = false;

                            for (int meshCounter = 0; meshCounter < currentMeshes.Count; meshCounter++)
                            {
                                var vertices = currentMeshes[meshCounter].Vertices;

                                foreach (var p in vertices)
                                {
                                    // Signed position of the vertex along the wall, measured from
                                    // the wall start.
                                    var dist1 = wallStartDirPlane.DistanceTo(p);

                                    // Skip points outside the filling range along the wall axis.

                                    if (Utility.Compare(Tols.HoleBuilderTolerance, dist1, refMinDist) < 0 ||
                                        Utility.Compare(Tols.HoleBuilderTolerance, dist1, refMaxDist) > 0)
                                    {
                                        // Example: a filling spanning 1.0 to 2.0 m with the 0.02
                                        // margin accepts 0.98 to 2.02 before tolerance.
                                        continue;
                                    }

                                    // Across-wall offset; a value within HoleBuilderTolerance of
                                    // zero counts as lying on the axis plane.
                                    double dist0 = wallOrthoPlane.DistanceTo(p);

                                    // Is this a point between two planes (front plane and rear plane)?

                                    if (Utility.Compare(Tols.HoleBuilderTolerance, dist0, 0.0) == 0)
                                    {
                                        // Yes.

                                        var holePoint = wallStartDirPlane.Origin +
                                                        wallStartDirPlane.AxisZ * dist1;

                                        // The point is rebuilt from the wall start, so it keeps
                                        // its top-view position but takes the height of
                                        // Wall_StartP.
                                        holePoint += wallOrthoPlane.AxisZ * dist0;

                                        holePoints.Add(holePoint);
                                    }
                                    else if (dist0 > 0)
                                    {
                                        // No. Is it front plane?

                                        if (distanceA == 0)
                                        {
                                            // The first positive offset fixes the front face and
                                            // restarts all four extents from this vertex.
                                            distanceA = dist0;

                                            minDist = dist1;
                                            maxDist = dist1;

                                            orthoMinDist = dist0;
                                            orthoMaxDist = dist0;
                                        }
                                        else if (distanceA == dist0)
                                        {
                                            // Calculate Top View X min max.

                                            if (minDist > dist1)
                                                minDist = dist1;
                                            if (maxDist < dist1)
                                                maxDist = dist1;
                                            if (orthoMinDist > dist0)
                                                orthoMinDist = dist0;
                                            if (orthoMaxDist < dist0)
                                                orthoMaxDist = dist0;
                                        }
                                    }
                                    else
                                    {
                                        // No.

                                        if (distanceB == 0)
                                        {
                                            // No, it is opposite plane.

                                            distanceB = dist0;

                                            // Finding the back face restarts the extents again, so
                                            // front-face vertices seen before it no longer count
                                            // toward them.
                                            minDist = dist1;
                                            maxDist = dist1;

                                            orthoMinDist = dist0;
                                            orthoMaxDist = dist0;
                                        }
                                        else if (distanceB == dist0)
                                        {
                                            // Calculate Top View X min max.

                                            if (minDist > dist1)
                                                minDist = dist1;
                                            if (maxDist < dist1)
                                                maxDist = dist1;
                                            if (orthoMinDist > dist0)
                                                orthoMinDist = dist0;
                                            if (orthoMaxDist < dist0)
                                                orthoMaxDist = dist0;
                                        }
                                        else
                                        {
                                            // If Wall Mesh delivers more than two intersection planes skip the wall
                                            // Hole Builder procedures.

                                            forceBreak = true;
                                            // This leaves the vertex loop; forceBreak then leaves
                                            // the mesh loop too, and any points gathered so far
                                            // are kept.
                                            break;
                                        }
                                    }
                                }

                                if (forceBreak)
                                    break;
                            }
                        }

                        // Only the first pass looks at the wall meshes.
                        if (pass == 0)
                        {
                            GetFillingHolePoints(wall_meshes_A);
                        }

                        // Fewer than three points cannot form a section. Filling vertices are then
                        // scanned into the same list, on top of any wall points, with the
                        // accumulators carried over.
                        if (holePoints.Count < 3)
                        {
                            GetFillingHolePoints(fillingMeshes);
                            fillingMeshesUsed = true;
                        }

                        if (holePoints.Count > 2)
                        {
                            // The hole frame origin is the middle of the extents. Example: minDist
                            // 1.0 and maxDist 2.0 give 1.5 along the axis at the height of
                            // Wall_StartP.
                            ThisPoint = wallStartDirPlane.Origin
                                        + wallStartDirPlane.AxisZ * ((minDist + maxDist) * .5);

                            ThisPoint += wallOrthoPlane.AxisZ * ((orthoMinDist + orthoMaxDist) * .5);
                        }
                        else
                        {
                            return GetResultValue(false);
                        }

                        // Frame at ThisPoint with X along the wall, Y up and Z across the wall.
                        // Its inverse maps world points into a plane where the wall face is local
                        // XY.
                        Transformation Rotational_HoleBuilder = new Transformation(
                            ThisPoint, wallAxisVect,
                            Vector3D.AxisZ,
                            Vector3D.Cross(wallAxisVect, Vector3D.AxisZ)
                        );

                        Transformation Inverted_Rotational_HoleBuilder =
                            (Transformation)Rotational_HoleBuilder.Clone();
                        // The inverse is used for collecting points; the forward transform is
                        // passed to the section builder to bring the result back to world space.
                        Inverted_Rotational_HoleBuilder.Invert();

                        // By default the hole bottom is the padded filling bottom.
                        double outMinZ = filling_min_Z;

                        // For doors, the hole is lowered: to the padded wall minimum when
                        // GetWallMinZUnderDoor fails, otherwise to the height it returns less
                        // 1e-05.
                        if (isDoor && outMinMaxZ0.HasValue)
                        {
                            // The door's mid height is the probe height for the wall search under
                            // the door.
                            var doorCenterZ = (filling_min_Z + filling_max_Z) * 0.5;

                            if (!GetWallMinZUnderDoor(
                                        1e-05,
                                        wall_meshes_A, Wall_StartP, wallAxisVect,
                                        wallStartDirPlaneMinDist, wallStartDirPlaneMaxDist,
                                        doorCenterZ, out double lowerWallMinZUnderDoor))
                            {
                                outMinZ = outMinMaxZ0.Value;
                            }
                            else
                            {
                                outMinZ = lowerWallMinZUnderDoor - 1e-05;
                            }
                        }

                        var hole_initial_plane =
                            new List<Point2D>();
                        var ThisPointT = new Point3D();

                        // Each point is copied into one reused scratch point and then transformed
                        // and added with the chosen bottom and the filling top.
                        foreach (var p in holePoints)
                        {
                            SetPointCoords3D(p, ThisPointT);

                            TransfAndAddPoint(
                                ThisPointT, outMinZ, filling_max_Z,
                                Inverted_Rotational_HoleBuilder,
                                hole_initial_plane);
                        }

                        // The filling reaches or passes the wall start. Example: a min distance of
                        // -0.01 gives -0.01 - 1e-05 <= 0. Two points are added on the axis at that
                        // position, one at the axis height and one at the wall top, so the outline
                        // opens at the wall end.
                        if (wallStartDirPlaneMinDist - 1e-05 <= 0)
                        {
                            TransfAndAddPoint(
                                Wall_StartP + wallAxisVect * wallStartDirPlaneMinDist, outMinZ, filling_max_Z,
                                Inverted_Rotational_HoleBuilder,
                                hole_initial_plane);

                            Point3D topP = Wall_StartP + wallAxisVect * wallStartDirPlaneMinDist;
                            topP.Z = outMinMaxZ1.Value;
                            TransfAndAddPoint(
                                topP, outMinZ, filling_max_Z,
                                Inverted_Rotational_HoleBuilder,
                                hole_initial_plane);
                        }

                        // Same test at the far end. Example: a wall length of 5.0 with a max
                        // distance of 4.99999 passes, since 4.99999 + 1e-05 >= 5.0.
                        if (wallStartDirPlaneMaxDist + 1e-05 >= wallAxisVectLength)
                        {
                            TransfAndAddPoint(
                                Wall_StartP + wallAxisVect * wallStartDirPlaneMaxDist, outMinZ, filling_max_Z,
                                Inverted_Rotational_HoleBuilder,
                                hole_initial_plane);

                            Point3D topP = Wall_StartP + wallAxisVect * wallStartDirPlaneMaxDist;
                            topP.Z = outMinMaxZ1.Value;
                            TransfAndAddPoint(
                                topP, outMinZ, filling_max_Z,
                                Inverted_Rotational_HoleBuilder,
                                hole_initial_plane);
                        }

                        // The overload builds the section from the plane points and the forward
                        // transform; the first success ends the call.
                        if (GetFillingHoleSection(1e-05,
                                hole_initial_plane, Rotational_HoleBuilder, section))
                        {
                            SetDoorWindowWidthHeight(section, pass == 0);

                            return GetResultValue(true);
                        }

                        // Once filling vertices have been tried, a second pass would repeat them,
                        // so the call fails here.
                        if (fillingMeshesUsed)
                        {
                            return GetResultValue(false);
                        }
                    }

                    // Both passes ended without a section.
                    return GetResultValue(false);
                }

                // Curved wall.

                var fillingPoints = new List<Point3D>();
                // Curved branch: all filling vertices are pooled for the left and right search
                // around the arc center.
                for (int meshCounter = 0; meshCounter < fillingMeshes.Count; meshCounter++)
                {
                    fillingPoints.AddRange(fillingMeshes[meshCounter].Vertices);
                }

                // The filling's outermost points on either side, as seen from the arc center.
                if (!GetLeftRightXYPoints(Wall_ArcCenterP, fillingPoints, out Point3D fillingLeftP, out Point3D fillingRightP))
                {
                    return GetResultValue(false);
                }

                // Both radius vectors are flattened to top view before their lengths are compared.
                var leftVect = new Vector3D(Wall_ArcCenterP, fillingLeftP);
                var rightVect = new Vector3D(Wall_ArcCenterP, fillingRightP);
                rightVect.Z = 0;
                leftVect.Z = 0;

                double leftLength = leftVect.Length;
                double rightLength = rightVect.Length;
                // A point at the arc center gives no direction, and a zero length would divide by
                // zero below.
                if (leftLength < 1e-05 || rightLength < 1e-05)
                {
                    return GetResultValue(false);
                }

                Point3D wallCenterP;
                // When the radii differ, the shorter side is pushed out to the longer radius so
                // the chord midpoint lies on the angular bisector. Example: left 5.0 and right 4.0
                // scales the right vector by 5/4.
                if (Utility.Compare(1e-05, leftLength, rightLength) > 0)
                {
                    Point3D rightAtLeftLength = Wall_ArcCenterP + rightVect * leftLength / rightLength;
                    wallCenterP = Point3D.MidPoint(fillingLeftP, rightAtLeftLength);
                }
                else if (Utility.Compare(1e-05, leftLength, rightLength) < 0)
                {
                    Point3D leftAtRightLength = Wall_ArcCenterP + leftVect * rightLength / leftLength;
                    wallCenterP = Point3D.MidPoint(leftAtRightLength, fillingRightP);
                }
                else
                {
                    wallCenterP = Point3D.MidPoint(fillingLeftP, fillingRightP);
                }

                // Flattened to top view like the radius vectors, so the hole frame below stays
                // upright when the arc center and the filling lie at different heights.
                var wallCenterDir = new Vector3D(Wall_ArcCenterP, wallCenterP);
                wallCenterDir.Z = 0;
                wallCenterDir.Normalize();
                // The horizontal tangent at the bisector; the plane with that normal contains the
                // bisector, so distances to it are sideways offsets from the hole center line.
                var wallCenterOrthoDir = RightOrtho(wallCenterDir);
                var wallCenterPlane = new Plane(Wall_ArcCenterP, wallCenterOrthoDir);

                double leftDist = wallCenterPlane.DistanceTo(fillingLeftP);
                double rightDist = wallCenterPlane.DistanceTo(fillingRightP);
                // Half the hole width is the larger absolute offset. Example: offsets -0.6 and 0.5
                // give 0.6.
                double halfWidth = Math.Max(Math.Abs(leftDist), Math.Abs(rightDist));

                // Same two-pass scheme as for straight walls: wall vertices first, with filling
                // vertices as the fallback.
                for (int pass = 0; pass < 2; pass++)
                {
                    var holePoints = new List<Point3D>();
                    bool fillingMeshesUsed = false;

                    if (pass == 0)
                    {
                        // Wall vertices inside a straight slab of half-width halfWidth + 1e-05
                        // around the bisector plane are kept, at any radius.
                        double maxPlaneDist = halfWidth + 1e-05;
                        for (int meshCounter = 0; meshCounter < wall_meshes_A.Count; meshCounter++)
                        {
                            foreach (Point3D p in wall_meshes_A[meshCounter].Vertices)
                            {
                                if (Math.Abs(wallCenterPlane.DistanceTo(p)) < maxPlaneDist)
                                {
                                    holePoints.Add(p);
                                }
                            }
                        }
                    }

                    // Unlike the straight branch, the list is cleared, so the fallback uses
                    // filling vertices only.
                    if (holePoints.Count < 3)
                    {
                        holePoints.Clear();
                        for (int meshCounter = 0; meshCounter < fillingMeshes.Count; meshCounter++)
                        {
                            foreach (Point3D p in fillingMeshes[meshCounter].Vertices)
                            {
                                holePoints.Add(p);
                            }
                        }
                        fillingMeshesUsed = true;
                    }

                    if (holePoints.Count < 3)
                    {
                        return GetResultValue(false);
                    }

                    // Re-centers radially: distances to this plane are radial positions. Example:
                    // 4.8 and 5.2 put the center at 5.0. If no distances are found, the earlier
                    // center is kept.
                    if (GetPlaneDistances(new Plane(Wall_ArcCenterP, wallCenterDir), holePoints,
                        out double centerMinDist, out double centerMaxDist))
                    {
                        double centerDist = (centerMinDist + centerMaxDist) * 0.5;
                        wallCenterP = Wall_ArcCenterP + wallCenterDir * centerDist;
                    }

                    // Frame with X along the tangent, Y up and Z pointing back toward the arc
                    // center.
                    Transformation Rotational_HoleBuilder = new Transformation(
                        wallCenterP, wallCenterOrthoDir,
                        Vector3D.AxisZ,
                        wallCenterDir * -1.0);

                    Transformation Inverted_Rotational_HoleBuilder =
                        (Transformation)Rotational_HoleBuilder.Clone();
                    Inverted_Rotational_HoleBuilder.Invert();

                    var hole_initial_plane = new List<Point2D>();

                    var ThisPointT = new Point3D();
                    foreach (var p in holePoints)
                    {
                        SetPointCoords3D(p, ThisPointT);

                        // Here the gathered points always use the filling's bottom; the door
                        // lowering applies only to the wall-end points added below.
                        TransfAndAddPoint(
                            ThisPointT, filling_min_Z, filling_max_Z,
                            Inverted_Rotational_HoleBuilder,
                            hole_initial_plane);
                    }

                    var wallPoints = new List<Point3D>();
                    for (int meshCounter = 0; meshCounter < wall_meshes_A.Count; meshCounter++)
                    {
                        wallPoints.AddRange(wall_meshes_A[meshCounter].Vertices);
                    }

                    // The wall's own outermost points around the arc center; the null check below
                    // decides whether wall-end points are added.
                    GetLeftRightXYPoints(Wall_ArcCenterP, wallPoints, out Point3D wallLeftP, out Point3D wallRightP);

                    if (wallLeftP != null && wallRightP != null)
                    {
                        double outMinZ = filling_min_Z;

                        // For doors, LowerWallTrianglePlaneIntersectionTest checks at the mean
                        // sideways offset and door mid height; with no lower wall found, the
                        // bottom drops to the padded wall minimum.
                        if (isDoor && outMinMaxZ0.HasValue)
                        {
                            var doorCenterZ = (filling_min_Z + filling_max_Z) * 0.5;
                            double middleDist = (leftDist + rightDist) * 0.5;

                            LowerWallTrianglePlaneIntersectionTest(
                                1e-05, wall_meshes_A, Wall_ArcCenterP, wallCenterOrthoDir,
                                middleDist, doorCenterZ, out bool lowerWallFound);

                            if (!lowerWallFound)
                            {
                                outMinZ = outMinMaxZ0.Value;
                            }
                        }

                        var wallEndPoints = new List<Point3D>();
                        wallEndPoints.Add(wallLeftP);
                        wallEndPoints.Add(wallRightP);

                        // A wall end lying within halfWidth of the center plane falls inside the
                        // hole, so points are added there at the padded wall bottom and top.
                        foreach (Point3D wallEndP in wallEndPoints)
                        {
                            double wallEndDist = Math.Abs(wallCenterPlane.DistanceTo(wallEndP));
                            if (Utility.Compare(1e-05, wallEndDist, halfWidth) <= 0)
                            {
                                Point3D bottomP = (Point3D)wallEndP.Clone();
                                bottomP.Z = outMinMaxZ0.Value;
                                TransfAndAddPoint(
                                    bottomP, outMinZ, filling_max_Z,
                                    Inverted_Rotational_HoleBuilder,
                                    hole_initial_plane);

                                Point3D topP = (Point3D)wallEndP.Clone();
                                topP.Z = outMinMaxZ1.Value;
                                TransfAndAddPoint(
                                    topP, outMinZ, filling_max_Z,
                                    Inverted_Rotational_HoleBuilder,
                                    hole_initial_plane);
                            }
                        }
                    }

                    bool sectionFound = GetFillingHoleSection(1e-05,
                        hole_initial_plane, Rotational_HoleBuilder, section);
                    if (sectionFound)
                    {
                        // This is the same post-step the straight branch runs on success.
                        SetDoorWindowWidthHeight(section, pass == 0);

                        return GetResultValue(sectionFound);
                    }

                    // As in the straight branch, a failure after the filling fallback has nothing
                    // left to try.
                    if (fillingMeshesUsed)
                    {
                        return GetResultValue(false);
                    }
                }

                return GetResultValue(false);

                // Acts only when doorWindowHasFilingRightHandMinBoundingBoxExtraTranslation is
                // set. It then stores the section's smallest X and largest Z as (minX, 0, maxZ).
                // With an empty section, these stay at double.MaxValue and double.MinValue.
                void SetDoorWindowWidthHeight(
                    List<Point3D> section,
                    bool firstTry)
                {
                    if (doorWindowHasFilingRightHandMinBoundingBoxExtraTranslation)
                    {
                        double minX = double.MaxValue;
                        double maxZ = double.MinValue;

                        for (int i = 0; i < section.Count; ++i)
                        {
                            if (minX > section[i].X)
                                minX = section[i].X;

                            if (maxZ < section[i].Z)
                                maxZ = section[i].Z;
                        }

                        // A new array replaces the stored values on each successful section while
                        // the flag is on.
                        doorWindowHasFilingRightHandMinBoundingBoxExtraTranslationValues =
                        (new double[]
                        {
                            minX,
                            0.0,
                            maxZ,
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is reported through Assert and the call returns false.
                Assert(ex);
                return GetResultValue(false);
            }
        }

        #endregion
    }
}
