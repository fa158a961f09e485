using System;
using System.Collections.Generic;
using System.Linq;
using devDept.Eyeshot.Entities;
using devDept.Eyeshot.Translators;
using devDept.Geometry;
using Xbim.Ifc.Extensions;
using Entities = devDept.Eyeshot.Entities;
using Geometry = devDept.Geometry;
using Plane = devDept.Geometry.Plane;
using Utility = devDept.Geometry.Utility;

namespace garlaFen
{
  internal static partial class SymerixEyeshotGeometry
  {
    #region Percision

    /// <summary>
    /// Minimum xbim triangle area.
    /// </summary>
    public const double DefaultMinTriangleArea = 0.1;

    #endregion Percision

    #region Shape Type Test

    public static bool IsCylinder(garlaFen.SymerixEyeshot.EventHandlerIfc eventHandlerIfc, string guid, double eps)
    {
      IIfcEntity ifcEntity = eventHandlerIfc.GetIfcEntity(guid);
      List<Mesh> solidMeshes = new List<Mesh>();
      List<Mesh> freeSolidMeshes = new List<Mesh>();

      BuildMeshes(eventHandlerIfc, ifcEntity as Entity, ref solidMeshes, ref freeSolidMeshes, null, false, eps: eps);

      // The element must produce exactly one free solid mesh, and every XY section of that mesh
      // must pass the circularity test.
      return 1 == freeSolidMeshes.Count && SymerixEyeshotGeometry.IsCylinder(freeSolidMeshes[0], eps);
    }

    private static bool IsCylinder(Mesh mesh, double eps)
    {
      Plane xySectionPlane = GetXYSectionPlane(mesh);
      if (xySectionPlane == null) return false;

      // A mesh whose section yields no curves passes this loop and counts as a cylinder.
      var sectionCurves = mesh.Section(xySectionPlane, eps);
      foreach (var c in sectionCurves)
        if (false == IsCurveCircular(c, eps)) return false;
      return true;
    }

    public static Plane GetXYSectionPlane(Mesh mesh)
    {
      if (mesh == null) return null;

      mesh.UpdateBoundingBox();
      // The section plane runs through mid-height of the bounding box with a horizontal normal, so
      // only upright cylinders are detected.
      if (mesh.BoxMin == null) return null;

      // create XY section plane at mesh center (aproximated with bbox)
      return new Plane(
        new Point3D(
          mesh.BoxMin.X,
          mesh.BoxMin.Y,
          (new Segment3D(mesh.BoxMin, new Point3D(mesh.BoxMin.X, mesh.BoxMin.Y, mesh.BoxMax.Z))).MidPoint.Z),
        Vector3D.AxisZ);
    }

    public static bool IsCurveRounded(Entities.ICurve icurve)
    {
      Entities.LinearPath linearPath = icurve as Entities.LinearPath;

      if (linearPath != null)
        return IsCurveRounded(linearPath);
      else if (icurve is Entities.Curve)
        return true;
      else
      {
        Entities.CompositeCurve compositeCurve = icurve as Entities.CompositeCurve;
        if (compositeCurve != null)
        {
          foreach (Entities.ICurve c in compositeCurve.GetIndividualCurves())
            if (IsCurveRounded(c))
              return true;
        }
      }

      return false;
    }

    public static bool IsCurveRounded(Entities.LinearPath linearPath)
    {
      double cornerTurnMin = 0.3; // 17.1831 degrees
      int cornerCountMin = 5;

      int cornerTurns = 0;
      List<Point3D> points = linearPath != null ? linearPath.Vertices.ToList() : null;
      // Paths with fewer than ten vertices are never treated as rounded or circular.
      if (points == null || points.Count < 10)
        return false; // to few points

      // first rough test for circularity
      for (int i = 2; i < points.Count; i++)
      {
        Vector3D v0 = new Vector3D(points[i - 1].X - points[i - 2].X, points[i - 1].Y - points[i - 2].Y, (points[i - 1].Z - points[i - 2].Z));
        Vector3D v1 = new Vector3D(points[i].X - points[i - 1].X, points[i].Y - points[i - 1].Y, (points[i].Z - points[i - 1].Z));
        v0.Normalize();
        v1.Normalize();
        // A cross product of unit vectors with length up to 0.3 counts as a small turn. Five
        // consecutive small turns make the path rounded, and a single sharp corner resets the
        // count.
        if (Vector3D.Cross(v0, v1).Length <= cornerTurnMin)
        {
          ++cornerTurns;
          if (cornerTurns >= cornerCountMin) return true;
        }
        else
          cornerTurns = 0;
      }

      return false;
    }

