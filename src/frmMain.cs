/*
 * Runs a Windows Forms demo that drives cameras through the Mavis wrapper. The menu scans for
 * devices and selects a camera index. The shared static hCamera handle is then opened on demand
 * for snapshots, live capture at a chosen frame rate, area-of-interest or test-image capture, and
 * external-trigger setup. Each camera action opens the handle only when it is IntPtr.Zero and sets
 * it back to IntPtr.Zero after every close, so zero marks a closed camera. Frames are drawn as
 * 8-bit grayscale DIBs: frmMain_Load builds a header and a 256-entry gray palette and copies them
 * into g_pbmiUnmanaged, which each capture handler rewrites for its frame size before drawing into
 * panel1. Live handlers register callback with IMC_Live_Acquire and leave the camera open until
 * miStop_Click stops and closes it, while the menu Enabled flags switch between an idle set and a
 * capturing set.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace DemoAllCSharp
{
	/// <summary>
	/// Holds the menu, the drawing panel and all camera state; the drawing state is static so that
	/// callback can read it without any per-call arguments beyond the frame pointer.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem miSelectCamera;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem menuItem18;
		private System.Windows.Forms.MenuItem menuItem21;
		private System.Windows.Forms.MenuItem miCameraScan;
		private System.Windows.Forms.MenuItem miCamera0;
		private System.Windows.Forms.MenuItem miCamera1;
		private System.Windows.Forms.MenuItem miCamera2;
		private System.Windows.Forms.MenuItem miCamera3;
		private System.Windows.Forms.MenuItem miAbout;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem miSGB;
		private System.Windows.Forms.MenuItem miSnapshot;
		private System.Windows.Forms.MenuItem miSnapshotToDisk;
		private System.Windows.Forms.MenuItem miStop;
		private System.Windows.Forms.MenuItem mi60Frames;
		private System.Windows.Forms.MenuItem mi100Frames;
		private System.Windows.Forms.MenuItem mi100FramesMirror;
		private System.Windows.Forms.MenuItem miAOI;
		private System.Windows.Forms.MenuItem miPIO;
		private System.Windows.Forms.MenuItem miTestImage;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem miStrobeControl;
		private System.Windows.Forms.MenuItem miLUT;
		private System.Windows.Forms.MenuItem miStrobeTimeBase;
		private System.Windows.Forms.MenuItem miTrigMode;
		private System.Windows.Forms.MenuItem miTrigSource;
		private System.Windows.Forms.MenuItem miTrigActive;
		private System.Windows.Forms.MenuItem miTrigMode0;
		private System.Windows.Forms.MenuItem miTrigMode1;
		private System.Windows.Forms.MenuItem miTrigInput0;
		private System.Windows.Forms.MenuItem miTrigInput1;
		private System.Windows.Forms.MenuItem miTrigInput7;
		private System.Windows.Forms.MenuItem mi30Frames;
		/// <summary>
		/// Passed as the last argument of SetDIBitsToDevice so the colour table is read as literal
		/// RGB entries, here the gray ramp.
		/// </summary>
		public const int DIB_RGB_COLORS = 0;
		/// <summary>
		/// Sets the length of bAvailableCamera; frmMain_Load clears all ten entries.
		/// </summary>
		public const int MAX_CAMERAS = 10;
		/// <summary>
		/// 640*480 = 307200 pixels, one byte each at 8 bits per pixel, which sizes inp1 for one
		/// full frame.
		/// </summary>
		public const int FRAME_PIXEL = 640*480;
		/// <summary>
		/// Stays -1 until a miCameraN handler sets 0 to 3; the capture items start disabled and are
		/// enabled only by those handlers, so the index is set before any IMC_Camera_Init that uses
		/// it.
		/// </summary>
		public static int m_SelectedCameraIndex = -1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Stored in biCompression to mark the bitmap as uncompressed.
		/// </summary>
		public const uint BI_RGB =  0;
		/// <summary>
		/// IntPtr.Zero means no camera is open; snapshot, trigger and dialog-style actions close it
		/// again when done, while live capture leaves it open for miStop_Click.
		/// </summary>
		public static IntPtr hCamera;
		/// <summary>
		/// Set to true only by miCameraScan_Click, for the first numDevices indexes.
		/// </summary>
		public bool[]  bAvailableCamera = new bool[MAX_CAMERAS];	// devices present on the system
		/// <summary>
		/// Set after IMC_Live_Acquire succeeds and cleared by miStop_Click.
		/// </summary>
		public bool m_bVideoCapturing;
		public char[] m_Pixels = new char[FRAME_PIXEL];
		/// <summary>
		/// Static and sized 640x480 to match the client area; every frame is drawn into the DC
		/// obtained from its handle.
		/// </summary>
		static public System.Windows.Forms.Panel panel1;
		/// <summary>
		/// Fetched with GetDC(panel1.Handle) before each capture; callback draws into whatever DC
		/// is stored here.
		/// </summary>
		public static IntPtr g_hDrawDC = IntPtr.Zero;
		/// <summary>
		/// Width, height, left and top form the destination rectangle used by callback and by the
		/// snapshot draw: 640x480 at (0,0) for full frames, or the dialog's rectangle after
		/// miAOI_Click.
		/// </summary>
		public static int g_ImageWidth = 0;
		public static int g_ImageHeight = 0;
		public static int g_ImageLeft = 0;
		public static int g_ImageTop = 0;
		/// <summary>
		/// Managed copy of the header and palette; g_pbmiUnmanaged holds the unmanaged copy that is
		/// actually passed to SetDIBitsToDevice.
		/// </summary>
		public static BITMAPINFO g_pbmi = new BITMAPINFO();
		/// <summary>
		/// Set only after IMC_TestImage_Enable succeeds; miStop_Click clears it only when disabling
		/// the feature succeeds.
		/// </summary>
		public bool m_bTestImage = false;
		/// <summary>
		/// Allocated once in frmMain_Load with room for the header plus 256 RGBQUAD entries; later
		/// handlers overwrite this same block in place.
		/// </summary>
		public static IntPtr g_pbmiUnmanaged;
		/// <summary>
		/// The static initializer reserves FRAME_PIXEL bytes (307200) once for the type;
		/// miSnapshot_Click copies a frame here, and the live handlers draw it once through
		/// callback before starting.
		/// </summary>
		public static IntPtr inp1 = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(byte)) * FRAME_PIXEL);

		/// <summary>
		/// Follows the device trigger state as read by GetTrigInfo or set by miTrigActive_Click;
		/// miStop_Click tests it to disable the trigger before stopping live capture.
		/// </summary>
		public bool m_TrigActive;
		public IntPtr fpCallback;	
		/// <summary>
		/// The callback handed to IMC_Live_Acquire, kept here until IMC_LiveAcquisition_Stop returns.
		/// </summary>
		private Callback cf;
		
	
		/// <summary>
		/// Only builds the controls; palette setup waits for the Load event and camera work waits
		/// for menu clicks.
		/// </summary>
		public frmMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Draws one 8-bit frame from pFrame into the panel using the current g_ImageLeft,
		/// g_ImageTop, g_ImageWidth, g_ImageHeight and g_pbmiUnmanaged, so a handler must set all
		/// of these before registering the callback.
		/// </summary>
		public void callback(IntPtr pFrame)
		{
			 Mavis.SetDIBitsToDevice(g_hDrawDC, g_ImageLeft, g_ImageTop, g_ImageWidth, g_ImageHeight, 0, 0, 0, g_ImageHeight, pFrame, g_pbmiUnmanaged, DIB_RGB_COLORS);
		}

	
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer components are disposed only on an explicit dispose (disposing true),
			// not during finalization.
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
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.miCameraScan = new System.Windows.Forms.MenuItem();
			this.miSelectCamera = new System.Windows.Forms.MenuItem();
			this.miCamera0 = new System.Windows.Forms.MenuItem();
			this.miCamera1 = new System.Windows.Forms.MenuItem();
			this.miCamera2 = new System.Windows.Forms.MenuItem();
			this.miCamera3 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.miSGB = new System.Windows.Forms.MenuItem();
			this.miStrobeControl = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.mi30Frames = new System.Windows.Forms.MenuItem();
			this.mi60Frames = new System.Windows.Forms.MenuItem();
			this.mi100Frames = new System.Windows.Forms.MenuItem();
			this.mi100FramesMirror = new System.Windows.Forms.MenuItem();
			this.menuItem18 = new System.Windows.Forms.MenuItem();
			this.miTestImage = new System.Windows.Forms.MenuItem();
			this.miAOI = new System.Windows.Forms.MenuItem();
			this.menuItem21 = new System.Windows.Forms.MenuItem();
			this.miStop = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.miSnapshot = new System.Windows.Forms.MenuItem();
			this.miSnapshotToDisk = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.miTrigMode = new System.Windows.Forms.MenuItem();
			this.miTrigMode0 = new System.Windows.Forms.MenuItem();
			this.miTrigMode1 = new System.Windows.Forms.MenuItem();
			this.miTrigSource = new System.Windows.Forms.MenuItem();
			this.miTrigInput0 = new System.Windows.Forms.MenuItem();
			this.miTrigInput1 = new System.Windows.Forms.MenuItem();
			this.miTrigInput7 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.miTrigActive = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.miPIO = new System.Windows.Forms.MenuItem();
			this.miLUT = new System.Windows.Forms.MenuItem();
			this.miStrobeTimeBase = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.miAbout = new System.Windows.Forms.MenuItem();
			panel1 = new System.Windows.Forms.Panel();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1,
																					  this.menuItem8,
																					  this.menuItem9,
																					  this.menuItem10,
																					  this.menuItem2,
																					  this.menuItem11,
																					  this.menuItem12});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.miCameraScan,
																					  this.miSelectCamera});
			this.menuItem1.Text = "&Camera";
			// 
			// miCameraScan
			// 
			this.miCameraScan.Index = 0;
			this.miCameraScan.Text = "Camera Scan";
			this.miCameraScan.Click += new System.EventHandler(this.miCameraScan_Click);
			// 
			// miSelectCamera
			// 
			this.miSelectCamera.Index = 1;
			this.miSelectCamera.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.miCamera0,
																					  this.miCamera1,
																					  this.miCamera2,
																					  this.miCamera3});
			this.miSelectCamera.Text = "Select Camera Index";
			// 
			// miCamera0
			// 
			this.miCamera0.Enabled = false;
			this.miCamera0.Index = 0;
			this.miCamera0.Text = "Camera #0";
			this.miCamera0.Click += new System.EventHandler(this.miCamera0_Click);
			// 
			// miCamera1
			// 
			this.miCamera1.Enabled = false;
			this.miCamera1.Index = 1;
			this.miCamera1.Text = "Camera #1";
			this.miCamera1.Click += new System.EventHandler(this.miCamera1_Click);
			// 
			// miCamera2
			// 
			this.miCamera2.Enabled = false;
			this.miCamera2.Index = 2;
			this.miCamera2.Text = "Camera #2";
			this.miCamera2.Click += new System.EventHandler(this.miCamera2_Click);
			// 
			// miCamera3
			// 
			this.miCamera3.Enabled = false;
			this.miCamera3.Index = 3;
			this.miCamera3.Text = "Camera #3";
			this.miCamera3.Click += new System.EventHandler(this.miCamera3_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 1;
			this.menuItem8.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.miSGB,
																					  this.miStrobeControl});
			this.menuItem8.Text = "Configurations";
			// 
			// miSGB
			// 
			this.miSGB.Enabled = false;
			this.miSGB.Index = 0;
			this.miSGB.MdiList = true;
			this.miSGB.Text = "Shutter / Gain / Brightness";
			this.miSGB.Click += new System.EventHandler(this.miSGB_Click);
			// 
			// miStrobeControl
			// 
			this.miStrobeControl.Enabled = false;
			this.miStrobeControl.Index = 1;
			this.miStrobeControl.Text = "Strobe Control";
			this.miStrobeControl.Click += new System.EventHandler(this.miStrobeControl_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 2;
			this.menuItem9.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mi30Frames,
																					  this.mi60Frames,
																					  this.mi100Frames,
																					  this.mi100FramesMirror,
																					  this.menuItem18,
																					  this.miTestImage,
																					  this.miAOI,
																					  this.menuItem21,
																					  this.miStop});
			this.menuItem9.Text = "&Live Capture";
			// 
			// mi30Frames
			// 
			this.mi30Frames.Enabled = false;
			this.mi30Frames.Index = 0;
			this.mi30Frames.Text = "30 Frames/s";
			this.mi30Frames.Click += new System.EventHandler(this.mi30Frames_Click);
			// 
			// mi60Frames
			// 
			this.mi60Frames.Enabled = false;
			this.mi60Frames.Index = 1;
			this.mi60Frames.Text = "60 Frames/s";
			this.mi60Frames.Click += new System.EventHandler(this.mi60Frames_Click);
			// 
			// mi100Frames
			// 
			this.mi100Frames.Enabled = false;
			this.mi100Frames.Index = 2;
			this.mi100Frames.Text = "100 Frames/s";
			this.mi100Frames.Click += new System.EventHandler(this.mi100Frames_Click);
			// 
			// mi100FramesMirror
			// 
			this.mi100FramesMirror.Enabled = false;
			this.mi100FramesMirror.Index = 3;
			this.mi100FramesMirror.Text = "100 Frames/s (mirror)";
			this.mi100FramesMirror.Click += new System.EventHandler(this.mi100FramesMirror_Click);
			// 
			// menuItem18
			// 
			this.menuItem18.Enabled = false;
			this.menuItem18.Index = 4;
			this.menuItem18.Text = "-";
			// 
			// miTestImage
			// 
			this.miTestImage.Enabled = false;
			this.miTestImage.Index = 5;
			this.miTestImage.Text = "Enable Test Image";
			this.miTestImage.Click += new System.EventHandler(this.miTestImage_Click);
			// 
			// miAOI
			// 
			this.miAOI.Enabled = false;
			this.miAOI.Index = 6;
			this.miAOI.Text = "Area of Image (AOI)";
			this.miAOI.Click += new System.EventHandler(this.miAOI_Click);
			// 
			// menuItem21
			// 
			this.menuItem21.Enabled = false;
			this.menuItem21.Index = 7;
			this.menuItem21.Text = "-";
			// 
			// miStop
			// 
			this.miStop.Enabled = false;
			this.miStop.Index = 8;
			this.miStop.Text = "Stop Video Capture";
			this.miStop.Click += new System.EventHandler(this.miStop_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 3;
			this.menuItem10.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.miSnapshot,
																					   this.miSnapshotToDisk});
			this.menuItem10.Text = "&Single Frame";
			// 
			// miSnapshot
			// 
			this.miSnapshot.Enabled = false;
			this.miSnapshot.Index = 0;
			this.miSnapshot.Text = "Snapshot";
			this.miSnapshot.Click += new System.EventHandler(this.miSnapshot_Click);
			// 
			// miSnapshotToDisk
			// 
			this.miSnapshotToDisk.Enabled = false;
			this.miSnapshotToDisk.Index = 1;
			this.miSnapshotToDisk.Text = "Snapshot To Disk";
			this.miSnapshotToDisk.Click += new System.EventHandler(this.miSnapshotToDisk_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 4;
			this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.miTrigMode,
																					  this.miTrigSource,
																					  this.menuItem6,
																					  this.miTrigActive});
			this.menuItem2.Text = "External Trigger";
			// 
			// miTrigMode
			// 
			this.miTrigMode.Index = 0;
			this.miTrigMode.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.miTrigMode0,
																					   this.miTrigMode1});
			this.miTrigMode.Text = "Mode";
			// 
			// miTrigMode0
			// 
			this.miTrigMode0.Enabled = false;
			this.miTrigMode0.Index = 0;
			this.miTrigMode0.Text = "Programming Mode";
			this.miTrigMode0.Click += new System.EventHandler(this.miTrigMode0_Click);
			// 
			// miTrigMode1
			// 
			this.miTrigMode1.Enabled = false;
			this.miTrigMode1.Index = 1;
			this.miTrigMode1.Text = "Level Mode";
			this.miTrigMode1.Click += new System.EventHandler(this.miTrigMode1_Click);
			// 
			// miTrigSource
			// 
			this.miTrigSource.Index = 1;
			this.miTrigSource.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.miTrigInput0,
																						 this.miTrigInput1,
																						 this.miTrigInput7});
			this.miTrigSource.Text = "Input";
			// 
			// miTrigInput0
			// 
			this.miTrigInput0.Enabled = false;
			this.miTrigInput0.Index = 0;
			this.miTrigInput0.Text = "Input 0";
			this.miTrigInput0.Click += new System.EventHandler(this.miTrigInput0_Click);
			// 
			// miTrigInput1
			// 
			this.miTrigInput1.Enabled = false;
			this.miTrigInput1.Index = 1;
			this.miTrigInput1.Text = "Input 1";
			this.miTrigInput1.Click += new System.EventHandler(this.miTrigInput1_Click);
			// 
			// miTrigInput7
			// 
			this.miTrigInput7.Enabled = false;
			this.miTrigInput7.Index = 2;
			this.miTrigInput7.Text = "Software Input";
			this.miTrigInput7.Click += new System.EventHandler(this.miTrigInput7_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 2;
			this.menuItem6.Text = "-";
			// 
			// miTrigActive
			// 
			this.miTrigActive.Enabled = false;
			this.miTrigActive.Index = 3;
			this.miTrigActive.Text = "Active";
			this.miTrigActive.Click += new System.EventHandler(this.miTrigActive_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 5;
			this.menuItem11.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.miPIO,
																					   this.miLUT,
																					   this.miStrobeTimeBase});
			this.menuItem11.Text = "&Other Features";
			// 
			// miPIO
			// 
			this.miPIO.Enabled = false;
			this.miPIO.Index = 0;
			this.miPIO.Text = "Digital Input / Output";
			this.miPIO.Click += new System.EventHandler(this.miPIO_Click);
			// 
			// miLUT
			// 
			this.miLUT.Enabled = false;
			this.miLUT.Index = 1;
			this.miLUT.Text = "Lookup Table";
			this.miLUT.Click += new System.EventHandler(this.miLUT_Click);
			// 
			// miStrobeTimeBase
			// 
			this.miStrobeTimeBase.Enabled = false;
			this.miStrobeTimeBase.Index = 2;
			this.miStrobeTimeBase.Text = "Strobe Time Base";
			this.miStrobeTimeBase.Click += new System.EventHandler(this.miStrobeTimeBase_Click);
			// 
			// menuItem12
			// 
			this.menuItem12.Index = 6;
			this.menuItem12.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.miAbout});
			this.menuItem12.Text = "&Help";
			// 
			// miAbout
			// 
			this.miAbout.Index = 0;
			this.miAbout.Text = "&About DemoALL_VC6...";
			this.miAbout.Click += new System.EventHandler(this.miAbout_Click);
			// 
			// panel1
			// 
			panel1.Location = new System.Drawing.Point(0, 0);
			panel1.Size = new System.Drawing.Size(640, 480);
			panel1.Name = "panel1";
			panel1.TabIndex = 0;
			// 
			// frmMain
			// 
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Menu = this.mainMenu1;
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "MAVIS - Demo All Sample";
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>

		[STAThread]
		static void Main() 
		{
			// Application.Run blocks in the message loop until the form closes; Load fires before
			// the form is first shown, so the palette block exists before any menu item can draw.
			Application.Run(new frmMain());
		}

		private void miAbout_Click(object sender, System.EventArgs e)
		{
			// Shown modally; control returns here when the box closes.
			frmAbout frm = new frmAbout();
			frm.ShowDialog();
		}

		private void miCameraScan_Click(object sender, System.EventArgs e)
		{
			// Filled by IMC_Camera_Scan through the out parameter.
			IMC_DEVICE_DATA		device_data = new IMC_DEVICE_DATA();
			int					i;

			// Here any nonzero return counts as failure, whereas the other calls compare against
			// IMC_SUCCESS.
			if (Mavis.IMC_Camera_Scan(out device_data) != 0)
			{
				MessageBox.Show(this,"Camera scannig error!","Error", MessageBoxButtons.OK);
				return;
			}

			// With numDevices 2, entries 0 and 1 become true and the rest keep their value.
			for (i=0; i < device_data.numDevices; i++)
			{
				bAvailableCamera[i] = true;
			}
		
			// Only Camera #0 is enabled from the scan result; the other camera items keep their
			// designer state.
			if (bAvailableCamera[0]) miCamera0.Enabled = true;
			
		}//end of function

		/// <summary>
		/// Opens the camera if needed, reads its external-trigger configuration into the menu
		/// checks and m_TrigActive, then closes it. It closes the handle even if it was already
		/// open on entry.
		/// </summary>
		private void GetTrigInfo()
		{
			if (hCamera == IntPtr.Zero)
				if (Mavis.IMC_Camera_Init(m_SelectedCameraIndex, ref hCamera)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
				{
					MessageBox.Show(this, "IMC_Camera_Init Failed!!!",
						"Error", 
						MessageBoxButtons.OK);

					return;
				}

			 bool bIsEnabled;
			 int iInput;
			 int iMode;

			// Returns the enabled flag, the input source and the mode through out parameters; the
			// return code is not examined.
			Mavis.IMC_Trigger_ReadConfiguration(hCamera, out bIsEnabled, out iInput, out iMode);
			
			miTrigActive.Checked = bIsEnabled;
			m_TrigActive = bIsEnabled;

			// Only the item that matches is checked and the others keep their current state; an
			// input or mode matching no constant changes nothing.
			if (iInput == Mavis.EXT_TRIGGER_INPUT0)
				miTrigInput0.Checked = true;
			else if (iInput == Mavis.EXT_TRIGGER_INPUT1)
				miTrigInput1.Checked = true;
			else if (iInput == Mavis.EXT_TRIGGER_SOFTWARE)
				miTrigInput7.Checked = true;

			if (iMode == Mavis.EXT_TRIGGER_MODE0)
				miTrigMode0.Checked = true;
			else if (iMode == Mavis.EXT_TRIGGER_MODE1)
				miTrigMode1.Checked = true;
			
			// Closing here leaves hCamera zero, so the next action opens the camera afresh.
			Mavis.IMC_Camera_Close(hCamera);
			hCamera = IntPtr.Zero;

		}

		/// <summary>
		/// Enables the per-camera items, records index 0 for later IMC_Camera_Init calls and loads
		/// the trigger state into the menu.
		/// </summary>
		private void miCamera0_Click(object sender, System.EventArgs e)
		{
			miSnapshot.Enabled = true;
			miCamera0.Checked = true;
			miSnapshotToDisk.Enabled = true;
			mi30Frames.Enabled = true;
			mi60Frames.Enabled = true;
			mi100Frames.Enabled = true;
			mi100FramesMirror.Enabled = true;		
			miSGB.Enabled = true;
			miPIO.Enabled = true;
			miAOI.Enabled = true;
			miTestImage.Enabled = true;
			miStrobeControl.Enabled = true;
			miTrigActive.Enabled = true;
			miTrigMode0.Enabled = true;
			miTrigMode1.Enabled = true;
			miTrigInput0.Enabled = true;
			miTrigInput1.Enabled = true;
			miTrigInput7.Enabled = true;
			miLUT.Enabled = true;
			miStrobeTimeBase.Enabled = true;

			m_SelectedCameraIndex = 0;

			GetTrigInfo();
		}

		/// <summary>
		/// Starts live capture at 30 frames/s in the order: open, set frame rate, start
		/// acquisition, build the draw header, register callback. A failure before acquisition has
		/// started only closes the camera; a failure after it also stops acquisition before
		/// closing.
		/// </summary>
		private void mi30Frames_Click(object sender, System.EventArgs e)
		{
			if (hCamera == IntPtr.Zero)
				if (Mavis.IMC_Camera_Init(m_SelectedCameraIndex, ref hCamera)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
				{
					MessageBox.Show(this, "IMC_Camera_Init Failed!!!",
						"Error", 
						MessageBoxButtons.OK);
					
					return;
				}

			// The last argument is false here; only mi100FramesMirror_Click passes true.
			if (Mavis.IMC_FrameRate_Set(hCamera, (uint)IMC_FRAMERATE.IMC_FRAMERATE_INDEX_30_FPS, false)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
			{
				
				MessageBox.Show(this, "IMC_FrameRate_Set 30 f/s Failed!!!",
					"Error", 
					MessageBoxButtons.OK);
				
				Mavis.IMC_Camera_Close(hCamera);
				hCamera = IntPtr.Zero;
				return;
			}

			if (Mavis.IMC_ImageAcquisition_Start(hCamera)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
			{
				MessageBox.Show(this, "IMC_ImageAcquisition_Start Failed!!!",
					"Error", 
					MessageBoxButtons.OK);
				
				Mavis.IMC_Camera_Close(hCamera);
				hCamera = IntPtr.Zero;
				return;
			}

			// setup video format
			g_hDrawDC = Mavis.GetDC(panel1.Handle);
			// A full frame is drawn at the panel origin, resetting any rectangle an earlier AOI
			// capture left behind.
			g_ImageWidth = 640;
			g_ImageHeight = 480;
			g_pbmi.bmiHeader.biWidth = 640;
			// A negative height makes the DIB top-down, so the first 640 bytes of a frame form the
			// top row.
			g_pbmi.bmiHeader.biHeight = -480;
			g_ImageLeft = 0;
			g_ImageTop = 0;

			// Copies the managed header into the unmanaged block; fDeleteOld is false, so nothing
			// already in the block is freed first.
			Marshal.StructureToPtr(g_pbmi, g_pbmiUnmanaged, false);

			int i = 0;
			// Writes 256 palette entries straight into the unmanaged block after a 40-byte header,
			// four bytes each in blue, green, red, reserved order. Offset 400 gives entry 100, and
			// bytes 440 to 443 become 100,100,100,0. The last write is at 40+1020+3 = 1063, the
			// final byte of a 1064-byte block.
			for (int offset = 0; offset < 1024; offset += 4)
			{
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset, (byte)i);
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset+1, (byte)i);
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset+2, (byte)i);
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset+3, 0);
				i++;
			}

			// A new delegate is stored for each start, replacing the one from the previous
			// session.
			cf = new Callback(callback);
            // Calling it directly draws the current contents of inp1 once with the header just
            // written, before live frames arrive.
            cf(inp1);

			// On failure, acquisition is already running, so it is stopped before the camera is
			// closed.
			if (Mavis.IMC_Live_Acquire(hCamera, cf)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
			{
				MessageBox.Show(this, "Problem in Live Frame Acquision!!!",
					"Error", 
					MessageBoxButtons.OK);

				Mavis.IMC_ImageAcquisition_Stop(hCamera);
				Mavis.IMC_Camera_Close(hCamera);
				hCamera = IntPtr.Zero;
				return;
			}

			// On success the camera stays open; only miStop_Click closes it.
			m_bVideoCapturing = true;

			// While capturing only Stop stays usable, and camera selection is locked so the index
			// cannot change under the open handle.
			miSelectCamera.Enabled = false;
			miStop.Enabled = true;
			miSnapshotToDisk.Enabled = false;
			miSnapshot.Enabled = false;
			mi30Frames.Enabled = false;
			mi60Frames.Enabled = false;
			miAOI.Enabled = false;
			mi100Frames.Enabled = false;
			miTestImage.Enabled = false;
			mi100FramesMirror.Enabled = false;		
			miStrobeControl.Enabled = false;
			miTrigActive.Enabled = false;
			miTrigMode0.Enabled = false;
			miTrigMode1.Enabled = false;
			miTrigInput0.Enabled = false;
			miTrigInput1.Enabled = false;
			miTrigInput7.Enabled = false;
			miLUT.Enabled = false;
			miStrobeTimeBase.Enabled = false;
		}

		/// <summary>
		/// Takes one frame at the default rate into inp1, stops and closes the camera, then draws
		/// that frame full-size into the panel.
		/// </summary>
		private void miSnapshot_Click(object sender, System.EventArgs e)
		{
			if (hCamera == IntPtr.Zero)
				if (Mavis.IMC_Camera_Init(m_SelectedCameraIndex, ref hCamera)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
				{
					MessageBox.Show(this, "IMC_Camera_Init Failed!!!",
						"Error", 
						MessageBoxButtons.OK);
					
					Mavis.IMC_Camera_Close(hCamera);
					hCamera = IntPtr.Zero;

					return;
				}

			// The default frame rate is requested for a single frame, with the last argument false
			// as in the live handlers.
			if (Mavis.IMC_FrameRate_Set(hCamera, (uint)IMC_FRAMERATE.IMC_FRAMERATE_INDEX_DEFAULT, false)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
			{
				MessageBox.Show(this, "IMC_FrameRate_Set DEFAULT_FRAMERATE Failed!!!",
					"Error", 
					MessageBoxButtons.OK);
				
				Mavis.IMC_Camera_Close(hCamera);
				hCamera = IntPtr.Zero;
				return;
			}
			
			m_Pixels.Initialize();
			
			if (Mavis.IMC_ImageAcquisition_Start(hCamera)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
			{
				MessageBox.Show(this, "Problem Starting Image Acquisition!!!",
					"Error", 
					MessageBoxButtons.OK);
				
				Mavis.IMC_Camera_Close(hCamera);
				hCamera = IntPtr.Zero;

				return;
			}
			// IMC_Image_Acquire fills pImage; the image drawn below is the one copied into inp1.
			IntPtr pImage = new IntPtr();
			if (Mavis.IMC_Image_Acquire(hCamera, ref pImage)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
			{
				MessageBox.Show(this, "IMC_Image_Acquire() failed",
					"Error", 
					MessageBoxButtons.OK);
				
				Mavis.IMC_ImageAcquisition_Stop(hCamera);
				Mavis.IMC_Camera_Close(hCamera);
				hCamera = IntPtr.Zero;
				return;
			}
			if (inp1 == IntPtr.Zero)
			{
				MessageBox.Show("Allocat not success");
				return;
			}
			// A copy failure is reported, but the flow continues to stop, close and draw whatever
			// inp1 holds.
			if (Mavis.IMC_AcquisitionFrame_Copy(hCamera, inp1)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
			{
				MessageBox.Show(this, "IMC_AcquisitionFrame_Copy() failed",
					"Error", 
					MessageBoxButtons.OK);
			}
			// A stop failure returns before closing, so hCamera stays nonzero and the next handler
			// reuses that handle instead of opening one.
			if (Mavis.IMC_ImageAcquisition_Stop(hCamera)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
			{
				MessageBox.Show(this, "Problem Stopping Image Acquisition",
					"Error", 
					MessageBoxButtons.OK);

				return;
			}
			
			Mavis.IMC_Camera_Close(hCamera);
			hCamera = IntPtr.Zero;

			// The header is rebuilt for 640x480 because an earlier AOI capture may have left other
			// dimensions in it.
			g_ImageWidth = 640;
			g_ImageHeight = 480;
			g_pbmi.bmiHeader.biWidth = 640;
			g_pbmi.bmiHeader.biHeight = -480;
			g_ImageLeft = 0;
			g_ImageTop = 0;

			Marshal.StructureToPtr(g_pbmi, g_pbmiUnmanaged, false);

			int i = 0;
			for (int offset = 0; offset < 1024; offset += 4)
			{
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset, (byte)i);
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset+1, (byte)i);
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset+2, (byte)i);
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset+3, 0);
				i++;
			}

			// Draws with the same arguments callback uses, but from inp1 instead of a live frame
			// pointer.
			g_hDrawDC = Mavis.GetDC(panel1.Handle);
			Mavis.SetDIBitsToDevice(g_hDrawDC, g_ImageLeft, g_ImageTop, g_ImageWidth, g_ImageHeight, 0, 0, 0, g_ImageHeight, inp1, g_pbmiUnmanaged, DIB_RGB_COLORS);
		}

		/// <summary>
		/// Clears the device table and builds the grayscale DIB header and palette once, managed in
		/// g_pbmi and unmanaged in g_pbmiUnmanaged.
		/// </summary>
		private void frmMain_Load(object sender, System.EventArgs e)
		{
			int i=0;

			for (; i < MAX_CAMERAS;i++)
				bAvailableCamera[i] = false;
			
			// setup video format
			g_pbmi.Init();

			// The header size plus 256 RGBQUADs; with a 40-byte header and 4-byte entries that is
			// 40 + 1024 = 1064 bytes, the span the palette loops write.
			int len = Marshal.SizeOf(typeof(BITMAPINFOHEADER));
			len += Marshal.SizeOf(typeof(RGBQUAD)) * 256;

			g_pbmi.bmiHeader.biSize = (uint) Marshal.SizeOf(typeof(BITMAPINFOHEADER));
			g_pbmi.bmiHeader.biWidth = 640;
			g_pbmi.bmiHeader.biHeight = -480; //WARNING! negative height means that the display is not inverted.
			g_pbmi.bmiHeader.biPlanes = 1;
			// At 8 bits per pixel each frame byte is an index into the 256-entry palette.
			g_pbmi.bmiHeader.biBitCount = 8;
			g_pbmi.bmiHeader.biCompression = BI_RGB;
			i = 0;
			// Entry i gets red, green and blue all equal to i, so index 0 is black and 255 is
			// white.
			for (; i < 256; i++)
			{
				g_pbmi.bmiColors[i].rgbRed = (byte)i;
				g_pbmi.bmiColors[i].rgbGreen = (byte)i;
				g_pbmi.bmiColors[i].rgbBlue = (byte)i;
				g_pbmi.bmiColors[i].rgbReserved = 0;

			}
			// Declares all 256 palette entries as used.
			g_pbmi.bmiHeader.biClrUsed = 256;
			
			// The only allocation of this block; every capture handler writes into it.
			g_pbmiUnmanaged = Marshal.AllocHGlobal(len);

			Marshal.StructureToPtr(g_pbmi, g_pbmiUnmanaged, false);

			i = 0;
			// Places the same gray ramp directly in the unmanaged block after the header, as the
			// capture handlers do.
			for (int offset = 0; offset < 1024; offset += 4)
			{
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset, (byte)i);
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset+1, (byte)i);
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset+2, (byte)i);
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset+3, 0);
				i++;
			}
		}

		/// <summary>
		/// Ends live capture: disables an active trigger, stops acquisition, turns off the test
		/// image if it was on, closes the camera and restores the idle menu set.
		/// </summary>
		private void miStop_Click(object sender, System.EventArgs e)
		{
			// The trigger is disabled first, while the handle is still open.
			if (m_TrigActive)
			{
				m_TrigActive = false;
				miTrigActive.Checked = m_TrigActive;
				Mavis.IMC_Trigger_Disable(hCamera);
			}

			// A failure is reported, but teardown continues so the handle is still closed.
			if (Mavis.IMC_LiveAcquisition_Stop(hCamera)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
			{
				MessageBox.Show(this, "Problem in IMC_LiveAcquisition_Stop!!!",
					"Error", 
					MessageBoxButtons.OK);
			}

			// The flag stays true if disabling fails, so the menus do not show the test image as
			// turned off.
			if (m_bTestImage)  // test image is enabled
			{
				if (Mavis.IMC_TestImage_Disable(hCamera)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
				{
					MessageBox.Show(this, "Problem Disabling Test Image Advanced Feature!!!",
						"Error", 
						MessageBoxButtons.OK);
				}
				else
					m_bTestImage = false;
			}
			
			// Runs whatever happened above, so hCamera is always zero after Stop.
			Mavis.IMC_Camera_Close(hCamera);
			hCamera = IntPtr.Zero;

			m_bVideoCapturing = false;
			// Requests a repaint of the form once drawing from callback has ended.
			Invalidate();

			// Restores the items enabled by camera selection and locks Stop again.
			miSnapshot.Enabled = true;
			miSnapshotToDisk.Enabled = true;
			mi30Frames.Enabled = true;
			mi60Frames.Enabled = true;
			mi100Frames.Enabled = true;
			mi100FramesMirror.Enabled = true;
			miAOI.Enabled = true;
			miTestImage.Enabled = true;
			miStrobeControl.Enabled = true;
			miTrigActive.Enabled = true;
			miTrigMode0.Enabled = true;
			miTrigMode1.Enabled = true;
			miTrigInput0.Enabled = true;
			miTrigInput1.Enabled = true;
			miTrigInput7.Enabled = true;
			miLUT.Enabled = true;
			miStrobeTimeBase.Enabled = true;
			miStop.Enabled = false;
			miSelectCamera.Enabled = true;
		}

		/// <summary>
		/// Same sequence as mi30Frames_Click with the 60 frames/s index.
		/// </summary>
		private void mi60Frames_Click(object sender, System.EventArgs e)
		{
			if (hCamera == IntPtr.Zero)
				if (Mavis.IMC_Camera_Init(m_SelectedCameraIndex, ref hCamera)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
				{
					MessageBox.Show(this, "IMC_Camera_Init Failed!!!",
						"Error", 
						MessageBoxButtons.OK);
					
					return;
				}

			// The last argument is false, as for the other non-mirror rates.
			if (Mavis.IMC_FrameRate_Set(hCamera, (uint)IMC_FRAMERATE.IMC_FRAMERATE_INDEX_60_FPS, false)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
			{
				
				MessageBox.Show(this, "IMC_FrameRate_Set 60 f/s Failed!!!",
					"Error", 
					MessageBoxButtons.OK);
				
				Mavis.IMC_Camera_Close(hCamera);
				hCamera = IntPtr.Zero;
				return;
			}

			if (Mavis.IMC_ImageAcquisition_Start(hCamera)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
			{
				MessageBox.Show(this, "IMC_ImageAcquisition_Start Failed!!!",
					"Error", 
					MessageBoxButtons.OK);
				
				Mavis.IMC_Camera_Close(hCamera);
				hCamera = IntPtr.Zero;
				return;
			}

			// setup video format
			g_hDrawDC = Mavis.GetDC(panel1.Handle);
			g_ImageWidth = 640;
			g_ImageHeight = 480;
			g_pbmi.bmiHeader.biWidth = 640;
			g_pbmi.bmiHeader.biHeight = -480;
			g_ImageLeft = 0;
			g_ImageTop = 0;

			Marshal.StructureToPtr(g_pbmi, g_pbmiUnmanaged, false);

			int i = 0;
			for (int offset = 0; offset < 1024; offset += 4)
			{
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset, (byte)i);
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset+1, (byte)i);
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset+2, (byte)i);
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset+3, 0);
				i++;
			}
			
			cf = new Callback(callback);
            cf(inp1);

			// On failure, acquisition is stopped and the camera closed, as in the 30 frames/s
			// path.
			if (Mavis.IMC_Live_Acquire(hCamera, cf)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
			{
				MessageBox.Show(this, "Problem in Live Frame Acquision!!!",
					"Error", 
					MessageBoxButtons.OK);

				Mavis.IMC_ImageAcquisition_Stop(hCamera);
				Mavis.IMC_Camera_Close(hCamera);
				hCamera = IntPtr.Zero;
				return;
			}

			m_bVideoCapturing = true;

			miSelectCamera.Enabled = false;
			miStop.Enabled = true;
			miSnapshot.Enabled = false;
			miSnapshotToDisk.Enabled = false;
			mi30Frames.Enabled = false;
			mi60Frames.Enabled = false;
			miAOI.Enabled = false;
			mi100Frames.Enabled = false;
			miTestImage.Enabled = false;
			miStrobeControl.Enabled = false;
			miTrigActive.Enabled = false;
			miTrigMode0.Enabled = false;
			miTrigMode1.Enabled = false;
			miTrigInput0.Enabled = false;
			miTrigInput1.Enabled = false;
			miTrigInput7.Enabled = false;
			miLUT.Enabled = false;
			miStrobeTimeBase.Enabled = false;
			mi100FramesMirror.Enabled = false;

		}

		/// <summary>
		/// Same sequence as mi30Frames_Click with the 100 frames/s index.
		/// </summary>
		private void mi100Frames_Click(object sender, System.EventArgs e)
		{
			if (hCamera == IntPtr.Zero)
				if (Mavis.IMC_Camera_Init(m_SelectedCameraIndex, ref hCamera)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
				{
					MessageBox.Show(this, "IMC_Camera_Init Failed!!!",
						"Error", 
						MessageBoxButtons.OK);
					
					return;
				}

			if (Mavis.IMC_FrameRate_Set(hCamera, (uint)IMC_FRAMERATE.IMC_FRAMERATE_INDEX_100_FPS, false)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
			{
				
				MessageBox.Show(this, "IMC_FrameRate_Set 100 f/s Failed!!!",
					"Error", 
					MessageBoxButtons.OK);
				
				Mavis.IMC_Camera_Close(hCamera);
				hCamera = IntPtr.Zero;
				return;
			}

			if (Mavis.IMC_ImageAcquisition_Start(hCamera)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
			{
				MessageBox.Show(this, "IMC_ImageAcquisition_Start Failed!!!",
					"Error", 
					MessageBoxButtons.OK);
				
				Mavis.IMC_Camera_Close(hCamera);
				hCamera = IntPtr.Zero;
				return;
			}

			// setup video format
			g_hDrawDC = Mavis.GetDC(panel1.Handle);
			g_ImageWidth = 640;
			g_ImageHeight = 480;
			g_pbmi.bmiHeader.biWidth = 640;
			g_pbmi.bmiHeader.biHeight = -480;
			g_ImageLeft = 0;
			g_ImageTop = 0;

			Marshal.StructureToPtr(g_pbmi, g_pbmiUnmanaged, false);
			
			int i = 0;
			for (int offset = 0; offset < 1024; offset += 4)
			{
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset, (byte)i);
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset+1, (byte)i);
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset+2, (byte)i);
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset+3, 0);
				i++;
			}
			
			cf = new Callback(callback);
            cf(inp1);

			if (Mavis.IMC_Live_Acquire(hCamera, cf)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
			{
				MessageBox.Show(this, "Problem in Live Frame Acquision!!!",
					"Error", 
					MessageBoxButtons.OK);

				Mavis.IMC_ImageAcquisition_Stop(hCamera);
				Mavis.IMC_Camera_Close(hCamera);
				hCamera = IntPtr.Zero;
				return;
			}

			m_bVideoCapturing = true;

			miSelectCamera.Enabled = false;
			miStop.Enabled = true;
			miSnapshot.Enabled = false;
			miSnapshotToDisk.Enabled = false;
			mi30Frames.Enabled = false;
			mi60Frames.Enabled = false;
			mi100Frames.Enabled = false;
			mi100FramesMirror.Enabled = false;
			miAOI.Enabled = false;
			miTestImage.Enabled = false;
			miStrobeControl.Enabled = false;
			miTrigActive.Enabled = false;
			miTrigMode0.Enabled = false;
			miTrigMode1.Enabled = false;
			miTrigInput0.Enabled = false;
			miTrigInput1.Enabled = false;
			miTrigInput7.Enabled = false;
			miLUT.Enabled = false;
			miStrobeTimeBase.Enabled = false;
		}

		/// <summary>
		/// Differs from mi100Frames_Click only in passing true as the last argument of
		/// IMC_FrameRate_Set.
		/// </summary>
		private void mi100FramesMirror_Click(object sender, System.EventArgs e)
		{
			if (hCamera == IntPtr.Zero)
				if (Mavis.IMC_Camera_Init(m_SelectedCameraIndex, ref hCamera)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
				{
					MessageBox.Show(this, "IMC_Camera_Init Failed!!!",
						"Error", 
						MessageBoxButtons.OK);
					
					return;
				}

			if (Mavis.IMC_FrameRate_Set(hCamera, (uint)IMC_FRAMERATE.IMC_FRAMERATE_INDEX_100_FPS, true)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
			{
				
				MessageBox.Show(this, "IMC_FrameRate_Set 100 f/s Failed!!!",
					"Error", 
					MessageBoxButtons.OK);
				
				Mavis.IMC_Camera_Close(hCamera);
				hCamera = IntPtr.Zero;
				return;
			}

			if (Mavis.IMC_ImageAcquisition_Start(hCamera)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
			{
				MessageBox.Show(this, "IMC_ImageAcquisition_Start Failed!!!",
					"Error", 
					MessageBoxButtons.OK);
				
				Mavis.IMC_Camera_Close(hCamera);
				hCamera = IntPtr.Zero;
				return;
			}

			// setup video format
			g_hDrawDC = Mavis.GetDC(panel1.Handle);
			g_ImageWidth = 640;
			g_ImageHeight = 480;
			g_pbmi.bmiHeader.biWidth = 640;
			g_pbmi.bmiHeader.biHeight = -480;
			g_ImageLeft = 0;
			g_ImageTop = 0;

			Marshal.StructureToPtr(g_pbmi, g_pbmiUnmanaged, false);
			
			int i = 0;
			for (int offset = 0; offset < 1024; offset += 4)
			{
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset, (byte)i);
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset+1, (byte)i);
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset+2, (byte)i);
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset+3, 0);
				i++;
			}
			
			cf = new Callback(callback);
            cf(inp1);

			if (Mavis.IMC_Live_Acquire(hCamera, cf)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
			{
				MessageBox.Show(this, "Problem in Live Frame Acquision!!!",
					"Error", 
					MessageBoxButtons.OK);

				Mavis.IMC_ImageAcquisition_Stop(hCamera);
				Mavis.IMC_Camera_Close(hCamera);
				hCamera = IntPtr.Zero;
				return;
			}

			m_bVideoCapturing = true;

			miSelectCamera.Enabled = false;
			miStop.Enabled = true;
			miSnapshot.Enabled = false;
			miSnapshotToDisk.Enabled = false;
			miTestImage.Enabled = false;
			mi30Frames.Enabled = false;
			mi60Frames.Enabled = false;
			mi100Frames.Enabled = false;
			miAOI.Enabled = false;
			mi100FramesMirror.Enabled = false;
			miStrobeControl.Enabled = false;
			miTrigActive.Enabled = false;
			miTrigMode0.Enabled = false;
			miTrigMode1.Enabled = false;
			miTrigInput0.Enabled = false;
			miTrigInput1.Enabled = false;
			miTrigInput7.Enabled = false;
			miLUT.Enabled = false;
			miStrobeTimeBase.Enabled = false;
		}

		private void miPIO_Click(object sender, System.EventArgs e)
		{
			// Shown modally; nothing from this form is passed to it.
			dlgPIO frm = new dlgPIO();
			frm.ShowDialog();	
		}

		private void miSGB_Click(object sender, System.EventArgs e)
		{
			// Shown modally with no arguments from this form.
			dlgAdjust frm = new dlgAdjust();
			frm.ShowDialog();					
		}

		/// <summary>
		/// On OK the area is sent with IMC_AOI_Configure instead of a frame rate. Stop is enabled
		/// and AOI disabled only once live acquisition runs, as with the frame-rate items.
		/// </summary>
		private void miAOI_Click(object sender, System.EventArgs e)
		{
			// Filled only after the dialog returns OK, from dlgAOI's static fields.
			IMC_AOI_RECT_AREA	aoi = new IMC_AOI_RECT_AREA();

			dlgAOI frm = new dlgAOI();
			// On cancel nothing happens and the camera is not opened.
			if (frm.ShowDialog() == DialogResult.OK)
			{
				aoi.start_x = dlgAOI.m_AOI_Left;
				aoi.start_y = dlgAOI.m_AOI_Top;
				aoi.width = dlgAOI.m_AOI_Width;
				aoi.height = dlgAOI.m_AOI_Height;
				
				if (hCamera == IntPtr.Zero)
					if (Mavis.IMC_Camera_Init(m_SelectedCameraIndex, ref hCamera)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
					{
						MessageBox.Show(this, "IMC_Camera_Init Failed!!!",
							"Error", 
							MessageBoxButtons.OK);
					
						return;
					}

				// Configuring the area takes the place of the frame-rate step used by the other
				// live handlers.
				if (Mavis.IMC_AOI_Configure(hCamera, ref aoi)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
				{
				
					MessageBox.Show(this, "IMC_AOI_Configure 100 f/s Failed!!!",
						"Error", 
						MessageBoxButtons.OK);
				
					Mavis.IMC_Camera_Close(hCamera);
					hCamera = IntPtr.Zero;
					return;
				}

				if (Mavis.IMC_ImageAcquisition_Start(hCamera)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
				{
					MessageBox.Show(this, "IMC_ImageAcquisition_Start Failed!!!",
						"Error", 
						MessageBoxButtons.OK);
				
					Mavis.IMC_Camera_Close(hCamera);
					hCamera = IntPtr.Zero;
					return;
				}

				// setup video format
				g_hDrawDC = Mavis.GetDC(panel1.Handle);
				// With left 100, top 50, width 320 and height 240, the header becomes 320 by -240
				// and each frame is drawn at (100,50) over 240 scan lines.
				g_ImageLeft = dlgAOI.m_AOI_Left;
				g_ImageTop = dlgAOI.m_AOI_Top;
				g_ImageWidth = dlgAOI.m_AOI_Width;
				g_ImageHeight = dlgAOI.m_AOI_Height;
				g_pbmi.bmiHeader.biWidth = g_ImageWidth;
				g_pbmi.bmiHeader.biHeight = -g_ImageHeight;

				Marshal.StructureToPtr(g_pbmi, g_pbmiUnmanaged, false);

				int i = 0;
				for (int offset = 0; offset < 1024; offset += 4)
				{
					Marshal.WriteByte(g_pbmiUnmanaged, 40+offset, (byte)i);
					Marshal.WriteByte(g_pbmiUnmanaged, 40+offset+1, (byte)i);
					Marshal.WriteByte(g_pbmiUnmanaged, 40+offset+2, (byte)i);
					Marshal.WriteByte(g_pbmiUnmanaged, 40+offset+3, 0);
					i++;
				}
				cf = new Callback(callback);
                cf(inp1);

				if (Mavis.IMC_Live_Acquire(hCamera, cf)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
				{
					MessageBox.Show(this, "Problem in Live Frame Acquision!!!",
						"Error", 
						MessageBoxButtons.OK);

					Mavis.IMC_ImageAcquisition_Stop(hCamera);
					Mavis.IMC_Camera_Close(hCamera);
					hCamera = IntPtr.Zero;
					return;
				}

				m_bVideoCapturing = true;

				miSelectCamera.Enabled = false;
				miStop.Enabled = true;
				miSnapshot.Enabled = false;
				miSnapshotToDisk.Enabled = false;
				mi30Frames.Enabled = false;
				mi60Frames.Enabled = false;
				mi100Frames.Enabled = false;
				miAOI.Enabled = false;
				miTestImage.Enabled = false;
				mi100FramesMirror.Enabled = false;
				miTrigActive.Enabled = false;
				miTrigMode0.Enabled = false;
				miTrigMode1.Enabled = false;
				miTrigInput0.Enabled = false;
				miTrigInput1.Enabled = false;
				miTrigInput7.Enabled = false;
			}
		}
		
		/// <summary>
		/// Starts live capture at the default rate with the test image feature enabled;
		/// miStop_Click turns the feature off again.
		/// </summary>
		private void miTestImage_Click(object sender, System.EventArgs e)
		{
			if (hCamera == IntPtr.Zero)
				if (Mavis.IMC_Camera_Init(m_SelectedCameraIndex, ref hCamera)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
				{
					MessageBox.Show(this, "IMC_Camera_Init Failed!!!",
						"Error", 
						MessageBoxButtons.OK);
					
					return;
				}

			if (Mavis.IMC_FrameRate_Set(hCamera, (uint)IMC_FRAMERATE.IMC_FRAMERATE_INDEX_DEFAULT, false)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
			{
				MessageBox.Show(this, "IMC_FrameRate_Set DEFAULT_FRAMERATE Failed!!!",
					"Error", 
					MessageBoxButtons.OK);
				
				Mavis.IMC_Camera_Close(hCamera);
				hCamera = IntPtr.Zero;
				return;
			}
			
			// The feature is enabled after the rate is set and before acquisition starts.
			if (Mavis.IMC_TestImage_Enable(hCamera)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
			{
				MessageBox.Show(this, "Problem Enabling Test Image Advanced Feature!!!",
					"Error", 
					MessageBoxButtons.OK);
				
				Mavis.IMC_Camera_Close(hCamera);
				hCamera = IntPtr.Zero;
				return;
			}

			m_bTestImage = true; // Test image is enabled

			if (Mavis.IMC_ImageAcquisition_Start(hCamera)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
			{
				MessageBox.Show(this, "IMC_ImageAcquisition_Start Failed!!!",
					"Error", 
					MessageBoxButtons.OK);
				
				Mavis.IMC_Camera_Close(hCamera);
				hCamera = IntPtr.Zero;
				return;
			}

			// setup video format
			g_hDrawDC = Mavis.GetDC(panel1.Handle);
			g_ImageWidth = 640;
			g_ImageHeight = 480;
			g_pbmi.bmiHeader.biWidth = 640;
			g_pbmi.bmiHeader.biHeight = -480;
			g_ImageLeft = 0;
			g_ImageTop = 0;

			Marshal.StructureToPtr(g_pbmi, g_pbmiUnmanaged, false);

			int i = 0;
			for (int offset = 0; offset < 1024; offset += 4)
			{
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset, (byte)i);
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset+1, (byte)i);
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset+2, (byte)i);
				Marshal.WriteByte(g_pbmiUnmanaged, 40+offset+3, 0);
				i++;
			}

			cf = new Callback(callback);
            cf(inp1);

			if (Mavis.IMC_Live_Acquire(hCamera, cf)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
			{
				MessageBox.Show(this, "Problem in Live Frame Acquision!!!",
					"Error", 
					MessageBoxButtons.OK);

				Mavis.IMC_ImageAcquisition_Stop(hCamera);
				Mavis.IMC_Camera_Close(hCamera);
				hCamera = IntPtr.Zero;
				return;
			}

			m_bVideoCapturing = true;

			miSelectCamera.Enabled = false;
			miSnapshot.Enabled = false;
			miSnapshotToDisk.Enabled = false;
			mi30Frames.Enabled = false;
			mi60Frames.Enabled = false;
			mi100Frames.Enabled = false;
			miTestImage.Enabled = false;
			miAOI.Enabled = false;
			mi100FramesMirror.Enabled = false;
			miStrobeControl.Enabled = false;
			miTrigActive.Enabled = false;
			miTrigMode0.Enabled = false;
			miTrigMode1.Enabled = false;
			miTrigInput0.Enabled = false;
			miTrigInput1.Enabled = false;
			miTrigInput7.Enabled = false;
			miLUT.Enabled = false;
			miStrobeTimeBase.Enabled = false;
			// Stop is enabled last, after every other item has been locked.
			miStop.Enabled = true;

		}

		/// <summary>
		/// Asks for a .bmp path, then opens the camera, sets the default rate, saves one acquired
		/// frame to that path with IMC_AcquisitionFrame_Save and closes the camera.
		/// </summary>
		private void miSnapshotToDisk_Click(object sender, System.EventArgs e)
		{
			// A single filter entry, so only .bmp is offered.
			saveFileDialog1.Filter = "256 Gray Bitmap (*.bmp)|*.bmp";
			saveFileDialog1.DefaultExt = ".bmp";

			if (saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				// The dialog allows one file by default, so FileNames[0] is the chosen path.
				String s = saveFileDialog1.FileNames[0];

				if (hCamera == IntPtr.Zero)
					if (Mavis.IMC_Camera_Init(m_SelectedCameraIndex, ref hCamera)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
					{
						MessageBox.Show(this, "IMC_Camera_Init Failed!!!",
							"Error", 
							MessageBoxButtons.OK);
					
						return;
					}

				if (Mavis.IMC_FrameRate_Set(hCamera, (uint)IMC_FRAMERATE.IMC_FRAMERATE_INDEX_DEFAULT, false)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
				{
					MessageBox.Show(this, "IMC_FrameRate_Set DEFAULT_FRAMERATE Failed!!!",
						"Error", 
						MessageBoxButtons.OK);
				
					Mavis.IMC_Camera_Close(hCamera);
					hCamera = IntPtr.Zero;
					return;
				}

				// The path from the dialog is passed as is; on failure acquisition is stopped
				// before closing.
				if (Mavis.IMC_AcquisitionFrame_Save(hCamera, s)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
				{
					MessageBox.Show(this, "Problem Saving Acquired Image !!!",
						"Error", 
						MessageBoxButtons.OK);
				
					Mavis.IMC_ImageAcquisition_Stop(hCamera);
					Mavis.IMC_Camera_Close(hCamera);
					hCamera = IntPtr.Zero;
					return;
				}	

				Mavis.IMC_Camera_Close(hCamera);
				hCamera = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Same as miCamera0_Click with index 1.
		/// </summary>
		private void miCamera1_Click(object sender, System.EventArgs e)
		{
			miSnapshot.Enabled = true;
			miCamera1.Checked = true;
			miSnapshotToDisk.Enabled = true;
			mi30Frames.Enabled = true;
			mi60Frames.Enabled = true;
			mi100Frames.Enabled = true;
			mi100FramesMirror.Enabled = true;		
			miSGB.Enabled = true;
			miPIO.Enabled = true;
			miAOI.Enabled = true;
			miTestImage.Enabled = true;
			miStrobeControl.Enabled = true;
			miTrigActive.Enabled = true;
			miTrigMode0.Enabled = true;
			miTrigMode1.Enabled = true;
			miTrigInput0.Enabled = true;
			miTrigInput1.Enabled = true;
			miTrigInput7.Enabled = true;
			miLUT.Enabled = true;
			miStrobeTimeBase.Enabled = true;

			m_SelectedCameraIndex = 1;
			GetTrigInfo();

		}

		/// <summary>
		/// Same as miCamera0_Click with index 2.
		/// </summary>
		private void miCamera2_Click(object sender, System.EventArgs e)
		{
			miSnapshot.Enabled = true;
			miCamera2.Checked = true;
			miSnapshotToDisk.Enabled = true;
			mi30Frames.Enabled = true;
			mi60Frames.Enabled = true;
			mi100Frames.Enabled = true;
			mi100FramesMirror.Enabled = true;		
			miSGB.Enabled = true;
			miPIO.Enabled = true;
			miAOI.Enabled = true;
			miTestImage.Enabled = true;
			miStrobeControl.Enabled = true;
			miTrigActive.Enabled = true;
			miTrigMode0.Enabled = true;
			miTrigMode1.Enabled = true;
			miTrigInput0.Enabled = true;
			miTrigInput1.Enabled = true;
			miTrigInput7.Enabled = true;
			miLUT.Enabled = true;
			miStrobeTimeBase.Enabled = true;

			m_SelectedCameraIndex = 2;
			GetTrigInfo();

		}

		/// <summary>
		/// Same as miCamera0_Click with index 3.
		/// </summary>
		private void miCamera3_Click(object sender, System.EventArgs e)
		{
			miSnapshot.Enabled = true;
			miCamera3.Checked = true;
			miSnapshotToDisk.Enabled = true;
			mi30Frames.Enabled = true;
			mi60Frames.Enabled = true;
			mi100Frames.Enabled = true;
			mi100FramesMirror.Enabled = true;		
			miSGB.Enabled = true;
			miPIO.Enabled = true;
			miAOI.Enabled = true;
			miTestImage.Enabled = true;
			miStrobeControl.Enabled = true;
			miTrigActive.Enabled = true;
			miTrigMode0.Enabled = true;
			miTrigMode1.Enabled = true;
			miTrigInput0.Enabled = true;
			miTrigInput1.Enabled = true;
			miTrigInput7.Enabled = true;
			miLUT.Enabled = true;
			miStrobeTimeBase.Enabled = true;

			m_SelectedCameraIndex = 3;

			GetTrigInfo();
		}

		private void miLUT_Click(object sender, System.EventArgs e)
		{
			// Shown modally with no arguments from this form.
			dlgLUT frm = new dlgLUT();
			frm.ShowDialog();	
		}

		private void miStrobeControl_Click(object sender, System.EventArgs e)
		{
			// Shown modally with no arguments from this form.
			dlgStrobeControl frm = new dlgStrobeControl();
			frm.ShowDialog();	
		}

		private void miStrobeTimeBase_Click(object sender, System.EventArgs e)
		{
			// Shown modally with no arguments from this form.
			dlgStrobeTimeBase frm = new dlgStrobeTimeBase();
			frm.ShowDialog();	
		}

		/// <summary>
		/// Toggles the trigger on the device from the current menu checks, then closes the camera.
		/// The menu check and m_TrigActive, which miStop_Click tests, follow the device.
		/// </summary>
		private void miTrigActive_Click(object sender, System.EventArgs e)
		{

			if (hCamera == IntPtr.Zero)
				if (Mavis.IMC_Camera_Init(m_SelectedCameraIndex, ref hCamera)!=(int)IMC_RETURN_CODE.IMC_SUCCESS) 
				{
					MessageBox.Show(this, "IMC_Camera_Init Failed!!!",
						"Error", 
						MessageBoxButtons.OK);
					
					return;
				}

			// The current check decides the direction: checked means disable, unchecked means
			// enable.
			if (miTrigActive.Checked)
			{
				miTrigActive.Checked = false;
				Mavis.IMC_Trigger_Disable(hCamera);
			}
			else
			{
				miTrigActive.Checked = true;
				// Mode0 is used only when its item is checked; otherwise Mode1 is sent.
				int iMode = miTrigMode0.Checked ? Mavis.EXT_TRIGGER_MODE0 : Mavis.EXT_TRIGGER_MODE1;
				// Input1 wins if checked, then Software; with neither checked, Input0 is sent. For
				// example, Mode1 and Software checked send EXT_TRIGGER_MODE1 with
				// EXT_TRIGGER_SOFTWARE.
				int iSrc = miTrigInput1.Checked ? Mavis.EXT_TRIGGER_INPUT1 : (miTrigInput7.Checked ? Mavis.EXT_TRIGGER_SOFTWARE : Mavis.EXT_TRIGGER_INPUT0);
				Mavis.IMC_Trigger_Enable(hCamera, iSrc, iMode);
			}
			// m_TrigActive copies the menu check after the toggle.
			m_TrigActive = miTrigActive.Checked;

			Mavis.IMC_Camera_Close(hCamera);
			hCamera = IntPtr.Zero;
		}

		/// <summary>
		/// The three input handlers keep exactly one input checked; the choice only reaches the
		/// device the next time miTrigActive_Click enables the trigger.
		/// </summary>
		private void miTrigInput0_Click(object sender, System.EventArgs e)
		{
			miTrigInput0.Checked = true;
			miTrigInput1.Checked = false;
			miTrigInput7.Checked = false;

		}

		/// <summary>
		/// The two mode handlers keep one mode checked; like the input choice, it is sent only when
		/// the trigger is next enabled.
		/// </summary>
		private void miTrigMode0_Click(object sender, System.EventArgs e)
		{
			miTrigMode0.Checked = true;
			miTrigMode1.Checked = false;
		}

		private void miTrigMode1_Click(object sender, System.EventArgs e)
		{
			miTrigMode0.Checked = false;
			miTrigMode1.Checked = true;
			
		}

		/// <summary>
		/// Selects Input 1 and clears the other two input checks.
		/// </summary>
		private void miTrigInput1_Click(object sender, System.EventArgs e)
		{
			miTrigInput0.Checked = false;
			miTrigInput1.Checked = true;
			miTrigInput7.Checked = false;
	
		}

		/// <summary>
		/// Selects the software input and clears the two hardware input checks.
		/// </summary>
		private void miTrigInput7_Click(object sender, System.EventArgs e)
		{
			miTrigInput0.Checked = false;
			miTrigInput1.Checked = false;
			miTrigInput7.Checked = true;
		}



	}

}
