/*
 * Collects a rectangle as left, top, width and height in four spinners and keeps the last accepted
 * one in static fields, so other code can read it without holding the form and each new dialog
 * starts from it. The constructor copies the statics into the spinners; OK copies the spinners
 * back, while Cancel leaves the statics untouched.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DemoAllCSharp
{
	/// <summary>
	/// Asks for the area of image. It opens no camera: frmMain.miAOI_Click sends the area.
	/// </summary>
	public class dlgAOI : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown nudLeft;
		private System.Windows.Forms.NumericUpDown nudTop;
		private System.Windows.Forms.NumericUpDown nudWidth;
		private System.Windows.Forms.NumericUpDown nudHeight;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The area last accepted with OK; the whole 640x480 frame until then.
		/// </summary>
		public static int m_AOI_Left = 0;
		public static int m_AOI_Top = 0;
		public static int m_AOI_Width = 640;
		public static int m_AOI_Height = 480;

		public dlgAOI()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			nudLeft.Value = m_AOI_Left;
			nudTop.Value = m_AOI_Top;
			nudWidth.Value = m_AOI_Width;
			nudHeight.Value = m_AOI_Height;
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
			this.label4 = new System.Windows.Forms.Label();
			this.nudLeft = new System.Windows.Forms.NumericUpDown();
			this.nudTop = new System.Windows.Forms.NumericUpDown();
			this.nudWidth = new System.Windows.Forms.NumericUpDown();
			this.nudHeight = new System.Windows.Forms.NumericUpDown();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudLeft)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudTop)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudHeight)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 18);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = "Left:";
			// 
			// nudLeft
			// 
			this.nudLeft.Location = new System.Drawing.Point(80, 16);
			this.nudLeft.Maximum = new System.Decimal(640);
			this.nudLeft.Name = "nudLeft";
			this.nudLeft.Size = new System.Drawing.Size(80, 22);
			this.nudLeft.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 50);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 20);
			this.label2.TabIndex = 2;
			this.label2.Text = "Top:";
			// 
			// nudTop
			// 
			this.nudTop.Location = new System.Drawing.Point(80, 48);
			this.nudTop.Maximum = new System.Decimal(480);
			this.nudTop.Name = "nudTop";
			this.nudTop.Size = new System.Drawing.Size(80, 22);
			this.nudTop.TabIndex = 3;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 82);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(56, 20);
			this.label3.TabIndex = 4;
			this.label3.Text = "Width:";
			// 
			// nudWidth
			// 
			this.nudWidth.Location = new System.Drawing.Point(80, 80);
			this.nudWidth.Maximum = new System.Decimal(640);
			this.nudWidth.Name = "nudWidth";
			this.nudWidth.Size = new System.Drawing.Size(80, 22);
			this.nudWidth.TabIndex = 5;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 114);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(56, 20);
			this.label4.TabIndex = 6;
			this.label4.Text = "Height:";
			// 
			// nudHeight
			// 
			this.nudHeight.Location = new System.Drawing.Point(80, 112);
			this.nudHeight.Maximum = new System.Decimal(480);
			this.nudHeight.Name = "nudHeight";
			this.nudHeight.Size = new System.Drawing.Size(80, 22);
			this.nudHeight.TabIndex = 7;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(184, 16);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 25);
			this.btnOK.TabIndex = 8;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(184, 48);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 25);
			this.btnCancel.TabIndex = 9;
			this.btnCancel.Text = "Cancel";
			// 
			// dlgAOI
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(280, 152);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.nudHeight);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.nudWidth);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.nudTop);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.nudLeft);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgAOI";
			this.Text = "Area of Image (AOI)";
			((System.ComponentModel.ISupportInitialize)(this.nudLeft)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudTop)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudHeight)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// WinForms sets the form's DialogResult to OK before raising Click, so this handler runs
		/// before ShowDialog returns and the caller sees the new values once it gets OK. Enter
		/// reaches here too, through AcceptButton.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// The cast drops any fraction of the decimal spinner value.
			m_AOI_Left = (int)nudLeft.Value;
			m_AOI_Top = (int)nudTop.Value;
			m_AOI_Width = (int)nudWidth.Value;
			m_AOI_Height = (int)nudHeight.Value;
		}
	}
}
