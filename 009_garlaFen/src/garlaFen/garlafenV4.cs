/*
 * Lets a user browse and pick a cost group from a hierarchy stored in the KG table of an SQLite
 * database. CostGroupsTree is a single shared instance: it reads every row, links each CostGroup
 * to its parent by id, and keeps the row with a negative idParent as the root.
 * SymerixCostGroupsDialog fills a TreeView from that root when it loads. It highlights a group
 * that SelectCostGroup stored beforehand, and on OK it returns the CostGroup kept in the selected
 * node's Tag.
 */
#region Usings
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using Xbim.Common;
using Xbim.Ifc4.Interfaces;
using System.Data.SQLite;
#endregion

namespace garlaFen
{
	public class SymerixCostGroupsDialog : Form 
	{
		public SymerixCostGroupsDialog(string _dbPath)
		{
	      dbPath = _dbPath;
			InitializeComponent();
		}

		protected override void OnLoad(EventArgs e)
		{
			CostGroupsTree costGroupsTree = CostGroupsTree.GetSingleton(dbPath);
			InitTreeView(costGroupsTree.GetRoot());
			base.OnLoad(e);
		}

		private void InitTreeView(CostGroup root)
		{
			if(null != root)
			{
				// Redrawing is suspended while the whole hierarchy is added.
				this.treeView1.BeginUpdate();
				this.treeView1.Nodes.Clear();
				AddNode(this.treeView1.Nodes, root);
				this.treeView1.EndUpdate();

				// Only top-level nodes are expanded, so a single root shows just its direct
				// children.
				foreach(TreeNode node in this.treeView1.Nodes)
					node.Expand();

				if(null != selectedCostGroup) {
					// Matching is by KGNr, so a preset whose number is not in the tree leaves
					// nothing selected.
					TreeNode node = SearchNode(this.treeView1.Nodes, selectedCostGroup.GetKGNr());
					if(null != node) {
						this.treeView1.SelectedNode = node;
						node.EnsureVisible();
					}
				}
				else {
					this.treeView1.SelectedNode = null;
					// With no preset there is no selection, and the tree is left out of the tab
					// order.
					this.treeView1.TabStop = false;
				}
			}
		}

		private TreeNode SearchNode(TreeNodeCollection treeColl, string KGNr)
		{
			TreeNode rNode = null;

			// Depth-first in display order; the first node with a matching KGNr wins.
			foreach(TreeNode node in treeColl) {
				if(node.Tag != null && ((CostGroup)node.Tag).GetKGNr() == KGNr)
					return node;
				rNode = SearchNode(node.Nodes, KGNr);
				if(null != rNode)
					break;
			}

			return rNode;
		}

		private void AddNode(TreeNodeCollection treeColl, CostGroup costNode)
		{
			// The node text comes from CostGroup.ToString and the Tag keeps the group for
			// SearchNode and the OK handler.
			TreeNode node = treeColl.Add(costNode.ToString());
			node.Tag = costNode;
			foreach(CostGroup subCostNode in costNode.Childs)
				AddNode(node.Nodes, subCostNode);
		}

		public CostGroup GetSelectedCostGroup()
		{
			return selectedCostGroup;
		}
	  
		public void SelectCostGroup(String kgNr)
		{
			if(null != kgNr && 0 < kgNr.Length)
				this.selectedCostGroup = CostGroupsTree.GetSingleton(dbPath).GetCostGroup(kgNr);
		}

		private void button1_Click(object sender, EventArgs e)
		{
			// Setting DialogResult closes the modal form after this handler; the choice is the
			// selected node's group, or null.
			this.DialogResult = DialogResult.OK;
			TreeNode node = this.treeView1.SelectedNode;
			this.selectedCostGroup = node != null ? (CostGroup)node.Tag : null;
		}

		private void button2_Click(object sender, EventArgs e)
		{
			// Closing a modal form without setting DialogResult reports Cancel, and the choice is
			// cleared.
			this.selectedCostGroup = null;
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && null != components)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.treeView1 = new TreeView();
			this.button1 = new Button();
			this.button2 = new Button();
			this.SuspendLayout();

			this.treeView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.treeView1.Location = new System.Drawing.Point(7, 8);
			this.treeView1.Name = "treeView1";
			this.treeView1.Size = new System.Drawing.Size(391, 463);
			this.treeView1.TabIndex = 0;

			this.button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.button1.Location = new System.Drawing.Point(7, 477);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(81, 26);
			this.button1.TabIndex = 1;
			this.button1.Text = "OK";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new EventHandler(this.button1_Click);

			this.button2.Location = new System.Drawing.Point(94, 477);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(75, 26);
			this.button2.TabIndex = 2;
			this.button2.Text = "Abbrechen";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new EventHandler(this.button2_Click);

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(401, 515);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.treeView1);
			this.Name = "SymerixCostGroupsDialog";
			this.Text = "Kostengruppen";
			this.ResumeLayout(false);
		}

		private string dbPath = null;
		private CostGroup selectedCostGroup = null;
		private System.ComponentModel.IContainer components = null;
		private TreeView treeView1;
		private Button button1;
		private Button button2;
	}
}

