/*
 * Dialog that lists the other visible open forms and activates the chosen one.
 */
#region Usings
using System;
using System.Linq;
using System.Windows.Forms;
#endregion

namespace garlaFen
{
	/// <summary>
	/// Lists the open windows of the library by title; OK brings the selected one to the front.
	/// </summary>
	public class SymerixWindowList : Form
	{
		public SymerixWindowList()
		{
			InitializeComponent();
		}

		protected override void OnLoad(EventArgs e)
		{
			// Filled on load rather than in the constructor, so forms opened after construction
			// still appear; this dialog itself is left out.
			this.listBox1.Items.AddRange(Application.OpenForms.Cast<Form>().Where(f => f != this && f.Visible).ToArray());
			this.listBox1.DisplayMember = "Text";
			base.OnLoad(e);
		}

		private void button1_Click(object sender, EventArgs e)
		{
			Form form = this.listBox1.SelectedItem as Form;
			if(null != form)
			{
				// A minimized form is restored first so that activating it shows it.
				if(FormWindowState.Minimized == form.WindowState)
					form.WindowState = FormWindowState.Normal;
				form.Activate();
			}
		}

		private void InitializeComponent()
		{
			this.listBox1 = new ListBox();
			this.button1 = new Button();
			this.button2 = new Button();
			this.SuspendLayout();

			this.listBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.listBox1.Location = new System.Drawing.Point(7, 8);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(301, 290);
			this.listBox1.TabIndex = 0;
			this.listBox1.DoubleClick += (sender, e) => this.button1.PerformClick();

			this.button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.button1.DialogResult = DialogResult.OK;
			this.button1.Location = new System.Drawing.Point(7, 305);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(81, 26);
			this.button1.TabIndex = 1;
			this.button1.Text = "OK";
			this.button1.Click += new EventHandler(this.button1_Click);

			this.button2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.button2.DialogResult = DialogResult.Cancel;
			this.button2.Location = new System.Drawing.Point(94, 305);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(75, 26);
			this.button2.TabIndex = 2;
			this.button2.Text = "Abbrechen";

			this.AcceptButton = this.button1;
			this.CancelButton = this.button2;
			this.ClientSize = new System.Drawing.Size(315, 338);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.listBox1);
			this.Name = "SymerixWindowList";
			this.Text = "Fenster";
			this.ResumeLayout(false);
		}

		private ListBox listBox1;
		private Button button1;
		private Button button2;
	}
}
