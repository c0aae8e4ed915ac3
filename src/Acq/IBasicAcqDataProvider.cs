/*
 * Extends the data provider with setup of the received data type and buffer size.
 */
using System;

namespace RaltaLia.Acq
{
    internal interface IBasicAcqDataProvider : IAcqDataProvider
    {
        void InitDataReception(Type dataType, Int32 bufferSize);
    }
}
