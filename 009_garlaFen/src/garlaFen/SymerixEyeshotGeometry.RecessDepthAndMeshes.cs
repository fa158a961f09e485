/*
 * Measures how deep an opening reaches into a wall by meshing both entities and comparing the
 * signed distances of their vertices from a plane tied to the wall's axis. One branch handles
 * straight walls and another handles curved walls built around an arc centre. The meshing routines
 * walk an entity tree: meshes and solids become fresh mesh copies, block references are descended
 * into their block's entities, and nested copies are moved into top-level coordinates by a
 * transformation chain found through the block hierarchy. Modifier meshes are then cut down to the
 * bounding box of their intersection with a parent entity.
 */
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Eyeshot.Translators;
using devDept.Geometry;
using System;
using System.Collections.Generic;
using System.IO.Packaging;
using System.Linq;
using garlaFen.SymerixEyeshot;
using static garlaFen.SymerixEyeshot.EventHandlerIfc;

namespace garlaFen
{
    static partial class SymerixEyeshotGeometry
    {
        /// <summary>
        /// Returns false when the wall, its axis or the opening is missing, when a curved wall's
        /// opening lies behind the arc centre, or when an exception is caught. Every result, true
        /// or false, is passed to Assert. On success, depth is the opening's extent along the
        /// measuring plane's normal that falls within the wall, or 0 when the opening does not
        /// reach into the wall's range.
        /// </summary>
        public static bool GetRecessDepth(SymerixEyeshot.EventHandlerIfc eventHandlerIfc, string wallGuid, string openingGuid, out double depth)
        {
            // The out value must be set before any return, so every early false exit leaves depth
            // at 0.
            depth = 0.0;

            // Wrapping each result lets every exit, success or failure, send its value through
            // Assert in one place.
            Func<bool, bool> assertAndReturn = value =>
            {
                Assert(value);
                return value;
            };

            try
            {
                var wall = eventHandlerIfc.GetIfcEntity(wallGuid);

                if (wall == null)
                    return assertAndReturn(false);

                Point3D wallStart = null;
                Point3D wallEnd = null;
                Point3D wallArcCenter = null;

                // The same tolerance drives the axis lookup, the mesh building and every Compare
                // below, so changing it shifts all of them together.
                double wallAxisEps = 0.00001;

                // When wallArcCenter comes back null the wall is treated as straight and only
                // wallStart/wallEnd are used; otherwise the curved branch below is taken.
                if (!GetWallAxis(eventHandlerIfc, wallGuid, wallAxisEps, out wallStart, out wallEnd, out wallArcCenter))
                    return assertAndReturn(false);

                var wallListIndividualMeshes = new List<Mesh>();
                List<Mesh> wallListMergedMesh = null;

                // The merged list is null, so BuildMeshes skips merging and fills only the
                // individual copies, already moved into top-level coordinates.
                BuildMeshes(eventHandlerIfc, wall as Entity, ref wallListIndividualMeshes, ref wallListMergedMesh, 
                    null, false, null, wallAxisEps);

                var opListIndividualMeshes = new List<Mesh>();

                // The opening is looked up only after the wall has been meshed; a missing opening
                // still returns false.
                var opening = eventHandlerIfc.GetIfcEntity(openingGuid);

                if (opening == null)
                    return assertAndReturn(false);

                List<Mesh> opListMergedMesh = null;

                BuildMeshes(eventHandlerIfc, opening as Entity, ref opListIndividualMeshes, ref opListMergedMesh, 
                    null, false, null, wallAxisEps);

                // The bounds start at opposite extremes so that the first vertex sets both of
                // them; with no opening vertices they keep these sentinel values.
                var pmin = double.MaxValue;
                var pmax = double.MinValue;

                if (wallArcCenter == null)
                {
                    // only x axis

                    var wallAxisVector = new Vector2D(wallStart, wallEnd);

                    wallAxisVector.Normalize();

                    var wallOrthoAxisVector = new Vector3D(wallAxisVector.X, wallAxisVector.Y, 0);
                    var wallLeftOrthoAxisVector = LeftOrtho(wallAxisVector);

                    // The plane passes through the wall's start point with a normal taken from
                    // LeftOrtho of the axis direction, so DistanceTo gives each vertex's signed
                    // offset along that normal. Wall and opening are measured against the same
                    // plane, so their ranges can be compared directly.
                    var wallAxisPlane = new Plane(wallStart, wallLeftOrthoAxisVector);

                    for (int i = 0; i < opListIndividualMeshes.Count; i++)
                    {
                        var mesh = opListIndividualMeshes[i];

                        for (int j = 0; j < mesh.Vertices.Length; j++)
                        {
                            var dist = wallAxisPlane.DistanceTo(mesh.Vertices[j]);

                            if (pmin > dist)
                                pmin = dist;

                            if (pmax < dist)
                                pmax = dist;
                        }
                    }

                    // These hold the wall's own lowest and highest offsets along the same normal,
                    // which bound the wall's material in that direction.
                    var wallMinDist = double.MaxValue;
                    var wallMaxDist = double.MinValue;

                    for (int i = 0; i < wallListIndividualMeshes.Count; i++)
                    {
                        var mesh = wallListIndividualMeshes[i];

                        for (int j = 0; j < mesh.Vertices.Length; j++)
                        {
                            var dist = wallAxisPlane.DistanceTo(mesh.Vertices[j]);

                            if (wallMinDist > dist)
                                wallMinDist = dist;

                            if (wallMaxDist < dist)
                                wallMaxDist = dist;
                        }
                    }

                    // Compare is read here as -1, 0 or 1 for less, equal within eps, and greater.
                    // The opening only counts when its far end passes the wall's low side
                    // (wallMinDist < pmax); otherwise depth is 0.
                    int compare = Utility.Compare(wallAxisEps, wallMinDist, pmax);

                    if (compare == -1)
                    {
                        // If the opening's far end stays at or inside the wall's high side, depth
                        // is the opening's full span. For example, a wall from -0.15 to 0.15 and
                        // an opening from -0.15 to 0.05 give 0.05 - (-0.15) = 0.2.
                        compare = Utility.Compare(wallAxisEps, pmax, wallMaxDist);

                        if (compare == 0)
                        {
                            depth = pmax - pmin;
                        }
                        else
                        if (compare == -1)
                        {
                            depth = pmax - pmin;
                        }
                        else
                        if (compare == 1)
                        {
                            // The opening sticks out past the wall's high side, so only the part
                            // from pmin up to that side counts. For example, a wall from -0.15 to
                            // 0.15 and an opening from -0.1 to 0.3 give 0.15 - (-0.1) = 0.25,
                            // while an opening starting at or beyond 0.15 gives 0.
                            compare = Utility.Compare(wallAxisEps, wallMaxDist, pmin);

                            if (compare != 1)
                                depth = 0.0;
                            else
                                depth = wallMaxDist - pmin;
                        }
                    }
                    else
                        depth = 0;
                    
                    
                }
                else
                {
                    // The opening's vertices; their left and right extremes set the direction
                    // from the arc centre.
                    var openingPoints = new List<Point3D>();

                    for (int i = 0; i < opListIndividualMeshes.Count; i++)
                    {
                        var mesh = opListIndividualMeshes[i];
                        openingPoints.AddRange(mesh.Vertices);
                    }

                    // GetLeftRightXYPoints picks two opening points relative to the arc centre.
                    // Their midpoint sets the radial direction, so the measurement runs through
                    // the middle of the opening rather than along a fixed axis.
                    GetLeftRightXYPoints(wallArcCenter, openingPoints, out Point3D wallLeftPoint, out Point3D wallRightPoint);

                    var wallLeftRightMiddlePoint = Point3D.MidPoint(wallLeftPoint, wallRightPoint);

                    // This is the direction from the arc centre to the opening's middle. It is
                    // flattened to the XY plane before normalising, so a height difference between
                    // the centre and the opening does not tilt it.
                    var wallAxisVector = ((wallLeftRightMiddlePoint - wallArcCenter)).AsVector;

                    wallAxisVector.Z = 0;
                    wallAxisVector.Normalize();

                    // A plane through the arc centre with this radial normal turns DistanceTo into
                    // a signed distance from the centre along the opening's direction.
                    var wallAxisPlane = new Plane(wallArcCenter, wallAxisVector);

                    for (int i = 0; i < opListIndividualMeshes.Count; i++)
                    {
                        var mesh = opListIndividualMeshes[i];

                        for (int j = 0; j < mesh.Vertices.Length; j++)
                        {
                            var dist = wallAxisPlane.DistanceTo(mesh.Vertices[j]);

                            if (pmin > dist)
                                pmin = dist;

                            if (pmax < dist)
                                pmax = dist;
                        }
                    }

                    // A vertex more than eps behind the start plane means the opening lies on the
                    // wrong side of the arc centre, so the result is rejected instead of guessed.
                    if (Math.Abs(pmin) > wallAxisEps && pmin < 0)
                        return assertAndReturn(false);

                    // During the loop these hold squared radii, which keep the same order as the
                    // radii themselves because both are non-negative. After the square roots they
                    // become the wall's inner and outer radii.
                    var wallMinRadius = double.MaxValue;
                    var wallMaxRadius = double.MinValue;

                    for (int i = 0; i < wallListIndividualMeshes.Count; i++)
                    {
                        var mesh = wallListIndividualMeshes[i];

                        for (int j = 0; j < mesh.Vertices.Length; j++)
                        {
                            // Point2D.DistanceSquared uses only X and Y, so these are horizontal
                            // radii from the arc centre; the square roots are taken once after
                            // the loop.
                            var distSquared = Point2D.DistanceSquared(wallArcCenter, mesh.Vertices[j]);

                            if (wallMinRadius > distSquared)
                                wallMinRadius = distSquared;

                            if (wallMaxRadius < distSquared)
                                wallMaxRadius = distSquared;
                        }
                    }

                    wallMinRadius = Math.Sqrt(wallMinRadius);
                    wallMaxRadius = Math.Sqrt(wallMaxRadius);

                    // The clone leaves wallArcCenter itself unchanged, while the flattened copy
                    // anchors the probe segment at Z = 0.
                    var arcCenterXY = wallArcCenter.Clone() as Point3D;
                    arcCenterXY.Z = 0;


                    // This is the probe segment's far end: pmax along the radial direction, which
                    // is the opening's farthest reach from the centre, then shifted sideways by
                    // the same offset as leftPt.
                    var circleOrgPt = arcCenterXY + wallAxisVector * pmax;

                    var wallStartLeftOrthoAxisVector = LeftOrtho(wallAxisVector);
                    // This is half the left-to-right span, so the probe runs parallel to the
                    // radial direction along the line of the opening's left point instead of
                    // through its middle.
                    var leftptdist = wallLeftPoint.DistanceTo(wallLeftRightMiddlePoint);

                    var leftPt = arcCenterXY + wallStartLeftOrthoAxisVector * leftptdist;

                    circleOrgPt += wallStartLeftOrthoAxisVector * leftptdist;

                    // Segment along the opening's left edge at Z = 0, from the arc centre level
                    // to the far end of the opening; it is tested against the wall's inner and
                    // outer radii.
                    var wallStartLeftRightMiddlePtLine = new Line(leftPt, circleOrgPt);

                    var circleMin = new Circle(wallArcCenter, wallMinRadius);
                    circleMin.Center.Z = 0;

                    var circleMax = new Circle(wallArcCenter, wallMaxRadius);
                    circleMax.Center.Z = 0;

                    // Each circle is tested against the probe segment. A hit counts only when
                    // there is exactly one intersection and its projection parameter lies within
                    // 0..1, that is, on the segment itself.
                    var circleMinIntPts = circleMin.IntersectWith(wallStartLeftRightMiddlePtLine, true);
                    var circleMaxIntPts = circleMax.IntersectWith(wallStartLeftRightMiddlePtLine, true);

                    Point3D circleMinPt = null;
                    Point3D circleMaxPt = null;

                   
                    if (circleMinIntPts != null && circleMinIntPts.Length == 1 &&
                       wallStartLeftRightMiddlePtLine.Project(circleMinIntPts[0], out double param) &&
                       Utility.Compare(param, 0.0) != -1 && Utility.Compare(param, 1.0) != 1)
                    {
                        circleMinPt = circleMinIntPts[0];
                    }

                    // param is reused from the first test; the out argument overwrites it before
                    // it is read.
                    if (circleMaxIntPts != null && circleMaxIntPts.Length == 1 &&
                        wallStartLeftRightMiddlePtLine.Project(circleMaxIntPts[0], out param) &&
                        Utility.Compare(param, 0.0) != -1 && Utility.Compare(param, 1.0) != 1)
                    {
                        circleMaxPt = circleMaxIntPts[0];
                    }

                    // With both hits, depth runs along the radial normal from the opening's
                    // nearest point to the outer radius. With only the inner hit, depth is the
                    // probe length from the inner radius to the opening's far end. Without an
                    // inner hit, the opening is taken as not reaching the wall and depth is 0.
                    if (circleMinPt != null)
                    {
                        if (circleMaxPt != null)
                        {
                            var maxWallPtDist = wallAxisPlane.DistanceTo(circleMaxPt);
                            depth = maxWallPtDist - pmin;
                        }
                        else
                        {
                            depth = circleMinPt.DistanceTo(circleOrgPt);
                        }
                    }
                    else
                    {
                        depth = 0;
                    }

                }


                // Both branches fall through to here, so a computed depth of 0 still counts as
                // success.
                return assertAndReturn(true);
                

            }
            catch (System.Exception e)
            {
                // Any exception goes to Assert and becomes a false result; depth keeps whatever
                // value was set before the throw.
                Assert(e);
                return assertAndReturn(false);
            }
        }