    public static bool IsCurveCircular(Entities.ICurve icurve, double eps)
    {
      Entities.LinearPath linearPath = icurve as Entities.LinearPath;

      if (linearPath != null)
        return IsCurveCircular(linearPath, eps);
      else if (icurve is Entities.Curve)
        return true;
      else
      {
        Entities.CompositeCurve compositeCurve = icurve as Entities.CompositeCurve;
        if (compositeCurve != null)
        {
          foreach (Entities.ICurve c in compositeCurve.GetIndividualCurves())
            if (IsCurveCircular(c, eps))
              return true;
        }
      }

      return false;
    }

    public static bool IsCurveCircular(Entities.LinearPath linearPath, double eps)
    {
      double aVal = 0.0;

      List<Point3D> points = linearPath != null ? linearPath.Vertices.ToList() : null;
      if (points == null || points.Count < 10)
        return false; // to few points

      // first rough test for circularity
      for (int i = 0; i < (points.Count - 3); i++)
      {
        Point3D pointA = points[i];
        Point3D pointB = points[i + 1];
        Point3D pointC = points[i + 2];

        Vector3D vectorAB = (pointB - pointA).AsVector;
        Vector3D vectorBC = (pointC - pointB).AsVector;

        // This is the signed XY turn angle between consecutive segments; Z is ignored.
        double aValNext = Math.Atan2((vectorAB.X * vectorBC.Y) - (vectorAB.Y * vectorBC.X), (vectorAB.X * vectorBC.X) + (vectorAB.Y * vectorBC.Y));

        // angleAB is the interior angle at B. Every later vertex must stay within 0.3 radians of
        // the first angle, as on a regular polygon.
        double angleAB = Utility.PI - aValNext;
        if (i == 0)
        {
          aVal = angleAB;
        }
        else
        {
          if (Math.Abs(angleAB - aVal) > 0.3)
            return false;
        }
      }

      return true;
    }

    #endregion Shape Type Test

    #region Math2D

    /// <summary>
    /// Returns a vector normal to a triangle defined by three points.
    /// The implementation (normal vector) is based on right hand rule:
    /// <para>vN = normalize(cross(pointB - pointA, pointC - pointA))</para>
    /// </summary>
    /// <param name="eps"></param>
    /// <param name="pointA"></param>
    /// <param name="pointB"></param>
    /// <param name="pointC"></param>
    /// <param name="normal"></param>
    /// <returns></returns>
    public static bool GetTriangleNormal(in double eps, in Point3D pointA, in Point3D pointB, in Point3D pointC, Vector3D normal)
    {
      // The normal is written into the caller's vector and is only valid when true is returned.
      // Coincident or nearly parallel edges give false.
      if (AreEqual3D(eps, pointA, pointB) || AreEqual3D(eps, pointA, pointC) || AreEqual3D(eps, pointB, pointC))
        return false;

      Vector3D AB = (pointB - pointA).AsVector;
      Vector3D AC = (pointC - pointA).AsVector;

      if (AB.Normalize() && AC.Normalize())
      {
        // AB and AC are unit vectors at this point, so 0.01 acts as an angle tolerance rather than
        // a length tolerance.
        if (!Vector3D.AreParallel(AB, AC, 0.01))
        {
          SetVectorCoords3D(Vector3D.Cross(AB, AC), normal);
          if (normal.Normalize()) return true;
        }
      }

      return false;
    }

