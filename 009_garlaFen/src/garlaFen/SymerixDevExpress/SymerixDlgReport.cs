/*
 * Shows a modal dialog that lists the top-level report files from a given list of paths, previews
 * the selected one in a SymerixDocumentViewer, and lets the user toggle band visibility, export to
 * docx and, with edit rights, open the designer, save the layout, and create, copy, delete or
 * rename report files. ShowDialogModal is the entry point: it builds the form, calls SetINIVals to
 * store the window and viewer settings that OnLoad later uses, shows the dialog, then writes the
 * final size, position, zoom and view columns and rows back through its ref parameters. List box
 * positions map to m_ReportPaths through GetReportAt, which skips sub reports, so every file
 * operation updates m_ReportPaths and listBox1 together. Checking a band sets its Visible flag on
 * the loaded XtraReport and rebuilds the preview.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.UserDesigner;
using DevExpress.XtraPrinting;

using garlaFen.SymerixCrystalReports;
using garlaFen.SymerixDevExpress;

namespace garlaFen.SymerixDevExpress
{
	/// <summary>
	/// Zusammenfassung für SymerixDlgReport.
	/// </summary>
	public class SymerixDlgReport : System.Windows.Forms.Form
	{
		/// <summary>
		/// Created in OnLoad and null before it, which is why OnSizeChanged checks it.
		/// </summary>
		private SymerixDocumentViewer m_DocViewer;
		private SymerixCrystalReports.ReportMode m_Mode;
		private List<string> m_EditableColumns;
		/// <summary>
		/// The same List instance the caller passed in, so files added, removed or renamed here
		/// also change the caller's list.
		/// </summary>
		private List<string> m_ReportPaths;
		private string m_ReportDB;
		/// <summary>
		/// True only while OnSelectedIndexChanged fills checkedListBox1, so OnItemCheck ignores the
		/// check states set during filling.
		/// </summary>
		private bool m_FillingCheckedListBox;
		/// <summary>
		/// Window bounds, zoom, columns and rows from SetINIVals, applied in OnLoad.
		/// </summary>
		private Rectangle m_winPos;
		private float m_zoom;
		private int m_col;
		private int m_row;
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.CheckedListBox checkedListBox1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Without edit rights, the designer and save buttons are disabled and the item context
		/// menu is emptied.
		/// </summary>
		public SymerixDlgReport(SymerixCrystalReports.ReportMode mode, List<string> editableColumns, List<string> reportPaths, string repDbName, bool bReportEdit,
							ref Rectangle winPos, ref float zoom, ref int col, ref int row)
		{
			m_Mode = mode;
			m_EditableColumns = editableColumns;
			m_ReportPaths = reportPaths;
			m_ReportDB = repDbName;
			m_FillingCheckedListBox = false;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			if (!bReportEdit)
			{
				button2.Enabled = false;
				button3.Enabled = false;
				// An empty menu also makes listBox1_MouseUp skip both the item menu content and
				// the new-report menu.
				contextMenuStrip1.Items.Clear();
				Controls.Remove(contextMenuStrip1);
			}
		}

		/// <summary>
		/// Must run before the dialog is shown, because OnLoad reads these fields.
		/// </summary>
		public void SetINIVals(Rectangle winPos, float zoom, int col, int row)
		{
			//
			// titelleiste muss auf Screen liegen, sonst neu
			//
			Rectangle screenBounds = Screen.FromControl(this).Bounds;
			// Contains requires the whole rectangle to lie within the bounds of the form's screen.
			// For example, a window at (1800,50) sized 924x668 on a 1920x1080 screen ends at
			// x=2724, so it is reset to (100,100) with size 924x668. A zero width or height is
			// reset the same way.
			if ((winPos.Size.Width == 0) || (winPos.Size.Height == 0) || !screenBounds.Contains(winPos))
			{
				winPos.Location = new Point(100, 100);
				winPos.Size = new System.Drawing.Size(924, 668);
			}
			//
			m_winPos = winPos;
			m_zoom = zoom;
			m_col = col;
			m_row = row;
		}

		public static DialogResult ShowDialogModal(SymerixCrystalReports.ReportMode mode, List<string> editableColumns, List<string> reportPaths, string repDbName, bool bReportEdit,
													IntPtr parentHwnd,
													ref Rectangle winPos, ref float zoom, ref int col, ref int row)
		{
			SymerixDlgReport repDlg = new SymerixDlgReport(mode, editableColumns, reportPaths, repDbName, bReportEdit,
													ref winPos, ref zoom, ref col, ref row);
			repDlg.SetINIVals(winPos, zoom, col, row);

			// Stays Cancel if ShowDialog throws, because the exception is swallowed.
			DialogResult dlgRet = DialogResult.Cancel;

			try
			{
				// The owner is the managed control behind parentHwnd, if there is one.
				dlgRet = repDlg.ShowDialog(Control.FromHandle(parentHwnd));
			}
			catch
			{
			}

			// The viewer settings are read after the dialog closes but before Dispose, so the
			// caller can store them for the next call.
			winPos.Size = repDlg.Size;
			winPos.Location = repDlg.Location;
			zoom = repDlg.m_DocViewer.GetDocumentViewer().Zoom;
			col = repDlg.m_DocViewer.GetDocumentViewer().ViewColumns;
			row = repDlg.m_DocViewer.GetDocumentViewer().ViewRows;
			repDlg.Dispose();

			return dlgRet;
		}

		/// <summary>
		/// Places the viewer 10 px right of the split container and leaves 20 px on the right. For
		/// example, with the container at X=12 and width 250, the viewer starts at 272; a form 924
		/// wide gives it 924-272-20=632.
		/// </summary>
		private void SetReportViewerLayout()
		{
			m_DocViewer.Location = new Point(splitContainer1.Location.X + splitContainer1.Size.Width + 10, splitContainer1.Location.Y);
			m_DocViewer.Size = new Size(this.Size.Width - (splitContainer1.Location.X + splitContainer1.Size.Width + 10) - 20, splitContainer1.Size.Height);
		}

		/// <summary>
		/// Matches file names starting with "Sub_" or "ub_", ignoring case.
		/// </summary>
		bool IsSubReport(string reportName)
		{
			return (Path.GetFileName(reportName).StartsWith("Sub_", StringComparison.OrdinalIgnoreCase) ||
					Path.GetFileName(reportName).StartsWith("ub_", StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// Maps a list box index to a path by counting only non-sub reports, in the same order
		/// OnLoad added them. For example, with [A, Sub_x, B], index 1 gives B. A negative or too
		/// large index gives null.
		/// </summary>
		string GetReportAt(int index)
		{
			// ignores sub reports
			int reportIndex = 0;
			foreach (string reportPath in m_ReportPaths)
			{
				if (!IsSubReport(reportPath))
				{
					if (reportIndex == index)
					{
						return reportPath;
					}
					reportIndex++;
				}
			}
			return null;
		}

		private string GetSelectedReportPath()
		{
			return GetReportAt(listBox1.SelectedIndex);
		}

		private void OnLoad(object sender, System.EventArgs e)
		{
			splitContainer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			groupBox1.Dock = DockStyle.Fill;
			listBox1.Dock = DockStyle.Fill;
			groupBox2.Dock = DockStyle.Fill;
			checkedListBox1.Dock = DockStyle.Fill;
			button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			button2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			button3.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

			// show top level reports (no sub reports)
			foreach (string repPath in m_ReportPaths)
			{
				if (!IsSubReport(repPath))
				{
					listBox1.Items.Add(new ListBoxItem(repPath));
				}
			}

			// The viewer is built here, not in the constructor, so that it gets the values stored
			// by SetINIVals.
			m_DocViewer = new SymerixDocumentViewer(m_zoom, m_col, m_row);
			m_DocViewer.Parent = this;

			SetReportViewerLayout();

			m_DocViewer.AutoSize = true;
			m_DocViewer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			this.Controls.Add(m_DocViewer);

			if (listBox1.Items.Count > 0)
			{
				// Selecting the first item raises OnSelectedIndexChanged, which loads that report
				// into the viewer.
				listBox1.SelectedIndex = 0;
			}

			// The stored bounds are applied last, after all controls exist.
			this.Location = m_winPos.Location;
			this.Size = m_winPos.Size;
		}

		private void OnSelectedIndexChanged(object sender, EventArgs e)
		{
			if (listBox1.SelectedIndex < 0)
			{
				// no item selected
				return;
			}

			// Each selection loads a fresh document, and the band list is rebuilt only if
			// SetReport succeeds.
			SymerixReportDocument reportDoc = new SymerixReportDocument(m_Mode);

			if (SymerixDocumentViewer.SetReport(m_DocViewer, reportDoc, GetSelectedReportPath(), m_ReportDB, m_EditableColumns))
			{
				checkedListBox1.Items.Clear();
				XtraReport report = this.GetReport();
				if (report != null)
				{
					m_FillingCheckedListBox = true;
					foreach (Band curBand in report.Bands)
					{
						// Each band is followed by its sub bands, and each item starts checked as
						// the band is visible.
						checkedListBox1.Items.Add(new CheckedListBoxItem(curBand), curBand.Visible);
						foreach (SubBand curSubBand in curBand.SubBands)
						{
							checkedListBox1.Items.Add(new CheckedListBoxItem(curSubBand), curSubBand.Visible);
						}
					}
					m_FillingCheckedListBox = false;
				}
			}
		}

		private void OnSizeChanged(object sender, EventArgs e)
		{
			if (m_DocViewer != null)
			{
				SetReportViewerLayout();
			}
		}

		private void OnOkClicked(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			this.Close();
		}

		private void OnEditReportClicked(object sender, EventArgs e)
		{
			string reportPath = GetSelectedReportPath();
			if (reportPath != null)
			{
				// After the designer closes, clearing and restoring the selection raises
				// SelectedIndexChanged again, which reloads the edited file. Setting the same
				// index alone would not raise it.
				SymerixReportDesignTool.ShowDialog(new SymerixReportDocument(m_Mode), reportPath, m_ReportDB, m_EditableColumns);
				int index = listBox1.SelectedIndex;
				listBox1.SelectedIndex = -1;
				listBox1.SelectedIndex = index;
			}
		}

		private void OnItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (m_FillingCheckedListBox)
			{
				return;
			}

			XtraReport report = GetReport();

			// ItemCheck fires before the state changes, so the old and new values are compared.
			// Only changes between Checked and Unchecked touch the band; CreateDocument then
			// rebuilds the preview with the new visibility.
			if ((e.CurrentValue == CheckState.Checked) && (e.NewValue == CheckState.Unchecked))
			{
				((CheckedListBoxItem)checkedListBox1.Items[e.Index]).MakeVisible(false);
				report.CreateDocument();
			}
			else
			{
				if ((e.CurrentValue == CheckState.Unchecked) && (e.NewValue == CheckState.Checked))
				{
					((CheckedListBoxItem)checkedListBox1.Items[e.Index]).MakeVisible(true);
					report.CreateDocument();
				}
			}
		}

		/// <summary>
		/// Returns null when the viewer shows nothing or a source other than an XtraReport.
		/// </summary>
		private XtraReport GetReport()
		{
			if (!(m_DocViewer.GetDocumentViewer().DocumentSource is XtraReport))
			{
				return null;
			}

			return (XtraReport)m_DocViewer.GetDocumentViewer().DocumentSource;
		}

		void OnSaveAsDocClicked(object sender, EventArgs e)
		{
			XtraReport report = this.GetReport();
			if (report != null)
			{
				SaveFileDialog fileDlg = new SaveFileDialog();
				string repName = Path.GetFileNameWithoutExtension(GetSelectedReportPath());
				// The suggested file is in the current working directory and named after the
				// selected report.
				fileDlg.FileName = Environment.CurrentDirectory + "\\" + repName + ".docx";
				fileDlg.Filter = "docx File|*.docx";

				if (fileDlg.ShowDialog() == DialogResult.OK)
				{
					report.ExportToDocx(fileDlg.FileName, new DocxExportOptions()
					{
						ExportMode = DocxExportMode.SingleFilePageByPage,
						ExportWatermarks = false,
						TableLayout = true
					});

					if (MessageBox.Show(Properties.Resources.OpenExportedFileQuestionMessage, "doc export", System.Windows.Forms.MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						System.Diagnostics.Process.Start(fileDlg.FileName);
					}
				}
			}
		}

		void OnSaveVisibilityClicked(object sender, EventArgs e)
		{
			XtraReport report = this.GetReport();
			if (report != null)
			{
				// Writes the loaded report's layout, including band visibility set through the
				// check boxes, over the selected report file.
				report.SaveLayout(GetSelectedReportPath());
			}
		}

		private void listBox1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				// A click on an item shows the full menu; a click on empty space offers only a new
				// report, with edit rights (the item menu is emptied without them).
				if (listBox1.IndexFromPoint(e.Location) != -1)
				{
					// The handlers behind this menu act on listBox1.SelectedIndex.
					this.contextMenuStrip1.Show(this.listBox1, e.Location);
				}
				else if (contextMenuStrip1.Items.Count > 0)
				{
					// context menu for empty list
					MenuItem newReport = new MenuItem();
					newReport.Text = "Neuer Report";
					newReport.Click += new System.EventHandler(this.NewReport_Click);
					ContextMenu cm = new ContextMenu(new MenuItem[] { newReport });

					cm.Show(this.listBox1, e.Location);
				}
			}
		}

		private void NewReport_Click(object sender, EventArgs e)
		{
			// The new file goes into the folder of the first top-level report, with that report's
			// extension and the fixed name "Neuer Report".
			string srcReportPath = GetReportAt(0);
			if (srcReportPath != null)
			{
				string repName = "Neuer Report";
				string newReportPath = Path.Combine(Path.GetDirectoryName(srcReportPath), repName + Path.GetExtension(srcReportPath));

				try
				{
					if (!File.Exists(newReportPath))
					{
						XRDesignForm designerForm = new XRDesignForm();
						designerForm.DesignMdiController.CreateNewReportWizard();
						// Saving and disposing are queued with BeginInvoke, so they run later on
						// the UI thread after this handler returns.
						designerForm.ActiveDesignPanel.BeginInvoke(
							(MethodInvoker)delegate ()
							{
								designerForm.ActiveDesignPanel.Report.SaveLayout(newReportPath);
								designerForm.Dispose();
							});

						// Appending to both lists keeps GetReportAt in step, since the new non-sub
						// path becomes the last list item.
						m_ReportPaths.Add(newReportPath);
						listBox1.Items.Add(new ListBoxItem(newReportPath));
					}
					else
					{
						MessageBox.Show(string.Format(Properties.Resources.ReportDoesExistMessage, newReportPath));
					}
				}
				catch (Exception exc)
				{
					MessageBox.Show(exc.Message);
				}
			}
		}

		private void toolStripMenuItem1_Click(object sender, EventArgs e)
		{
			string reportPath = GetSelectedReportPath();
			if (reportPath != null)
			{
				int selIndex = listBox1.SelectedIndex;
				if (MessageBox.Show(string.Format(Properties.Resources.DeleteReportQuestionMessage, reportPath), "Löschen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					try
					{
						// The file goes to the recycle bin. If this throws, both lists stay
						// unchanged.
						Microsoft.VisualBasic.FileIO.FileSystem.DeleteFile(reportPath, Microsoft.VisualBasic.FileIO.UIOption.OnlyErrorDialogs, Microsoft.VisualBasic.FileIO.RecycleOption.SendToRecycleBin);
						// The item is removed from listBox1 and m_ReportPaths together, so the
						// index mapping stays aligned.
						listBox1.Items.RemoveAt(selIndex);
						m_ReportPaths.Remove(reportPath);
						listBox1.SelectedIndex = -1;
					}
					catch (Exception exc)
					{
						MessageBox.Show(exc.Message);
					}
				}
			}
		}

		private void toolStripMenuItem2_Click(object sender, EventArgs e)
		{
			string srcReportPath = GetSelectedReportPath();
			if (srcReportPath != null)
			{
				string repName = Path.GetFileNameWithoutExtension(srcReportPath);
				repName += " - Kopie";
				// For example, Liste.ext becomes "Liste - Kopie.ext" in the same folder. File.Copy
				// throws if that file already exists, and the message is shown.
				string newReportPath = Path.Combine(Path.GetDirectoryName(srcReportPath), repName + Path.GetExtension(srcReportPath));

				try
				{
					File.Copy(srcReportPath, newReportPath);
					m_ReportPaths.Add(newReportPath);
					listBox1.Items.Add(new ListBoxItem(newReportPath));
				}
				catch (Exception exc)
				{
					MessageBox.Show(exc.Message);
				}
			}
		}

		TextBoxWithIndex m_EditBox;
		/// <summary>
		/// A single lazily created text box over listBox1, with its handlers attached only once. A
		/// non-negative index moves it over that item and loads the item's text; the default of -1
		/// returns it unchanged, as the key and focus handlers need.
		/// </summary>
		TextBoxWithIndex GetEditBox(int index = -1)
		{
			if (m_EditBox == null)
			{
				m_EditBox = new TextBoxWithIndex();
				m_EditBox.Parent = listBox1;
				m_EditBox.KeyPress += EditDone;
				m_EditBox.LostFocus += EditLostFocus;
			}
			if (index >= 0)
			{
				Rectangle rect = listBox1.GetItemRectangle(index);
				m_EditBox.Location = new Point(rect.Left, rect.Top);
				m_EditBox.Size = rect.Size;
				m_EditBox.Text = listBox1.Items[index].ToString();
				m_EditBox.Index = index;
			}
			return m_EditBox;
		}

		private void toolStripMenuItem3_Click(object sender, EventArgs e)
		{
			// Edit
			if (GetSelectedReportPath() != null)
			{
				int index = listBox1.SelectedIndex;
				TextBoxWithIndex tb = GetEditBox(index);
				tb.Show();
				tb.Focus();
				tb.SelectAll();
			}
		}

		private void EditDone(object sender, KeyPressEventArgs e)
		{
			TextBoxWithIndex tb = GetEditBox();
			if (e.KeyChar == 13)
			{
				// Enter
				tb.Rename(this);
			}
			else if (e.KeyChar == 27)
			{
				// Escape
				tb.Done();
			}
		}
		/// <summary>
		/// Leaving the box commits like Enter. Because Rename ends in Done, which hides the box, a
		/// repeated call sees Index -1, GetReportAt returns null, and nothing happens.
		/// </summary>
		private void EditLostFocus(object sender, EventArgs e)
		{
			TextBoxWithIndex tb = GetEditBox();
			tb.Rename(this);
		}


		/// <summary>
		/// Keeps the full path but displays only the file name without its extension.
		/// </summary>
		class ListBoxItem
		{
			private string reportPath;

			public ListBoxItem(string reportPath)
			{
				this.reportPath = reportPath;
			}

			public override string ToString()
			{
				return Path.GetFileNameWithoutExtension(reportPath);
			}
		}

		/// <summary>
		/// Wraps a band of the loaded report. Sub bands are shown indented by four spaces, and
		/// MakeVisible changes the band directly.
		/// </summary>
		class CheckedListBoxItem
		{
			private Band band;

			public CheckedListBoxItem(Band band)
			{
				this.band = band;
			}

			public override string ToString()
			{
				return (band is SubBand) ? ("    " + band.Name) : band.Name;
			}

			public void MakeVisible(bool bVisible)
			{
				band.Visible = bVisible;
			}
		}

		/// <summary>
		/// Index is the list box position being edited, and -1 when idle.
		/// </summary>
		class TextBoxWithIndex : TextBox
		{
			private int index; // ListBoxIndex
			public int Index
			{
				get { return index; }
				set { index = value; }
			}
			public virtual void Done()
			{
				Index = -1;
				Hide();
				Text = "";
			}
			/// <summary>
			/// The compare ignores case, so a text differing only in case from the current name
			/// moves nothing. The path is replaced in place in m_ReportPaths, so its order is kept.
			/// If File.Move throws, for example because the target exists, both lists stay
			/// unchanged, and finally hides the box in every case.
			/// </summary>
			public void Rename(SymerixDlgReport dlg)
			{
				string reportPath = dlg.GetReportAt(Index);
				if (reportPath != null)
				{
					string newPath = Path.Combine(Path.GetDirectoryName(reportPath), this.Text + Path.GetExtension(reportPath));
					try
					{
						if (String.Compare(Path.GetFileNameWithoutExtension(reportPath), this.Text, true) != 0)
						{
							File.Move(reportPath, newPath);
							dlg.m_ReportPaths[dlg.m_ReportPaths.IndexOf(reportPath)] = newPath;
							// A name made a sub report leaves the list, as in OnLoad.
							if (dlg.IsSubReport(newPath))
								dlg.listBox1.Items.RemoveAt(Index);
							else
								dlg.listBox1.Items[Index] = new ListBoxItem(newPath);
						}
					}
					catch (Exception exc)
					{
						System.Windows.Forms.MessageBox.Show(exc.Message);
					}
					finally
					{
						Done();
					}
				}
			}
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// The fourth context menu item shares OnEditReportClicked with button2.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(SymerixDlgReport));
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.button3 = new System.Windows.Forms.Button();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.groupBox2);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.listBox1);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// listBox1
			// 
			this.listBox1.FormattingEnabled = true;
			resources.ApplyResources(this.listBox1, "listBox1");
			this.listBox1.Name = "listBox1";
			this.listBox1.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
			this.listBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBox1_MouseUp);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.checkedListBox1);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// checkedListBox1
			// 
			this.checkedListBox1.CheckOnClick = true;
			this.checkedListBox1.FormattingEnabled = true;
			resources.ApplyResources(this.checkedListBox1, "checkedListBox1");
			this.checkedListBox1.Name = "checkedListBox1";
			this.checkedListBox1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.OnItemCheck);
			// 
			// button1
			// 
			resources.ApplyResources(this.button1, "button1");
			this.button1.Name = "button1";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.OnOkClicked);
			// 
			// button2
			// 
			resources.ApplyResources(this.button2, "button2");
			this.button2.Name = "button2";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new System.EventHandler(this.OnEditReportClicked);
			// 
			// button3
			// 
			resources.ApplyResources(this.button3, "button3");
			this.button3.Name = "button3";
			this.button3.UseVisualStyleBackColor = true;
			this.button3.Click += new System.EventHandler(this.OnSaveVisibilityClicked);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.toolStripMenuItem4});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
			this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
			this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
			this.toolStripMenuItem3.Click += new System.EventHandler(this.toolStripMenuItem3_Click);
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
			this.toolStripMenuItem4.Click += new System.EventHandler(this.OnEditReportClicked);
			// 
			// SymerixDlgReport
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.button3);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.splitContainer1);
			this.Name = "SymerixDlgReport";
			this.Load += new System.EventHandler(this.OnLoad);
			this.SizeChanged += new System.EventHandler(this.OnSizeChanged);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
