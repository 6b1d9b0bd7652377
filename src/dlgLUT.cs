/*
 * Opens a camera handle, then reads whether the lookup table is on and the table's 256 entries,
 * and lists the entries in a text box for editing. Toggling the check box sends the on/off status
 * at once. Apply parses the text back into 256 integers and writes them as a whole. Exit closes
 * the handle held in m_hCamera.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DemoAllCSharp
{
	/// <summary>
	/// Shows the camera's lookup table, one entry a line, with its on/off status; Apply writes the
	/// edited table.
	/// </summary>
	public class dlgLUT : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox chkLUT;
		private System.Windows.Forms.TextBox txtLUT;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.Button btnExit;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public IntPtr   m_hCamera;
		/// <summary>
		/// The table has one entry for every 8-bit pixel value.
		/// </summary>
		public Int32[]  m_LUT = new Int32[256];

		public dlgLUT()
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

			bool bStatus = false;
			// A true status set here differs from the unchecked default, so it raises
			// chkLUT_CheckedChanged, which sends the same status back to the camera.
			if (Mavis.IMC_LUT_ReadStatus(m_hCamera, ref bStatus) != 0)
				MessageBox.Show(this, "IMC_LUT_ReadStatus Failed!!!", "Error", MessageBoxButtons.OK);
			else
				chkLUT.Checked = bStatus;

			// The constructor reads the entries from m_LUT right after this call, so the call
			// fills the array passed to it. On failure the text box stays empty.
			if (Mavis.IMC_LUT_Read(m_hCamera, m_LUT) != 0)
			{
				MessageBox.Show(this, "IMC_LUT_Read Failed!!!", "Error", MessageBoxButtons.OK);
				return;
			}
			// Entry i goes on line i: a table mapping each value to itself shows 0 on the first
			// line and 255 on the last.
			string[] lines = new string[256];
			for (int i = 0; i < 256; i++)
				lines[i] = m_LUT[i].ToString();
			txtLUT.Text = String.Join("\r\n", lines);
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
			this.chkLUT = new System.Windows.Forms.CheckBox();
			this.txtLUT = new System.Windows.Forms.TextBox();
			this.btnApply = new System.Windows.Forms.Button();
			this.btnExit = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// chkLUT
			// 
			this.chkLUT.Location = new System.Drawing.Point(16, 16);
			this.chkLUT.Name = "chkLUT";
			this.chkLUT.Size = new System.Drawing.Size(160, 24);
			this.chkLUT.TabIndex = 0;
			this.chkLUT.Text = "Lookup Table On";
			this.chkLUT.CheckedChanged += new System.EventHandler(this.chkLUT_CheckedChanged);
			// 
			// txtLUT
			// 
			this.txtLUT.Location = new System.Drawing.Point(16, 48);
			this.txtLUT.Multiline = true;
			this.txtLUT.Name = "txtLUT";
			this.txtLUT.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtLUT.Size = new System.Drawing.Size(160, 296);
			this.txtLUT.TabIndex = 1;
			// 
			// btnApply
			// 
			this.btnApply.Location = new System.Drawing.Point(192, 48);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(75, 25);
			this.btnApply.TabIndex = 2;
			this.btnApply.Text = "Apply";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// btnExit
			// 
			this.btnExit.Location = new System.Drawing.Point(192, 80);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(75, 25);
			this.btnExit.TabIndex = 3;
			this.btnExit.Text = "Exit";
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// dlgLUT
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(288, 360);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.txtLUT);
			this.Controls.Add(this.chkLUT);
			this.Name = "dlgLUT";
			this.Text = "Lookup Table";
			this.ResumeLayout(false);
		}
		#endregion

		private void chkLUT_CheckedChanged(object sender, System.EventArgs e)
		{
			if (Mavis.IMC_LUT_SetStatus(m_hCamera, chkLUT.Checked) != 0)
				MessageBox.Show(this, "IMC_LUT_SetStatus Failed!!!", "Error", MessageBoxButtons.OK);
		}

		/// <summary>
		/// Writes the table only when the text holds exactly 256 whole numbers.
		/// </summary>
		private void btnApply_Click(object sender, System.EventArgs e)
		{
			// Splitting on spaces, tabs and both line-break characters, with empty entries
			// removed, lets blank lines and extra spacing through; for example, "0\r\n\r\n1 2"
			// yields three entries.
			string[] entries = txtLUT.Text.Split(new char[] {' ', '\t', '\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
			Int32[] lut = new Int32[256];
			// A wrong count stops the loop before it starts. Otherwise the loop stops at the first
			// entry that is not an Int32, so one bad line rejects the whole table and nothing is
			// sent.
			bool bValid = entries.Length == 256;
			for (int i = 0; bValid && i < 256; i++)
				bValid = Int32.TryParse(entries[i], out lut[i]);

			if (!bValid)
			{
				MessageBox.Show(this, "The lookup table needs 256 whole numbers, one a line.", "Error", MessageBoxButtons.OK);
				return;
			}

			// m_LUT is replaced only after every entry has parsed, so a rejected edit leaves the
			// last read or applied table in place.
			m_LUT = lut;
			if (Mavis.IMC_LUT_Write(m_hCamera, m_LUT) != 0)
				MessageBox.Show(this, "IMC_LUT_Write Failed!!!", "Error", MessageBoxButtons.OK);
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
