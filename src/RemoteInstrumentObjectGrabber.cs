using System;

namespace RaltaLia
{
    /// <summary>
    /// Returns void, so any object obtained must be handed back by other means.
    /// </summary>
    internal delegate void RemoteInstrumentObjectGrabber(Type[] types,
                                                         string knownInstrumentName,
                                                         string channelUri);
}