        #region Meshes

        /// <summary>
        /// Creates a mesh from a Mesh or a Block or a Solid
        /// </summary>
        private static void BuildMeshes(EventHandlerIfc eventHandlerIfc, Entity entity, 
            ref List<Mesh> individualMeshes, ref List<Mesh> mergedMesh, Entity parentEntity, 
            bool isModifier, BlockReference blockReferenceTopMost, double eps)
        {
            // A null entity adds nothing, which lets callers pass the result of an as-cast
            // straight in.
            if (entity == null)
                return;

            // The type tests are exact matches, so a class derived from Mesh or Solid, other than
            // IfcMesh itself, is not meshed here. An entity that is also not a BlockReference is
            // skipped without adding a mesh.
            if (entity.GetType() == typeof(IfcMesh) ||
                entity.GetType() == typeof(Mesh) ||
                entity.GetType() == typeof(Solid))
            {
                Mesh entityMesh = null;

                if (entity.GetType() != typeof(Solid))
                    entityMesh = (entity as Mesh);
                else
                    entityMesh = (entity as Solid).ConvertToMesh(true);

                // Working on a copy keeps the source entity's vertices untouched when the copy is
                // transformed or replaced below.
                var clonedMesh = CreateNewMesh(entityMesh);

                // the entity is not in the top level, so concat all transformations to reach the top level
                if (blockReferenceTopMost != null || isModifier)
                {
                    // brPath is seeded with the outermost reference; for a modifier the parent
                    // entity is used instead. A parent that is not a BlockReference leaves the
                    // path empty, which gives the identity transformation.
                    bool entFound = false;

                    var brPath = new List<BlockReference>();

                    var blkRef = isModifier ? parentEntity as BlockReference : blockReferenceTopMost;
                    if (blkRef != null)
                        brPath.Add(blkRef);

                    GetTransformationPath(eventHandlerIfc,
                        blkRef,
                        entity,
                        ref entFound, 
                        ref brPath);

                    var transformation = GetTransformationPathResult(eventHandlerIfc, brPath);
                    clonedMesh.TransformBy(transformation);
                }

                // Modifiers are cut to the region where they meet their parent only after being
                // moved into top-level coordinates, so both are in the same space. The call may
                // replace clonedMesh with a new box mesh.
                if (isModifier && parentEntity != null)
                    UpdateMeshByIntersection(eventHandlerIfc, parentEntity, ref clonedMesh, eps);

                individualMeshes.Add(clonedMesh);

                // The first mesh is cloned into the merged list, so later MergeWith calls grow
                // that clone and never the copy already held in individualMeshes.
                if (mergedMesh != null)
                {
                    if (mergedMesh.Count == 0)
                        mergedMesh.Add(clonedMesh.Clone() as Mesh);
                    else
                        mergedMesh[0].MergeWith(clonedMesh, false, false);
                }
            }
            else
            if (entity as BlockReference != null)
            {
                // Only the first reference met takes the top-most role. Nested references receive
                // it unchanged, so every transformation path is searched from the outermost
                // reference down.
                var reference = (entity as BlockReference);

                //we are blockReferenceTopMost
                if (blockReferenceTopMost == null)
                    blockReferenceTopMost = (entity as BlockReference);

                var block = eventHandlerIfc.GetBlock(reference.BlockName);

                var listofents = block.Entities.ToList();

                foreach (var ent in listofents)
                    BuildMeshes(eventHandlerIfc, ent, ref individualMeshes, ref mergedMesh, parentEntity,
                        isModifier, 
                        blockReferenceTopMost, eps);
            }
        }

