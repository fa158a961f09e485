/*
 * Hosts one full-layout 3D viewport in a borderless 1x1 form placed off-screen at (-50,-50) and
 * kept out of the taskbar. Disposing releases components and runs the translator's exit hook
 * before base disposal.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.ExceptionServices;
namespace Eyeshot
{
public class CfesViewportForm : System.Windows.Forms.Form
{
	public devDept.Eyeshot.ViewportLayout  m_Viewport;
	private System.ComponentModel.Container m_Components;


	public CfesViewportForm()
	{
		//
		// Required for Windows Form Designer support
		//
		InitializeComponent();
	}
	private void DisposeManaged()
	{
		if (m_Components != null)
		{
			m_Components.Dispose();
		}
		devDept.Eyeshot.Translators.ReadAutodesk.OnApplicationExit(null, System.EventArgs.Empty);
	}
	protected void InitializeComponent()
	{
		this.m_Viewport = new devDept.Eyeshot.ViewportLayout();
      m_Viewport.Unlock("EYESHOT-LICENSE-KEY");
      m_Viewport.BeginInit();
		this.SuspendLayout();
		// 
		// m_Viewport
		// 
		devDept.Eyeshot.Viewport viewport1 = new devDept.Eyeshot.Viewport();
		this.m_Viewport.Viewports.Add(viewport1);
		this.m_Viewport.LayoutMode = devDept.Eyeshot.viewportLayoutType.SingleFull;
		this.m_Viewport.AmbientLight = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
		this.m_Viewport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
		this.m_Viewport.Camera = new devDept.Eyeshot.Camera(new devDept.Geometry.Point3D(0, 0, 0), 100, new devDept.Geometry.Quaternion(0.12940952255126034, 0.2241438680420134, 0.4829629131445341, 0.8365163037378079), devDept.Graphics.projectionType.Perspective, 50, 1920);
		this.m_Viewport.Cursor = System.Windows.Forms.Cursors.Default;
		this.m_Viewport.Location = new System.Drawing.Point(0, 0);
		this.m_Viewport.Name = "viewport";
		this.m_Viewport.Size = new System.Drawing.Size(100, 100);
		this.m_Viewport.TabIndex = 0;
      m_Viewport.EndInit();
		// 
		// CfesViewportForm
		// 
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		this.Location = new System.Drawing.Point(-50, -50);
		this.ClientSize = new System.Drawing.Size(1, 1);
		this.ControlBox = false;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.ShowInTaskbar = false;
		this.Controls.Add(this.m_Viewport);
		this.Name = "CfesViewportForm";
		this.Text = "CfesViewportForm";
      this.ResumeLayout(false);

	}
	[HandleProcessCorruptedStateExceptions]
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
      try
      {
          DisposeManaged();
      }
      finally
      {
			    // In finally, so the form is still torn down even if the managed cleanup throws.
			    base.Dispose(true);
      }
		}
		else
		{
			base.Dispose(false);
		}
	}


}
}