    #endregion Math2D

    #region SymerixEyeshot Geometry

    public static void Assert(bool condition)
    {
    }
    public static void Assert(Exception ex)
    {
    }
    /// <summary>
    /// Check if 2D points are positionally equal with epsilon(eps) delta.
    /// </summary>
    /// <param name="pointA"></param>
    /// <param name="pointB"></param>
    /// <param name="eps"></param>
    /// <returns></returns>
    public static bool AreEqual2D(double eps, Point2D pointA, Point2D pointB)
    {
      return Utility.Compare(eps, pointA.X, pointB.X) == 0 && Utility.Compare(eps, pointA.Y, pointB.Y) == 0;
    }

    /// <summary>
    /// Check if 3D points are positionally equal with epsilon(eps) delta.
    /// </summary>
    /// <param name="eps"></param>
    /// <param name="pointA"></param>
    /// <param name="pointB"></param>
    /// <returns></returns>
    public static bool AreEqual3D(double eps, Point3D pointA, Point3D pointB)
    {
      return AreEqual2D(eps, pointA, pointB) && Utility.Compare(eps, pointA.Z, pointB.Z) == 0;
    }

    /// <summary>
    /// Checks if 2D vectors are positionally equal with epsilon(eps) delta.
    /// </summary>
    /// <param name="eps"></param>
    /// <param name="vecA"></param>
    /// <param name="vecB"></param>
    /// <returns></returns>
    public static bool AreEqual2D(double eps, Vector2D vecA, Vector2D vecB)
    {
      return Utility.Compare(eps, vecA.X, vecB.X) == 0 && Utility.Compare(eps, vecA.Y, vecB.Y) == 0;
    }

    /// <summary>
    /// Checks if 3D vectors are positionally equal with epsilon(eps) delta.
    /// </summary>
    /// <param name="eps"></param>
    /// <param name="vecA"></param>
    /// <param name="vecB"></param>
    /// <returns></returns>
    public static bool AreEqual3D(double eps, Vector3D vecA, Vector3D vecB)
    {
      return AreEqual2D(eps, vecA, vecB) && Utility.Compare(eps, vecA.Z, vecB.Z) == 0;
    }

    public static void SetPointCoords2D(Point2D src, Point2D dest)
    {
      dest.X = src.X;
      dest.Y = src.Y;
    }

    public static void SetPointCoords3D(Point3D src, Point3D dest)
    {
      dest.X = src.X;
      dest.Y = src.Y;
      dest.Z = src.Z;
    }

    public static void SetVectorCoords2D(Vector2D src, Vector2D dest)
    {
      dest.X = src.X;
      dest.Y = src.Y;
    }

    public static void SetVectorCoords3D(Vector3D src, Vector3D dest)
    {
      dest.X = src.X;
      dest.Y = src.Y;
      dest.Z = src.Z;
    }

    /// <summary>
    /// Whole vector length as substraction of points dst and src:
    /// <para>vec = dst - src</para>
    /// </summary>
    /// <param name="src"></param>
    /// <param name="dest"></param>
    /// <param name="vec"></param>
    public static void SetVector(Point3D src, Point3D dest, Vector3D vec)
    {
      vec.X = dest.X - src.X;
      vec.Y = dest.Y - src.Y;
      vec.Z = dest.Z - src.Z;
    }

