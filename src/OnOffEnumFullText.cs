/*
 * Off and On states, each tagged with its own Description key.
 */
using System.ComponentModel;

namespace RaltaLia
{
    internal enum OnOffEnumFullText
    {
        [Description("LKEY_31")]
        Off,

        [Description("LKEY_11")]
        On
    }
}
