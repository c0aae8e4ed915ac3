/*
 * Keeps the four parts of a version number, each readable on its own, plus a dotted text form.
 */
namespace RaltaLia.Acq
{
	using System;
	using System.Runtime.InteropServices;

	internal class LVVersion
	{
		private ushort mMajor;
		private ushort mMinor;
		private ushort mBuild;
		private ushort mRevision;

		/// <summary>
		/// Each part is a ushort, so values run from 0 to 65535.
		/// </summary>
		public LVVersion(ushort major,ushort minor,ushort build,ushort revision)
		{
			mMajor = major;
			mMinor = minor;
			mBuild = build;
			mRevision = revision;
		}
		[ComVisible(true)]
		public string Version
		{
			[ComVisible(true)]
			get
			{
				// Joins only major, minor and build, so revision never appears: parts 2, 1, 7, 4
				// give "2.1.7".
				return mMajor.ToString() + "." + mMinor.ToString() + "." +mBuild.ToString();
			}
		}
		[ComVisible(true)]
		public ushort MajorVersion
		{
			[ComVisible(true)]
			get
			{
				return mMajor;
			}
		}
		[ComVisible(true)]
		public ushort MinorVersion
		{
			[ComVisible(true)]
			get
			{
				return mMinor;
			}
		}
		[ComVisible(true)]
		public ushort Build
		{
			[ComVisible(true)]
			get
			{
				return mBuild;
			}
		}
		[ComVisible(true)]
		public ushort Revision
		{
			[ComVisible(true)]
			get
			{
				return mRevision;
			}
		}
	}
}
