/*
 * Three exceptions for volume failures, each deriving from ApplicationException with a fixed
 * message; only the invalid-volume one varies, embedding its Uri's local path.
 */
using System;
using System.Management;

namespace Alletec.SysInfo
{
    class InvalidVolumeException : ApplicationException
    {
        /// <summary>
        /// VolUri must be non-null, since LocalPath is read while the base message is built.
        /// </summary>
        public InvalidVolumeException(Uri VolUri)
            : base("Volume information could not be retreived for the path '" + VolUri.LocalPath +
            "'. Verify that the path is valid and ends in a trailing backslash, and try again.")
        { }
    }

    class InvalidVolumeTypeException : ApplicationException
    {
        public InvalidVolumeTypeException()
            : base("This action cannot be performed because of the volume is of the wrong type.")
        { }
    }

    class VolumeAccessException : ApplicationException
    {
        public VolumeAccessException()
            : base("The volume could not be accessed and may be offline.")
        { }
    }
}
