/*
 * Collects helper calls and caches used by the host program. GarlaFenUtils opens WinForms dialogs
 * owned by a native window handle, reads cost groups and property categories from a database path,
 * and unlocks the Eyeshot workspace with a retry. SymerixGeometryCache keeps a pair of mesh lists
 * for each GlobalId string. SymerixRoofGuidCache and SymerixWallCache build their result from an
 * IFC entity collection on the first call and return that same object until Reset, after which the
 * next call rebuilds from whatever collection it is given.
 */
#region Usings
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Graphics;
using Xbim.Common;
using Xbim.Ifc4.GeometricModelResource;
using Xbim.Ifc4.GeometryResource;
using Xbim.Ifc4.Interfaces;
#endregion

namespace garlaFen
{
	public class GarlaFenUtils
	{
		public interface IfcDrararenPropertyDialogCallback
		{
			bool ShowDialog(System.IntPtr parentHwnd, int gpdID, List<SymerixDrararenProperty> propList, out bool bDeleted);
			bool ShowDialog(System.IntPtr parentHwnd, List<SymerixDrararenProperty> propList);
			bool CommitChanges(List<SymerixDrararenProperty> propList);
		}

		public DialogResult ShowDialog(String dlgName, System.IntPtr parentHwnd)
		{
			DialogResult rResult = DialogResult.None;

			// Only the name "WindowList", compared without regard to case, opens a dialog; any
			// other name returns DialogResult.None and shows nothing.
			if(String.Compare(dlgName, "WindowList", true) == 0)
			{
				using(SymerixWindowList dlg = new SymerixWindowList())
					rResult = dlg.ShowDialog(Control.FromHandle(parentHwnd));
			}

			return rResult;
		}
		
		public DialogResult ShowCostGroupsDialog(String dbPath, System.IntPtr parentHwnd, String selectKGNr,
			out CostGroup selectedCostGroup)
		{
			using(SymerixCostGroupsDialog dlg = new SymerixCostGroupsDialog(dbPath))
			{
				// The preset is stored before ShowDialog, so the dialog's OnLoad can highlight it;
				// a null or empty number leaves no preset.
				if(null != selectKGNr && 0 < selectKGNr.Length)
					dlg.SelectCostGroup(selectKGNr);
				DialogResult rValue = dlg.ShowDialog(Control.FromHandle(parentHwnd));
				// The out value is filled only on OK, and even then it is null if no tree node was
				// selected; Cancel or closing gives null.
				selectedCostGroup = (rValue == DialogResult.OK) ? dlg.GetSelectedCostGroup() : null;
				return rValue;
			}
		}
		
		public DialogResult ShowDrararenPropertyDefsDialog(String dbPath, System.IntPtr parentHwnd, IfcDrararenPropertyDialogCallback propDlg)
		{
			using(SymerixDrararenPropertyCategoryDefs dlg = new SymerixDrararenPropertyCategoryDefs(dbPath, propDlg))
				return dlg.ShowDialog(Control.FromHandle(parentHwnd));
		}
		
		public List<SymerixDrararenCategory> GetDrararenCategories(String dbPath)
		{
			SymerixDrararenPropertyDefsDB dbDrararenPropDefs = new SymerixDrararenPropertyDefsDB(dbPath);
			return dbDrararenPropDefs.GetDrararenCategories();
		}

		public CostGroup GetCostGroup(String dbPath, String KGNr)
		{
			// The cost-group tree is a shared singleton, so asking for a different dbPath here
			// reloads it for every other caller too.
			CostGroupsTree costGroupsTree = CostGroupsTree.GetSingleton(dbPath);
			return costGroupsTree.GetCostGroup(KGNr);
		}

