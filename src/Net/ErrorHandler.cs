using System;

namespace RaltaLia.Net
{
    /// <summary>
    /// Communication error handler
    /// </summary>
    /// <param name="tcpObject">sender TCP Object</param>
    /// <param name="e">exception that throws</param>
    internal delegate void ErrorHandler(LVTcpBase tcpObject, Exception e);
}
