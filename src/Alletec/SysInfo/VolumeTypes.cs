/*
 * Volume kinds with explicit codes from zero, Unknown, to six, RAMDisk.
 */
namespace Alletec.SysInfo
{
	internal enum VolumeTypes
	{
		Unknown = 0,
		Invalid = 1,
		Removable = 2,
		Fixed = 3,
		Remote = 4,
		CDROM = 5,
		RAMDisk = 6
	}
}
