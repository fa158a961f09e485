#region Usings
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
#endregion

namespace garlaFen
{
	/// <summary>Property definitions by category; New/Edit go to the host's dialog, OK commits and stores them.</summary>
	public class SymerixDrararenPropertyCategoryDefs : Form
	{
		public SymerixDrararenPropertyCategoryDefs(string _dbPath, GarlaFenUtils.IfcDrararenPropertyDialogCallback _propDlg)
		{
			dbDefs = new SymerixDrararenPropertyDefsDB(_dbPath);
			propDlg = _propDlg;
			InitializeComponent();
		}

		protected override void OnLoad(EventArgs e)
		{
			// Loaded in OnLoad, before the tree is built; InitTreeView and every button handler
			// read this list.
			categories = dbDefs.GetDrararenCategories();
			InitTreeView();
			base.OnLoad(e);
		}

		private void InitTreeView()
		{
			this.treeView1.BeginUpdate();
			this.treeView1.Nodes.Clear();
			foreach(SymerixDrararenCategory category in categories)
			{
				// Category nodes carry their category in Tag, and child nodes carry their
				// property; SelectedCategory depends on this.
				TreeNode node = this.treeView1.Nodes.Add(category.ToString());
				node.Tag = category;
				foreach(SymerixDrararenProperty prop in category.Properties)
					node.Nodes.Add(prop.ToString()).Tag = prop;
				node.Expand();
			}
			this.treeView1.EndUpdate();
		}

		private List<SymerixDrararenProperty> AllProperties()
		{
			return categories.SelectMany(c => c.Properties).ToList();
		}

		private SymerixDrararenCategory SelectedCategory()
		{
			TreeNode node = this.treeView1.SelectedNode;
			// A property node is replaced by its parent, so either kind of selection yields the
			// category.
			if(null != node && node.Tag is SymerixDrararenProperty)
				node = node.Parent;
			return null != node ? (SymerixDrararenCategory)node.Tag : null;
		}

		private void buttonNew_Click(object sender, EventArgs e)
		{
			SymerixDrararenCategory category = SelectedCategory();
			if(null == category)
				return;
			// Properties the host adds get the next free id and the selected category.
			int nextId = AllProperties().Select(p => p.Id).DefaultIfEmpty(0).Max() + 1;
			if(propDlg.ShowDialog(this.Handle, category.Properties))
			{
				// New properties come back with Id 0. With ids 3 and 7 present, the first new one
				// gets 8 and the next 9; with no properties at all, the first gets 1.
				foreach(SymerixDrararenProperty prop in category.Properties.Where(p => 0 == p.Id))
					prop.Id = nextId++;
				// Every property in the category is stamped, not only the new ones.
				category.Properties.ForEach(p => p.IdCategory = category.Id);
				InitTreeView();
			}
		}

		private void buttonEdit_Click(object sender, EventArgs e)
		{
			SymerixDrararenProperty prop = null != this.treeView1.SelectedNode ? this.treeView1.SelectedNode.Tag as SymerixDrararenProperty : null;
			if(null == prop)
				return;
			// A property node always sits under its category node, so category is not null here.
			SymerixDrararenCategory category = SelectedCategory();
			bool bDeleted;
			if(propDlg.ShowDialog(this.Handle, prop.Id, category.Properties, out bDeleted))
			{
				// The host reports a deletion; the property is taken out here.
				if(bDeleted)
					category.Properties.Remove(prop);
				InitTreeView();
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			List<SymerixDrararenProperty> propList = AllProperties();
			// Nothing is stored unless the host accepts the whole list; on refusal the form stays
			// open with the edits.
			if(propDlg.CommitChanges(propList))
			{
				dbDefs.SaveProperties(propList);
				this.DialogResult = DialogResult.OK;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && null != components)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// A double-click on a node runs Edit; Cancel closes through CancelButton without saving.
		/// </summary>
		private void InitializeComponent()
		{
			this.treeView1 = new TreeView();
			this.buttonNew = new Button();
			this.buttonEdit = new Button();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();

			this.treeView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.treeView1.Location = new System.Drawing.Point(7, 8);
			this.treeView1.Name = "treeView1";
			this.treeView1.Size = new System.Drawing.Size(391, 463);
			this.treeView1.TabIndex = 0;
			this.treeView1.NodeMouseDoubleClick += (sender, e) => buttonEdit_Click(sender, e);

			this.buttonNew.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.buttonNew.Location = new System.Drawing.Point(7, 477);
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.Size = new System.Drawing.Size(81, 26);
			this.buttonNew.TabIndex = 1;
			this.buttonNew.Text = "Neu";
			this.buttonNew.Click += new EventHandler(this.buttonNew_Click);

			this.buttonEdit.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.buttonEdit.Location = new System.Drawing.Point(94, 477);
			this.buttonEdit.Name = "buttonEdit";
			this.buttonEdit.Size = new System.Drawing.Size(81, 26);
			this.buttonEdit.TabIndex = 2;
			this.buttonEdit.Text = "Bearbeiten";
			this.buttonEdit.Click += new EventHandler(this.buttonEdit_Click);

			this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonOK.Location = new System.Drawing.Point(236, 477);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(81, 26);
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);

			this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(323, 477);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 26);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "Abbrechen";

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(405, 515);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonEdit);
			this.Controls.Add(this.buttonNew);
			this.Controls.Add(this.treeView1);
			this.Name = "SymerixDrararenPropertyCategoryDefs";
			this.Text = "Eigenschaftsdefinitionen";
			this.ResumeLayout(false);
		}

		private SymerixDrararenPropertyDefsDB dbDefs;
		private GarlaFenUtils.IfcDrararenPropertyDialogCallback propDlg;
		private List<SymerixDrararenCategory> categories;
		private System.ComponentModel.IContainer components = null;
		private TreeView treeView1;
		private Button buttonNew;
		private Button buttonEdit;
		private Button buttonOK;
		private Button buttonCancel;
	}
}
