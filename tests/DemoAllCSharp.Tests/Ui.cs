using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DemoAllCSharp;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the program as a user does: menu items, dialogs' own controls, and what the panel shows.
/// </summary>
internal static class Ui
{
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	public static T Get<T>(object owner, string name)
	{
		var type = owner.GetType();
		while (type.GetField(name, Any) == null)
			type = type.BaseType;
		return (T)type.GetField(name, Any).GetValue(owner);
	}

	public static void Click(object owner, string name)
	{
		Get<MenuItem>(owner, name).PerformClick();
	}

	/// <summary>The main window, loaded, with camera #0 scanned and chosen unless told not to.</summary>
	public static frmMain Start(bool chooseCamera = true)
	{
		Environment.SetEnvironmentVariable("IMCAMERA_CAMERAS", null);
		var form = new frmMain();
		form.Show();
		Wait(100);
		if (chooseCamera)
		{
			Click(form, "miCameraScan");
			Click(form, "miCamera0");
		}
		return form;
	}

	/// <summary>
	/// Runs trigger, and hands the first form it shows (of those that which takes) to answer, which
	/// must close it.
	/// </summary>
	public static void Answer(Action trigger, Action<Form> answer, Func<Form, bool> which = null)
	{
		var before = Application.OpenForms.Cast<Form>().ToList();
		Form shown = null;
		var timer = new System.Windows.Forms.Timer { Interval = 20 };
		timer.Tick += (s, e) =>
		{
			var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !before.Contains(f) && f.Visible && (which == null || which(f)));
			if (form == null)
				return;
			timer.Stop();
			shown = form;
			answer(form);
		};
		timer.Start();
		try
		{
			trigger();
		}
		finally
		{
			timer.Dispose();
		}
		Assert.NotNull(shown);
	}

	/// <summary>The text of the message box that trigger shows, closed with OK.</summary>
	public static string Message(Action trigger)
	{
		string text = null;
		Answer(trigger, box =>
		{
			text = Get<string>(box, "msgbox_text");
			box.Close();
		}, f => f.GetType().Name == "MessageBoxForm");
		return text;
	}

	/// <summary>Lets the program handle its events for a while, its timers' too.</summary>
	public static void Wait(int milliseconds)
	{
		for (int waited = 0; waited < milliseconds; waited += 20)
		{
			Application.DoEvents();
			Thread.Sleep(20);
		}
	}

	/// <summary>What the control shows on the screen after a wait, at most 640x480.</summary>
	public static Bitmap Shot(Control control, int waitMilliseconds = 300)
	{
		Wait(waitMilliseconds);
		var size = new Size(Math.Min(640, control.Width), Math.Min(480, control.Height));
		var shot = new Bitmap(size.Width, size.Height);
		using (var g = Graphics.FromImage(shot))
			g.CopyFromScreen(control.PointToScreen(Point.Empty), Point.Empty, size);
		return shot;
	}

	public static Bitmap Panel(int waitMilliseconds = 300)
	{
		return Shot(frmMain.panel1, waitMilliseconds);
	}

	/// <summary>The grey level at (x, y), or -1 where the panel shows no grey pixel.</summary>
	public static int Grey(Bitmap shot, int x, int y)
	{
		var c = shot.GetPixel(x, y);
		return c.R == c.G && c.G == c.B ? c.R : -1;
	}

	/// <summary>Whether the 20x20 square at (x, y) is all white, as the camera's mark is.</summary>
	public static bool White(Bitmap shot, int x, int y)
	{
		for (int dy = 0; dy < 20; dy += 5)
			for (int dx = 0; dx < 20; dx += 5)
				if (Grey(shot, x + dx, y + dy) != 255)
					return false;
		return true;
	}

	public static bool Same(Bitmap a, Bitmap b)
	{
		for (int y = 0; y < a.Height; y += 7)
			for (int x = 0; x < a.Width; x += 7)
				if (a.GetPixel(x, y) != b.GetPixel(x, y))
					return false;
		return true;
	}
}