    /// <summary>
    /// Creates polygon Region.
    /// </summary>
    /// <param name="points"></param>
    /// <param name="eps"></param>
    /// <returns>Returns instance of Region, null if Region could not be created.</returns>
    public static Entities.Region CreatePolygonRegion3D(Point3D[] points, double eps)
    {
      if (points.Length < 3)
      {
        SymerixEyeshotGeometry.Assert(false);
        return null;
      }

      // Region constructor will throw exception if start and end is the same.
      Point3D[] pnts = points;
      int nEndPnt = points.Length - 1;
      // Trailing points equal to the first point within eps are dropped, so a closed ring such as
      // A,B,C,A becomes A,B,C before Region.CreatePolygon is called.
      while (nEndPnt >= 0)
      {
        if (!AreEqual3D(eps, points[0], points[nEndPnt]))
          break;
        nEndPnt--;
      }

      // check and correct for degenerated polygon
      if (nEndPnt < 2)
      {
        Assert(false);
        return null;
      }
      // The input array is copied only when points were trimmed; otherwise the caller's array is
      // passed through.
      if (nEndPnt != points.Length - 1)
      {
        pnts = new Point3D[nEndPnt + 1];
        Array.Copy(points, pnts, pnts.Length);
      }

      try
      {
        return Entities.Region.CreatePolygon(pnts);
      }
      catch (Exception ex)
      {
        Assert(ex);
      }

      return null;
    }

    /// <summary>
    /// Creates polygon Region.
    /// </summary>
    /// <param name="points"></param>
    /// <param name="eps"></param>
    /// <returns>Returns instance of Region, null if Region could not be created.</returns>
    public static Entities.Region CreatePolygonRegion2D(Point2D[] points, double eps)
    {
      if (points.Length < 3)
      {
        SymerixEyeshotGeometry.Assert(false);
        return null;
      }

      // Region constructor will throw exception if start and end is the same.
      Point2D[] pnts = points;
      int nEndPnt = points.Length - 1;
      // This is the same trimming rule as the 3D version, with equality tested on X and Y only.
      while (nEndPnt >= 0)
      {
        if (!AreEqual2D(eps, points[0], points[nEndPnt]))
          break;
        nEndPnt--;
      }

      // check and correct for degenerated polygon
      if (nEndPnt < 2)
      {
        Assert(false);
        return null;
      }
      if (nEndPnt != points.Length - 1)
      {
        pnts = new Point2D[nEndPnt + 1];
        Array.Copy(points, pnts, pnts.Length);
      }

      try
      {
        return Entities.Region.CreatePolygon(pnts);
      }
      catch (Exception ex)
      {
        Assert(ex);
      }

      return null;
    }

    /// <summary>
    /// Creates clone of List of Point3D objects.
    /// </summary>
    /// <param name="src"></param>
    /// <returns></returns>
    private static List<Point3D> GetPoint3DListClone(List<Point3D> src)
    {
      List<Point3D> dest = new List<Point3D>();
      for (int i = 0; i < src.Count; i++)
        dest.Add(src[i].Clone() as Point3D);
      return dest;
    }

    /// <summary>
    /// Creates clone of List of Point2D objects from List of Point3D objects.
    /// </summary>
    /// <param name="src"></param>
    /// <returns></returns>
    private static List<Point2D> GetPoint2DListClone(List<Point3D> src)
    {
      List<Point2D> dest = new List<Point2D>();
      for (int i = 0; i < src.Count; i++)
        dest.Add(src[i].Clone() as Point2D);
      return dest;
    }

    /// <summary>
    /// Returns closes point to refPoint from input points list.
    /// </summary>
    /// <param name="refPoint"></param>
    /// <param name="points"></param>
    /// <returns></returns>
    private static Point3D GetClosestPoint(Point3D refPoint, List<Point3D> points)
    {
      // The list must not be empty. On ties the earliest point wins.
      double minDist = Point3D.DistanceSquared(refPoint, points[0]);

      double dist = 0.0;
      int minIdx = 0;
      for (int i = 1; i < points.Count; i++)
      {
        dist = Point3D.DistanceSquared(refPoint, points[i]);
        if (dist < minDist)
        {
          minDist = dist;
          minIdx = i;
        }
      }
      return points[minIdx];
    }

    /// <summary>
    /// Vector3D as result of perpendicular vector to input 2D vector in left direction:
    /// <para>result: (-vec.Y, vec.X)</para>
    /// </summary>
    /// <param name="vec"></param>
    /// <returns></returns>
    private static Vector3D LeftOrtho(Vector2D vec)
    {
      return new Vector3D(-vec.Y, vec.X, 0.0);
    }