        /// <summary>
        /// Works like BuildMeshes, but also groups meshes by the block reference that directly
        /// holds them. Each tuple holds a merged mesh, its holding reference and a counter;
        /// blockRef is the reference whose block the entity was read from, and it is null at top
        /// level. mergedMesh must be non-null here, and withBlockMerge becomes true once two meshes
        /// share a tuple.
        /// </summary>
        private static void BuildMeshesByBlock(EventHandlerIfc eventHandlerIfc, Entity entity,
                                               ref List<Tuple<Mesh, Entity, List<int>>> blockMeshes,
                                               ref List<Mesh> mergedMesh,
                                               ref bool withBlockMerge,
                                               Entity parentEntity,
                                               bool isModifier,
                                               BlockReference blockReferenceTopMost,
                                               double eps,
                                               Entity blockRef = null)
        {
            if (entity == null)
                return;

            var entityType = entity.GetType();

            if (entityType == typeof(IfcMesh) ||
                entityType == typeof(Mesh) ||
                entityType == typeof(Solid))
            {
                Mesh entityMesh = null;

                if (entityType != typeof(Solid))
                    entityMesh = (entity as Mesh);
                else
                    entityMesh = (entity as Solid).ConvertToMesh(true);

                var clonedMesh = CreateNewMesh(entityMesh);

                // the entity is not in the top level, so concat all transformations to reach the top level
                if (blockReferenceTopMost != null || isModifier)
                {
                    bool entFound = false;

                    var brPath = new List<BlockReference>();

                    var blkRef = isModifier ? parentEntity as BlockReference : blockReferenceTopMost;
                    if (blkRef != null)
                        brPath.Add(blkRef);

                    GetTransformationPath(eventHandlerIfc,
                        blkRef,
                        entity,
                        ref entFound, 
                        ref brPath);

                    var transformation = GetTransformationPathResult(eventHandlerIfc, brPath);
                    clonedMesh.TransformBy(transformation);
                }

                if (isModifier && parentEntity != null)
                    UpdateMeshByIntersection(eventHandlerIfc, parentEntity, ref clonedMesh, eps);

                bool createNew = true;

                // Meshes can only join the last tuple, so grouping relies on a block's entities
                // being visited one after another. A nested block in between starts its own tuple,
                // and a top-level mesh, whose blockRef is null, always starts a new one.
                if (blockMeshes.Count > 0)
                {
                    var tlblockRef = blockMeshes[blockMeshes.Count - 1].Item2;

                    if (tlblockRef != null && tlblockRef == blockRef)
                    {
                        createNew = false;
                        withBlockMerge = true;
                    }

                    if (!createNew)
                    {
                        blockMeshes[blockMeshes.Count - 1].Item1.MergeWith(clonedMesh, false, false);
                        // The counter holds how many meshes were merged into the tuple after its
                        // first. For example, a block holding three meshes yields one tuple with
                        // counter 2.
                        blockMeshes[blockMeshes.Count - 1].Item3[0] += 1;
                    }
                }

                if (createNew)
                {
                    blockMeshes.Add(
                      new Tuple<Mesh, Entity, List<int>>(clonedMesh,
                                                         blockRef,
                                                         new List<int>() { 0 }));
                }

                // Every leaf is also merged into mergedMesh with no null check, so callers must
                // pass an existing list.
                if (mergedMesh.Count == 0)
                    mergedMesh.Add(clonedMesh.Clone() as Mesh);
                else
                    mergedMesh[0].MergeWith(clonedMesh, false, false);


            }
            else
            if (entity as BlockReference != null)
            {
                var reference = (entity as BlockReference);

                //we are blockReferenceTopMost
                if (blockReferenceTopMost == null)
                    blockReferenceTopMost = (entity as BlockReference);

                var block = eventHandlerIfc.GetBlock(reference.BlockName);

                var listofents = block.Entities.ToList();

                // The reference entity itself is passed as blockRef, so the block's direct meshes
                // group under it.
                foreach (var ent in listofents)
                    BuildMeshesByBlock(eventHandlerIfc, ent, ref blockMeshes, ref mergedMesh, ref withBlockMerge, parentEntity,
                        isModifier, blockReferenceTopMost, eps, entity);
            }
        }