namespace garlaFen
{
	/// <summary>
	/// A single cost group (KG) node from the CostGroupsTree hierarchy.
	///
	/// Each node carries four fields read from the KG table: id, idParent, KGNr
	/// (the cost-group number), and Bez (the human-readable
	/// description). The node owns a list of child cost groups, so the entire
	/// tree is reachable from the root.
	/// </summary>
	public class CostGroup
	{
		private long id;
		private long idParent;
		private string KGNr;
		private string Bez;
		private List<CostGroup> childs;

		public CostGroup(long _id, long _idParent, string _KGNr, string _Bez)
		{
			this.id = _id;
			this.idParent = _idParent;
			this.KGNr = _KGNr;
			this.Bez = _Bez;
			this.childs = new List<CostGroup>();
		}

		public long GetId()
		{
			return this.id;
		}

		public long GetParent()
		{
			return this.idParent;
		}

		public string GetKGNr()
		{
			return this.KGNr;
		}

		public string GetBez()
		{
			return this.Bez;
		}

		public List<CostGroup> Childs
		{
			get
			{
				return this.childs;
			}
		}

		/// <summary>
		/// KGNr "300" with Bez "Walls" gives "300 Walls"; a null KGNr gives just the Bez.
		/// </summary>
		public override string ToString()
		{
			return (this.GetKGNr() != null ? this.GetKGNr() + " " : "") + this.GetBez();
		}
	}

	/// <summary>
	/// Singleton view over the cost-group hierarchy persisted in the local
	/// SQLite database (KG table).
	///
	/// Loaded on first use through GetSingleton (and again as long as no root
	/// was found or another database is asked for), it reads every KG row, links children to their parents, and exposes:
	///   - the root node (the entry whose idParent is negative)
	///   - a lookup by KGNr via a recursive tree walk.
	/// </summary>
  public class CostGroupsTree
  {
  	  public static CostGroupsTree GetSingleton(String dbPath)
  	  {
  	    // The tree reloads while no root exists or when another dbPath is asked for.
  	    if(null == _singleton.GetRoot() || dbPath != _singleton.dbPath)
  	      _singleton.Init(dbPath);
  	  	return _singleton;
  	  }

  	  private void Init(String dbPath)
  	  {
		  // Keyed by row id; the root is also stored under key 0.
		  Dictionary<long, CostGroup> dict = new Dictionary<long, CostGroup>();
		  this.dbPath = dbPath;
          
          try
          {
          	using (SQLiteConnection con = new SQLiteConnection("Data Source=" + dbPath + ";Version=3;"))
          	{
          		con.Open();

	            string stm = "SELECT id, idParent, KGNr, Bez FROM 'KG';";
	            
	            using (SQLiteCommand cmd = new SQLiteCommand(stm, con))
	            using (SQLiteDataReader rdr = cmd.ExecuteReader())
	            {
	                if (rdr.HasRows)
	                {
	                    while (rdr.Read())
	                    {
	                        // A NULL KGNr becomes null, while Bez is read as a non-null string.
	                        CostGroup costGroup = new CostGroup(rdr.GetInt64(0), rdr.GetInt64(1),
	                        	rdr.IsDBNull(2) ? null : rdr.GetString(2), rdr.GetString(3));
	                        // A repeated id throws here, and the catch below keeps the rows read
	                        // so far.
	                        dict.Add(costGroup.GetId(), costGroup);
	                        // The root is also added under key 0, so a row whose own id is 0
	                        // collides with it and ends the read. Rows whose idParent is 0 are
	                        // later attached to the root.
	                        if(costGroup.GetParent() < 0)
	                        	dict.Add(0, costGroup);// Wurzel
	                    }
	                }
	            }
          	}	
          } catch (Exception e) {
			// Errors are only shown; linking still runs on the partial data, and if no root was
			// read, the next GetSingleton call loads again.
			MessageBox.Show(e.Message);
		  }

			// Each Init builds new CostGroup objects, so a reload never adds the same children
			// twice. Example: root id 1, idParent -1 and a row with idParent 1 are linked as root
			// and child.
			foreach (KeyValuePair<long, CostGroup> item in dict)
			{
				CostGroup parent;
				if(dict.TryGetValue(item.Value.GetParent(), out parent))
					parent.Childs.Add(item.Value);
			}
			
			// The root is null when no row has a negative idParent.
			if(!dict.TryGetValue(0, out this.root))
				this.root = null;
  	  }

		public CostGroup GetRoot()
		{
			return this.root;
		}
		
		public CostGroup GetCostGroup(string _KGNr)
		{
			return Search(GetRoot(), _KGNr);
		}
		
		/// <summary>
		/// Depth-first from the given node; returns the first group whose KGNr equals the argument,
		/// or null.
		/// </summary>
		private CostGroup Search(CostGroup node, string _KGNr)
		{
			if(null != node) {
				if(node.GetKGNr() == _KGNr)
					return node;
				foreach (CostGroup child in node.Childs) {
					CostGroup rCG = Search(child, _KGNr);
					if(null != rCG)
						return rCG;
				}
			}
			return null;
		}
		
		// private members:-----------------
		private CostGroupsTree(){}
		/// <summary>
		/// One instance serves the whole process; its root and dbPath change whenever GetSingleton
		/// triggers a reload.
		/// </summary>
		private static readonly CostGroupsTree _singleton = new CostGroupsTree();
		private CostGroup root = null;
		private String dbPath = null;
  }
}