    /// <summary>
    /// Vector3D as result of perpendicular vector to input 2D vector in right direction:
    /// <para>result: (vec.Y, -vec.X)</para>
    /// </summary>
    /// <param name="vec"></param>
    /// <returns></returns>
    private static Vector3D RightOrtho(Vector2D vec)
    {
      return new Vector3D(vec.Y, -vec.X, 0.0);
    }

    /// <summary>
    /// Returns point inside triangle defined with input points A, B and C.
    /// </summary>
    /// <param name="pointA"></param>
    /// <param name="pointB"></param>
    /// <param name="pointC"></param>
    /// <returns></returns>
    public static Point3D GetPointInsideTriangle(Point3D pointA, Point3D pointB, Point3D pointC)
    {
      // This is the midpoint between A and the midpoint of BC, which lies strictly inside any
      // nondegenerate triangle.
      return Point3D.MidPoint(pointA, Point3D.MidPoint(pointB, pointC));
    }

    /// <summary>
    /// Returns point inside triangle defined with input points array and indexes (triangle) of points.
    /// </summary>
    /// <param name="points"></param>
    /// <param name="triangle"></param>
    /// <returns></returns>
    public static Point3D GetPointInsideTriangle(Point3D[] points, IndexTriangle triangle)
    {
      return GetPointInsideTriangle(points[triangle.V1], points[triangle.V2], points[triangle.V3]);
    }

    /// <summary>
    /// Returns plane distances for given points.
    /// </summary>
    /// <param name="plane"></param>
    /// <param name="points"></param>
    /// <param name="minDist"></param>
    /// <param name="maxDist"></param>
    /// <returns>Flag if output values are valid/returned.</returns>
    public static bool GetPlaneDistances(Plane plane, IEnumerable<Point3D> points, out double minDist, out double maxDist)
    {
      // When the sequence is empty the out values keep the MaxValue and MinValue sentinels, and
      // false tells the caller to ignore them.
      minDist = double.MaxValue;
      maxDist = double.MinValue;
      double checkDist = 0;
      int count = 0;
      foreach (var refPoint in points)
      {
        checkDist = plane.DistanceTo(refPoint);

        if (minDist > checkDist)
          minDist = checkDist;
        if (maxDist < checkDist)
          maxDist = checkDist;
        count++;
      }
      return count > 0;
    }

    /// <summary>
    /// Removes points in curve(path) (creates new point list) until first
    /// self intersecting point (if any).
    /// </summary>
    /// <param name="path"></param>
    /// <param name="points"></param>
    /// <param name="eps"></param>
    public static void GetNonSelfintersectingPoints(Entities.LinearPath path, List<Point3D> points, double eps)
    {
      points.Clear();
      if (path == null) return;

      SortedSet<Point3D> pointSet = new SortedSet<Point3D>(new SymerixEyeshotGeometry.Point3DCmp(eps));
      int nCnt = path.Vertices.Length;
      for (int i = 0; i < nCnt; i++)
      {
        // The last vertex is never tested, so a closing point equal to the start is always
        // appended. A repeated vertex removes the points added after its first occurrence and
        // keeps the earlier copy, which cuts out the loop.
        if (i < nCnt - 1 && pointSet.Contains(path.Vertices[i]))
        {
          // Point is already in points list (self intersecting), remove and close list.
          for (int j = points.Count - 1; j > 0; j--)
          {
            if (AreEqual3D(eps, path.Vertices[i], points[j])) break;
            pointSet.Remove(points[j]);
            points.RemoveAt(j);
          }
          continue;
        }

        points.Add(path.Vertices[i].Clone() as Point3D);
        pointSet.Add(path.Vertices[i]);
      }
    }

    /// <summary>
    /// Values within eps of zero are not negative, e.g. -1e-9 with eps 1e-6.
    /// </summary>
    public static bool IsNegative(double eps, double value)
    {
      return Math.Abs(value) > eps && value < 0.0;
    }