        /// <summary>
        /// Separates an entity into IfcMesh leaves, each kept as its own copy, and plain meshes or
        /// solids, which are merged into one mesh per block reference and appended once that block
        /// has been walked. mergedMesh is passed by value, so filling it only affects the list
        /// object the caller handed in. A null entity or an unsupported type is reported to Assert
        /// and skipped.
        /// </summary>
        public static void BuildMeshesByIfcMesh(EventHandlerIfc eventHandlerIfc, Entity entity, ref List<Mesh> individualMeshes, List<Mesh> mergedMesh, 
            Entity parentEntity, bool isModifier, BlockReference blockReferenceTopMost,
            double eps)
        {
            if (entity == null)
            {
                Assert(false);
                return;
            }

            var isifcmesh = entity.GetType() == typeof(IfcMesh);

            if (isifcmesh ||
                entity.GetType() == typeof(Mesh) ||
                entity.GetType() == typeof(Solid))
            {
                Mesh entityMesh = null;

                if (entity.GetType() != typeof(Solid))
                    entityMesh = (entity as Mesh);
                else
                    entityMesh = (entity as Solid).ConvertToMesh(true);

                var clonedMesh = CreateNewMesh(entityMesh);

                // the entity is not in the top level, so concat all transformations to reach the top level
                if (blockReferenceTopMost != null || isModifier)
                {
                    bool entFound = false;

                    var brPath = new List<BlockReference>();

                    var blkRef = isModifier ? parentEntity as BlockReference : blockReferenceTopMost;
                    if (blkRef != null)
                        brPath.Add(blkRef);

                    GetTransformationPath(eventHandlerIfc,
                        blkRef,
                        entity,
                        ref entFound, ref brPath);

                    var transformation = GetTransformationPathResult(eventHandlerIfc, brPath);
                    clonedMesh.TransformBy(transformation);
                }

                if (isModifier && parentEntity != null)
                    UpdateMeshByIntersection(eventHandlerIfc, parentEntity, ref clonedMesh, eps);

                // IfcMesh copies return here and never enter the merged mesh.
                if (isifcmesh)
                {
                    individualMeshes.Add(clonedMesh);
                    return;
                }

                // At top level, a null mergedMesh means plain meshes and solids are not collected
                // anywhere.
                if (mergedMesh != null)
                {
                    if (mergedMesh.Count == 0)
                        mergedMesh.Add(clonedMesh.Clone() as Mesh);
                    else
                        mergedMesh[0].MergeWith(clonedMesh, false, false);
                        
                }
            }
            else
            if (entity as BlockReference != null)
            {
                var reference = (entity as BlockReference);

                //we are blockReferenceTopMost
                if (blockReferenceTopMost == null)
                    blockReferenceTopMost = (entity as BlockReference);

                var block = eventHandlerIfc.GetBlock(reference.BlockName);

                var listofents = block.Entities.ToList();

                // Each block reference gets its own merge list, so a nested reference adds its own
                // merged mesh to individualMeshes rather than joining its parent's.
                var blockMergedMesh = new List<Mesh>();

                foreach (var ent in listofents)
                    BuildMeshesByIfcMesh(eventHandlerIfc, ent, ref individualMeshes, blockMergedMesh, parentEntity,
                        isModifier, blockReferenceTopMost, eps);

                // A block holding only IfcMesh leaves or nested blocks adds nothing here.
                if (blockMergedMesh.Count > 0)
                {
                    individualMeshes.Add(blockMergedMesh[0]);
                }
            }
                
            else
            {
                Assert(false);
            }
        }

