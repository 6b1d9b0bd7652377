/*
 * A Windows Forms dialog that shows and changes the digital I/O of one camera through the Mavis
 * calls. The constructor opens the camera selected in frmMain and reads the signal source of
 * output ports 0–3 and the level of input ports 0 and 1 once. It then starts a 40 ms timer that
 * keeps refreshing the two input indicators. Apply sends the chosen source for each output port
 * and records in Output_Port_UserSet which ports are user-set. Only those ports get an enabled
 * ON/OFF group, whose handlers write the level directly. Every call shares m_hCamera, which Exit
 * closes after stopping the timer.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace DemoAllCSharp
{
	/// <summary>
	/// Summary description for dlgPIO.
	/// </summary>
	public class dlgPIO : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.RadioButton rbP1Userset;
		private System.Windows.Forms.RadioButton rbP1Trig;
		private System.Windows.Forms.RadioButton rbP1Int;
		private System.Windows.Forms.RadioButton rbP0Userset;
		private System.Windows.Forms.RadioButton rbP0Trig;
		private System.Windows.Forms.RadioButton rbP0Int;
		private System.Windows.Forms.RadioButton rbP2Userset;
		private System.Windows.Forms.RadioButton rbP2Trig;
		private System.Windows.Forms.RadioButton rbP2Int;
		private System.Windows.Forms.RadioButton rbP3Int;
		private System.Windows.Forms.RadioButton rbP3Trig;
		private System.Windows.Forms.RadioButton rbP3Userset;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.GroupBox groupBox7;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.PictureBox picIN0ON;
		private System.Windows.Forms.PictureBox picIN1ON;
		private System.Windows.Forms.PictureBox picIN0OFF;
		private System.Windows.Forms.PictureBox picIN1OFF;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.RadioButton rbDOP0ON;
		private System.Windows.Forms.RadioButton rbDOP0OFF;
		private System.Windows.Forms.RadioButton rbDOP1OFF;
		private System.Windows.Forms.RadioButton rbDOP1ON;
		private System.Windows.Forms.RadioButton rbDOP2OFF;
		private System.Windows.Forms.RadioButton rbDOP2ON;
		private System.Windows.Forms.RadioButton rbDOP3OFF;
		private System.Windows.Forms.RadioButton rbDOP3ON;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.GroupBox gbDOP3;
		private System.Windows.Forms.GroupBox gbDOP2;
		private System.Windows.Forms.GroupBox gbDOP1;
		private System.Windows.Forms.GroupBox gbDOP0;
		private System.Windows.Forms.GroupBox gbPIOP3;
		private System.Windows.Forms.GroupBox gbPIOP2;
		private System.Windows.Forms.GroupBox gbPIOP1;
		private System.Windows.Forms.GroupBox gbPIOP0;
		private System.Windows.Forms.RadioButton rbP0Strobe;
		private System.Windows.Forms.RadioButton rbP1Strobe;
		private System.Windows.Forms.RadioButton rbP2Strobe;
		private System.Windows.Forms.RadioButton rbP3Strobe;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Handle filled by IMC_Camera_Init and passed to every Mavis call in this dialog; zero
		/// means the camera was not opened or btnExit_Click has already closed it.
		/// </summary>
		public IntPtr   m_hCamera;
		/// <summary>
		/// One flag per output port 0–3, true while that port's source is the user-set signal; the
		/// constructor and btnApply_Click set it, and it alone decides which ON/OFF group boxes are
		/// enabled.
		/// </summary>
		public bool[]   Output_Port_UserSet;
		/// <summary>
		/// Holds the level most recently sent by an ON/OFF handler; each handler assigns it just
		/// before calling IMC_OutputPort_Write.
		/// </summary>
		public bool     bOutput;
		public dlgPIO()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Starting at zero makes the check below take the open path on every construction of
			// the dialog.
			m_hCamera         = new IntPtr(0);
            Output_Port_UserSet = new bool[4];

			//////////////////////////////////////////////////////
			if(m_hCamera == IntPtr.Zero)
            {
                // The camera to open is the one selected in frmMain, and its handle is written
                // into m_hCamera.
                // Any failure ends the constructor early, so the remaining controls keep their
                // designer defaults and the polling timer is never started.
                if (Mavis.IMC_Camera_Init(frmMain.m_SelectedCameraIndex, ref m_hCamera) != 0)
                {
                    MessageBox.Show(this, "IMC_Camera_Init Failed!!!", "Error", MessageBoxButtons.OK);
                    return;
                }
            }
			
			// Reused: it first receives the output-port configuration, then the input-port levels
			// from IMC_InputPort_ReadAll.
			ulong pIOStatus;
			if(Mavis.IMC_OutputPort_Status(
                m_hCamera,
				out pIOStatus) != 0)
			{
				MessageBox.Show(this, "IMC_OutputPort_Status Failed!!!", "Error", MessageBoxButtons.OK);
                return;
			}
			
            // GetBytes splits the 64-bit status into eight bytes in machine order, and each of the
            // first four is read as one port's setting; on a little-endian machine a status of
            // 0x0302 gives bytes[0] = 0x02 for port 0 and bytes[1] = 0x03 for port 1.
            byte[] bytes = BitConverter.GetBytes(pIOStatus);
			byte   Output_Port_N_Setting;
			Output_Port_N_Setting = bytes[0];
			// A known setting checks the matching radio button, and only the user-set case also
			// raises the port's flag. Any other value clears the radios and disables the port's
			// configuration group, so that port cannot be changed from this dialog.
			switch(Output_Port_N_Setting)
			{
				case Mavis.INTEGRATE_ENABLED_SIGNAL : 
					rbP0Int.Checked = true;
					break;
				case Mavis.TRIGGER_READY_SIGNAL : 
					rbP0Trig.Checked = true;
					break;
				case Mavis.USER_SET_SIGNAL : 
					rbP0Userset.Checked = true;
                    Output_Port_UserSet[0] = true;
					break;
				case Mavis.STROBE_SIGNAL : 
					rbP0Strobe.Checked = true;
					break;
				default :
					rbP0Int.Checked     = false;
					rbP0Trig.Checked    = false;
					rbP0Userset.Checked = false;
					gbPIOP0.Enabled     = false;
					break;
			}
			// The port's ON/OFF group is enabled only if this byte selected the user-set signal;
			// otherwise the flag keeps the false it got when the array was created.
			gbDOP0.Enabled = Output_Port_UserSet[0];
			
            // Ports 1, 2 and 3 repeat the same decoding with the next three bytes, their own radio
            // buttons and their own groups.
            Output_Port_N_Setting = bytes[1];
			switch(Output_Port_N_Setting)
			{
				case Mavis.INTEGRATE_ENABLED_SIGNAL : 
					rbP1Int.Checked = true;
					break;
				case Mavis.TRIGGER_READY_SIGNAL : 
					rbP1Trig.Checked = true;
					break;
				case Mavis.USER_SET_SIGNAL : 
					rbP1Userset.Checked = true;
                    Output_Port_UserSet[1] = true;
					break;
				case Mavis.STROBE_SIGNAL : 
					rbP1Strobe.Checked = true;
					break;
				default :
					rbP1Int.Checked     = false;
					rbP1Trig.Checked    = false;
					rbP1Userset.Checked = false;
					gbPIOP1.Enabled     = false;
					break;
			}
			gbDOP1.Enabled = Output_Port_UserSet[1];

            Output_Port_N_Setting = bytes[2];
			switch(Output_Port_N_Setting)
			{
				case Mavis.INTEGRATE_ENABLED_SIGNAL : 
					rbP2Int.Checked = true;
					break;
				case Mavis.TRIGGER_READY_SIGNAL : 
					rbP2Trig.Checked = true;
					break;
				case Mavis.USER_SET_SIGNAL : 
					rbP2Userset.Checked = true;
                    Output_Port_UserSet[2] = true;
					break;
				case Mavis.STROBE_SIGNAL : 
					rbP2Strobe.Checked = true;
					break;
				default :
					rbP2Int.Checked     = false;
					rbP2Trig.Checked    = false;
					rbP2Userset.Checked = false;
					gbPIOP2.Enabled     = false;
					break;
			}
			gbDOP2.Enabled = Output_Port_UserSet[2];

            Output_Port_N_Setting = bytes[3];
			switch(Output_Port_N_Setting)
			{
				case Mavis.INTEGRATE_ENABLED_SIGNAL : 
					rbP3Int.Checked = true;
					break;
				case Mavis.TRIGGER_READY_SIGNAL : 
					rbP3Trig.Checked = true;
					break;
				case Mavis.USER_SET_SIGNAL : 
					rbP3Userset.Checked = true;
                    Output_Port_UserSet[3] = true;
					break;
				case Mavis.STROBE_SIGNAL : 
					rbP3Strobe.Checked = true;
					break;
				default :
					rbP3Int.Checked     = false;
					rbP3Trig.Checked    = false;
					rbP3Userset.Checked = false;
					gbPIOP3.Enabled     = false;
					break;
			}
			gbDOP3.Enabled = Output_Port_UserSet[3];

			//////////////////////////////////////////////////////////

            if (Mavis.IMC_InputPort_ReadAll(
                m_hCamera,
                out pIOStatus) != 0)
			{
				MessageBox.Show(this, "IMC_InputPort_ReadAll Failed!!!", "Error", MessageBoxButtons.OK);
                return;
			}
			
            // Bit 0 of the lowest byte is taken as input 0 and bit 1 as input 1. For example, 0x03
            // shows both as ON, and 0x02 shows input 0 OFF and input 1 ON.
            byte[] bytes1 = BitConverter.GetBytes(pIOStatus);
			if((bytes1[0] & 0x01) > 0)
			{
				// Each ON and OFF picture pair sits at the same location, so exactly one of the
				// two is visible at a time.
				picIN0OFF.Visible = false;
				picIN0ON.Visible = true;
			}
			else
			{
				picIN0OFF.Visible = true;
				picIN0ON.Visible = false;
			}
			if((bytes1[0] & 0x02) > 0)
			{
				picIN1OFF.Visible = false;
				picIN1ON.Visible = true;
			}
			else
			{
				picIN1OFF.Visible = true;
				picIN1ON.Visible = false;
			}
				
			// A 40 ms interval gives about 25 polls a second; the timer starts only when every
			// read above has succeeded.
			timer1.Interval = 40;
			timer1.Enabled  = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns timer1, so disposing it here also disposes the polling timer.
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
			this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(dlgPIO));
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.btnApply = new System.Windows.Forms.Button();
			this.gbPIOP3 = new System.Windows.Forms.GroupBox();
			this.rbP3Userset = new System.Windows.Forms.RadioButton();
			this.rbP3Trig = new System.Windows.Forms.RadioButton();
			this.rbP3Int = new System.Windows.Forms.RadioButton();
			this.gbPIOP2 = new System.Windows.Forms.GroupBox();
			this.rbP2Userset = new System.Windows.Forms.RadioButton();
			this.rbP2Trig = new System.Windows.Forms.RadioButton();
			this.rbP2Int = new System.Windows.Forms.RadioButton();
			this.gbPIOP1 = new System.Windows.Forms.GroupBox();
			this.rbP1Userset = new System.Windows.Forms.RadioButton();
			this.rbP1Trig = new System.Windows.Forms.RadioButton();
			this.rbP1Int = new System.Windows.Forms.RadioButton();
			this.gbPIOP0 = new System.Windows.Forms.GroupBox();
			this.rbP0Userset = new System.Windows.Forms.RadioButton();
			this.rbP0Trig = new System.Windows.Forms.RadioButton();
			this.rbP0Int = new System.Windows.Forms.RadioButton();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.picIN1OFF = new System.Windows.Forms.PictureBox();
			this.picIN0OFF = new System.Windows.Forms.PictureBox();
			this.picIN1ON = new System.Windows.Forms.PictureBox();
			this.picIN0ON = new System.Windows.Forms.PictureBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox7 = new System.Windows.Forms.GroupBox();
			this.gbDOP3 = new System.Windows.Forms.GroupBox();
			this.rbDOP3OFF = new System.Windows.Forms.RadioButton();
			this.rbDOP3ON = new System.Windows.Forms.RadioButton();
			this.gbDOP2 = new System.Windows.Forms.GroupBox();
			this.rbDOP2OFF = new System.Windows.Forms.RadioButton();
			this.rbDOP2ON = new System.Windows.Forms.RadioButton();
			this.gbDOP1 = new System.Windows.Forms.GroupBox();
			this.rbDOP1OFF = new System.Windows.Forms.RadioButton();
			this.rbDOP1ON = new System.Windows.Forms.RadioButton();
			this.gbDOP0 = new System.Windows.Forms.GroupBox();
			this.rbDOP0OFF = new System.Windows.Forms.RadioButton();
			this.rbDOP0ON = new System.Windows.Forms.RadioButton();
			this.btnExit = new System.Windows.Forms.Button();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.rbP0Strobe = new System.Windows.Forms.RadioButton();
			this.rbP1Strobe = new System.Windows.Forms.RadioButton();
			this.rbP2Strobe = new System.Windows.Forms.RadioButton();
			this.rbP3Strobe = new System.Windows.Forms.RadioButton();
			this.groupBox3.SuspendLayout();
			this.gbPIOP3.SuspendLayout();
			this.gbPIOP2.SuspendLayout();
			this.gbPIOP1.SuspendLayout();
			this.gbPIOP0.SuspendLayout();
			this.groupBox6.SuspendLayout();
			this.groupBox7.SuspendLayout();
			this.gbDOP3.SuspendLayout();
			this.gbDOP2.SuspendLayout();
			this.gbDOP1.SuspendLayout();
			this.gbDOP0.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.btnApply);
			this.groupBox3.Controls.Add(this.gbPIOP3);
			this.groupBox3.Controls.Add(this.gbPIOP2);
			this.groupBox3.Controls.Add(this.gbPIOP1);
			this.groupBox3.Controls.Add(this.gbPIOP0);
			this.groupBox3.Location = new System.Drawing.Point(24, 16);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(448, 232);
			this.groupBox3.TabIndex = 11;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "PIO Configurations";
			// 
			// btnApply
			// 
			this.btnApply.Location = new System.Drawing.Point(344, 192);
			this.btnApply.Name = "btnApply";
			this.btnApply.TabIndex = 15;
			this.btnApply.Text = "Apply";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// gbPIOP3
			// 
			this.gbPIOP3.Controls.Add(this.rbP3Strobe);
			this.gbPIOP3.Controls.Add(this.rbP3Userset);
			this.gbPIOP3.Controls.Add(this.rbP3Trig);
			this.gbPIOP3.Controls.Add(this.rbP3Int);
			this.gbPIOP3.Location = new System.Drawing.Point(16, 168);
			this.gbPIOP3.Name = "gbPIOP3";
			this.gbPIOP3.Size = new System.Drawing.Size(304, 48);
			this.gbPIOP3.TabIndex = 14;
			this.gbPIOP3.TabStop = false;
			this.gbPIOP3.Text = "Output Port 3:";
			// 
			// rbP3Userset
			// 
			this.rbP3Userset.Location = new System.Drawing.Point(168, 16);
			this.rbP3Userset.Name = "rbP3Userset";
			this.rbP3Userset.Size = new System.Drawing.Size(64, 24);
			this.rbP3Userset.TabIndex = 2;
			this.rbP3Userset.Text = "User set";
			// 
			// rbP3Trig
			// 
			this.rbP3Trig.Location = new System.Drawing.Point(88, 16);
			this.rbP3Trig.Name = "rbP3Trig";
			this.rbP3Trig.Size = new System.Drawing.Size(64, 24);
			this.rbP3Trig.TabIndex = 1;
			this.rbP3Trig.Text = "TrigRdy";
			// 
			// rbP3Int
			// 
			this.rbP3Int.Location = new System.Drawing.Point(24, 16);
			this.rbP3Int.Name = "rbP3Int";
			this.rbP3Int.Size = new System.Drawing.Size(64, 24);
			this.rbP3Int.TabIndex = 0;
			this.rbP3Int.Text = "IntEn";
			// 
			// gbPIOP2
			// 
			this.gbPIOP2.Controls.Add(this.rbP2Strobe);
			this.gbPIOP2.Controls.Add(this.rbP2Userset);
			this.gbPIOP2.Controls.Add(this.rbP2Trig);
			this.gbPIOP2.Controls.Add(this.rbP2Int);
			this.gbPIOP2.Location = new System.Drawing.Point(16, 120);
			this.gbPIOP2.Name = "gbPIOP2";
			this.gbPIOP2.Size = new System.Drawing.Size(304, 48);
			this.gbPIOP2.TabIndex = 13;
			this.gbPIOP2.TabStop = false;
			this.gbPIOP2.Text = "Output Port 2:";
			// 
			// rbP2Userset
			// 
			this.rbP2Userset.Location = new System.Drawing.Point(168, 16);
			this.rbP2Userset.Name = "rbP2Userset";
			this.rbP2Userset.Size = new System.Drawing.Size(64, 24);
			this.rbP2Userset.TabIndex = 12;
			this.rbP2Userset.Text = "User set";
			// 
			// rbP2Trig
			// 
			this.rbP2Trig.Location = new System.Drawing.Point(88, 16);
			this.rbP2Trig.Name = "rbP2Trig";
			this.rbP2Trig.Size = new System.Drawing.Size(72, 24);
			this.rbP2Trig.TabIndex = 11;
			this.rbP2Trig.Text = "TrigRdy";
			// 
			// rbP2Int
			// 
			this.rbP2Int.Location = new System.Drawing.Point(24, 16);
			this.rbP2Int.Name = "rbP2Int";
			this.rbP2Int.TabIndex = 10;
			this.rbP2Int.Text = "IntEn";
			// 
			// gbPIOP1
			// 
			this.gbPIOP1.Controls.Add(this.rbP1Strobe);
			this.gbPIOP1.Controls.Add(this.rbP1Userset);
			this.gbPIOP1.Controls.Add(this.rbP1Trig);
			this.gbPIOP1.Controls.Add(this.rbP1Int);
			this.gbPIOP1.Location = new System.Drawing.Point(16, 72);
			this.gbPIOP1.Name = "gbPIOP1";
			this.gbPIOP1.Size = new System.Drawing.Size(304, 48);
			this.gbPIOP1.TabIndex = 12;
			this.gbPIOP1.TabStop = false;
			this.gbPIOP1.Text = "Output Port 1:";
			// 
			// rbP1Userset
			// 
			this.rbP1Userset.Location = new System.Drawing.Point(168, 16);
			this.rbP1Userset.Name = "rbP1Userset";
			this.rbP1Userset.Size = new System.Drawing.Size(72, 24);
			this.rbP1Userset.TabIndex = 9;
			this.rbP1Userset.Text = "User set";
			// 
			// rbP1Trig
			// 
			this.rbP1Trig.Location = new System.Drawing.Point(88, 16);
			this.rbP1Trig.Name = "rbP1Trig";
			this.rbP1Trig.Size = new System.Drawing.Size(72, 24);
			this.rbP1Trig.TabIndex = 8;
			this.rbP1Trig.Text = "TrigRdy";
			// 
			// rbP1Int
			// 
			this.rbP1Int.Location = new System.Drawing.Point(24, 16);
			this.rbP1Int.Name = "rbP1Int";
			this.rbP1Int.Size = new System.Drawing.Size(64, 24);
			this.rbP1Int.TabIndex = 7;
			this.rbP1Int.Text = "IntEn";
			// 
			// gbPIOP0
			// 
			this.gbPIOP0.Controls.Add(this.rbP0Strobe);
			this.gbPIOP0.Controls.Add(this.rbP0Userset);
			this.gbPIOP0.Controls.Add(this.rbP0Trig);
			this.gbPIOP0.Controls.Add(this.rbP0Int);
			this.gbPIOP0.Location = new System.Drawing.Point(16, 24);
			this.gbPIOP0.Name = "gbPIOP0";
			this.gbPIOP0.Size = new System.Drawing.Size(304, 48);
			this.gbPIOP0.TabIndex = 11;
			this.gbPIOP0.TabStop = false;
			this.gbPIOP0.Text = "Output Port 0:";
			// 
			// rbP0Userset
			// 
			this.rbP0Userset.Location = new System.Drawing.Point(168, 16);
			this.rbP0Userset.Name = "rbP0Userset";
			this.rbP0Userset.Size = new System.Drawing.Size(64, 24);
			this.rbP0Userset.TabIndex = 5;
			this.rbP0Userset.Text = "User set";
			// 
			// rbP0Trig
			// 
			this.rbP0Trig.Location = new System.Drawing.Point(88, 16);
			this.rbP0Trig.Name = "rbP0Trig";
			this.rbP0Trig.Size = new System.Drawing.Size(72, 24);
			this.rbP0Trig.TabIndex = 4;
			this.rbP0Trig.Text = "TrigRdy";
			// 
			// rbP0Int
			// 
			this.rbP0Int.Location = new System.Drawing.Point(24, 16);
			this.rbP0Int.Name = "rbP0Int";
			this.rbP0Int.Size = new System.Drawing.Size(56, 24);
			this.rbP0Int.TabIndex = 3;
			this.rbP0Int.Text = "IntEn";
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.Add(this.picIN1OFF);
			this.groupBox6.Controls.Add(this.picIN0OFF);
			this.groupBox6.Controls.Add(this.picIN1ON);
			this.groupBox6.Controls.Add(this.picIN0ON);
			this.groupBox6.Controls.Add(this.label2);
			this.groupBox6.Controls.Add(this.label1);
			this.groupBox6.Location = new System.Drawing.Point(24, 264);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(160, 136);
			this.groupBox6.TabIndex = 12;
			this.groupBox6.TabStop = false;
			this.groupBox6.Text = "Intput Ports";
			// 
			// picIN1OFF
			// 
			this.picIN1OFF.Image = ((System.Drawing.Image)(resources.GetObject("picIN1OFF.Image")));
			this.picIN1OFF.Location = new System.Drawing.Point(104, 80);
			this.picIN1OFF.Name = "picIN1OFF";
			this.picIN1OFF.Size = new System.Drawing.Size(32, 32);
			this.picIN1OFF.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picIN1OFF.TabIndex = 21;
			this.picIN1OFF.TabStop = false;
			// 
			// picIN0OFF
			// 
			this.picIN0OFF.Image = ((System.Drawing.Image)(resources.GetObject("picIN0OFF.Image")));
			this.picIN0OFF.Location = new System.Drawing.Point(104, 24);
			this.picIN0OFF.Name = "picIN0OFF";
			this.picIN0OFF.Size = new System.Drawing.Size(32, 32);
			this.picIN0OFF.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picIN0OFF.TabIndex = 20;
			this.picIN0OFF.TabStop = false;
			// 
			// picIN1ON
			// 
			this.picIN1ON.Image = ((System.Drawing.Image)(resources.GetObject("picIN1ON.Image")));
			this.picIN1ON.Location = new System.Drawing.Point(104, 80);
			this.picIN1ON.Name = "picIN1ON";
			this.picIN1ON.Size = new System.Drawing.Size(32, 32);
			this.picIN1ON.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picIN1ON.TabIndex = 19;
			this.picIN1ON.TabStop = false;
			// 
			// picIN0ON
			// 
			this.picIN0ON.Image = ((System.Drawing.Image)(resources.GetObject("picIN0ON.Image")));
			this.picIN0ON.Location = new System.Drawing.Point(104, 24);
			this.picIN0ON.Name = "picIN0ON";
			this.picIN0ON.Size = new System.Drawing.Size(32, 32);
			this.picIN0ON.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picIN0ON.TabIndex = 18;
			this.picIN0ON.TabStop = false;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 88);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 23);
			this.label2.TabIndex = 17;
			this.label2.Text = "Intput Port 1:";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 23);
			this.label1.TabIndex = 16;
			this.label1.Text = "Intput Port 0:";
			// 
			// groupBox7
			// 
			this.groupBox7.Controls.Add(this.gbDOP3);
			this.groupBox7.Controls.Add(this.gbDOP2);
			this.groupBox7.Controls.Add(this.gbDOP1);
			this.groupBox7.Controls.Add(this.gbDOP0);
			this.groupBox7.Location = new System.Drawing.Point(192, 264);
			this.groupBox7.Name = "groupBox7";
			this.groupBox7.Size = new System.Drawing.Size(280, 136);
			this.groupBox7.TabIndex = 13;
			this.groupBox7.TabStop = false;
			this.groupBox7.Text = "GPIO Output";
			// 
			// gbDOP3
			// 
			this.gbDOP3.Controls.Add(this.rbDOP3OFF);
			this.gbDOP3.Controls.Add(this.rbDOP3ON);
			this.gbDOP3.Location = new System.Drawing.Point(144, 80);
			this.gbDOP3.Name = "gbDOP3";
			this.gbDOP3.Size = new System.Drawing.Size(120, 48);
			this.gbDOP3.TabIndex = 3;
			this.gbDOP3.TabStop = false;
			this.gbDOP3.Text = "Output Port 3:";
			// 
			// rbDOP3OFF
			// 
			this.rbDOP3OFF.Location = new System.Drawing.Point(64, 16);
			this.rbDOP3OFF.Name = "rbDOP3OFF";
			this.rbDOP3OFF.Size = new System.Drawing.Size(48, 24);
			this.rbDOP3OFF.TabIndex = 1;
			this.rbDOP3OFF.Text = "OFF";
			this.rbDOP3OFF.Click += new System.EventHandler(this.rbDOP3OFF_Click);
			// 
			// rbDOP3ON
			// 
			this.rbDOP3ON.Location = new System.Drawing.Point(8, 16);
			this.rbDOP3ON.Name = "rbDOP3ON";
			this.rbDOP3ON.Size = new System.Drawing.Size(40, 24);
			this.rbDOP3ON.TabIndex = 0;
			this.rbDOP3ON.Text = "ON";
			this.rbDOP3ON.Click += new System.EventHandler(this.rbDOP3ON_Click);
			// 
			// gbDOP2
			// 
			this.gbDOP2.Controls.Add(this.rbDOP2OFF);
			this.gbDOP2.Controls.Add(this.rbDOP2ON);
			this.gbDOP2.Location = new System.Drawing.Point(16, 80);
			this.gbDOP2.Name = "gbDOP2";
			this.gbDOP2.Size = new System.Drawing.Size(120, 48);
			this.gbDOP2.TabIndex = 2;
			this.gbDOP2.TabStop = false;
			this.gbDOP2.Text = "Output Port 2 :";
			// 
			// rbDOP2OFF
			// 
			this.rbDOP2OFF.Location = new System.Drawing.Point(64, 16);
			this.rbDOP2OFF.Name = "rbDOP2OFF";
			this.rbDOP2OFF.Size = new System.Drawing.Size(48, 24);
			this.rbDOP2OFF.TabIndex = 1;
			this.rbDOP2OFF.Text = "OFF";
			this.rbDOP2OFF.Click += new System.EventHandler(this.rbDOP2OFF_Click);
			// 
			// rbDOP2ON
			// 
			this.rbDOP2ON.Location = new System.Drawing.Point(8, 16);
			this.rbDOP2ON.Name = "rbDOP2ON";
			this.rbDOP2ON.Size = new System.Drawing.Size(40, 24);
			this.rbDOP2ON.TabIndex = 0;
			this.rbDOP2ON.Text = "ON";
			this.rbDOP2ON.Click += new System.EventHandler(this.rbDOP2ON_Click);
			// 
			// gbDOP1
			// 
			this.gbDOP1.Controls.Add(this.rbDOP1OFF);
			this.gbDOP1.Controls.Add(this.rbDOP1ON);
			this.gbDOP1.Location = new System.Drawing.Point(144, 24);
			this.gbDOP1.Name = "gbDOP1";
			this.gbDOP1.Size = new System.Drawing.Size(120, 48);
			this.gbDOP1.TabIndex = 1;
			this.gbDOP1.TabStop = false;
			this.gbDOP1.Text = "Output Port 1 :";
			// 
			// rbDOP1OFF
			// 
			this.rbDOP1OFF.Location = new System.Drawing.Point(64, 16);
			this.rbDOP1OFF.Name = "rbDOP1OFF";
			this.rbDOP1OFF.Size = new System.Drawing.Size(48, 24);
			this.rbDOP1OFF.TabIndex = 1;
			this.rbDOP1OFF.Text = "OFF";
			this.rbDOP1OFF.Click += new System.EventHandler(this.rbDOP1OFF_Click);
			// 
			// rbDOP1ON
			// 
			this.rbDOP1ON.Location = new System.Drawing.Point(8, 16);
			this.rbDOP1ON.Name = "rbDOP1ON";
			this.rbDOP1ON.Size = new System.Drawing.Size(40, 24);
			this.rbDOP1ON.TabIndex = 0;
			this.rbDOP1ON.Text = "ON";
			this.rbDOP1ON.Click += new System.EventHandler(this.rbDOP1ON_Click);
			// 
			// gbDOP0
			// 
			this.gbDOP0.Controls.Add(this.rbDOP0OFF);
			this.gbDOP0.Controls.Add(this.rbDOP0ON);
			this.gbDOP0.Location = new System.Drawing.Point(16, 24);
			this.gbDOP0.Name = "gbDOP0";
			this.gbDOP0.Size = new System.Drawing.Size(120, 48);
			this.gbDOP0.TabIndex = 0;
			this.gbDOP0.TabStop = false;
			this.gbDOP0.Text = "Output Port 0 :";
			// 
			// rbDOP0OFF
			// 
			this.rbDOP0OFF.Location = new System.Drawing.Point(64, 16);
			this.rbDOP0OFF.Name = "rbDOP0OFF";
			this.rbDOP0OFF.Size = new System.Drawing.Size(48, 24);
			this.rbDOP0OFF.TabIndex = 1;
			this.rbDOP0OFF.Text = "OFF";
			this.rbDOP0OFF.Click += new System.EventHandler(this.rbDOP0OFF_Click);
			// 
			// rbDOP0ON
			// 
			this.rbDOP0ON.Location = new System.Drawing.Point(8, 16);
			this.rbDOP0ON.Name = "rbDOP0ON";
			this.rbDOP0ON.Size = new System.Drawing.Size(40, 24);
			this.rbDOP0ON.TabIndex = 0;
			this.rbDOP0ON.Text = "ON";
			this.rbDOP0ON.Click += new System.EventHandler(this.rbDOP0ON_Click);
			// 
			// btnExit
			// 
			this.btnExit.Location = new System.Drawing.Point(400, 408);
			this.btnExit.Name = "btnExit";
			this.btnExit.TabIndex = 14;
			this.btnExit.Text = "Exit";
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// rbP0Strobe
			// 
			this.rbP0Strobe.Location = new System.Drawing.Point(240, 16);
			this.rbP0Strobe.Name = "rbP0Strobe";
			this.rbP0Strobe.Size = new System.Drawing.Size(56, 24);
			this.rbP0Strobe.TabIndex = 6;
			this.rbP0Strobe.Text = "Strobe";
			// 
			// rbP1Strobe
			// 
			this.rbP1Strobe.Location = new System.Drawing.Point(240, 16);
			this.rbP1Strobe.Name = "rbP1Strobe";
			this.rbP1Strobe.Size = new System.Drawing.Size(56, 24);
			this.rbP1Strobe.TabIndex = 10;
			this.rbP1Strobe.Text = "Strobe";
			// 
			// rbP2Strobe
			// 
			this.rbP2Strobe.Location = new System.Drawing.Point(240, 12);
			this.rbP2Strobe.Name = "rbP2Strobe";
			this.rbP2Strobe.Size = new System.Drawing.Size(56, 24);
			this.rbP2Strobe.TabIndex = 13;
			this.rbP2Strobe.Text = "Strobe";
			// 
			// rbP3Strobe
			// 
			this.rbP3Strobe.Location = new System.Drawing.Point(240, 16);
			this.rbP3Strobe.Name = "rbP3Strobe";
			this.rbP3Strobe.Size = new System.Drawing.Size(56, 24);
			this.rbP3Strobe.TabIndex = 7;
			this.rbP3Strobe.Text = "Strobe";
			// 
			// dlgPIO
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(496, 438);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.groupBox7);
			this.Controls.Add(this.groupBox6);
			this.Controls.Add(this.groupBox3);
			this.Name = "dlgPIO";
			this.Text = "dlgPIO";
			this.groupBox3.ResumeLayout(false);
			this.gbPIOP3.ResumeLayout(false);
			this.gbPIOP2.ResumeLayout(false);
			this.gbPIOP1.ResumeLayout(false);
			this.gbPIOP0.ResumeLayout(false);
			this.groupBox6.ResumeLayout(false);
			this.groupBox7.ResumeLayout(false);
			this.gbDOP3.ResumeLayout(false);
			this.gbDOP2.ResumeLayout(false);
			this.gbDOP1.ResumeLayout(false);
			this.gbDOP0.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Handles ports 0 to 3 in order. For each port it turns the checked radio button into a
		/// Mavis signal constant, updates that port's flag and sends the configuration, then
		/// re-enables the ON/OFF groups from the flags.
		/// </summary>
		private void btnApply_Click(object sender, System.EventArgs e)
		{
			int  intOutput_Port_N_Setting;
			if(rbP0Int.Checked)
			{
				intOutput_Port_N_Setting = Mavis.INTEGRATE_ENABLED_SIGNAL;
				Output_Port_UserSet[0]   = false;
			}
			else if(rbP0Trig.Checked)
			{
				intOutput_Port_N_Setting = Mavis.TRIGGER_READY_SIGNAL;
				Output_Port_UserSet[0]   = false;
			}
			else if(rbP0Userset.Checked)
			{
				intOutput_Port_N_Setting = Mavis.USER_SET_SIGNAL;
				Output_Port_UserSet[0]   = true;
			}
			else if(rbP0Strobe.Checked)
			{
				intOutput_Port_N_Setting = Mavis.STROBE_SIGNAL;
				Output_Port_UserSet[0]   = false;
			}
			else
			{
				// The value 2 marks that no radio button is checked; it skips the configure call,
				// and the port's flag keeps its earlier value.
				intOutput_Port_N_Setting = 2;
			}

			// A failed configure only shows a message and processing moves on to the next port.
			// The flag was already set from the selection, so the ON/OFF groups follow the radio
			// buttons, not the camera's result.
			if(intOutput_Port_N_Setting != 2)
			{
				if(Mavis.IMC_OutputPort_Configure(
                    m_hCamera,
					Mavis.OUTPUT_PORT_0,
					intOutput_Port_N_Setting) != 0)
				{
					MessageBox.Show(this, "IMC_OutputPort_Configure - OUTPUT_PORT_0 Failed!!!", "Error", MessageBoxButtons.OK);
				}
			}

			// Port 1 repeats the same mapping and the same 2 marker.
			if(rbP1Int.Checked)
			{
				intOutput_Port_N_Setting = Mavis.INTEGRATE_ENABLED_SIGNAL;
				Output_Port_UserSet[1]   = false;
			}
			else if(rbP1Trig.Checked)
			{
				intOutput_Port_N_Setting = Mavis.TRIGGER_READY_SIGNAL;
				Output_Port_UserSet[1]   = false;
			}
			else if(rbP1Userset.Checked)
			{
				intOutput_Port_N_Setting = Mavis.USER_SET_SIGNAL;
				Output_Port_UserSet[1]   = true;
			}
			else if(rbP1Strobe.Checked)
			{
				intOutput_Port_N_Setting = Mavis.STROBE_SIGNAL;
				Output_Port_UserSet[1]   = false;
			}
			else
			{
				intOutput_Port_N_Setting = 2;
			}
			if(intOutput_Port_N_Setting != 2)
			{
				if(Mavis.IMC_OutputPort_Configure(
                    m_hCamera,
					Mavis.OUTPUT_PORT_1,
					intOutput_Port_N_Setting) != 0)
				{
					MessageBox.Show(this, "IMC_OutputPort_Configure - OUTPUT_PORT_1 Failed!!!", "Error", MessageBoxButtons.OK);
				}
			}

			// Port 2 repeats the same mapping and the same 2 marker.
			if(rbP2Int.Checked)
			{
				intOutput_Port_N_Setting = Mavis.INTEGRATE_ENABLED_SIGNAL;
				Output_Port_UserSet[2]   = false;
			}
			else if(rbP2Trig.Checked)
			{
				intOutput_Port_N_Setting = Mavis.TRIGGER_READY_SIGNAL;
				Output_Port_UserSet[2]   = false;
			}	
			else if(rbP2Userset.Checked)
			{
				intOutput_Port_N_Setting = Mavis.USER_SET_SIGNAL;
				Output_Port_UserSet[2]   = true;
			}
			else if(rbP2Strobe.Checked)
			{
				intOutput_Port_N_Setting = Mavis.STROBE_SIGNAL;
				Output_Port_UserSet[2]   = false;
			}
			else
			{
				intOutput_Port_N_Setting = 2;
			}
			if(intOutput_Port_N_Setting != 2)
			{
				if(Mavis.IMC_OutputPort_Configure(
                    m_hCamera,
					Mavis.OUTPUT_PORT_2,
					intOutput_Port_N_Setting) != 0)
				{
					MessageBox.Show(this, "IMC_OutputPort_Configure - OUTPUT_PORT_2 Failed!!!", "Error", MessageBoxButtons.OK);
				}
			}

			// Port 3 repeats the same mapping and the same 2 marker.
			if(rbP3Int.Checked)
			{
				intOutput_Port_N_Setting = Mavis.INTEGRATE_ENABLED_SIGNAL;
				Output_Port_UserSet[3]   = false;
			}
			else if(rbP3Trig.Checked)
			{
				intOutput_Port_N_Setting = Mavis.TRIGGER_READY_SIGNAL;
				Output_Port_UserSet[3]   = false;
			}
			else if(rbP3Userset.Checked)
			{
				intOutput_Port_N_Setting = Mavis.USER_SET_SIGNAL;
				Output_Port_UserSet[3]   = true;
			}
			else if(rbP3Strobe.Checked)
			{
				intOutput_Port_N_Setting = Mavis.STROBE_SIGNAL;
				Output_Port_UserSet[3]   = false;
			}
			else
			{
				intOutput_Port_N_Setting = 2;
			}
			if(intOutput_Port_N_Setting != 2)
			{
				if(Mavis.IMC_OutputPort_Configure(
                    m_hCamera,
					Mavis.OUTPUT_PORT_3,
					intOutput_Port_N_Setting) != 0)
				{
					MessageBox.Show(this, "IMC_OutputPort_Configure - OUTPUT_PORT_3 Failed!!!", "Error", MessageBoxButtons.OK);
				}
			}
			// The groups are updated only after all four ports are handled, so a port that has
			// just switched to user-set can be driven right away.
			gbDOP0.Enabled = Output_Port_UserSet[0];
			gbDOP1.Enabled = Output_Port_UserSet[1];
			gbDOP2.Enabled = Output_Port_UserSet[2];
			gbDOP3.Enabled = Output_Port_UserSet[3];
		}

		/// <summary>
		/// Reads input ports 0 and 1 one at a time. If the first read fails, the second port is not
		/// read on this tick; polling pauses while the failure's message is open.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			bool  bInput;
			if(Mavis.IMC_InputPort_Read(
                m_hCamera,
				Mavis.INPUT_PORT_0,
				out bInput) != 0)
			{
				// After the message is closed, the timer is re-enabled, so a failure that persists
				// shows the message again on the next tick.
				timer1.Enabled = false;
				MessageBox.Show(this, "IMC_InputPort_ReadAll Failed!!!", "Error", MessageBoxButtons.OK);
				timer1.Enabled = true;
                return;
			}
			// Sets the port 0 picture pair the same way as the constructor, this time from the
			// boolean that IMC_InputPort_Read returns.
			if(bInput)
			{
				picIN0OFF.Visible = false;
				picIN0ON.Visible  = true;
			}
			else
			{
				picIN0OFF.Visible = true;
				picIN0ON.Visible  = false;
			}

			// Input port 1 is read only after port 0 succeeded on this tick.
			if(Mavis.IMC_InputPort_Read(
                m_hCamera,
				Mavis.INPUT_PORT_1,
				out bInput) != 0)
			{
				timer1.Enabled = false;
				MessageBox.Show(this, "IMC_InputPort_ReadAll Failed!!!", "Error", MessageBoxButtons.OK);
				timer1.Enabled = true;
                return;
			}
			if(bInput)
			{
				picIN1OFF.Visible = false;
				picIN1ON.Visible  = true;
			}
			else
			{
				picIN1OFF.Visible = true;
				picIN1ON.Visible  = false;
			}
		}

		/// <summary>
		/// Click also fires when the button is already checked, and the Checked test lets only a
		/// checked ON button send true to output port 0. A failed write shows a message and leaves
		/// the radio selection as it is.
		/// </summary>
		private void rbDOP0ON_Click(object sender, System.EventArgs e)
		{
			if(rbDOP0ON.Checked)
			{
				bOutput = true;
				if(Mavis.IMC_OutputPort_Write(
                    m_hCamera,
					Mavis.OUTPUT_PORT_0,
					bOutput) != 0)
				{
					MessageBox.Show(this, "IMC_OutputPort_Write - OUTPUT_PORT_0 Failed!!!", "Error", MessageBoxButtons.OK);
				}
			}
		}

		/// <summary>
		/// Mirror of the ON handler: a checked OFF button sends false to output port 0.
		/// </summary>
		private void rbDOP0OFF_Click(object sender, System.EventArgs e)
		{
			if(rbDOP0OFF.Checked)
			{
				bOutput = false;
				if(Mavis.IMC_OutputPort_Write(
                    m_hCamera,
					Mavis.OUTPUT_PORT_0,
					bOutput) != 0)
				{
					MessageBox.Show(this, "IMC_OutputPort_Write - OUTPUT_PORT_0 Failed!!!", "Error", MessageBoxButtons.OK);
				}
			}
		}

		/// <summary>
		/// Same pattern for output port 1: a checked ON button sends true.
		/// </summary>
		private void rbDOP1ON_Click(object sender, System.EventArgs e)
		{
			if(rbDOP1ON.Checked)
			{
				bOutput = true;
				if(Mavis.IMC_OutputPort_Write(
                    m_hCamera,
					Mavis.OUTPUT_PORT_1,
					bOutput) != 0)
				{
					MessageBox.Show(this, "IMC_OutputPort_Write - OUTPUT_PORT_1 Failed!!!", "Error", MessageBoxButtons.OK);
				}
			}
		}

		/// <summary>
		/// Same pattern for output port 2: a checked ON button sends true.
		/// </summary>
		private void rbDOP2ON_Click(object sender, System.EventArgs e)
		{
			if(rbDOP2ON.Checked)
			{
				bOutput = true;
				if(Mavis.IMC_OutputPort_Write(
                    m_hCamera,
					Mavis.OUTPUT_PORT_2,
					bOutput) != 0)
				{
					MessageBox.Show(this, "IMC_OutputPort_Write - OUTPUT_PORT_2 Failed!!!", "Error", MessageBoxButtons.OK);
				}
			}
		}

		/// <summary>
		/// Same pattern for output port 3: a checked ON button sends true.
		/// </summary>
		private void rbDOP3ON_Click(object sender, System.EventArgs e)
		{
			if(rbDOP3ON.Checked)
			{
				bOutput = true;
				if(Mavis.IMC_OutputPort_Write(
                    m_hCamera,
					Mavis.OUTPUT_PORT_3,
					bOutput) != 0)
				{
					MessageBox.Show(this, "IMC_OutputPort_Write - OUTPUT_PORT_3 Failed!!!", "Error", MessageBoxButtons.OK);
				}
			}
		}

		/// <summary>
		/// Checked OFF button sends false to output port 1.
		/// </summary>
		private void rbDOP1OFF_Click(object sender, System.EventArgs e)
		{
			if(rbDOP1OFF.Checked)
			{
				bOutput = false;
				if(Mavis.IMC_OutputPort_Write(
                    m_hCamera,
					Mavis.OUTPUT_PORT_1,
					bOutput) != 0)
				{
					MessageBox.Show(this, "IMC_OutputPort_Write - OUTPUT_PORT_1 Failed!!!", "Error", MessageBoxButtons.OK);
				}
			}
		}

		/// <summary>
		/// Checked OFF button sends false to output port 2.
		/// </summary>
		private void rbDOP2OFF_Click(object sender, System.EventArgs e)
		{
			if(rbDOP2OFF.Checked)
			{
				bOutput = false;
				if(Mavis.IMC_OutputPort_Write(
                    m_hCamera,
					Mavis.OUTPUT_PORT_2,
					bOutput) != 0)
				{
					MessageBox.Show(this, "IMC_OutputPort_Write - OUTPUT_PORT_2 Failed!!!", "Error", MessageBoxButtons.OK);
				}
			}
		}

		/// <summary>
		/// Checked OFF button sends false to output port 3.
		/// </summary>
		private void rbDOP3OFF_Click(object sender, System.EventArgs e)
		{
			if(rbDOP3OFF.Checked)
			{
				bOutput = false;
				if(Mavis.IMC_OutputPort_Write(
                    m_hCamera,
					Mavis.OUTPUT_PORT_3,
					bOutput) != 0)
				{
					MessageBox.Show(this, "IMC_OutputPort_Write - OUTPUT_PORT_3 Failed!!!", "Error", MessageBoxButtons.OK);
				}
			}
		}

		private void btnExit_Click(object sender, System.EventArgs e)
		{
			// The timer stops first, so no tick calls IMC_InputPort_Read with a handle that is
			// being closed.
			timer1.Enabled = false;
            // Closes the camera only if the handle is set. Resetting it to zero afterwards means a
            // second Exit click skips the close.
            if (m_hCamera != IntPtr.Zero)
            {
                Mavis.IMC_Camera_Close(m_hCamera);
                m_hCamera = IntPtr.Zero;
            }

            // Closing the form ends the dialog; the camera is already released at this point on
            // this path.
            Close();
		}
	}
}
