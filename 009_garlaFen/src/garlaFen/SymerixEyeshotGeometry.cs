/*
 * Derives planar wall geometry from Eyeshot meshes and IFC entities: outlines of meshes cut by a
 * plane, wall axis endpoints, wall/opening overlap, a point-in-face test, triangles selected by
 * distance from a plane, and the file's length-unit scale. Both section methods follow the same
 * path: build edge adjacency, section the mesh, group the contours into regions, take the first
 * outer contour, strip self-intersections and collinear points, and then reject the outline if it
 * fails a bounding-box check or is degenerate. Failures are mostly signalled by Assert plus a
 * false return, and the IFC-facing methods catch exceptions and return false. The private helpers
 * clean point loops, either in place or into a new list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using devDept.Eyeshot.Entities;
using devDept.Eyeshot.Translators;
using devDept.Geometry;

namespace garlaFen
{
	internal static partial class SymerixEyeshotGeometry
	{
		/// <summary>
		/// Cuts one mesh with the plane and writes the cleaned outer outline into points. A list
		/// that is passed in is cleared first; a null list is replaced by a new one. Returns true
		/// only when more than two points survive. When the plane misses the mesh it returns false
		/// and leaves points untouched. When the outline fails the bounding-box check or is
		/// degenerate, points is emptied.
		/// </summary>
		public static bool GetWallSection(Mesh mesh, Plane plane, ref List<Point3D> points, double eps)
		{
			LinkedList<SharedEdge>[] sharedEdges;
			// Edge adjacency is built from the triangles and the vertex count, and then handed to
			// Section along with the plane.
			Utility.GetEdgesWithoutDuplicates(mesh.Triangles, mesh.Vertices.Length, out sharedEdges);

			var sections = mesh.Section(plane, eps, sharedEdges);
			if (sections.Count() == 0)
				return false;
			// Section contours are grouped into regions so that outer boundaries can be told apart
			// from inner loops.
			var regions = UtilityEx.DetectRegionsFromContours(sections, eps).ToList();
			var outerContours = new List<ICurve>();
			DetectRegionsOuterContour(regions, plane, ref outerContours, eps);
			bool res = false;
			if (outerContours.Count > 0)
			{
				if (points != null)
					points.Clear();
				else
					points = new List<Point3D>();
				// Only the first outer contour is used, and it is passed as a LinearPath.
				GetNonSelfintersectingPoints(outerContours[0] as LinearPath, points, eps);
				// The result is a list of indexes of the points to keep. The list is rebuilt only
				// when some were dropped: for five points where point 2 lies on segment 1–3, the
				// indexes {0,1,3,4} give a new four-point list.
				var pts = GetNonCollinearPointsIndexesList(points, eps);
				if (pts != null && pts.Count != points.Count)
				{
					var tmp = new List<Point3D>();
					foreach (var pt in pts)
						tmp.Add(points[pt]);
					// Reassigning the ref parameter gives the caller the new list, while the list
					// it passed in stays cleared.
					points = tmp;
				}
				var fitsBox = VerifySection2DBBox(mesh, new List<List<Point3D>> {points}, 0.001);
				// The degeneracy test runs only when the outline fits the mesh's box (tolerance
				// 0.001).
				var isDegenerate = fitsBox ? Utility.IsPolygonDegenerated(points) : false;
				if (!fitsBox || isDegenerate)
				{
					Assert(false);
					points.Clear();
				}
				// Fewer than three points cannot enclose an area.
				res = points.Count > 2;
			}
			return res;
		}

		/// <summary>
		/// Sections every mesh with the same plane, pools all their regions, and takes the outer
		/// outline of that pool. The meshes are also merged into one union mesh so that the outline
		/// can be checked against their combined extent. The points list is handled the same way as
		/// in GetWallSection.
		/// </summary>
		public static bool GetWallSectionByUnion(List<Mesh> meshes, Plane plane, ref List<Point3D> points, double eps)
		{
			var regions = new List<Region>();
			Mesh unionMesh = null;
			int i = -1;
			foreach (var mesh in meshes)
			{
				i++;
				LinkedList<SharedEdge>[] sharedEdges;
				Utility.GetEdgesWithoutDuplicates(mesh.Triangles, mesh.Vertices.Length, out sharedEdges);

				var sections = mesh.Section(plane, eps, sharedEdges);
				// A first mesh that the plane misses aborts the whole call. A later mesh that the
				// plane misses is simply left out of both the regions and the union.
				if (sections.Count() == 0 && i == 0)
					return false;
				if (sections.Count() == 0 && i > 0)
					continue;
				var regs = UtilityEx.DetectRegionsFromContours(sections, eps).ToList();
				regions.AddRange(regs);
				// Merging goes into a clone of the first contributing mesh rather than into that
				// mesh itself.
				if (unionMesh == null)
					unionMesh = mesh.Clone() as Mesh;
				else
					unionMesh.MergeWith(mesh, false);
			}
			{
				var outerContours = new List<ICurve>();
				DetectRegionsOuterContour(regions, plane, ref outerContours, eps);
				bool res = false;
				if (outerContours.Count > 0)
				{
					if (points != null)
						points.Clear();
					else
						points = new List<Point3D>();
					GetNonSelfintersectingPoints(outerContours[0] as LinearPath, points, eps);
					var pts = GetNonCollinearPointsIndexesList(points, eps);
					if (pts != null && pts.Count != points.Count)
					{
						var tmp = new List<Point3D>();
						foreach (var pt in pts)
							tmp.Add(points[pt]);
						points = tmp;
					}
					// The union outline is checked against the bounding box of all meshes cut by the
					// plane.
					var fitsBox = VerifySection2DBBox(unionMesh, new List<List<Point3D>> {points}, 0.001);
					var isDegenerate = fitsBox ? Utility.IsPolygonDegenerated(points) : false;
					if (!fitsBox || isDegenerate)
					{
						Assert(false);
						points.Clear();
					}
					res = points.Count > 2;
				}
				return res;
			}
		}
		//===========================================================================================
		private static void TransfAndAddPoint(Point3D point, double minZ, double maxZ, Transformation trans, List<Point2D> points)
		{
			// Only points with Z strictly between minZ and maxZ are kept, so points exactly on
			// either bound are dropped. The passed point object itself is transformed, and then
			// only its X and Y are stored.
			if (point.Z > minZ && point.Z < maxZ)
			{
				point.TransformBy(trans);
				points.Add(new Point2D(point.X, point.Y)); 
			}
		}
		//===========================================================================================
		//===========================================================================================
		public static bool GetWallOpeningOverlap(SymerixEyeshot.EventHandlerIfc eventHandlerIfc, string wallGuid, string openingGuid, out bool overlap)
		{
			// The return value says whether the test could be run; overlap holds the answer and
			// stays false on every failure path. A missing wall asserts, while a missing opening
			// returns false quietly.
			overlap = false;
			try
			{
				var wallEntity = eventHandlerIfc.GetIfcEntity(wallGuid);
				if (wallEntity == null)
				{
					Assert(false);
					return false;
				}

				var bbMinSize = 1e-5;
				Mesh openingMesh = null;
				{
					var openingEntity = eventHandlerIfc.GetIfcEntity(openingGuid);
					if (openingEntity == null)
						return false;
					var brMeshes = new List<Mesh>();
					var meshes = new List<Mesh>();
					// Only the plain meshes list is used; the opening is accepted only when it
					// builds into exactly one mesh.
					BuildMeshes(eventHandlerIfc, openingEntity as Entity, ref brMeshes, ref meshes, null, false, null, bbMinSize);
					if (meshes.Count != 1)
						return false;
					openingMesh = meshes[0];
				}

				var wallOpHelper = new SymerixEyeshotGeometry.WallOpeningOverlapAlgo();
				// Init must be called with the wall before GetWallOpeningOverlap, which then tests
				// the opening mesh against it.
				wallOpHelper.Init(eventHandlerIfc, wallEntity);

				return wallOpHelper.GetWallOpeningOverlap(openingMesh, out overlap);
			}
			catch (Exception ex)
			{
				// Exceptions are reported through Assert and swallowed, so the caller just sees
				// false.
				Assert(ex);
			}
			return false;
		}
		//===========================================================================================
		public static Point3D GetFaceVertex(Mesh mesh, List<List<int>> meshFaces, int faceIdx)
		{
			// Returns the V1 vertex of the face's first triangle, or null when faceIdx is past the
			// end of the list or the face has no triangles.
			if (meshFaces.Count <= faceIdx)
				return null;

			var face = meshFaces[faceIdx];
			if (face.Count == 0)
				return null;
			var triangle = mesh.Triangles[face[0]];
			return mesh.Vertices[triangle.V1];
		}
		//===========================================================================================
		public static void GetMinZ(IEnumerable<Mesh> meshes, out double minZ)
		{
			// With no meshes or no vertices, minZ stays at Double.MaxValue.
			minZ = Double.MaxValue;
			foreach (var mesh in meshes)
			{
				foreach (var pt in mesh.Vertices)
				{
					var z = pt.Z;
					if (minZ > z)
						minZ = z;
				}
			}
		}
		//===========================================================================================
		public static bool GetWallAxis(SymerixEyeshot.EventHandlerIfc eventHandlerIfc, string wallGuid, double eps,
			out Point3D wallStart, out Point3D wallEnd, out Point3D wallArcCenter)
		{
			// All three outputs start as null, so every failure leaves them null. wallArcCenter is
			// set only for an arc axis.
			wallStart = wallEnd = wallArcCenter = null;
			// Each result goes through Assert, so every false return also raises an assertion.
			Func<bool, bool> ret = (bool value) => { Assert(value); return value; };
			try
			{
				var wallEntity = eventHandlerIfc.GetIfcEntity(wallGuid);
				if (wallEntity == null)
				{
					Assert(false);
					return ret(false);
				}
				// Without exactly one stored axis, the axis is rebuilt from the element's geometry
				// with a 1e-5 tolerance and is accepted only as exactly two points.
				if (wallEntity.Axes == null || wallEntity.Axes.Count != 1)
				{
					var points = new List<Point3D>();
					BuildingElementAxis(eventHandlerIfc, (Entity)wallEntity, ref points, 1e-5);
					if (2 == points.Count)
					{
						wallStart = points[0];
						wallEnd = points[1];
						return ret(true);
					}
					return ret(false);
				}

				// An axis shorter than eps is rejected before its type is examined.
				if (wallEntity.Axes[0].Length() < eps)
					return ret(false);
				var linearPath = wallEntity.Axes[0] as LinearPath;
				if (linearPath != null)
				{
					// A polyline axis must collapse to exactly two distinct vertices within eps.
					// For example, three vertices where the last two coincide give a valid axis,
					// but a bent polyline keeps three vertices and fails.
					var verts = linearPath.Vertices.RemoveDuplicates(eps);
					if (verts == null || 2 != verts.Length)
						return ret(false);
					wallStart = verts[0];
					wallEnd = verts[1];
				}
				else
				{
					var line = wallEntity.Axes[0] as Line;
					if (line != null)
					{
						wallStart = line.StartPoint;
						wallEnd = line.EndPoint;
					}
					else
					{
						var arc = wallEntity.Axes[0] as Arc;
						if (arc != null)
						{
							wallStart = arc.StartPoint;
							wallEnd = arc.EndPoint;
							wallArcCenter = arc.Center;
						}
						else
							return ret(false);
					}
				}
				return ret(true);
			}
			catch (Exception ex)
			{
				Assert(ex);
			}
			return ret(false);
		}
		//===========================================================================================
		//===========================================================================================
		public static bool IsInsideFace(Mesh mesh, List<List<int>> faces, int faceIdx,
			Vector3D direction, double translation, out bool isInside)
		{
			// Returns true once faceIdx is in range; isInside holds the result. A point inside the
			// face's first triangle is shifted by translation along direction, and the mesh is cut
			// by the plane through that point with direction as its normal. The point counts as
			// inside if it lies within or on any of the section loops.
			isInside = false;
			if (faces.Count <= faceIdx)
				return false;

			var face = faces[faceIdx];
			var triangle = mesh.Triangles[face[0]];
			var pt = GetPointInsideTriangle(mesh.Vertices, triangle);

			pt = pt + direction * translation;
			var plane = new Plane(pt, direction);

			ICurve[] sections = mesh.Section(plane, 1e-06);
			if (sections != null)
			{
				for (int i = 0; i < sections.Length; i++)
				{
					var curve = sections[i] as LinearPath;
					if (curve == null)
					{
						Assert(false);
						continue;
					}
					// The frame is inverted to map world coordinates into the plane's local
					// system. There the shifted point sits at the origin and the loop vertices lie
					// near Z = 0, so a 2D polygon test applies.
					var transf = new Transformation(pt, plane.AxisX, plane.AxisY, plane.AxisZ);
					transf.Invert();
					var verts = new List<Point2D>();
					for (int j = 0; j < curve.Vertices.Length; j++)
					{
						var vert = curve.Vertices[j].Clone() as Point3D;
						vert.TransformBy(transf);
						verts.Add(vert);
					}
					var poly = new Polygon2D(verts);
					poly.UpdateBoundingRect();

					var pt1 = pt.Clone() as Point3D;
					pt1.TransformBy(transf);
					var status = poly.IsPointInside(pt1, poly.Size.Diagonal);
					// A point lying on a loop's edge counts as inside, and the first loop
					// containing the point stops the search.
					isInside = status == pointStatusType.Internal || status == pointStatusType.Edge;
					if (isInside)
						break;
				}
			}
			return true;
		}
		//===========================================================================================
		public static void GetTrianglesByPlaneDist(Plane plane, double minDist, double maxDist, Mesh mesh, out List<int> triangleIdxs)
		{
			// First collects the vertices whose distance to the plane is strictly between minDist
			// and maxDist. Then it keeps each triangle whose three vertices are all in that set,
			// so a triangle straddling a bound is excluded.
			triangleIdxs = new List<int>();
			var pointsIdxs = new SortedSet<int>();
			double dist = 0;
			for (int i = 0; i < mesh.Vertices.Length; i++)
			{
				dist = plane.DistanceTo(mesh.Vertices[i]);
				if (dist > minDist && dist < maxDist)
					pointsIdxs.Add(i);
			}
			for (int i = 0; i < mesh.Triangles.Length; i++)
			{
				var triangle = mesh.Triangles[i];
				if (pointsIdxs.Contains(triangle.V1) && pointsIdxs.Contains(triangle.V2) && pointsIdxs.Contains(triangle.V3))
					triangleIdxs.Add(i);
			}
		}
		//===========================================================================================
		public static bool GetMeterToFileLengthUnitScale(Xbim.Ifc.IfcStore model, out double scale)
		{
			// Produces the number of file length units per metre; every false return leaves scale
			// at 1. Only the first project's unit assignment is read.
			scale = 1;
			try
			{
				var firstProject = model.Instances.OfType<Xbim.Ifc4.Interfaces.IIfcProject>().FirstOrDefault();

				var units = firstProject?.UnitsInContext;

				var items = units?.Units;
				if (items == null)
				{
					return false;
				}

				// Find the length unit; fallback to default if not found
				Xbim.Ifc4.Interfaces.IIfcNamedUnit lengthUnit = null;
				// The first named length unit wins, and entries that throw while being read are
				// skipped.
				foreach (var item in items)
				{
					try
					{
						var named = item as Xbim.Ifc4.Interfaces.IIfcNamedUnit;
						if (named == null)
							continue;

						if (named.UnitType == Xbim.Ifc4.Interfaces.IfcUnitEnum.LENGTHUNIT)
						{
							lengthUnit = named;
							break;
						}
					}
					catch
					{
						// ignore invalid unit entries in exotic IFCs
					}
				}

				if (lengthUnit == null)
				{
					return false;
				}

				// IFC SI Unit with optional SI prefix
				var si = lengthUnit as Xbim.Ifc4.Interfaces.IIfcSIUnit;
				if (si != null)
				{
					double factor = 1.0;
					switch (si.Prefix)
					{
						case Xbim.Ifc4.Interfaces.IfcSIPrefix.EXA: factor = 1e18; break;
						case Xbim.Ifc4.Interfaces.IfcSIPrefix.PETA: factor = 1e15; break;
						case Xbim.Ifc4.Interfaces.IfcSIPrefix.TERA: factor = 1e12; break;
						case Xbim.Ifc4.Interfaces.IfcSIPrefix.GIGA: factor = 1e9; break;
						case Xbim.Ifc4.Interfaces.IfcSIPrefix.MEGA: factor = 1e6; break;
						case Xbim.Ifc4.Interfaces.IfcSIPrefix.KILO: factor = 1e3; break;
						case Xbim.Ifc4.Interfaces.IfcSIPrefix.HECTO: factor = 1e2; break;
						case Xbim.Ifc4.Interfaces.IfcSIPrefix.DECA: factor = 1e1; break;
						case Xbim.Ifc4.Interfaces.IfcSIPrefix.DECI: factor = 1e-1; break;
						case Xbim.Ifc4.Interfaces.IfcSIPrefix.CENTI: factor = 1e-2; break;
						case Xbim.Ifc4.Interfaces.IfcSIPrefix.MILLI: factor = 1e-3; break;
						case Xbim.Ifc4.Interfaces.IfcSIPrefix.MICRO: factor = 1e-6; break;
						case Xbim.Ifc4.Interfaces.IfcSIPrefix.NANO: factor = 1e-9; break;
						case Xbim.Ifc4.Interfaces.IfcSIPrefix.PICO: factor = 1e-12; break;
						case Xbim.Ifc4.Interfaces.IfcSIPrefix.FEMTO: factor = 1e-15; break;
						case Xbim.Ifc4.Interfaces.IfcSIPrefix.ATTO: factor = 1e-18; break;
						default: factor = 1.0; break;
					}

					// For example, MILLI gives a factor of 1e-3 and a scale of 1000. A missing or
					// unlisted prefix falls to the default factor, so plain metres give a scale of
					// 1.
					scale = 1.0 / factor;
					return true;
				}

				// IFC conversion based unit with measure
				var conv = lengthUnit as Xbim.Ifc4.Interfaces.IIfcConversionBasedUnit;
				if (conv != null)
				{
					try
					{
						var factor = conv.ConversionFactor;
						if (factor != null)
						{
							var v = factor.ValueComponent;
							var dv = 0.0;
							var ev = v as Xbim.Common.IExpressValueType;
							// The value component is read directly when it holds a double and
							// otherwise is parsed with the invariant culture. A failed parse
							// leaves dv at 0, which the positive check then rejects. A value of
							// 0.3048 would give a scale of about 3.2808.
							if (ev != null && ev.Value is double)
								dv = (double)ev.Value;
							else
								double.TryParse((v != null ? v.ToString() : null), NumberStyles.Float, CultureInfo.InvariantCulture, out dv);

							if (dv > 0.0)
							{
								scale = 1.0 / dv;
								return true;
							}
						}
					}
					catch { }
				}

				return false;
			}
			catch { scale = 1; return false; }
		}
		//===========================================================================================
		//===========================================================================================
		//===========================================================================================
		private static List<Point3D> RemoveCollinearPoints(in double eps, in List<Point3D> points)
		{
			// Returns null for fewer than three input points. Otherwise it merges consecutive
			// points equal within eps and drops a closing point equal to the first. It then walks
			// the ring and removes each point whose triangle with its neighbours has an area below
			// a fixed 1e-6. The result can end up with fewer than three points.
			if (points.Count < 3)
				return null;
			var tmpPoints = new List<Point3D> { points[0] };

			for (int i = 1; i < points.Count; i++)
			{
				if (!AreEqual3D(eps, tmpPoints.Last(), points[i]))
					tmpPoints.Add(points[i]);
			}

			if (tmpPoints.Count > 1 && AreEqual3D(eps, tmpPoints.First(), tmpPoints.Last()))
				tmpPoints.RemoveAt(tmpPoints.Count - 1);

			if (tmpPoints.Count < 3)
				return tmpPoints;

			int prevIdx = tmpPoints.Count - 1;
			int currIdx = 0;
			int nextIdx = 1;
			// nextIdx wraps modulo the count, so the walk ends when currIdx reaches the end. For
			// (0,0),(1,0),(2,0),(2,1),(0,1), the check with prev (0,0) and next (2,0) finds zero
			// area, so (1,0) is removed and the same index is retested against the new next point.
			while (prevIdx < tmpPoints.Count && (currIdx < tmpPoints.Count && nextIdx < tmpPoints.Count))
			{
				var area = Math.Abs(Utility.TriangleArea(tmpPoints[prevIdx], tmpPoints[currIdx], tmpPoints[nextIdx]));
				if (Math.Abs(area) < 1e-6)
				{
					tmpPoints.RemoveAt(currIdx);
					if (tmpPoints.Count < 3)
						break;
					if (currIdx == 0)
						prevIdx = tmpPoints.Count - 1;
					nextIdx = (currIdx + 1) % tmpPoints.Count;
				}
				else
				{
					prevIdx = currIdx;
					currIdx++;
					nextIdx = (nextIdx + 1) % tmpPoints.Count;
				}
			}
			return tmpPoints;
		}
		//===========================================================================================
		//===========================================================================================
		private static bool GetFillingHoleSection(double eps, in List<Point2D> planePoints,
			in Transformation pcsToWcs, in List<Point3D> section)
		{
			// The convex hull of the plane points must have at least three vertices. It is lifted
			// to Z = 0, cleared of collinear points, mapped into world coordinates with pcsToWcs,
			// and appended to section, which is not cleared first.
			var hullPoints = Utility.ConvexHull2D(planePoints, true);
			if (hullPoints == null || hullPoints.Length < 3)
				return false;
			
			var points3d = new List<Point3D>();
			foreach(var pt in hullPoints)
			{
				var pt3d = new Point3D(pt.X, pt.Y, 0);
				points3d.Add(pt3d);
			}
			points3d = RemoveCollinearPoints(in eps, in points3d);

			foreach (var pt in points3d)
			{
				pt.TransformBy(pcsToWcs);
				section.Add(pt);
			}
			return true;
		}
		//===========================================================================================
		//===========================================================================================
		//===========================================================================================
		//===========================================================================================
		private static void RemoveChamfer(in double eps, in double minLength, in List<Point3D> points)
		{
			// Works in place on loops of four to eight points; longer loops are left untouched. An
			// edge shorter than minLength by more than eps is treated as a chamfer when the edges
			// before and after it meet within 10 degrees of a right angle. The chamfer's two
			// endpoints are then replaced by the point where those neighbouring edges' lines
			// intersect.
			if (points == null || points.Count > 8)
				return;

			int idx = 0;
			int prevIdx = 0;
			int nextIdx = 1;
			while (idx < points.Count && points.Count > 3)
			{
				var len = Point3D.Distance(points[idx], points[nextIdx]);
				if (Math.Abs(minLength - len) > eps && len < minLength)
				{
					prevIdx = idx > 0 ? idx - 1 : points.Count - 1;
					var nextIdx1 = (nextIdx + 1) % points.Count;
					var v1 = new Vector3D(points[prevIdx], points[idx]);
					var v2 = new Vector3D(points[nextIdx], points[nextIdx1]);
					v1.Normalize();
					v2.Normalize();
					var angle = Math.Abs(Utility.RadToDeg(Vector3D.AngleBetween(v1, v2)));
					if (Math.Abs(90 - angle) <= 10) // interior wall angle
					{
						double t1 = 0, t2 = 0;
						Point3D pt0 = null;
						// On status 0, pt0 is the corner where the extended neighbouring edges
						// meet. It replaces the chamfer's start point, and the chamfer's end point
						// is removed.
						int status = Utility.Intersect3DLines(points[prevIdx], v1, points[nextIdx], v2, ref t1, ref t2, ref pt0);
						if (status == 0)
						{
							points[idx] = pt0;
							points.RemoveAt(nextIdx);
							if (points.Count < 4)
								break; // from loop.
							// Removing index 0 shifts every point down by one, so idx is reset to
							// the last slot, where the replaced corner now sits. In other cases
							// the same idx is retested against its new next point. When the
							// removed point was the last one, nextIdx wraps to 0 and idx advances
							// past the end, which ends the pass.
							if (nextIdx == 0)
								idx = points.Count - 1;
							if (nextIdx < points.Count)
								continue; // Don't update idx.
							nextIdx = 0; // but update idx.
						}
					}
				}
				idx++;
				nextIdx = (nextIdx + 1) % points.Count;
			}
		}
		//===========================================================================================
		private static void RemoveChamferTest()
		{
			// Builds a 4 by 7 rectangle with unit chamfers at its corners. Each diagonal edge is
			// about 1.414 long, which is below minLength 1.5, and its neighbours are
			// perpendicular. Tracing the loop collapses the corners one by one: (3,0)-(4,1)
			// becomes (4,0), and the rest follow, leaving (4,0),(4,7),(0,7),(0,0). The method does
			// not check this result.
			var points = new List<Point3D>
			{
				new Point3D(1, 0, 0),
				new Point3D(3, 0, 0),
				new Point3D(4, 1, 0),
				new Point3D(4, 6, 0),
				new Point3D(3, 7, 0),
				new Point3D(1, 7, 0),
				new Point3D(0, 6, 0),
				new Point3D(0, 1, 0)
			};
			var eps = 0.00001;
			var minLength = 1.5;
			RemoveChamfer(in eps, minLength, in points);
		}
		//===========================================================================================
		//===========================================================================================
	}
}
