/*
 * Declares P/Invoke bindings to the native camera library IMCAMERA.DLL and to a few GDI and user32
 * window functions, together with the integer codes those calls accept or return and the structs
 * they marshal. IMC_Camera_Scan fills an IMC_DEVICE_DATA. IMC_Camera_Init turns a device index
 * into a handle, and that handle is the Camera_Handle argument of every other IMC_ call. Each IMC_
 * call returns a short that is meant to be compared against the ERROR_ constants. BITMAPINFO and
 * its parts match the GDI layout that SetDIBitsToDevice reads through its lpbmi pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace DemoAllCSharp
{

public class Mavis 
{




    #region Global Constant & Static Data

    #region Constants

    public const int MAX_CAMERAS = 10;

    #region Group: Setting Image Acquisition and LUT
    /// <summary>
    /// These values are driver codes, not rates: 30, 60 and 100 map to 4, 5 and 10.
    /// IMC_FrameRate_Set takes a UInt64, so they must be cast when passed.
    /// </summary>
    public const Int64 FRAME_RATE_30 = 4;
    public const Int64 FRAME_RATE_60 = 5;
    public const Int64 FRAME_RATE_100 = 10;
    /// <summary>
    /// DEFAULT_FRAMERATE aliases FRAME_RATE_30, so it equals 4. IMC_FRAMERATE_INDEX_DEFAULT follows
    /// it, so changing FRAME_RATE_30 changes both.
    /// </summary>
    public const Int64 DEFAULT_FRAMERATE = FRAME_RATE_30;
    #endregion Group: Setting Image Acquisition and LUT

    /// <summary>
    /// These are values for the Output_Port argument of IMC_OutputPort_Configure and
    /// IMC_OutputPort_Write.
    /// </summary>
    public const Int32 OUTPUT_PORT_0 = 0;
    public const Int32 OUTPUT_PORT_1 = 1;
    public const Int32 OUTPUT_PORT_2 = 2;
    public const Int32 OUTPUT_PORT_3 = 3;

    /// <summary>
    /// These are values for the Input_Port argument of IMC_InputPort_Read.
    /// </summary>
    public const Int32 INPUT_PORT_0 = 0;
    public const Int32 INPUT_PORT_1 = 1;

    /// <summary>
    /// These are values for the Source_Signal argument of IMC_OutputPort_Configure. Code 2 is not
    /// defined, and -1 is the only negative.
    /// </summary>
    public const Int32 INVALID_OUTPUT_SIGNAL = -1;
    public const Int32 INTEGRATE_ENABLED_SIGNAL = 0;
    public const Int32 TRIGGER_READY_SIGNAL = 1;
    public const Int32 USER_SET_SIGNAL = 3;
    public const Int32 STROBE_SIGNAL = 4;


    #region Group: External Trigger
    /// <summary>
    /// These are values for iTrigSource in IMC_Trigger_Enable, and what
    /// IMC_Trigger_ReadConfiguration reports back. The software source is 7, not 2.
    /// </summary>
    public const Int32 INVALID_EXT_TRIGGER_SRC = -1;
    public const Int32 EXT_TRIGGER_INPUT0 = 0;
    public const Int32 EXT_TRIGGER_INPUT1 = 1;
    public const Int32 EXT_TRIGGER_SOFTWARE = 7;

    /// <summary>
    /// These are values for the iExpMode argument of the trigger calls.
    /// </summary>
    public const Int32 EXT_TRIGGER_MODE0 = 0;
    public const Int32 EXT_TRIGGER_MODE1 = 1;
    #endregion Group: External Trigger

    /// <summary>
    /// The strobe-control declarations take polarity as a Boolean, not an Int32, so these integers
    /// are not passed directly.
    /// </summary>
    public const Int32 STROBE_CONTROL_LOWACTIVE = 0;
    public const Int32 STROBE_CONTROL_HIGHACTIVE = 1;

    #endregion Constants

    #region Enumeration

    #region Error Code

    /// <summary>
    /// The IMC_ calls return short. Comparing that result with these Int32 constants widens it, so
    /// -17 still equals ERROR_IMAGE_ACQUIRE. Zero is success and every failure is negative. Codes
    /// -30 and -31 are not defined.
    /// </summary>
    public const Int32 ERROR_SUCCESSFUL = 0;
    public const Int32 ERROR_NO_CAMERA = -1;
    public const Int32 ERROR_INVALID_IDX = -2;
    public const Int32 ERROR_DEVICE_OCUPPIED = -3;
    public const Int32 ERROR_DEVICE_INIT = -4;
    public const Int32 ERROR_CAMERA_CREATE = -5;
    public const Int32 ERROR_DEVICE_UNINIT = -6;
    public const Int32 ERROR_INVALID_FRAMERATE = -7;
    public const Int32 ERROR_VIDEOFORMAT_SET = -8;
    public const Int32 ERROR_VIDEOMODE_SET = -9;
    public const Int32 ERROR_FRAMERATE_SET = -10;
    public const Int32 ERROR_SIZE_AOISET = -11;
    public const Int32 ERROR_POSITION_AOISET = -12;
    public const Int32 ERROR_COLOR_AOISET = -13;
    public const Int32 ERROR_BYTEPERPACKAGE_AOISET = -14;
    public const Int32 ERROR_ACQUIMAGE_START = -15;
    public const Int32 ERROR_ACQUIMAGE_STOP = -16;
    public const Int32 ERROR_IMAGE_ACQUIRE = -17;
    public const Int32 ERROR_SIZE_INQUIRE = -18;
    public const Int32 ERROR_SIZE_STATUS = -19;
    public const Int32 ERROR_NOFRAME_AVAILABLE = -20;
    public const Int32 ERROR_INVALID_CAMERA = -21;
    public const Int32 ERROR_ACQUISITION_BUSY = -22;
    public const Int32 ERROR_THREAD_CREATE = -23;
    public const Int32 ERROR_1394FUNC_INCORRECT = -24;
    public const Int32 ERROR_TESTIMAGE_SET = -25;
    public const Int32 ERROR_BITMAPFILE_CREATE = -26;
    public const Int32 ERROR_BITMAPFILE_WRITE = -27;
    public const Int32 ERROR_INVALID_FILENAME = -28;
    public const Int32 ERROR_INVALID_VALUE = -29;
    public const Int32 ERROR_SHUTTER_TIMEBASE_SET = -32;

    public const Int32 ERROR_INVALID_PORT = -33;
    public const Int32 ERROR_INVALID_SOURCE_SIGNAL = -34;
    public const Int32 ERROR_SOURCE_NOT_SUPPORT = -35;
    public const Int32 ERROR_NOT_USERSET_MODE = -36;

    #endregion Error

    #endregion Enumeration


    #endregion Global Constant & Static Data

    #region Globals Declarations


    #region Windows API
    /// <summary>
    /// lpvBits and lpbmi are raw pointers. The pixel buffer and a marshaled BITMAPINFO must
    /// therefore stay in unmanaged or pinned memory for the duration of the call.
    /// </summary>
    [DllImport("gdi32.dll")]
    static public extern int SetDIBitsToDevice(IntPtr hdc, int XDest, int YDest, int dwWidth,
     int dwHeight, int XSrc, int YSrc, int uStartScan, int cScanLines, IntPtr lpvBits,
    IntPtr lpbmi, int fuColorUse);

    /// <summary>
    /// Length is passed straight through as a byte count, not a count of elements.
    /// </summary>
    [DllImport("KERNEL32.DLL", EntryPoint = "RtlZeroMemory")]
    public static extern bool ZeroMemory([In, Out] char[] Destination, int Length);

    /// <summary>
    /// The returned device context is the kind of hdc that SetDIBitsToDevice draws into.
    /// </summary>
    [DllImport("User32.dll")]
    public static extern IntPtr GetDC(IntPtr hWnd);

    /// <summary>
    /// Because SetLastError is true, the cause of a zero result can be read with
    /// Marshal.GetLastWin32Error.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true)]
    public static extern IntPtr FindWindow(String lpClassName, String lpWindowName);

    /// <summary>
    /// The Point is passed by ref and converted in place.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true)]
    public static extern Boolean ScreenToClient(IntPtr hWnd, ref System.Drawing.Point lpPoint);

    [DllImport("user32.dll")]
    public static extern Boolean ClientToScreen(IntPtr hWnd, ref System.Drawing.Point lpPoint);


    #endregion Windows API



    #region DLL function



    #region Group: Basic: Camera Initialization

    /// <summary>
    /// The struct is filled through out, so no initial value is needed. Its string fields are
    /// copied into managed strings during marshaling.
    /// </summary>
    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_Camera_Scan(out IMC_DEVICE_DATA pCamera_List);

    /// <summary>
    /// camera_idx selects the device to open. On success, the native handle is written into
    /// pHandle, and the other IMC_ calls take that handle.
    /// </summary>
    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_Camera_Init(Int32 camera_idx, ref IntPtr pHandle);

    /// <summary>
    /// FrameRate takes the driver codes above, such as 5 for 60 fps, and not frames per second.
    /// </summary>
    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_FrameRate_Set(IntPtr Camera_Handle, UInt64 FrameRate, Boolean bMirror);

    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_Camera_Close(IntPtr Camera_Handle);

    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_ImageAcquisition_Start(IntPtr Camera_Handle);

    /// <summary>
    /// ppData receives a pointer produced by the native side, not a managed copy.
    /// IMC_AcquisitionFrame_Copy instead writes into a buffer the caller passes as pData.
    /// </summary>
    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_Image_Acquire(IntPtr Camera_Handle, ref IntPtr ppData);

    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_ImageAcquisition_Stop(IntPtr Camera_Handle);

    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_AcquisitionFrame_Copy(IntPtr Camera_Handle, IntPtr pData);

    /// <summary>
    /// The delegate is marshaled to a function pointer. Managed code must keep the Callback object
    /// referenced for as long as the native side may call it; otherwise the garbage collector can
    /// reclaim it.
    /// </summary>
    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_Live_Acquire(IntPtr Camera_Handle, Callback cbf);

    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_LiveAcquisition_Stop(IntPtr Camera_Handle);

    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_TestImage_Enable(IntPtr Camera_Handle);

    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_TestImage_Disable(IntPtr Camera_Handle);

    #endregion Group: Basic

    #region Group: Basic: Basic Setting

    /// <summary>
    /// The Get calls take a plain IntPtr, so the caller supplies unmanaged memory for the native
    /// side to write into and reads the value back afterwards.
    /// </summary>
    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_Shutter_Get(IntPtr Camera_Handle, IntPtr pShutterValue);

    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_Shutter_Set(IntPtr Camera_Handle, Int32 ShutterValue);

    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_Shutter_Set_EX(IntPtr Camera_Handle, Int32 ShutterValue, Int32 TimeBase);

    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_Gain_Get(IntPtr Camera_Handle, IntPtr pGainValue);

    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_Gain_Set(IntPtr Camera_Handle, Int32 GainValue);

    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_Brightness_Get(IntPtr Camera_Handle, IntPtr pBrightnessValue);

    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_Brightness_Set(IntPtr Camera_Handle, Int32 BrightnessValue);


    #region Group: Output Port


    /// <summary>
    /// The port state arrives as a single UInt64 through out, not per port.
    /// </summary>
    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_OutputPort_Status(IntPtr Camera_Handle, out UInt64 pOutputStatus);
    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_OutputPort_Configure(IntPtr Camera_Handle, Int32 Output_Port, Int32 Source_Signal);
    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_OutputPort_Write(IntPtr Camera_Handle, Int32 Output_Port, Boolean bValue);

    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_InputPort_Read(IntPtr Camera_Handle, Int32 Input_Port, out Boolean pValue);

    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_InputPort_ReadAll(IntPtr Camera_Handle, out UInt64 pValue);


    #endregion Group: Output Port


    #endregion Group: Basic

    #region Group: Look-up-Table (LUT)


    /// <summary>
    /// The rectangle is passed by ref as four packed Int32 fields, 16 bytes in total.
    /// </summary>
    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_AOI_Configure(IntPtr Camera_Handle, ref IMC_AOI_RECT_AREA pAOIRect);

    /// <summary>
    /// Without a CharSet, C# DllImport marshals strFileName as an ANSI string.
    /// </summary>
    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_AcquisitionFrame_Save(IntPtr Camera_Handle, String strFileName);

    /// <summary>
    /// Only a pointer to the first element is passed, with no length. The array must therefore be
    /// at least as long as the table the native side reads or writes.
    /// </summary>
    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_LUT_Read(IntPtr Camera_Handle, Int32[] pStartAddr);

    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_LUT_ReadStatus(IntPtr Camera_Handle, ref Boolean pStatus);

    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_LUT_SetStatus(IntPtr Camera_Handle, Boolean status);

    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_LUT_Write(IntPtr Camera_Handle, Int32[] pStartAddr);


    #endregion Group: Look-up-Table (LUT)

    #region Group: Shutter

    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_Trigger_Enable(IntPtr Camera_Handle, Int32 iTrigSource, Int32 iExpMode);

    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_Trigger_Disable(IntPtr Camera_Handle);

    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_Trigger_ReadConfiguration(IntPtr Camera_Handle, out Boolean pStatus, out Int32 iTrigSource, out Int32 iExpMode);

    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_StrobeTimeBase_ReadConfiguration(IntPtr Camera_Handle, out Int32 pDurationTime, out Int32 pDelayTime);

    /// <summary>
    /// The ref arguments must be initialized before the call, as C# requires. The native side
    /// overwrites them.
    /// </summary>
    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_StrobeControl_ReadConfiguration(IntPtr Camera_Handle, Int32 sStrobeIndex, ref Boolean pOnOff, ref Boolean pPolarity, ref Int32 pDelay, ref Int32 pDuration);

    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_StrobeControl_SetConfiguration(IntPtr Camera_Handle, Int32 sStrobeIndex, Boolean bOnOff, Boolean bPolarity, Int32 lDelay, Int32 lDuration);

    [DllImport("IMCAMERA.DLL")]
    public static extern short IMC_StrobeTimeBase_SetDurationTime(IntPtr Camera_Handle, Int32 Value);
    #endregion

    #endregion


    #endregion Globals Declarations

  
}

}

    #region Structure Definitions

    /// <summary>
    /// With Pack=1, the fields total 4+4+4+2+2+4+4+4+4+4+4 = 40 bytes, and GDI expects biSize to
    /// hold that value. A positive biHeight marks a bottom-up bitmap.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BITMAPINFOHEADER
    {
        public uint biSize;
        public int biWidth;
        public int biHeight;
        public Int16 biPlanes;
        public Int16 biBitCount;
        public uint biCompression;
        public uint biSizeImage;
        public int biXPelsPerMeter;
        public int biYPelsPerMeter;
        public uint biClrUsed;
        public uint biClrImportant;
    }

    /// <summary>
    /// The header followed by the 256-entry palette, 40 + 4 * 256 = 1064 bytes when marshaled.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BITMAPINFO
    {
        public BITMAPINFOHEADER bmiHeader;
        /// <summary>
        /// A default BITMAPINFO has bmiColors null, so Init must run before marshaling to fill the
        /// 256 fixed slots.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public RGBQUAD[] bmiColors;

        public void Init()
        {
            bmiColors = new RGBQUAD[256];
        }
    }

    /// <summary>
    /// IMC_SUCCESS is the only member, with value 0.
    /// </summary>
    public enum IMC_RETURN_CODE
    {
        IMC_SUCCESS = DemoAllCSharp.Mavis.ERROR_SUCCESSFUL
    }

    /// <summary>
    /// Driver codes, not frames per second, as the FRAME_RATE constants are.
    /// </summary>
    public enum IMC_FRAMERATE : long
    {
        /// <summary>
        /// The members take their values from the Mavis constants, so they remain driver codes.
        /// </summary>
        IMC_FRAMERATE_INDEX_30_FPS = DemoAllCSharp.Mavis.FRAME_RATE_30,
        IMC_FRAMERATE_INDEX_60_FPS = DemoAllCSharp.Mavis.FRAME_RATE_60,
        IMC_FRAMERATE_INDEX_100_FPS = DemoAllCSharp.Mavis.FRAME_RATE_100,
        IMC_FRAMERATE_INDEX_DEFAULT = DemoAllCSharp.Mavis.DEFAULT_FRAMERATE
    }

    /// <summary>
    /// The native library calls this with a pointer to the frame it just captured.
    /// </summary>
    public delegate void Callback(IntPtr pFrame);

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IMC_AOI_RECT_AREA
    {
        public Int32 start_x;
        public Int32 start_y;
        public Int32 width;
        public Int32 height;
    }

    /// <summary>
    /// The three IMC_DEVICE_LIST entries are laid out inline after the 8-byte count. On a 64-bit
    /// process, that is 8 + 3 × 280 = 848 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IMC_DEVICE_DATA
    {
        public Int64 numDevices;
        public IMC_DEVICE_LIST deviceList0;
        public IMC_DEVICE_LIST deviceList1;
        public IMC_DEVICE_LIST deviceList2;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IMC_DEVICE_LIST
    {
        public Int64 LastErrorCode;
        /// <summary>
        /// With the default ANSI charset, this takes 255 bytes, leaving room for at most 254
        /// characters plus the terminator. The layout adds 8 + 255 + 1 + 8 + pointer size, which is
        /// 280 bytes on 64-bit.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string DeviceName;
        public sbyte bReserved;
        public Int64 m_UniqueID;
        public IntPtr pCamera;
    } ;

    /// <summary>
    /// The field order is blue, green, red, then reserved, as GDI stores palette entries.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RGBQUAD
    {
        public byte rgbBlue;
        public byte rgbGreen;
        public byte rgbRed;
        public byte rgbReserved;
    }

   


    #endregion Structure