    /// <summary>
    /// Calulates minimum and maximum Z coordinate from mesh (Mesh)
    /// list vertices coords.
    /// </summary>
    /// <param name="meshes"></param>
    /// <param name="minZ"></param>
    /// <param name="maxZ"></param>
    /// <returns>TRUE if at least one point exists, otherwise FALSE.</returns>
    public static bool GetMeshesZ(IEnumerable<Mesh> meshes, out double minZ, out double maxZ)
    {
      // The sentinels remain when no mesh has any vertices, which is why the vertex count is
      // returned.
      minZ = double.MaxValue;
      maxZ = double.MinValue;
      int nCnt = 0;
      foreach (var mesh in meshes)
      {
        foreach (var point in mesh.Vertices)
        {
          if (minZ > point.Z) minZ = point.Z;
          if (maxZ < point.Z) maxZ = point.Z;
          nCnt++;
        }
      }
      return nCnt > 0;
    }

    /// <summary>
    /// Get coordinate system.
    /// </summary>
    /// <param name="m"></param>
    /// <param name="origin"></param>
    /// <param name="xAxis"></param>
    /// <param name="yAxis"></param>
    /// <param name="zAxis"></param>
    /// <returns></returns>
    public static bool GetCoordinateSystem(Xbim.Common.Geometry.XbimMatrix3D m, out Point3D origin, out Vector3D xAxis, out Vector3D yAxis, out Vector3D zAxis)
    {
      // The rows of the matrix are read as the axes and the fourth row as the translation;
      // the method always returns true.
      xAxis = new Vector3D(m.M11, m.M12, m.M13); // M11, M12, M13
      yAxis = new Vector3D(m.M21, m.M22, m.M23); // M21, M22, M23
      zAxis = new Vector3D(m.M31, m.M32, m.M33); // M31, M32, M33
      origin = new Point3D(m.M41, m.M42, m.M43); // M41, M42, M43
      return true;
    }

    public static bool GetCoordinateSystem(in Xbim.Ifc.IfcStore model, string guid, out Point3D origin, out Vector3D xAxis, out Vector3D yAxis, out Vector3D zAxis)
    {
      origin = null;
      xAxis = null;
      yAxis = null;
      zAxis = null;
      if (null == model || string.IsNullOrEmpty(guid))
      {
        Assert(false);
        return false;
      }

      try
      {
        // FirstOrDefault returns null for an unknown guid, and the resulting exception is caught
        // so the method returns false.
        var tx = model.Instances.OfType<Xbim.Ifc4.Interfaces.IIfcProduct>().FirstOrDefault(
          p => string.Equals(p.GlobalId, guid, StringComparison.Ordinal)).ObjectPlacement.ToMatrix3D();

        SymerixEyeshotGeometry.GetCoordinateSystem(tx, out origin, out xAxis, out yAxis, out zAxis);
        return true;
      }
      catch (Exception ex)
      {
        Assert(ex);
      }

      return false;
    }

    /// <summary>
    /// Verifies 2D sections by comparing section points bounding box
    /// with input mesh bouding box (only 2D X and Y coordinates).
    /// </summary>
    /// <param name="mesh"></param>
    /// <param name="rings"></param>
    /// <param name="eps"></param>
    /// <returns></returns>
    public static bool VerifySection2DBBox(Mesh mesh, IList<List<Point3D>> rings, double eps)
    {
      if (mesh == null || rings == null)
      {
        Assert(false);
        return false;
      }

      // check if section bounding box is equal with mesh BBox
      List<Point3D> vertCoords = new List<Point3D>();
      foreach (var ring in rings)
        vertCoords.AddRange(ring);

      // to few vertices to be verified
      bool isBoundContained = false;
      if (vertCoords.Count <= 2)
        return isBoundContained;

      Utility.BoundingBox(vertCoords, out Point3D minVert, out Point3D maxVert);
      if (null == minVert || null == maxVert)
      {
        return false;
      }

      mesh.UpdateBoundingBox();
      if (null == mesh.BoxMin || null == mesh.BoxMax)
      {
        return false;
      }

      isBoundContained =
        AreEqual2D(eps, mesh.BoxMin, minVert) &&
        AreEqual2D(eps, mesh.BoxMax, maxVert);

      return isBoundContained;
    }

