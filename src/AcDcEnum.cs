/*
 * Lists AC and DC, each tagged with a Description key string.
 */
using System.ComponentModel;

namespace RaltaLia
{
    internal enum AcDcEnum
	{
        [Description("LKEY_25")]
        AC,

        [Description("LKEY_26")]
        DC
	}
}