        /// <summary>
        /// Builds an independent copy using the shared NewMesh settings. The copy has the same
        /// vertex and triangle counts, cloned points and triangles rebuilt by GetTriangle, carries
        /// over the colour and LightWeight, and is then welded and given edges by UpdateMesh.
        /// </summary>
        private static Mesh CreateNewMesh(Mesh mesh)
        {
            if (mesh == null)
                return null;

            var clonedMesh = new Mesh(mesh.Vertices.Length, mesh.Triangles.Length, NewMeshNatureType);

            // Each vertex is cloned, so transforming the copy leaves the source mesh's points
            // unchanged.
            for (int i = 0; i < mesh.Vertices.Length; i++)
                clonedMesh.Vertices[i] = (mesh.Vertices[i] as Point2D).Clone() as Point3D;

            for (int i = 0; i < mesh.Triangles.Length; i++)
            {
                var it = mesh.Triangles[i];

                clonedMesh.Triangles[i] = GetTriangle(it);
            }

            clonedMesh.NormalAveragingMode = NewMeshNormalAveragingMode;
            clonedMesh.EdgeStyle = NewMeshStyleType;
            clonedMesh.Selectable = true;
            clonedMesh.SelectionMode = selectionFilterType.FaceEntity;
            clonedMesh.Color = mesh.Color;
            clonedMesh.LightWeight = mesh.LightWeight;
            
            UpdateMesh(clonedMesh);

            return clonedMesh;
        }

