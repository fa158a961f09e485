/*
 * Decides whether an IFC wall can be handled as a standard wall, and supplies the helpers that
 * decision and related wall code use. GetIsStdWallCompatible resolves the wall's entity, axis and
 * IIfcWall from the event handler's caches, then runs TestBooleanClippingAlgo.TestPlaneNormal.
 * Depending on that result it either answers at once, inspects the Body representation and welded
 * mesh faces, or compares the wall's extents with roof meshes taken from the shared GeometryCache,
 * adding any it builds. The rest are tolerance-based comparers, an axis-against-opening overlap
 * test whose Init must succeed first, and small data holders for faces, walls and products.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Eyeshot.Translators;
using Xbim.Common;
using Xbim.Ifc;
using Xbim.Ifc4.Interfaces;
using Xbim.Ifc4.MeasureResource;
using Xbim.Common.Geometry;
using Xbim.Ifc.Extensions;

using QlmLicenseLib;

using devDept.Geometry;
using devDept.Graphics;
using devDept.Eyeshot.Entities;
using devDept.Eyeshot.Control;
using devDept.Serialization;

using Point2D = devDept.Geometry.Point2D;
using Point3D = devDept.Geometry.Point3D;
using Vector3D = devDept.Geometry.Vector3D;
using Line = devDept.Eyeshot.Entities.Line;
using Plane = devDept.Geometry.Plane;
using Transformation = devDept.Geometry.Transformation;

namespace garlaFen
{
	internal static partial class SymerixEyeshotGeometry
	{
		/// <summary>
		/// A coarser tolerance pair: 0.01 corresponds to rounding to two decimal digits.
		/// </summary>
		public static double PrecisionGeneralWeak = 0.01;
		public static int RoundDigitsWeak = 2;

		static devDept.Geometry.Entities.GMesh.edgeStyleType NewMeshStyleType { get; set; } = devDept.Geometry.Entities.GMesh.edgeStyleType.Sharp;
		static devDept.Geometry.Entities.GMesh.normalAveragingType NewMeshNormalAveragingMode { get; set; } = devDept.Geometry.Entities.GMesh.normalAveragingType.Averaged;
		static devDept.Geometry.Entities.GMesh.natureType NewMeshNatureType { get; set; } = devDept.Geometry.Entities.GMesh.natureType.MulticolorSmooth;

		/// <summary>
		/// The return value and isCompatible are separate outputs. For example, several modified
		/// meshes give isCompatible true with a false return, while a lone inclined face gives
		/// isCompatible false with a true return. Every return except the empty-mesh one goes
		/// through result.
		/// </summary>
		public static bool GetIsStdWallCompatible(in SymerixEyeshot.EventHandlerIfc eh, in string guid, out bool isCompatible)
		{
			isCompatible = false;
			// Wraps every return so that the value is passed to Assert before it is returned.
			var result = new Func<bool, bool>(value => { Assert(value); return value; });
			IIfcEntity entity = eh.GetIfcEntity(guid);
			if (null == entity) return result(false);

			// This single value serves as the tolerance for axis length, normal components, plane
			// distances, welding and mesh building.
			double minWallLength = 1e-5;
			Point3D p0;
			Point3D p1;
			Point3D arcCenter;
			if (!GetWallAxis(eh, guid, minWallLength, out p0, out p1, out arcCenter)) return result(false);
			if (null != arcCenter) return result(false); // has arc
			SymerixWallCache wallCache = eh.WallCache;
			IIfcWall wall;
			// TryGetValue leaves wall null when the guid is not cached, and the next line catches
			// that.
			wallCache.GetWalls(eh.GetDatabase().Instances).TryGetValue(guid, out wall);
			if (null == wall) return result(false);
			var representations = wall.Representation?.Representations;
			if (null == representations) return result(false); // not ok

			// The instance is kept because its parallelPlanes list is read again by GetPlaneMids
			// in the roof-overlap pass.
			TestBooleanClippingAlgo testBooleanClippingAlgo = new TestBooleanClippingAlgo();

			// There are three routes. A true result with no parallel planes is compatible at once.
			// A true result with parallel planes skips the else block and goes on to the
			// roof-overlap test. A false result is settled inside the else block.
			if (testBooleanClippingAlgo.TestPlaneNormal(in wall, in p0, in p1))
			{
				if (testBooleanClippingAlgo.parallelPlanes.Count() == 0) // if they are not parallel the axis wall is wrong and we can't continue
				{
					isCompatible = true;
					return result(true);
				}
				// continue
			}
			else
			{
				// should be two planes with ortho normal to the axis wall for our case

				bool doIt = false;

				// Only the first Body representation is examined, because the outer loop breaks
				// after its items.
				foreach (var r in representations)
				{
					if (!string.Equals(r.RepresentationIdentifier, "Body", StringComparison.OrdinalIgnoreCase)) continue;
					foreach (var ri in r.Items)
					{
						var esA = ri as IIfcExtrudedAreaSolid; if (null == esA) continue;
						// The extrusion direction is mapped through the solid's Position matrix,
						// so the near-zero X and Y checks apply in the transformed frame.
						XbimVector3D v = new XbimVector3D(esA.ExtrudedDirection.X, esA.ExtrudedDirection.Y, esA.ExtrudedDirection.Z);
						v = v * esA.Position.ToMatrix3D();
						if (System.Math.Abs(v.X) <= minWallLength)
						{
							if (System.Math.Abs(v.Y) <= minWallLength)
							{
								if (System.Math.Abs(v.Z) - 1.0 <= minWallLength)
								{
									doIt = true;
									break;
								}

							}
						}
						// A rectangular swept area qualifies on its own, whatever the extrusion
						// direction.
						if (esA.SweptArea is IIfcRectangleProfileDef rectProfDef)
						{
							doIt = true;
							break;
						}
					}
					break;
				}

				if (doIt)
				{
					isCompatible = true; // can't say about left over
					return result(true);
				}

				var wallMeshes = new List<Mesh>();
				var wallModMeshes = new List<Mesh>();
				// BuildMeshes fills both lists; only the second one decides the outcome below.
				BuildMeshes(eh, entity as Entity, ref wallMeshes, ref wallModMeshes, null, false, null, minWallLength);

				if (wallModMeshes.Count == 0) return false;

				List<Entity> openings = new List<Entity>();
				foreach (var oe in wall.HasOpenings)
				{
					Entity o = eh.GetIfcEntity(oe.RelatedOpeningElement.GlobalId) as Entity;
					if (null == o) continue;
					openings.Add(o);
				}
				// Openings whose entity cannot be resolved are skipped, and the modifier call runs
				// only when at least one remains.
				if (openings.Count > 0)
				{
					AddModifiersNoMerge(eh, openings, entity as Entity, ref wallMeshes, minWallLength);
				}

				if (wallModMeshes.Count != 1) // see addnomerge
				{
					isCompatible = true;
					return result(false);
				}

				Mesh mesh = wallModMeshes[0];

				// Welding merges vertices closer than the tolerance, so ComputeEdges and GetFaces
				// see connected faces; the bounding box is refreshed after the vertices change.
				mesh.Weld(minWallLength);
				mesh.ComputeEdges();
				mesh.UpdateBoundingBox(null);

				List<List<int>> boundaries = new List<List<int>>();
				GetFaces(mesh, boundaries);

				List<Tuple<int, Vector3D, Point3D>> facesHelper = new List<Tuple<int, Vector3D, Point3D>>();
				int notOk = 0;
				for (int faceID = 0; faceID < boundaries.Count; faceID++)
				{
					Vector3D v = null;
					Point3D p = new Point3D();
					// Faces without a normal are tolerated up to half the face count. With 10
					// faces, the sixth failure makes notOk 6 > 5 and aborts.
					if (!GetFaceNormal(mesh, boundaries, faceID, ref v, p, null, 0.01))
					{
						if (++notOk > boundaries.Count / 2) return result(false);
						continue;
					}
					// Normals with |Z| near 0 (vertical faces) or near 1 (horizontal faces) are
					// dropped, so only inclined faces are kept. A normal of (0, 0.6, 0.8) is kept.
					double normalZ = System.Math.Abs(v.Z);
					if (normalZ < minWallLength) continue;
					if (System.Math.Abs(normalZ - 1) < minWallLength) continue;
					facesHelper.Add(new Tuple<int, Vector3D, Point3D>(faceID, v, p));
				}

				if (facesHelper.Count() == 1)
				{
					isCompatible = false; // it has just one face, no idea about its orientation, it could be parallel or not, it does not matter
					return result(true);
				}

				// For each inclined face, a later face must lie in the same plane within tolerance
				// and have the opposite normal, meaning the components sum to about zero. The
				// first face without such a partner ends the test as not compatible.
				Plane plane = new Plane();
				for (int ii=0; ii < facesHelper.Count(); ii++)
				{
					plane.Origin = facesHelper[ii].Item3;
					plane.AxisZ = facesHelper[ii].Item2;
					bool parallelFace = false;
					for (int j=ii+1; j < facesHelper.Count(); j++)
					{
						double d = plane.DistanceTo(facesHelper[j].Item3);
						if (System.Math.Abs(d) > minWallLength) continue;
						Vector3D v = facesHelper[j].Item2;
						if (System.Math.Abs(plane.AxisZ.X + v.X) > minWallLength) continue;
						if (System.Math.Abs(plane.AxisZ.Y + v.Y) > minWallLength) continue;
						if (System.Math.Abs(plane.AxisZ.Z + v.Z) > minWallLength) continue;
						parallelFace = true;
						break;
					}
					if (!parallelFace)
					{
						isCompatible = false;
						return result(true);
					}
				}

				// Reached only when no inclined face was collected, because one face returns
				// earlier and with two or more the last face has no later candidate.
				return result(false);
			}

			// Builds a wall frame. planeX's normal runs along the axis and planeY's normal is
			// horizontal and across it, so signed distances to them give each vertex's position
			// along and across the wall.
			Vector3D vX = new Vector3D(p0, p1); vX.Normalize();
			Plane planeX = new Plane(p0, vX);
			Plane planeY = new Plane(p0, Vector3D.Cross(vX,Vector3D.AxisZ));

			// These are sentinels, so the first measured distance replaces both bounds.
			double minDistOnX = double.MaxValue;
			double maxDistOnX = double.MinValue;
			double minDistOnY = double.MaxValue;
			double maxDistOnY = double.MinValue;

			List<Mesh> wallIndividualMeshes = new List<Mesh>();
			double wallMaxZ = double.MinValue;

			// The wall's own meshes supply its along-axis and cross-axis extents and its top
			// height wallMaxZ, which is used to filter roof meshes.
			BuildMeshesByIfcMesh(eh, entity as Entity, ref wallIndividualMeshes, null, null, false, null, minWallLength);
			foreach (var m in wallIndividualMeshes)
			{ 
				foreach(var v in m.Vertices)
				{
					if (v.Z > wallMaxZ) wallMaxZ = v.Z; // we collect many times this before loop
					SetMinMax(planeX.DistanceTo(v), ref minDistOnX, ref maxDistOnX);
					SetMinMax(planeY.DistanceTo(v), ref minDistOnY, ref maxDistOnY);
				}
			}

			List<Tuple<Point3D, Plane>> overlappedWallPoints = null;

			SymerixRoofGuidCache symerixRoofGuidCache = eh.RoofGuidCache;
			foreach (var symerixRoofGuid in symerixRoofGuidCache.GetGuids(eh.GetDatabase().Instances))
			{
				List<Mesh> individualMeshes = null;
				List<Mesh> modMeshes = null;
				// Roof meshes come from the shared GeometryCache when present; otherwise they are
				// built once and stored there for later calls.
				if (!eh.GeometryCache.GetData(symerixRoofGuid, out individualMeshes, out modMeshes))
				{
					individualMeshes = new List<Mesh>();
					Entity e = eh.GetIfcEntity(symerixRoofGuid) as Entity;
					BuildMeshes(eh, e, ref individualMeshes, ref modMeshes, null, false, null, minWallLength);
					eh.GeometryCache.AddData(symerixRoofGuid, individualMeshes, modMeshes); 
				}
				List<Mesh> belowZMesh = new List<Mesh>();
				// A roof mesh is kept if any of its vertices lies below the wall top; one such
				// vertex is enough to add it.
				foreach (var m in individualMeshes)
				{
					foreach (var v in m.Vertices)
					{
						if (v.Z >= wallMaxZ) continue;
						belowZMesh.Add (m);
						break;
					}
				}
				if (belowZMesh.Count() == 0) continue;
				double minDistOnX2 = double.MaxValue;
				double maxDistOnX2 = double.MinValue;
				double minDistOnY2 = double.MaxValue;
				double maxDistOnY2 = double.MinValue;
				double d = 0;
				foreach(var m in belowZMesh)
				{
					foreach(var v in m.Vertices)
					{
						d = planeX.DistanceTo(v);
						SetMinMax(d, ref minDistOnX2, ref maxDistOnX2);
						d = planeY.DistanceTo(v);
						SetMinMax(d, ref minDistOnY2, ref maxDistOnY2);
					}
				}
				// The two extents are compared in the wall's frame, and any disjoint range rules
				// the roof out. For example, a wall spanning 0 to 5 along the axis and a roof
				// starting at 5.2 give minDistOnX2 5.2 ≥ 5, so the roof is skipped.
				if (maxDistOnX2 <= minDistOnX) continue;
				if (minDistOnX2 >= maxDistOnX) continue;
				if (maxDistOnY2 <= minDistOnY) continue;
				if (minDistOnY2 >= maxDistOnY) continue;
				// possible overlap, inside the profile shaped area
				if (null == overlappedWallPoints)
				{
					overlappedWallPoints = new List<Tuple<Point3D, Plane>>();
					GetPlaneMids(wallIndividualMeshes, testBooleanClippingAlgo.parallelPlanes, overlappedWallPoints);
				}
				Point3D samplePoint = new Point3D(); // temp
				Vector3D v2 = new Vector3D(); // temp
				foreach(var p in overlappedWallPoints)
				{
					SetPointCoords3D(p.Item1, samplePoint);
					SetVectorCoords3D(p.Item2.AxisZ, v2);
					// The sample is moved 0.01 along the plane normal, flipped so the offset never
					// points downward, before each below-top roof mesh is tested for containment.
					v2 *= 0.01; // we need to take inside, same other repeated code
					if (v2.Z < 0)
					{
						v2.Negate();
					}
					samplePoint += v2;
					foreach (var m in belowZMesh)
					{
						if (!m.IsPointInside(samplePoint)) continue;
						isCompatible = true;
						break;
					}
				}
			}
			// Returns true once all roofs have been checked. isCompatible is true only if some
			// roof mesh contained a sample point, or if an earlier branch set it.
			return result(true);
		}

		/// <summary>
		/// An ordering comparer that hands the stored tolerance and both values to Utility.Compare.
		/// </summary>
		public class DoubleCmp : IComparer<double>
		{
			double m_eps;

			public DoubleCmp(double eps)
			{
				m_eps = eps;
			}

			public int Compare(double valueA, double valueB)
			{
				return Utility.Compare(m_eps, valueA, valueB);
			}
		}

		/// <summary>
		/// Treats values as equal when they differ by less than the precision. GetHashCode snaps a
		/// value to the nearest multiple of the precision; with precision 0.1, the value 1.23
		/// becomes round(12.3) × 0.1 = 1.2 before hashing.
		/// </summary>
		public class DoubleComparerWithPrecision : IEqualityComparer<double>
		{
			private readonly double _precision;

			public DoubleComparerWithPrecision(double precision)
			{
				_precision = precision;
			}
			public bool Equals(double x, double y)
			{
				return System.Math.Abs(x - y) < _precision;
			}

			public int GetHashCode(double obj)
			{
				return (System.Math.Round(obj / _precision) * _precision).GetHashCode();
			}
		}

		/// <summary>
		/// Compares X first, then Y, then Z, each with the stored tolerance, and moves to the next
		/// coordinate only on a tie.
		/// </summary>
		public class Vector3DCmp : IComparer<Vector3D>
		{
			double m_eps;

			public Vector3DCmp(double eps)
			{
				m_eps = eps;
			}

			public int Compare(Vector3D pointA, Vector3D pointB)
			{
				int diff = Utility.Compare(m_eps, pointA.X, pointB.X);

				if (diff == 0)
				{
					diff = Utility.Compare(m_eps, pointA.Y, pointB.Y);

					if (diff == 0)
					{
						diff = Utility.Compare(m_eps, pointA.Z, pointB.Z);
					}
				}

				return diff;
			}
		}

		/// <summary>
		/// Orders 2D points by X, then Y, each with the stored tolerance.
		/// </summary>
		public class Point2DCmp : IComparer<Point2D>
		{
			double m_eps;

			public Point2DCmp(double eps)
			{
				m_eps = eps;
			}

			public int Compare(Point2D pointA, Point2D pointB)
			{
				int diff = Utility.Compare(m_eps, pointA.X, pointB.X);

				if (diff == 0)
				{
					diff = Utility.Compare(m_eps, pointA.Y, pointB.Y);
				}

				return diff;
			}
		}

		/// <summary>
		/// Orders 3D points by X, then Y, then Z, each with the stored tolerance.
		/// </summary>
		public class Point3DCmp : IComparer<Point3D>
		{
			double m_eps;

			public Point3DCmp(double eps)
			{
				m_eps = eps;
			}

			public int Compare(Point3D pointA, Point3D pointB)
			{
				int diff = Utility.Compare(m_eps, pointA.X, pointB.X);

				if (diff == 0)
				{
					diff = Utility.Compare(m_eps, pointA.Y, pointB.Y);

					if (diff == 0)
					{
						diff = Utility.Compare(m_eps, pointA.Z, pointB.Z);
					}
				}

				return diff;
			}
		}

		/// <summary>
		/// Tests whether an opening mesh straddles a wall's axis. Init stores either a straight
		/// axis (start, end and 2D direction) or an arc, and sets init only on success.
		/// GetWallOpeningOverlap refuses to run until that has happened.
		/// </summary>
		public class WallOpeningOverlapAlgo
		{
			/// <summary>
			/// A non-null arcAxis sends GetWallOpeningOverlap down the circle-intersection branch
			/// instead of the side-counting branch.
			/// </summary>
			Arc arcAxis;
			Vector2D wallDirection2D;
			Point3D wallStartPoint;
			Point3D wallEndPoint;

			bool init;

			public bool Init(
				SymerixEyeshot.EventHandlerIfc eh,
				IIfcEntity wallEntity
				)
			{
				try
				{
					double epsVal = 1e-5;
					if (null == wallEntity)
					{
						Assert(false);
						return false;
					}

					// Only the first axis is used; an axis shorter than 1e-5 fails Init.
					if (null != wallEntity.Axes && wallEntity.Axes.Count > 0)
					{
						// Single Axes line should be no more than one and axes obtained by symerixBuild should be consistent

						// axes (first/and only one) is valid until this point
						if (wallEntity.Axes[0].Length() < epsVal)
						{
							return false;
						}

						LinearPath linearPath = wallEntity.Axes[0] as LinearPath;
						if (null != linearPath)
						{
							// A polyline axis is accepted only as a single segment of exactly two
							// vertices.
							if (2 != linearPath.Vertices.Length) return false;

							wallDirection2D = new Vector2D(linearPath.Vertices[0], linearPath.Vertices[1]);

							wallStartPoint = linearPath.Vertices[0];
							wallEndPoint = linearPath.Vertices[1];
						}
						else
						{
							Line line = wallEntity.Axes[0] as Line;
							if (null != line)
							{
								wallDirection2D = new Vector2D(line.StartPoint, line.EndPoint);
								wallStartPoint = line.StartPoint;
								wallEndPoint = line.EndPoint;
							}
							else
							{
								Arc arc = wallEntity.Axes[0] as Arc;
								if (null != arc)
								{
									arcAxis = arc;
									wallStartPoint = arc.StartPoint;
									wallEndPoint = arc.EndPoint;
								}
								else
								{
									return false;
								}
							}
						}
					}
					else
					{
						// With no stored axes, the axis is derived from the element geometry, and
						// only a two-point result is accepted.
						List<Point3D> pts = new List<Point3D>();
						BuildingElementAxis(eh, wallEntity as Entity, ref pts, epsVal);

						// arc under construction

						if (2 == pts.Count)
						{
							wallStartPoint = pts[0];
							wallEndPoint = pts[1];
							wallDirection2D = new Vector2D(wallStartPoint, wallEndPoint);
						}
						else
						{
							return false; // just pop do not count as open
						}
					}
					// Set only after an axis was stored, so a failed Init leaves the object
					// unusable.
					init = true;
				}
				catch (Exception e)
				{
					Assert(e);
					return false;
				}
				return true;
			}

			public bool GetWallOpeningOverlap(
				Mesh openingMesh,
				out bool overlap)
			{
				overlap = false;
				if(!init)
				{
					Assert(false);
					return false;
				}
				try
				{	
					double epsVal = 1e-5;
					if (null == arcAxis)
					{
						// The x plane measures position along the wall from its start, and the y
						// plane gives the signed side of the axis.
						wallDirection2D.Normalize();
						Vector3D xDir = new Vector3D(wallDirection2D.X, wallDirection2D.Y, 0);
						Vector3D yDir = new Vector3D(-wallDirection2D.Y, wallDirection2D.X, 0);
						Plane xPlane = new Plane(wallStartPoint, xDir);
						Plane yPlane = new Plane(wallStartPoint, yDir);

						double wallLength = wallStartPoint.DistanceTo(wallEndPoint);

						int negativeVCount = 0;
						int positiveVCount = 0;
						int zeroVCount = 0;
						int xInWallCount = 0;

						for (int ii = 0; ii < openingMesh.Vertices.Length; ++ii)
						{
							double wallLengthDist = xPlane.DistanceTo(openingMesh.Vertices[ii]);
							// A vertex counts as within the wall's length when it lies at the
							// start within tolerance or strictly between start and end. With a
							// length of 4, a distance of 2.5 counts and 4.0 does not.
							if (System.Math.Abs(wallLengthDist) < epsVal || (wallLengthDist > 0 && wallLengthDist < wallLength))
							{
								++xInWallCount;
							}
							double wallWidthDist = yPlane.DistanceTo(openingMesh.Vertices[ii]);
							// Vertices are counted per side. The loop stops early once both sides
							// and one within-length vertex have been seen, which already decides
							// an overlap.
							if (System.Math.Abs(wallWidthDist) > epsVal)
							{
								if (wallWidthDist > 0) 
								{ 
									++positiveVCount;
									if (negativeVCount >0 && xInWallCount >0) break;
								}
								else 
								{
									++negativeVCount;
									if (positiveVCount > 0 && xInWallCount > 0) break;
								}
							}
							else
							{
								++zeroVCount;
							}
						}
						// Overlap needs at least one within-length vertex plus either vertices on
						// both sides, or vertices on one side with at least one on the axis plane.
						// Vertices lying only on the axis plane do not count.
						if (xInWallCount > 0)
						{
							if (negativeVCount > 0)
							{
								if (positiveVCount > 0)
								{
									overlap = true;
								}
								else
								{
									overlap = zeroVCount > 0;
								}
							}
							else
							{
								if (positiveVCount > 0)
								{
									overlap = zeroVCount > 0;
								}
							}
						}
					}
					else
					{
						// The clone's centre is set to Z 0 so the circle test can run in the XY
						// plane. Vertices within tolerance of the radius are skipped.
						Arc arcAxisProjected = (Arc)arcAxis.Clone();
						arcAxisProjected.Center.Z = 0;
						Line locLine = new Line(Point3D.Origin, Point3D.Origin);
						Point3D pointInsideArc = null;
						Point3D pointOutOfArc = null;
						int realOverlap = 0;
						for (int ii = 0; ii < openingMesh.Vertices.Length; ++ii)
						{
							double distance = Point2D.Distance(arcAxis.Center, openingMesh.Vertices[ii]);
							int signOfDistanceWRTArcRadius = Utility.Compare(epsVal, distance, arcAxis.Radius);
							if (signOfDistanceWRTArcRadius < 0)
							{
								if (null == pointInsideArc)
								{
									pointInsideArc = new Point3D();
								}
								pointInsideArc.X = openingMesh.Vertices[ii].X;
								pointInsideArc.Y = openingMesh.Vertices[ii].Y;
							}
							else if (signOfDistanceWRTArcRadius > 0)
							{
								if (null == pointOutOfArc)
								{
									pointOutOfArc = new Point3D();
								}
								pointOutOfArc.X = openingMesh.Vertices[ii].X;
								pointOutOfArc.Y = openingMesh.Vertices[ii].Y;
							}
							else
							{
								continue;
							}
							// Once an inside and an outside vertex have both been seen, the
							// segment between the latest pair is tested against the projected
							// circle, and a hit marks an overlap.
							if (null != pointInsideArc && null != pointOutOfArc)
							{
								SetPointCoords3D(pointInsideArc, locLine.StartPoint);
								SetPointCoords3D(pointOutOfArc, locLine.EndPoint);
								Point3D intPoint1;
								Point3D intPoint2;
								if (Utility.IntersectionLineCircle(locLine.Primitive, arcAxisProjected.Primitive, Plane.XY, out intPoint1, out intPoint2))
								{
									++realOverlap;
									break;
								}
							}
						}
						if (realOverlap > 0)
						{
							overlap = true;
						}
					}

					// True means the test completed and overlap holds the answer; an exception is
					// passed to Assert and gives false.
					return true;
				}
				catch(Exception e)
				{
					Assert(e);
				}

				return false;
			}
		}

		public class WidthHeight
		{
			public double Width { get; set; }
			public double Height { get; set; }
		};

		/// <summary>
		/// Holds a mesh face's area, normals, outer contour in world and plane coordinates, and the
		/// transforms between those two frames.
		/// </summary>
		public class FaceData
		{
			public double area;
			public Vector3D normal = new Vector3D();
			public Vector3D invNormal;
			public int faceIdx;
			public List<Point3D> WcsOuterContour { get; } = new List<Point3D>();
			public List<Point3D> PlaneOuterContour { get; } = new List<Point3D>();
			public Transformation WcsToPcs { get; set; }
			public Transformation PcsToWcs { get; set; }
			public Polygon2D wcsPolygon;
			/// <summary>
			/// Build this only after WcsOuterContour is filled; the polygon's bounding rectangle is
			/// updated right away.
			/// </summary>
			public void CreateWcsPolygon2D()
			{
				wcsPolygon = new Polygon2D(GetPoint2DListClone(WcsOuterContour));
				wcsPolygon.UpdateBoundingRect();
			}
			/// <summary>
			/// Negates Utility.Compare with a 1e-5 tolerance, so sorting with it reverses that
			/// ordering and treats areas within tolerance as equal.
			/// </summary>
			public static int DescendingAreaCmp(FaceData dataA, FaceData dataB)
			{
				return -Utility.Compare(1e-5, dataA.area, dataB.area);
			}
		};

		/// <summary>
		/// Links an IFC product to its meshes, its wall data, and related opening and door or
		/// window records.
		/// </summary>
		class DwoData
		{
			public Xbim.Ifc4.Interfaces.IIfcProduct Product { get; set; }
			public List<Mesh> IndividualMeshes { get; set; }
			public WallData WallData { get; set; }
			public DwoData OpeningData { get; set; }
			public DwoData DoorWndData { get; set; }
			private System.Nullable<double> m_minZ;

			public bool Ignore { get; set; } // unsupported types and so like not implemented or inside a type

			public DwoData(Xbim.Ifc4.Interfaces.IIfcProduct productVal)
			{
				Product = productVal;
			}
			/// <summary>
			/// An attached opening's meshes take precedence over the product's own meshes.
			/// </summary>
			public List<Mesh> GetMeshes()
			{
				if (null != OpeningData)
				{
					return OpeningData.IndividualMeshes;
				}
				return IndividualMeshes;
			}
			/// <summary>
			/// The lowest vertex Z is cached after the first successful scan. It stays null, and is
			/// recomputed on the next call, when there are no meshes or no vertex was found.
			/// </summary>
			public System.Nullable<double> GetMinZ()
			{
				if (!m_minZ.HasValue)
				{
					List<Mesh> individualMeshes = GetMeshes();
					if (null != individualMeshes)
					{
						m_minZ = double.MaxValue;
						bool found = false;
						foreach (var mesh in individualMeshes)
						{
							foreach (var vertex in mesh.Vertices)
							{
								if (vertex.Z < m_minZ.Value)
								{
									m_minZ = vertex.Z;
									found = true;
								}
							}
						}
						if (!found)
						{
							m_minZ = null;
						}
					}
				}
				return m_minZ;
			}
		}

		partial class WallData
		{
			/// <summary>
			/// Pairs an IFC wall with its meshes and the minimum and maximum corners of its
			/// bounding box.
			/// </summary>
			public Xbim.Ifc4.Interfaces.IIfcWall Wall { get; set; }
			public List<Mesh> IndividualMeshes { get; set; }
			public Point3D BBoxMin { get; set; }
			public Point3D BBoxMax { get; set; }
		}
	}
}
