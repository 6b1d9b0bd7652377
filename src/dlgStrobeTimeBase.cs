/*
 * Opens a camera handle and reads the strobe duration and delay time bases. The duration goes into
 * an editable spinner (0 to 255) and the delay into read-only text. Apply writes only the duration
 * time base, and Exit closes the handle.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DemoAllCSharp
{
	/// <summary>
	/// Shows the strobe duration and delay time bases; Apply sends the duration time base.
	/// </summary>
	public class dlgStrobeTimeBase : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown nudDuration;
		private System.Windows.Forms.Label lblDelay;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.Button btnExit;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public IntPtr   m_hCamera;

		public dlgStrobeTimeBase()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_hCamera = new IntPtr(0);
			if (Mavis.IMC_Camera_Init(frmMain.m_SelectedCameraIndex, ref m_hCamera) != 0)
			{
				MessageBox.Show(this, "IMC_Camera_Init Failed!!!", "Error", MessageBoxButtons.OK);
				return;
			}

			int iDuration;
			int iDelay;
			// On failure the constructor returns before either control is filled, which leaves the
			// spinner at 0 and the delay label empty.
			if (Mavis.IMC_StrobeTimeBase_ReadConfiguration(m_hCamera, out iDuration, out iDelay) != 0)
			{
				MessageBox.Show(this, "IMC_StrobeTimeBase_ReadConfiguration Failed!!!", "Error", MessageBoxButtons.OK);
				return;
			}
			nudDuration.Value = iDuration;
			lblDelay.Text = iDelay.ToString();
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
			this.nudDuration = new System.Windows.Forms.NumericUpDown();
			this.lblDelay = new System.Windows.Forms.Label();
			this.btnApply = new System.Windows.Forms.Button();
			this.btnExit = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudDuration)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 18);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(136, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = "Duration time base:";
			// 
			// nudDuration
			// 
			this.nudDuration.Location = new System.Drawing.Point(160, 16);
			this.nudDuration.Maximum = new System.Decimal(255);
			this.nudDuration.Name = "nudDuration";
			this.nudDuration.Size = new System.Drawing.Size(80, 22);
			this.nudDuration.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 50);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(136, 20);
			this.label2.TabIndex = 2;
			this.label2.Text = "Delay time base:";
			// 
			// lblDelay
			// 
			this.lblDelay.Location = new System.Drawing.Point(160, 50);
			this.lblDelay.Name = "lblDelay";
			this.lblDelay.Size = new System.Drawing.Size(80, 20);
			this.lblDelay.TabIndex = 3;
			// 
			// btnApply
			// 
			this.btnApply.Location = new System.Drawing.Point(256, 16);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(75, 25);
			this.btnApply.TabIndex = 4;
			this.btnApply.Text = "Apply";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// btnExit
			// 
			this.btnExit.Location = new System.Drawing.Point(256, 48);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(75, 25);
			this.btnExit.TabIndex = 5;
			this.btnExit.Text = "Exit";
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// dlgStrobeTimeBase
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(352, 88);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.lblDelay);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.nudDuration);
			this.Controls.Add(this.label1);
			this.Name = "dlgStrobeTimeBase";
			this.Text = "Strobe Time Base";
			((System.ComponentModel.ISupportInitialize)(this.nudDuration)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private void btnApply_Click(object sender, System.EventArgs e)
		{
			// Reads the spinner at click time. The cast to int drops any fraction, and the
			// spinner's 255 maximum bounds the value.
			if (Mavis.IMC_StrobeTimeBase_SetDurationTime(m_hCamera, (int)nudDuration.Value) != 0)
				MessageBox.Show(this, "IMC_StrobeTimeBase_SetDurationTime Failed!!!", "Error", MessageBoxButtons.OK);
		}

		private void btnExit_Click(object sender, System.EventArgs e)
		{
			// IntPtr.Zero marks that no handle is held: the handle is closed once and cleared
			// before the form closes.
			if (m_hCamera != IntPtr.Zero)
			{
				Mavis.IMC_Camera_Close(m_hCamera);
				m_hCamera = IntPtr.Zero;
			}

			Close();
		}
	}
}