        /// <summary>
        /// Gets a triangle matching the new mesh nature type from an IndexTriangle.
        /// </summary>
        private static IndexTriangle GetTriangle(IndexTriangle it)
        {
            // Only the three vertex indices are carried over. The triangle class follows
            // NewMeshNatureType, with a plain IndexTriangle for any other nature.
            if (NewMeshNatureType == Mesh.natureType.Smooth)
                return new SmoothTriangle(it.V1, it.V2, it.V3);
            else
            if (NewMeshNatureType == Mesh.natureType.RichSmooth)
                return new RichTriangle(it.V1, it.V2, it.V3);
            else
            if (NewMeshNatureType == Mesh.natureType.RichSmoothWithoutFins)
                return new RichSmoothTriangle(it.V1, it.V2, it.V3);
            else
                return new IndexTriangle(it.V1, it.V2, it.V3);
        }

        /// <summary>
        /// Welding runs before edges are computed, so the edges are built on the welded vertices.
        /// </summary>
        private static void UpdateMesh(Mesh mesh)
        {
            mesh.Weld(0.000001);
            mesh.ComputeEdges();
        }

        /// <summary>
        /// Depth-first search through br's block for entity. When entity sits directly in a block,
        /// that block's reference is appended; each enclosing frame then appends the reference it
        /// recursed into unless it is already present. entFound is never reset, so once it is set
        /// every enclosing loop stops at its current entry. For example, if A holds B, B holds C
        /// and C holds the mesh, a path seeded with [A] becomes [A, C, B].
        /// </summary>
        private static void GetTransformationPath(EventHandlerIfc eventHandlerIfc, 
            BlockReference br, Entity entity, 
                    ref bool entFound,
                    ref List<BlockReference> brPath)
        {
            if (br == null || entity == null)
                return;

            
            foreach (var ent in eventHandlerIfc.GetBlock(br.BlockName).Entities)
            {
                if (ent as BlockReference != null)
                {
                    GetTransformationPath(eventHandlerIfc, ent as BlockReference, entity, ref entFound, ref brPath);
                    if (entFound)
                    {
                        if (brPath.Contains(ent as BlockReference))
                            break;

                        brPath.Add(ent as BlockReference);
                        break;
                    }
                }

                if (entity == ent)
                {
                    entFound = true;

                    if (brPath.Contains(br))
                        break;

                    brPath.Add(br);
                    break;
                }
            }

            // Openings of an IIfcEntity reference are matched as well. An opening mesh attached to
            // the reference, rather than held in its block, resolves to that reference's
            // transformation.
            var iifcentity = br as IIfcEntity;
            
            if (iifcentity != null)
            {
                if (iifcentity.Openings != null)
                {
                    foreach (IfcMesh im in ((br as IIfcEntity)?.Openings))
                    {
                        if (entity == im)
                        {
                            entFound = true;
                            if (brPath.Contains(br) == false)
                                brPath.Add(br);

                            return;
                        }
                    }
                }
            }
            
        }