    /// <summary>
    /// Returns wall axis transformation for wall mesh.
    /// </summary>
    /// <param name="eh"></param>
    /// <param name="guid">Wall guid</param>
    /// <param name="mesh">Wall top mesh.</param>
    /// <param name="eps"></param>
    /// <returns></returns>
    public static Transformation GetWallAxisTransform(garlaFen.SymerixEyeshot.EventHandlerIfc eh, string guid, Mesh mesh, double eps)
    {
      if (!SymerixEyeshotGeometry.GetWallAxis(eh, guid, eps, out Point3D p1, out Point3D p2, out Point3D arcCenter))
      {
        List<Point3D> axis = new List<Point3D>();
        BuildingElementAxis(eh, mesh, ref axis, eps);
        if (axis.Count == 2)
        {
          p1 = axis[0];
          p2 = axis[1];
        }
      }
      else if (arcCenter != null)
        return null;

      Transformation tx = null;
      if (p1 != null)
      {
        // When p1 and p2 coincide the vector cannot be normalized and the result stays null.
        Vector3D normal = new Vector3D(p1, p2);
        // Only the horizontal direction of the axis is used, so the frame always keeps world Z as
        // its third axis.
        normal.Z = 0.0;

        if (normal.Normalize())
        {
          Vector3D ortho = Vector3D.Cross(normal, Vector3D.AxisZ);
          if (ortho.Normalize())
          {
            // This changes the Z of p1 in place, which is the point returned by the axis lookup.
            p1.Z = 0.0;
            tx = new Transformation(p1, normal, ortho, Vector3D.AxisZ);
          }
        }

        SymerixEyeshotGeometry.Assert(tx != null);
      }

      return tx;
    }


    public static bool GetWallSectionFromTop(garlaFen.SymerixEyeshot.EventHandlerIfc eh, string guid, ref List<List<Point3D>> rings, double eps)
    {
      // The caller's list is emptied first so that any failing path leaves it empty and not stale.
      if (rings != null)
        rings.Clear();

      var ifcEntity = eh.GetIfcEntity(guid);
      if (ifcEntity == null)
        return false;

      try
      {
        List<Tuple<Mesh, Entity, List<int>>> solidMeshes = new List<Tuple<Mesh, Entity, List<int>>>();
        List<Mesh> freeSolidMeshes = new List<Mesh>();
        List<int> section = new List<int>();

        bool withBlockMerge = false;
        BuildMeshesByBlock(eh, ifcEntity as Entity, ref solidMeshes, ref freeSolidMeshes, ref withBlockMerge);
        if (freeSolidMeshes.Count == 0)
          return false;

        // align the wall Y axis Vertical (Y axis Horizontal)
        Transformation invTx = GetWallAxisTransform(eh, guid, freeSolidMeshes[0], eps);
        if (invTx != null)
        {
          // The wall is moved into its own axis frame with the inverse so the top face can be
          // found there; the second Invert restores invTx so the rings can be mapped back to model
          // space afterwards.
          invTx.Invert();
          freeSolidMeshes[0].TransformBy(invTx);
          invTx.Invert();
        }

        freeSolidMeshes[0].Weld(eps);
        freeSolidMeshes[0].UpdateBoundingBox();

        var faces = new List<List<int>>();
        GetFaces(freeSolidMeshes[0], faces);
        var upRegions = GetUpRegions(freeSolidMeshes[0], faces, eps);
        // Exactly one up-facing region is required; zero or several regions return false and leave
        // rings empty.
        if (upRegions != null && 1 == upRegions.Count)
        {
          if (rings == null)
            rings = new List<List<Point3D>>();
          for (int i = 0; i < upRegions.Count; i++)
          {
            for (int j = 0; j < upRegions[i].ContourList.Count; j++)
            {
              var linearPath = upRegions[i].ContourList[j] as Geometry.Entities.GLinearPath;
              if (linearPath != null)
              {
                var indices = GetNonCollinearPointsIndexes(linearPath, eps);
                if (indices != null && indices.Count >= 3)
                {
                  List<Point3D> ring = new List<Point3D>();
                  for (int k = 0; k < indices.Count; k++)
                  {
                    ring.Add(linearPath.Vertices[indices[k]].Clone() as Point3D);
                  }

                  if (false == Utility.IsPolygonDegenerated(ring))
                    rings.Add(ring);
                }
              }
            }
          }

          // verify sections by comparing with mesh 2D bounding box
          var reTest = VerifySection2DBBox(freeSolidMeshes[0], rings, 1e-3);
          if (false == reTest)
            rings.Clear();
          else if (invTx != null)
          {
            foreach (var ring in rings)
            {
              foreach (var point in ring)
              {
                point.TransformBy(invTx);
              }
            }
          }
          return rings.Count > 0;
        }
      }
      catch (Exception ex)
      {
        Assert(ex);
      }

      return false;
    }

