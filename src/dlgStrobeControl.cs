/*
 * Opens a camera handle and edits one of four strobes at a time. Choosing an index reads that
 * strobe's on/off state, polarity, delay and duration into the controls, and Apply sends the
 * controls back for the chosen index. Polarity travels as a bool that is matched against the Mavis
 * STROBE_CONTROL_ constants. Nothing is sent before Apply, so switching the index discards edits
 * that were not sent.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DemoAllCSharp
{
	/// <summary>
	/// Shows the configuration of the chosen strobe, 0 to 3; Apply sends it.
	/// </summary>
	public class dlgStrobeControl : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cbStrobeIndex;
		private System.Windows.Forms.CheckBox chkOn;
		private System.Windows.Forms.RadioButton rbLowActive;
		private System.Windows.Forms.RadioButton rbHighActive;
		private System.Windows.Forms.NumericUpDown nudDelay;
		private System.Windows.Forms.NumericUpDown nudDuration;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.Button btnExit;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public IntPtr   m_hCamera;

		public dlgStrobeControl()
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

			// Choosing the index reads that strobe's configuration.
			cbStrobeIndex.SelectedIndex = 0;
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
			this.cbStrobeIndex = new System.Windows.Forms.ComboBox();
			this.chkOn = new System.Windows.Forms.CheckBox();
			this.rbLowActive = new System.Windows.Forms.RadioButton();
			this.rbHighActive = new System.Windows.Forms.RadioButton();
			this.nudDelay = new System.Windows.Forms.NumericUpDown();
			this.nudDuration = new System.Windows.Forms.NumericUpDown();
			this.btnApply = new System.Windows.Forms.Button();
			this.btnExit = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudDelay)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudDuration)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 18);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = "Strobe:";
			// 
			// cbStrobeIndex
			// 
			this.cbStrobeIndex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbStrobeIndex.Items.AddRange(new object[] {
																"0",
																"1",
																"2",
																"3"});
			this.cbStrobeIndex.Location = new System.Drawing.Point(96, 16);
			this.cbStrobeIndex.Name = "cbStrobeIndex";
			this.cbStrobeIndex.Size = new System.Drawing.Size(80, 24);
			this.cbStrobeIndex.TabIndex = 1;
			this.cbStrobeIndex.SelectedIndexChanged += new System.EventHandler(this.cbStrobeIndex_SelectedIndexChanged);
			// 
			// chkOn
			// 
			this.chkOn.Location = new System.Drawing.Point(16, 48);
			this.chkOn.Name = "chkOn";
			this.chkOn.Size = new System.Drawing.Size(80, 24);
			this.chkOn.TabIndex = 2;
			this.chkOn.Text = "On";
			// 
			// rbLowActive
			// 
			this.rbLowActive.Location = new System.Drawing.Point(16, 80);
			this.rbLowActive.Name = "rbLowActive";
			this.rbLowActive.Size = new System.Drawing.Size(96, 24);
			this.rbLowActive.TabIndex = 3;
			this.rbLowActive.Text = "Low active";
			// 
			// rbHighActive
			// 
			this.rbHighActive.Location = new System.Drawing.Point(120, 80);
			this.rbHighActive.Name = "rbHighActive";
			this.rbHighActive.Size = new System.Drawing.Size(96, 24);
			this.rbHighActive.TabIndex = 4;
			this.rbHighActive.Text = "High active";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 114);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 20);
			this.label2.TabIndex = 5;
			this.label2.Text = "Delay:";
			// 
			// nudDelay
			// 
			this.nudDelay.Location = new System.Drawing.Point(96, 112);
			this.nudDelay.Maximum = new System.Decimal(65535);
			this.nudDelay.Name = "nudDelay";
			this.nudDelay.Size = new System.Drawing.Size(80, 22);
			this.nudDelay.TabIndex = 6;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 146);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 20);
			this.label3.TabIndex = 7;
			this.label3.Text = "Duration:";
			// 
			// nudDuration
			// 
			this.nudDuration.Location = new System.Drawing.Point(96, 144);
			this.nudDuration.Maximum = new System.Decimal(65535);
			this.nudDuration.Name = "nudDuration";
			this.nudDuration.Size = new System.Drawing.Size(80, 22);
			this.nudDuration.TabIndex = 8;
			// 
			// btnApply
			// 
			this.btnApply.Location = new System.Drawing.Point(232, 16);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(75, 25);
			this.btnApply.TabIndex = 9;
			this.btnApply.Text = "Apply";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// btnExit
			// 
			this.btnExit.Location = new System.Drawing.Point(232, 48);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(75, 25);
			this.btnExit.TabIndex = 10;
			this.btnExit.Text = "Exit";
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// dlgStrobeControl
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(328, 184);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.nudDuration);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.nudDelay);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.rbHighActive);
			this.Controls.Add(this.rbLowActive);
			this.Controls.Add(this.chkOn);
			this.Controls.Add(this.cbStrobeIndex);
			this.Controls.Add(this.label1);
			this.Name = "dlgStrobeControl";
			this.Text = "Strobe Control";
			((System.ComponentModel.ISupportInitialize)(this.nudDelay)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudDuration)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private void cbStrobeIndex_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			bool bOnOff = false;
			bool bPolarity = false;
			int iDelay = 0;
			int iDuration = 0;

			// SelectedIndex serves as the strobe number because the items are 0 to 3 in order. On
			// failure the controls keep what they showed for the previous strobe.
			if (Mavis.IMC_StrobeControl_ReadConfiguration(m_hCamera, cbStrobeIndex.SelectedIndex, ref bOnOff, ref bPolarity, ref iDelay, ref iDuration) != 0)
			{
				MessageBox.Show(this, "IMC_StrobeControl_ReadConfiguration Failed!!!", "Error", MessageBoxButtons.OK);
				return;
			}

			chkOn.Checked = bOnOff;
			// Convert.ToInt32 turns the bool into 1 or 0 before comparing it with the low-active
			// constant. Both radio buttons are set explicitly, as opposites, so exactly one is
			// checked.
			rbLowActive.Checked = Convert.ToInt32(bPolarity) == Mavis.STROBE_CONTROL_LOWACTIVE;
			rbHighActive.Checked = !rbLowActive.Checked;
			// Both spinners run from 0 to 65535.
			nudDelay.Value = iDelay;
			nudDuration.Value = iDuration;
		}

		private void btnApply_Click(object sender, System.EventArgs e)
		{
			// This reverses the read: the chosen button's constant becomes a bool by comparing it
			// with zero, so a constant of 1 gives true and 0 gives false.
			bool bPolarity = (rbHighActive.Checked ? Mavis.STROBE_CONTROL_HIGHACTIVE : Mavis.STROBE_CONTROL_LOWACTIVE) != 0;

			// The spinner values are cast to int, and their 65535 maximum keeps them in range.
			if (Mavis.IMC_StrobeControl_SetConfiguration(m_hCamera, cbStrobeIndex.SelectedIndex, chkOn.Checked, bPolarity, (int)nudDelay.Value, (int)nudDuration.Value) != 0)
				MessageBox.Show(this, "IMC_StrobeControl_SetConfiguration Failed!!!", "Error", MessageBoxButtons.OK);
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