        /// <summary>
        /// brPath starts with the reference the search began from (the outermost), followed by the
        /// references GetTransformationPath found, innermost to outermost. Those are reversed in
        /// place, so the caller's list is changed, then the full transformations are multiplied
        /// from outermost to innermost.
        /// </summary>
        private static Transformation GetTransformationPathResult(EventHandlerIfc eventHandlerIfc, List<BlockReference> brPath)
        {
            if (brPath.Count > 1)
                brPath.Reverse(1, brPath.Count - 1);

            // Starting from identity means an empty path produces no movement, and a one-element
            // path produces just that reference's full transformation.
            Transformation resultTransformation = new Identity();
            foreach (var br in brPath)
            {
                var blockB = eventHandlerIfc.GetBlock(br.BlockName);
                resultTransformation *= br.GetFullTransformation(eventHandlerIfc.GetModel().Blocks);
            }

            return resultTransformation;
        }

        /// <summary>
        /// Computes the intersection of 2 solids. Modifies the entity mesh by its intersection by using an interferenceMesh.
        /// By an algorithm passing the two different entities to be XY Planes. Gets the bounding box and converts it to a mesh which is applied to the original entityMesh
        /// </summary>
        private static void UpdateMeshByIntersection(EventHandlerIfc eventHandlerIfc, Entity intersectMesh, 
            ref Mesh mesh, double eps)
        {
            try
            {
                if (mesh == null)
                    return;

                if (intersectMesh == null)
                    return;

                if (!intersectMesh.IsValid() || !mesh.IsValid())
                    return;

                // BuildingElementAxis fills in the parent's axis points. Anything other than
                // exactly two points returns with the mesh unchanged.
                var allBndPoints = new List<Point3D>();
                BuildingElementAxis(eventHandlerIfc, intersectMesh, ref allBndPoints, eps);

                var convTransformation = new Transformation();
                var convInvTransformation = new Transformation();

                convTransformation.Identity();
                convInvTransformation.Identity();

                bool toXYPlane = false;

                
                if (allBndPoints.Count() == 2)
                {
                    var wallAxis = (allBndPoints[1] - allBndPoints[0]).AsVector;
                    wallAxis.Normalize();

                    // not already in X axis
                    if ((Vector3D.AreParallel(wallAxis, Vector3D.AxisX, eps) == false &&
                        Vector3D.AreParallel(wallAxis, Vector3D.AxisY, eps) == false))
                    {
                        toXYPlane = true;
                    }

                    // An axis that runs along neither X nor Y, such as (0,0) to (3,3), gets a
                    // transformation aligning the vertical plane through the axis with the XZ
                    // plane, so the bounding box below is fitted along the wall. An axis from
                    // (0,0) to (5,0) keeps both transformations at identity.
                    if (toXYPlane == true)
                    {
                        // WALL AXIS

                        var wallPlaneAxis = new Plane(allBndPoints[0], wallAxis, Vector3D.AxisZ);

                        var xzPlane = Plane.XZ;
                        convTransformation = new Align3D(wallPlaneAxis, xzPlane);

                        convInvTransformation = new Align3D(wallPlaneAxis, xzPlane);
                        // The inverse maps the aligned box back into model coordinates when it is
                        // turned into a mesh.
                        convInvTransformation.Invert();

                    }
                }
                else
                {
                    return;
                }

                // there is no movement
                if (toXYPlane == false)
                {
                    // For axis-aligned walls, a mesh whose box lies wholly inside the parent's box
                    // is left as it is, and the solid intersection is skipped.
                    mesh.UpdateBoundingBox(null);

                    // the ifc mesh could've been created without bounding box or wrong bounding box so update

                    if (intersectMesh is Mesh)
                        intersectMesh.UpdateBoundingBox(null);

                    var mbox_min = mesh.BoxMin;
                    var mbox_max = mesh.BoxMax;

                    

                    var bbmin = intersectMesh.BoxMin;
                    var bbmax = intersectMesh.BoxMax;

                    if (Utility.IsPointInside(mbox_min, bbmin, bbmax, 0.0, true) &&
                        Utility.IsPointInside(mbox_max, bbmin, bbmax, 0.0, true))
                    {
                        return;
                    }
                }

                // The parent becomes a Solid either directly from a mesh or by meshing a block
                // reference and merging the result into one mesh. Any other entity, or a block
                // that yields no mesh, leaves the mesh unchanged.
                Solid curIfcMesh = null;

                var intersectMeshAsMesh = intersectMesh as Mesh;

                if (intersectMeshAsMesh != null)
                {
                    curIfcMesh = intersectMeshAsMesh.ConvertToSolid();
                }
                else
                {
                    var intersectMeshByBlock = intersectMesh as BlockReference;

                    if (intersectMeshByBlock != null)
                    {
                        var blTMesh = new List<Mesh>();
                        var blMergeMesh = new List<Mesh>();

                        // With isModifier false and no top-most reference, the block reference
                        // becomes its own top-most reference, so its meshes are moved into model
                        // coordinates before merging.
                        SymerixEyeshotGeometry.BuildMeshes(eventHandlerIfc, intersectMeshByBlock, ref blTMesh, 
                            ref blMergeMesh, 
                            intersectMeshByBlock, false, null, eps);
                        
                        if (blMergeMesh.Count == 1)
                        {
                            curIfcMesh = blMergeMesh.FirstOrDefault().ConvertToSolid();
                        }
                    }
                }
                
                if (curIfcMesh == null)
                    return;

                var curMeshSolid = mesh.ConvertToSolid();

                if (curMeshSolid == null)
                    return;

                // When the two solids produce no intersection loops, the method returns with the
                // mesh unchanged.
                var interferenceLoop = Solid.IntersectionLoops(curIfcMesh, curMeshSolid, 0.0);

                if (interferenceLoop == null || interferenceLoop.Count() == 0)
                    return;

                var pts = new List<devDept.Geometry.Point3D>();

                // Both ends of every loop segment are collected, moved into the aligned frame when
                // one was built, so the box is fitted along the wall axis.
                foreach (var pp in interferenceLoop)
                {
                    var p0 = pp.P0;
                    var p1 = pp.P1;
                    
                    if (toXYPlane)
                    {
                        p0.TransformBy(convTransformation);
                        p1.TransformBy(convTransformation);
                    }

                    pts.Add(p0);
                    pts.Add(p1);
                }

                // GetEntityBBoxAsMesh rebuilds the box of those points as a mesh using the inverse
                // transformation. That box mesh replaces the caller's mesh through ref and keeps
                // its EntityData and colour.
                Utility.BoundingBox(pts, out Point3D pmin, out Point3D pmax);

                var newMesh = GetEntityBBoxAsMesh(pmin, pmax, convInvTransformation, eps);

                if (newMesh != null)
                {
                    newMesh.EntityData = mesh.EntityData;

                    newMesh.NormalAveragingMode = NewMeshNormalAveragingMode;
                    newMesh.EdgeStyle = NewMeshStyleType;
                    newMesh.Selectable = true;
                    newMesh.SelectionMode = selectionFilterType.FaceEntity;
                    newMesh.Color = mesh.Color;

                    mesh = newMesh;
                }
            }
            catch (Exception ex)
            {
                // Any exception is rethrown to the caller; mesh is replaced only as the last step,
                // so it is still the original when this is reached.
                throw ex;
            }
        }

        #endregion

    }
}