		/// <summary>
		/// Unlocks the Eyeshot control with the given serial number,
		/// trying up to two times.
		/// </summary>
		/// <param name="serialNumber">
		/// The Eyeshot serial number.
		/// </param>
		/// <returns>
		/// A boolean indicating success or failure.
		/// </returns>
		public static bool UnlockEyeshot(String serialNumber)
		{
			const int maxTrials = 2;
			bool rValue = false;
			// The loop ends after the first successful Unlock or after two failures; exceptions
			// are discarded, so the caller learns only true or false.
			for(int attempts = 0; attempts < maxTrials && !rValue; ++ attempts)
			{
				try
				{
					devDept.LicenseManager.Unlock(typeof(Workspace), serialNumber);
					rValue = true;
				}
				catch(Exception)
				{
					//just swallow the thing
				}
			}			
			return rValue;
		}
	}
}

namespace garlaFen
{
	/// <summary>
	/// Backing store for the per-element mesh cache.
	///
	/// For each GlobalId two mesh lists are kept: an "individual" list and a
	/// "merged" list.
	/// </summary>
	public class SymerixGeometryCache
	{
		private class CacheData
		{
			public CacheData(List<Mesh> individual, List<Mesh> merged)
			{
				this.Individual = individual;
				this.Merged = merged;
			}
			public List<Mesh> Individual { get; set; }
			public List<Mesh> Merged { get; set; }
		}

		/// <summary>
		/// An existing entry gets both lists replaced in place and a new GlobalId gets a new entry;
		/// the lists are stored as given, and the result is always true.
		/// </summary>
		public bool AddData(in string guid, List<Mesh> individual, List<Mesh> merged)
		{
			CacheData cd;
			if (m_guidToMeshes.TryGetValue(guid, out cd))
			{
				cd.Individual = individual;
				cd.Merged = merged;
			}
			else m_guidToMeshes[guid] = new CacheData(individual, merged);
			return true;
		}

		public bool GetData(in string guid, out List<Mesh> individual, out List<Mesh> merged)
		{
			// On a miss both out lists are null and the result is false.
			individual = merged = null;
			CacheData cd;
			if (m_guidToMeshes.TryGetValue(guid, out cd))
			{
				individual = cd.Individual;
				merged = cd.Merged;
				return true;
			}
			return false;
		}
		
		public void Reset()
		{
			m_guidToMeshes.Clear();
		}
		
		private SortedDictionary<string, CacheData> m_guidToMeshes = new SortedDictionary<string, CacheData>();
	}
}

namespace garlaFen
{
	public class SymerixRoofGuidCache
	{
		public SortedSet<string> GetGuids(in IEntityCollection coll)
		{
			// The collection is read only while nothing is cached; later calls ignore their
			// argument until Reset.
			if (null == m_guids)
			{
				m_guids = new SortedSet<string>();
				
				// Roof entities qualify, and so do slabs whose predefined type is ROOF; the &&
				// applies only to the slab test.
				foreach (var p in coll.Where(p => p is IIfcRoof || p is IIfcSlab roofSlab
					&& roofSlab.PredefinedType == Xbim.Ifc4.Interfaces.IfcSlabTypeEnum.ROOF).ToList())
				{
					var root = (IIfcRoot)p;
					// The set drops a repeated GlobalId.
					m_guids.Add(root.GlobalId);
				}
			}
			return m_guids;
		}
		
		public void Reset()
		{
			if (null != m_guids)
			{
				// Clearing before dropping the reference also empties any set already returned to
				// callers.
				m_guids.Clear();
				m_guids = null;
			}
		}
		
		private SortedSet<string> m_guids;
	}
}

namespace garlaFen
{
  public class SymerixWallCache
  {
		public SortedDictionary<string, IIfcWall> GetWalls(in IEntityCollection coll)
		{
			if (null == m_walls)
			{
				m_walls = new SortedDictionary<string, IIfcWall>();
				
				foreach (var p in coll.Where(p => p is IIfcWall).ToList())
				{
					var wall = (IIfcWall)p;
					// Assigning through the indexer means a later wall with the same GlobalId
					// replaces the earlier one instead of throwing.
					m_walls[wall.GlobalId] = wall;
				}
			}
			return m_walls;
		}
		
		public void Reset()
		{
			if (null != m_walls)
			{
				m_walls.Clear();
				m_walls = null;
			}
		}
		
		private SortedDictionary<string, IIfcWall> m_walls;
	}
}
