/*
 * Module connection modes StandAlone, Connect and Virtual, numbered zero to two.
 */
using System.ComponentModel;

namespace RaltaLia
{
    internal enum ModuleConnectionMode
    {
        [Description("LKEY_9")]
        StandAlone,

        [Description("LKEY_10")]
        Connect,

        Virtual
    }
}