    public static bool GetWallSection(garlaFen.SymerixEyeshot.EventHandlerIfc eventHandlerIfc, string guid, System.Collections.Specialized.StringCollection holeGuids, double sectionAtWallHeightPercent, ref List<Point3D> points, double eps)
    {
      Entity wallEntity = eventHandlerIfc.GetIfcEntity(guid) as Entity;
      List<Mesh> solidMeshes = new List<Mesh>();
      List<Mesh> freeSolidMeshes = new List<Mesh>();

      BuildMeshes(eventHandlerIfc, wallEntity, ref solidMeshes, ref freeSolidMeshes, null, false, eps: eps);
      if (freeSolidMeshes.Count == 0)
        return false;

      List<Entity> holeOpenings = new List<Entity>();
      foreach (var holeGuid in holeGuids)
      {
        var op = eventHandlerIfc.GetIfcEntity(holeGuid) as Entity;
        if (op != null) holeOpenings.Add(op);
      }

      AddModifiersNoMerge(eventHandlerIfc, holeOpenings, wallEntity, ref solidMeshes, eps);
      // This returns false only when the single-mesh condition and the empty opening result fail
      // together, so it still continues when either one holds.
      if (freeSolidMeshes.Count != 1 && solidMeshes.Count == 0)
        return false;

      Mesh mesh = freeSolidMeshes[0];
      mesh.Weld(eps);
      mesh.ComputeEdges();

      mesh.UpdateBoundingBox();

      // The cut height is measured from BoxMin.Z as a percentage of the box height; e.g. BoxMin.Z
      // = 0, BoxMax.Z = 3 and 50 percent put the plane at Z = 1.5. Values outside 0..100 place the
      // plane outside the mesh.
      Plane plane = new Plane(new Point3D(mesh.BoxMin.X, mesh.BoxMin.Y, mesh.BoxMin.Z) { Z = mesh.BoxMin.Z + mesh.BoxMin.DistanceTo(new Point3D(mesh.BoxMin.X, mesh.BoxMin.Y, mesh.BoxMax.Z)) * sectionAtWallHeightPercent / 100.0 }, Vector3D.AxisZ);

      List<Point3D> ptsSection = null;

      GetWallSectionByUnion(solidMeshes, plane, ref ptsSection, eps);

      // An existing list is refilled in place. A null list is replaced by the section result,
      // which may itself be null.
      if (points != null)
      {
        points.Clear();
        if (ptsSection != null)
          points.AddRange(ptsSection);
      }
      else
        points = ptsSection;

      // At least three points are required for a usable outline.
      return points != null && points.Count > 2;
    }


    #endregion // SymerixEyeshot Geometry
  }
}
