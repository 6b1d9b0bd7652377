/*
 * Exercises the program end to end from outside. Each test opens a new frmMain through Ui.Start,
 * clicks its menu items by field name, and answers the dialogs those clicks open through Ui.Answer
 * and Ui.Message. It then checks menu states, frmMain's static fields and unmanaged buffers,
 * screen shots of the panel, and files written. Tests whose settings must outlast the window close
 * it and start another before checking. xUnit makes a new instance for each test, so the form
 * field belongs to one test, and Dispose ends that test's capture and window.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DemoAllCSharp;
using Xunit;

/// <summary>
/// One test for each job of shared/jobs.md, through frmMain and the dialogs as the program joins them.
/// </summary>
public class JobTests : IDisposable
{
	/// <summary>
	/// The window of the running test; Dispose uses it to stop capture and close the window, and
	/// tests that reopen the program replace it.
	/// </summary>
	frmMain form;

	public void Dispose()
	{
		// Live capture is stopped through its menu item before Close, as a user would stop it; the
		// environment variable is then cleared so a scan in the next test starts from the default.
		if (form != null && form.m_bVideoCapturing)
			Ui.Click(form, "miStop");
		form?.Close();
		Environment.SetEnvironmentVariable("IMCAMERA_CAMERAS", null);
	}

	/// <summary>
	/// Items that must be disabled with no camera chosen and while video runs live, and enabled
	/// when a camera is chosen and idle.
	/// </summary>
	static readonly string[] CaptureItems = { "miSnapshot", "miSnapshotToDisk", "mi30Frames", "mi60Frames",
		"mi100Frames", "mi100FramesMirror", "miTestImage", "miAOI" };

	/// <summary>
	/// Reads a menu item's state from frmMain's private field of that name, found by Ui.Get through
	/// reflection.
	/// </summary>
	bool Enabled(string item)
	{
		return Ui.Get<MenuItem>(form, item).Enabled;
	}

	bool Checked(string item)
	{
		return Ui.Get<MenuItem>(form, item).Checked;
	}

	[Fact]
	public void Start_shows_seven_menus_and_builds_the_grey_palette()
	{
		form = Ui.Start(chooseCamera: false);

		Assert.Equal(7, form.Menu.MenuItems.Count);
		Assert.Equal(new Size(640, 480), frmMain.panel1.Size);
		Assert.All(CaptureItems, item => Assert.False(Enabled(item)));
		// The buffer starts with a 40-byte BITMAPINFOHEADER whose bit count, at offset 14, is 8;
		// the 256 palette entries follow it, and entry k holds k in blue, green and red, so entry
		// 128 is 0x808080.
		Assert.Equal(40, Marshal.ReadInt32(frmMain.g_pbmiUnmanaged, 0));
		Assert.Equal(8, Marshal.ReadInt16(frmMain.g_pbmiUnmanaged, 14));
		for (int k = 0; k < 256; k++)
			Assert.Equal(k * 0x010101, Marshal.ReadInt32(frmMain.g_pbmiUnmanaged, 40 + 4 * k));
	}

	[Fact]
	public void Camera_scan_enables_camera_0_and_reports_no_camera()
	{
		form = Ui.Start(chooseCamera: false);
		// With the variable set to "0" the scan must fail with this message and leave camera 0
		// disabled; clearing it lets the next scan enable camera 0.
		Environment.SetEnvironmentVariable("IMCAMERA_CAMERAS", "0");
		Assert.Equal("Camera scannig error!", Ui.Message(() => Ui.Click(form, "miCameraScan")));
		Assert.False(Enabled("miCamera0"));

		Environment.SetEnvironmentVariable("IMCAMERA_CAMERAS", null);
		Ui.Click(form, "miCameraScan");
		Assert.True(Enabled("miCamera0"));
	}

	[Fact]
	public void Choosing_the_camera_enables_its_items_and_reads_its_trigger()
	{
		form = Ui.Start();

		Assert.All(CaptureItems, item => Assert.True(Enabled(item)));
		Assert.True(Enabled("miSGB") && Enabled("miPIO") && Enabled("miLUT") && Enabled("miTrigActive"));
		Assert.Equal(IntPtr.Zero, frmMain.hCamera);
		Assert.True(Checked("miTrigInput0") || Checked("miTrigInput1") || Checked("miTrigInput7"));
		Assert.True(Checked("miTrigMode0") || Checked("miTrigMode1"));
	}

	[Theory]
	[InlineData("mi30Frames", false)]
	[InlineData("mi60Frames", false)]
	[InlineData("mi100Frames", false)]
	[InlineData("mi100FramesMirror", true)]
	public void Live_video_moves_in_the_panel_until_stop(string rate, bool mirror)
	{
		form = Ui.Start();
		Ui.Click(form, rate);

		Assert.True(form.m_bVideoCapturing);
		Assert.True(Enabled("miStop"));
		Assert.All(CaptureItems, item => Assert.False(Enabled(item)));
		// Select Camera Index, whose items would close the camera that runs live.
		Assert.False(Enabled("miSelectCamera"));
		// The frames keep coming after a collection: the callback must outlive the handler.
		for (int i = 0; i < 10; i++)
		{
			GC.Collect();
			GC.WaitForPendingFinalizers();
			Ui.Wait(50);
		}
		// Each Panel call waits 300 ms before its shot, so two live shots in a row must differ if
		// frames keep arriving.
		var first = Ui.Panel();
		var second = Ui.Panel();
		Assert.False(Ui.Same(first, second));
		// The camera's white mark stands at the top left of a frame, at the top right mirrored.
		Assert.Equal(!mirror, Ui.White(second, 10, 10));
		// At x = 610 the 20x20 square sampled by White reaches x = 625, still inside the 640-pixel
		// panel.
		Assert.Equal(mirror, Ui.White(second, 610, 10));

		Ui.Click(form, "miStop");
		Assert.False(form.m_bVideoCapturing);
		var stopped = Ui.Panel();
		// Once stopped, two shots 300 ms apart must match at every sampled pixel.
		Assert.True(Ui.Same(stopped, Ui.Panel()));
	}

	[Fact]
	public void Test_image_shows_the_fixed_pattern_live()
	{
		form = Ui.Start();
		Ui.Click(form, "miTestImage");

		var first = Ui.Panel();
		Assert.True(Ui.Same(first, Ui.Panel()));
		// Grey gives -1 where red, green and blue differ, so both points must be grey, and the
		// pattern is not flat between x = 10 and x = 90.
		Assert.NotEqual(-1, Ui.Grey(first, 10, 10));
		Assert.NotEqual(Ui.Grey(first, 10, 10), Ui.Grey(first, 90, 10));
	}

	/// <summary>
	/// Fills the area dialog's four fields and confirms it with OK, which is meant to close the
	/// dialog as Ui.Answer requires.
	/// </summary>
	static void SetArea(Form dialog, int left, int top, int width, int height)
	{
		Ui.Get<NumericUpDown>(dialog, "nudLeft").Value = left;
		Ui.Get<NumericUpDown>(dialog, "nudTop").Value = top;
		Ui.Get<NumericUpDown>(dialog, "nudWidth").Value = width;
		Ui.Get<NumericUpDown>(dialog, "nudHeight").Value = height;
		Ui.Get<Button>(dialog, "btnOK").PerformClick();
	}

	[Fact]
	public void Area_of_image_draws_its_frames_at_its_place_and_refuses_one_outside()
	{
		form = Ui.Start();
		// The area 400 + 320 = 720 runs past the 640-pixel width. Answer hands the area dialog to
		// SetArea, and Message catches the message box shown next, because its filter only takes
		// MessageBoxForm.
		string message = Ui.Message(() => Ui.Answer(() => Ui.Click(form, "miAOI"), d => SetArea(d, 400, 0, 320, 240)));
		Assert.Equal("IMC_AOI_Configure 100 f/s Failed!!!", message);
		Assert.Equal(IntPtr.Zero, frmMain.hCamera);

		form.Close();
		// A new window, so the accepted area below starts from a fresh program state.
		form = Ui.Start();
		var blank = Ui.Panel();
		Ui.Answer(() => Ui.Click(form, "miAOI"), d => SetArea(d, 100, 50, 320, 240));
		Assert.True(form.m_bVideoCapturing);
		// Active would close the camera that the live area runs on.
		Assert.False(Enabled("miTrigActive"));
		var first = Ui.Panel();
		var second = Ui.Panel();
		// The area covers x from 100 to 419 and y from 50 to 289, so (90, 60) lies left of it and
		// (200, 40) above it. Neither point is grey.
		Assert.Equal(-1, Ui.Grey(second, 90, 60));
		Assert.Equal(-1, Ui.Grey(second, 200, 40));
		int inside = Ui.Grey(second, 200, 100);
		// Inside the area grey rises by one a pixel; & 255 wraps 255 to 0.
		Assert.Equal((inside + 1) & 255, Ui.Grey(second, 201, 100));
		Assert.NotEqual(-1, Ui.Grey(second, 400, 280));
		Assert.False(Ui.Same(first, second));
		// (430, 300) lies outside the area, so it must look as it did before capture began.
		Assert.Equal(blank.GetPixel(430, 300), second.GetPixel(430, 300));
	}

	[Fact]
	public void Stop_ends_live_video_test_image_and_trigger()
	{
		form = Ui.Start();
		// The trigger is switched on if it is off, so Stop has an active trigger to end.
		if (!Checked("miTrigActive"))
			Ui.Click(form, "miTrigActive");
		Ui.Click(form, "miCamera0");
		Ui.Click(form, "miTestImage");
		Ui.Click(form, "miStop");

		Assert.False(Checked("miTrigActive"));
		Assert.False(form.m_bTestImage);
		Assert.All(CaptureItems, item => Assert.True(Enabled(item)));
		Assert.False(Enabled("miStop"));
		// Choosing the camera again must not bring the trigger back, and a snapshot must still
		// arrive untriggered: offset 10 * 640 + 10 = 6410 is pixel (10, 10), inside the white
		// mark.
		Ui.Click(form, "miCamera0");
		Assert.False(Checked("miTrigActive"));
		Ui.Click(form, "miSnapshot");
		Assert.Equal(255, Marshal.ReadByte(frmMain.inp1, 10 * 640 + 10));
	}

	[Fact]
	public void Snapshot_holds_a_frame_in_inp1_and_draws_it()
	{
		form = Ui.Start();
		Ui.Click(form, "miSnapshot");

		Assert.Equal(255, Marshal.ReadByte(frmMain.inp1, 0));
		// inp1 holds 640 bytes a row, so offset 100 * 640 + 300 = 64300 is pixel (300, 100) and
		// the next byte is (301, 100).
		int a = Marshal.ReadByte(frmMain.inp1, 100 * 640 + 300);
		Assert.Equal((a + 1) & 255, Marshal.ReadByte(frmMain.inp1, 100 * 640 + 301));
		var shot = Ui.Panel();
		Assert.True(Ui.White(shot, 10, 10));
		Assert.Equal(a, Ui.Grey(shot, 300, 100));
		Assert.Equal(IntPtr.Zero, frmMain.hCamera);
	}

	[Fact]
	public void Snapshot_to_disk_writes_an_8_bit_grey_bitmap()
	{
		form = Ui.Start();
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bmp");
		var dialog = Ui.Get<SaveFileDialog>(form, "saveFileDialog1");
		// The save dialog's file name box and Save button are private fields reached through
		// Ui.Get.
		Ui.Answer(() => Ui.Click(form, "miSnapshotToDisk"), shown =>
		{
			Ui.Get<ComboBox>(dialog, "fileNameComboBox").Text = path;
			Ui.Get<Button>(dialog, "openSaveButton").PerformClick();
		});

		byte[] file = File.ReadAllBytes(path);
		File.Delete(path);
		// 14-byte file header, 40-byte info header, 256 four-byte palette entries and 640 * 480
		// one-byte pixels give 308278 bytes.
		Assert.Equal(14 + 40 + 1024 + 640 * 480, file.Length);
		Assert.Equal("BM", System.Text.Encoding.ASCII.GetString(file, 0, 2));
		Assert.Equal(640, BitConverter.ToInt32(file, 18));
		Assert.Equal(480, BitConverter.ToInt32(file, 22));
		Assert.Equal(8, BitConverter.ToInt16(file, 28));
		Assert.Equal(0x808080, BitConverter.ToInt32(file, 54 + 4 * 128));
		// Rows are stored bottom-up, so the last 640 bytes are the top row and its first byte is
		// the white mark at (0, 0).
		Assert.Equal(255, file[file.Length - 640]);
	}

	[Fact]
	public void Adjust_dialog_sets_values_that_reopening_shows()
	{
		form = Ui.Start();
		int gain = 0;
		Ui.Answer(() => Ui.Click(form, "miSGB"), d =>
		{
			var bar = Ui.Get<TrackBar>(d, "tbGain");
			// A value unlike the current one, so reopening proves the set value was kept.
			gain = bar.Value == 500 ? 501 : 500;
			bar.Value = gain;
			Ui.Get<Button>(d, "btnExit").PerformClick();
		});
		Ui.Answer(() => Ui.Click(form, "miSGB"), d =>
		{
			Assert.Equal(gain, Ui.Get<TrackBar>(d, "tbGain").Value);
			Assert.Equal(gain.ToString(), Ui.Get<Label>(d, "lblGain").Text);
			Ui.Get<Button>(d, "btnExit").PerformClick();
		});
	}

	[Fact]
	public void Strobe_control_applies_each_strobe_and_reads_it_back()
	{
		form = Ui.Start();
		const int delay = 37;
		Ui.Answer(() => Ui.Click(form, "miStrobeControl"), d =>
		{
			Ui.Get<ComboBox>(d, "cbStrobeIndex").SelectedIndex = 2;
			Ui.Get<CheckBox>(d, "chkOn").Checked = true;
			Ui.Get<RadioButton>(d, "rbHighActive").Checked = true;
			Ui.Get<NumericUpDown>(d, "nudDelay").Value = delay;
			Ui.Get<NumericUpDown>(d, "nudDuration").Value = delay + 1;
			Ui.Get<Button>(d, "btnApply").PerformClick();
			Ui.Get<Button>(d, "btnExit").PerformClick();
		});
		Ui.Answer(() => Ui.Click(form, "miStrobeControl"), d =>
		{
			// Before strobe 2 is chosen again the delay shows some other value, so the checks
			// below come from reselecting strobe 2.
			Assert.NotEqual(delay, (int)Ui.Get<NumericUpDown>(d, "nudDelay").Value);
			Ui.Get<ComboBox>(d, "cbStrobeIndex").SelectedIndex = 2;
			Assert.True(Ui.Get<CheckBox>(d, "chkOn").Checked);
			Assert.True(Ui.Get<RadioButton>(d, "rbHighActive").Checked);
			Assert.False(Ui.Get<RadioButton>(d, "rbLowActive").Checked);
			Assert.Equal(delay, (int)Ui.Get<NumericUpDown>(d, "nudDelay").Value);
			Assert.Equal(delay + 1, (int)Ui.Get<NumericUpDown>(d, "nudDuration").Value);
			Ui.Get<Button>(d, "btnExit").PerformClick();
		});
	}

	[Fact]
	public void External_trigger_is_enabled_with_the_checked_mode_and_input_and_read_back()
	{
		form = Ui.Start();
		Ui.Click(form, "miTrigInput7");
		Ui.Click(form, "miTrigMode1");
		// If Active is on it is first switched off, so the next click enables the trigger with
		// input 7 and mode 1.
		if (Checked("miTrigActive"))
			Ui.Click(form, "miTrigActive");
		Ui.Click(form, "miTrigActive");

		form.Close();
		// A new frmMain must show the settings, so they are read at start and not kept by the old
		// window's menus.
		form = Ui.Start();
		Assert.True(Checked("miTrigActive"));
		Assert.True(Checked("miTrigInput7") && !Checked("miTrigInput0") && !Checked("miTrigInput1"));
		Assert.True(Checked("miTrigMode1") && !Checked("miTrigMode0"));

		Ui.Click(form, "miTrigActive");
		form.Close();
		form = Ui.Start();
		Assert.False(Checked("miTrigActive"));
	}

	[Fact]
	public void Digital_io_writes_user_set_ports_and_shows_the_inputs()
	{
		form = Ui.Start();
		Ui.Answer(() => Ui.Click(form, "miPIO"), d =>
		{
			Ui.Get<RadioButton>(d, "rbP0Userset").Checked = true;
			Ui.Get<RadioButton>(d, "rbP1Int").Checked = true;
			Ui.Get<Button>(d, "btnApply").PerformClick();
			Assert.True(Ui.Get<GroupBox>(d, "gbDOP0").Enabled);
			Assert.False(Ui.Get<GroupBox>(d, "gbDOP1").Enabled);
			Ui.Get<RadioButton>(d, "rbDOP0ON").PerformClick();
			Ui.Get<Button>(d, "btnExit").PerformClick();
		});
		Ui.Answer(() => Ui.Click(form, "miPIO"), d =>
		{
			Assert.True(Ui.Get<RadioButton>(d, "rbP0Userset").Checked);
			var on = Ui.Get<PictureBox>(d, "picIN0ON");
			var off = Ui.Get<PictureBox>(d, "picIN0OFF");
			Assert.True(on.Visible && !off.Visible);
			// Clicking OFF must swap the pictures: the OFF picture's colour differs from ON's, and
			// a shot taken with no wait already shows the OFF picture's own image.
			var onColour = Ui.Shot(on).GetPixel(5, 5);
			Ui.Get<RadioButton>(d, "rbDOP0OFF").PerformClick();
			Assert.NotEqual(onColour, Ui.Shot(off).GetPixel(5, 5));
			Assert.True(off.Visible && !on.Visible);
			Assert.Equal(((Bitmap)off.Image).GetPixel(5, 5), Ui.Shot(off, 0).GetPixel(5, 5));
			Ui.Get<Button>(d, "btnExit").PerformClick();
		});
	}

	[Fact]
	public void Lookup_table_is_written_and_text_that_is_not_256_numbers_is_refused()
	{
		form = Ui.Start();
		string first = null;
		Ui.Answer(() => Ui.Click(form, "miLUT"), d =>
		{
			var text = Ui.Get<TextBox>(d, "txtLUT");
			var lines = text.Text.Split(new[] { "\r\n" }, StringSplitOptions.None);
			Assert.Equal(256, lines.Length);
			// 7 or 8, whichever differs from the current first entry, so the change shows on
			// reopening.
			first = lines[0] == "7" ? "8" : "7";
			lines[0] = first;
			text.Text = string.Join("\r\n", lines);
			Ui.Get<CheckBox>(d, "chkLUT").Checked = !Ui.Get<CheckBox>(d, "chkLUT").Checked;
			Ui.Get<Button>(d, "btnApply").PerformClick();
			Ui.Get<Button>(d, "btnExit").PerformClick();
		});
		bool status = false;
		Ui.Answer(() => Ui.Click(form, "miLUT"), d =>
		{
			var text = Ui.Get<TextBox>(d, "txtLUT");
			Assert.Equal(first, text.Text.Split('\r')[0]);
			status = Ui.Get<CheckBox>(d, "chkLUT").Checked;
			// Three lines, one not a number, must be refused with this message; 256 lines of "x"
			// must also be refused, though that message is not checked.
			text.Text = "1\r\n2\r\nthree";
			Assert.Equal("The lookup table needs 256 whole numbers, one a line.",
				Ui.Message(() => Ui.Get<Button>(d, "btnApply").PerformClick()));
			text.Text = string.Join("\r\n", Enumerable.Repeat("x", 256));
			Ui.Message(() => Ui.Get<Button>(d, "btnApply").PerformClick());
			Ui.Get<Button>(d, "btnExit").PerformClick();
		});
		Ui.Answer(() => Ui.Click(form, "miLUT"), d =>
		{
			Assert.Equal(first, Ui.Get<TextBox>(d, "txtLUT").Text.Split('\r')[0]);
			// The refused applies must leave both the first entry and the check box as the first
			// apply set them.
			Assert.Equal(status, Ui.Get<CheckBox>(d, "chkLUT").Checked);
			Ui.Get<Button>(d, "btnExit").PerformClick();
		});
	}

	[Fact]
	public void Strobe_time_base_applies_the_duration()
	{
		form = Ui.Start();
		int duration = 0;
		Ui.Answer(() => Ui.Click(form, "miStrobeTimeBase"), d =>
		{
			var field = Ui.Get<NumericUpDown>(d, "nudDuration");
			Assert.NotEqual("", Ui.Get<Label>(d, "lblDelay").Text);
			// 5 or 6, whichever differs from the current duration.
			duration = field.Value == 5 ? 6 : 5;
			field.Value = duration;
			Ui.Get<Button>(d, "btnApply").PerformClick();
			Ui.Get<Button>(d, "btnExit").PerformClick();
		});
		Ui.Answer(() => Ui.Click(form, "miStrobeTimeBase"), d =>
		{
			Assert.Equal(duration, (int)Ui.Get<NumericUpDown>(d, "nudDuration").Value);
			Ui.Get<Button>(d, "btnExit").PerformClick();
		});
	}

	[Fact]
	public void About_box_closes_with_ok()
	{
		form = Ui.Start(chooseCamera: false);
		Ui.Answer(() => Ui.Click(form, "miAbout"), d =>
		{
			Assert.IsType<frmAbout>(d);
			Ui.Get<Button>(d, "btnOK").PerformClick();
		});
		// btnOK carries DialogResult.OK, so clicking it closes the modal About box and no frmAbout
		// stays open.
		Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is frmAbout);
	}
}
