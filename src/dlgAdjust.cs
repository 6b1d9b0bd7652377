/*
 * Opens its own handle to the camera at frmMain.m_SelectedCameraIndex, reads shutter, gain and
 * brightness once into three track bars, and writes a value back whenever its bar moves. Every
 * handler shares the handle in m_hCamera, and Exit closes and clears it. A nonzero library result
 * counts as failure: it is shown in a message box and the dialog carries on.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace DemoAllCSharp
{
	/// <summary>
	/// Shows the camera's shutter, gain and brightness on three bars; a moved bar sends its value.
	/// </summary>
	public class dlgAdjust : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TrackBar tbShutter;
		private System.Windows.Forms.TrackBar tbGain;
		private System.Windows.Forms.TrackBar tbBrightness;
		private System.Windows.Forms.Label lblShutter;
		private System.Windows.Forms.Label lblGain;
		private System.Windows.Forms.Label lblBrightness;
		private System.Windows.Forms.Button btnExit;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set by IMC_Camera_Init and compared with IntPtr.Zero in btnExit_Click to decide whether
		/// there is a handle to close.
		/// </summary>
		public IntPtr   m_hCamera;

		public dlgAdjust()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Starts at zero so that Exit can tell whether a handle is held. If init fails, the
			// constructor returns before any read, and the bars keep their designer values:
			// shutter 1, gain 0, brightness 0.
			m_hCamera = new IntPtr(0);
			if (Mavis.IMC_Camera_Init(frmMain.m_SelectedCameraIndex, ref m_hCamera) != 0)
			{
				MessageBox.Show(this, "IMC_Camera_Init Failed!!!", "Error", MessageBoxButtons.OK);
				return;
			}

			// The library writes each value into memory the caller allocates.
			IntPtr pValue = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Int32)));
			// One four-byte buffer serves all three reads in turn. Each success copies the value
			// out with ReadInt32 before the next call reuses the buffer, and the buffer is freed
			// after the last read.
			if (Mavis.IMC_Shutter_Get(m_hCamera, pValue) != 0)
				MessageBox.Show(this, "IMC_Shutter_Get Failed!!!", "Error", MessageBoxButtons.OK);
			else
				tbShutter.Value = Marshal.ReadInt32(pValue);

			if (Mavis.IMC_Gain_Get(m_hCamera, pValue) != 0)
				MessageBox.Show(this, "IMC_Gain_Get Failed!!!", "Error", MessageBoxButtons.OK);
			else
				tbGain.Value = Marshal.ReadInt32(pValue);

			if (Mavis.IMC_Brightness_Get(m_hCamera, pValue) != 0)
				MessageBox.Show(this, "IMC_Brightness_Get Failed!!!", "Error", MessageBoxButtons.OK);
			else
				tbBrightness.Value = Marshal.ReadInt32(pValue);
			Marshal.FreeHGlobal(pValue);

			// Setting a bar's Value above raises ValueChanged only when the value differs from the
			// old one; that handler writes the label and sends the value back to the camera. These
			// lines also cover bars whose read failed or whose value did not change.
			lblShutter.Text = tbShutter.Value.ToString();
			lblGain.Text = tbGain.Value.ToString();
			lblBrightness.Text = tbBrightness.Value.ToString();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.tbShutter = new System.Windows.Forms.TrackBar();
			this.tbGain = new System.Windows.Forms.TrackBar();
			this.tbBrightness = new System.Windows.Forms.TrackBar();
			this.lblShutter = new System.Windows.Forms.Label();
			this.lblGain = new System.Windows.Forms.Label();
			this.lblBrightness = new System.Windows.Forms.Label();
			this.btnExit = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.tbShutter)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbGain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbBrightness)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = "Shutter:";
			// 
			// tbShutter
			// 
			this.tbShutter.LargeChange = 100;
			this.tbShutter.Location = new System.Drawing.Point(96, 16);
			this.tbShutter.Maximum = 1000;
			this.tbShutter.Minimum = 1;
			this.tbShutter.Name = "tbShutter";
			this.tbShutter.Size = new System.Drawing.Size(256, 45);
			this.tbShutter.TabIndex = 1;
			this.tbShutter.TickFrequency = 100;
			this.tbShutter.Value = 1;
			this.tbShutter.ValueChanged += new System.EventHandler(this.tbShutter_ValueChanged);
			// 
			// lblShutter
			// 
			this.lblShutter.Location = new System.Drawing.Point(360, 24);
			this.lblShutter.Name = "lblShutter";
			this.lblShutter.Size = new System.Drawing.Size(48, 20);
			this.lblShutter.TabIndex = 2;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 80);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 20);
			this.label2.TabIndex = 3;
			this.label2.Text = "Gain:";
			// 
			// tbGain
			// 
			this.tbGain.LargeChange = 64;
			this.tbGain.Location = new System.Drawing.Point(96, 72);
			this.tbGain.Maximum = 1023;
			this.tbGain.Name = "tbGain";
			this.tbGain.Size = new System.Drawing.Size(256, 45);
			this.tbGain.TabIndex = 4;
			this.tbGain.TickFrequency = 64;
			this.tbGain.ValueChanged += new System.EventHandler(this.tbGain_ValueChanged);
			// 
			// lblGain
			// 
			this.lblGain.Location = new System.Drawing.Point(360, 80);
			this.lblGain.Name = "lblGain";
			this.lblGain.Size = new System.Drawing.Size(48, 20);
			this.lblGain.TabIndex = 5;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 136);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(80, 20);
			this.label3.TabIndex = 6;
			this.label3.Text = "Brightness:";
			// 
			// tbBrightness
			// 
			this.tbBrightness.LargeChange = 16;
			this.tbBrightness.Location = new System.Drawing.Point(96, 128);
			this.tbBrightness.Maximum = 255;
			this.tbBrightness.Name = "tbBrightness";
			this.tbBrightness.Size = new System.Drawing.Size(256, 45);
			this.tbBrightness.TabIndex = 7;
			this.tbBrightness.TickFrequency = 16;
			this.tbBrightness.ValueChanged += new System.EventHandler(this.tbBrightness_ValueChanged);
			// 
			// lblBrightness
			// 
			this.lblBrightness.Location = new System.Drawing.Point(360, 136);
			this.lblBrightness.Name = "lblBrightness";
			this.lblBrightness.Size = new System.Drawing.Size(48, 20);
			this.lblBrightness.TabIndex = 8;
			// 
			// btnExit
			// 
			this.btnExit.Location = new System.Drawing.Point(168, 184);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(75, 25);
			this.btnExit.TabIndex = 9;
			this.btnExit.Text = "Exit";
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// dlgAdjust
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(424, 224);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.lblBrightness);
			this.Controls.Add(this.tbBrightness);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.lblGain);
			this.Controls.Add(this.tbGain);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.lblShutter);
			this.Controls.Add(this.tbShutter);
			this.Controls.Add(this.label1);
			this.Name = "dlgAdjust";
			this.Text = "Shutter / Gain / Brightness";
			((System.ComponentModel.ISupportInitialize)(this.tbShutter)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbGain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbBrightness)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Fires for every step of a drag, so the camera gets each intermediate value. The bar
		/// limits the value: shutter 1 to 1000, gain 0 to 1023, brightness 0 to 255.
		/// </summary>
		private void tbShutter_ValueChanged(object sender, System.EventArgs e)
		{
			lblShutter.Text = tbShutter.Value.ToString();
			if (Mavis.IMC_Shutter_Set(m_hCamera, tbShutter.Value) != 0)
				MessageBox.Show(this, "IMC_Shutter_Set Failed!!!", "Error", MessageBoxButtons.OK);
		}

		private void tbGain_ValueChanged(object sender, System.EventArgs e)
		{
			lblGain.Text = tbGain.Value.ToString();
			if (Mavis.IMC_Gain_Set(m_hCamera, tbGain.Value) != 0)
				MessageBox.Show(this, "IMC_Gain_Set Failed!!!", "Error", MessageBoxButtons.OK);
		}

		private void tbBrightness_ValueChanged(object sender, System.EventArgs e)
		{
			lblBrightness.Text = tbBrightness.Value.ToString();
			if (Mavis.IMC_Brightness_Set(m_hCamera, tbBrightness.Value) != 0)
				MessageBox.Show(this, "IMC_Brightness_Set Failed!!!", "Error", MessageBoxButtons.OK);
		}

		private void btnExit_Click(object sender, System.EventArgs e)
		{
			if (m_hCamera != IntPtr.Zero)
			{
				Mavis.IMC_Camera_Close(m_hCamera);
				m_hCamera = IntPtr.Zero;
			}

			Close();
		}
	}
}
