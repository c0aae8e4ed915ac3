/*
 * Static front end that runs a single splash screen on its own thread. Show builds the form on the
 * calling thread, starts a background STA thread whose message loop runs it, and then sleeps half
 * a second. While a thread is recorded, further Show calls do nothing. Close asks the splash
 * thread to close the form and clears the state so Show can run again. The other methods pass
 * their arguments to the form when one exists, calling it from the caller's thread.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using RaltaLia.Localization;

namespace RaltaLia
{
	class LVSplasher
	{
		public LVSplasher()
		{
		}

		private static LVSplashScreen mSplashScreen;
		private static Thread mThread;
		private static string mName;
		private static string mVersion;
		private static string mStatus;
		private static string mCopyright;
		private static Image mBitmap;
		/// <summary>
		/// Both image fields are static and stay set across Show calls.
		/// </summary>
		private static string mBitmapString;

		[ComVisible(true)]
		public static void Show(string name, string ver, string status, string copyright, string bitmap)
		{
			if (mThread == null)
			{
				// Null texts become empty strings before they reach the form.
				if (name == null) name = "";
				if (ver == null) ver = "";
				if (status == null) status = "";
				if (copyright == null) copyright = "";


                mName = name; 
                mVersion = ver;
				mStatus = status;
				mCopyright = copyright;
				mBitmapString = bitmap;
				
				// An image kept from an earlier Image-overload call is chosen over the file name
				// given here.
				if (mBitmap != null)
					mSplashScreen = new LVSplashScreen(mName, mVersion, mStatus, mCopyright, mBitmap);
				else
					mSplashScreen = new LVSplashScreen(mName, mVersion, mStatus, mCopyright, mBitmapString);
				
				mThread = new Thread(new ThreadStart(ShowThread));
				mThread.Name = "LVSplasher thread 1";
				// A background thread does not keep the process alive; STA is what Windows Forms
				// needs for its message loop.
				mThread.IsBackground = true;
				mThread.SetApartmentState(ApartmentState.STA);
				mThread.Start();
				// Gives the new thread time to start the form before the caller goes on.
				Thread.Sleep(500);
			}
		}

		[ComVisible(true)]
		public static void Show(string name, string ver, string status, string copyright, Image bitmap)
		{			
			if (mThread == null)
			{
				if (name == null) name = "";
				if (ver == null) ver = "";
				if (status == null) status = "";
				if (copyright == null) copyright = "";


				mName = name; 
				mVersion = ver;
				mStatus = status;
				mCopyright = copyright;
				mBitmap = bitmap;


				if (mBitmap != null)				
					mSplashScreen = new LVSplashScreen(mName, mVersion, mStatus, mCopyright, mBitmap);
				else
					mSplashScreen = new LVSplashScreen(mName, mVersion, mStatus, mCopyright, mBitmapString);
				
				mThread = new Thread(new ThreadStart(ShowThread));
				mThread.Name = "LVSplasher thread 2";
				mThread.IsBackground = true;
				mThread.SetApartmentState(ApartmentState.STA);
				mThread.Start();
				Thread.Sleep(500);
			}
		}

        [ComVisible(true)]
		public static void Close()
		{
			if (mSplashScreen != null && mThread != null)
			{
				try
				{
					// Invoke runs Close on the splash thread, where the Closing handler may wait
					// out a minimum time. Exceptions, such as one for a form whose handle is gone,
					// are swallowed.
					mSplashScreen.Invoke(new MethodInvoker(mSplashScreen.Close));
				}
				catch
				{
				}
				// Cleared even if closing failed, so the next Show starts afresh.
				mThread = null;
				mSplashScreen = null;
			}
		}

        [ComVisible(true)]
		public static void SetStatus(string status)
		{
			if (mSplashScreen != null)
			{
				mSplashScreen.SetStatus(status);
			}			
		}
		
        [ComVisible(true)]
		public static void SetFont(Zone zone, Font font)
		{
			if (mSplashScreen != null)
				mSplashScreen.SetFont(zone, font);
		}
		
		[ComVisible(true)]
		public static void SetFontColor(Zone zone, Color color)
		{
			if (mSplashScreen != null)
				mSplashScreen.SetFontColor(zone, color);
		}

        [ComVisible(true)]
		public static void SetLocation(Zone zone, Point location)
		{
			if (mSplashScreen != null)
				mSplashScreen.SetLocation(zone, location);
		}

        /// <summary>
        /// Needs an instance, unlike the other methods, though it only uses the static form.
        /// </summary>
        [ComVisible(true)]
		public void SetZoneSize(Zone zone, Size size)
		{
			if (mSplashScreen != null)
				mSplashScreen.SetZoneSize(zone, size);
		}

		[ComVisible(true)]
		public static void SetMinimumTime(int milliseconds)
		{
			if (mSplashScreen != null)
				mSplashScreen.SetMinimumTime(milliseconds);
		}

        [ComVisible(true)]
		public static void SetBackgroundImage(string filename)
		{
			if (mSplashScreen != null)
				mSplashScreen.SetBackgroundImage(filename);
		}

        [ComVisible(true)]
		public static void SetBackgroundImage(Image image)
		{
			if (mSplashScreen != null)
				mSplashScreen.SetBackgroundImage(image);
		}

        [ComVisible(true)]
		public static void SetBackgroundColor(Color color)
		{
			if (mSplashScreen != null)
				mSplashScreen.SetBackgroundColor(color);
		}

        [ComVisible(true)]
		public static void SetSize(int width, int height)
		{
			if (mSplashScreen != null)
				mSplashScreen.SetSize(width, height);
		}

		/// <summary>
		/// Application.Run shows the form and runs its message loop until the form closes.
		/// </summary>
		private static void ShowThread()
		{
			Application.DoEvents();
			Application.Run(mSplashScreen);
		}

		[ComVisible(true)]
		public enum Zone {
			[ComVisible(true)]
			Name,
			[ComVisible(true)]
			Version,
			[ComVisible(true)]
			Status,
			[ComVisible(true)]
			Copyright,
			[ComVisible(true)]
			All
		}

	}
}
