using System;

namespace RaltaLia.Acq
{
    /// <summary>
    /// Derives IDisposable, so holders dispose the factory when finished with it.
    /// </summary>
    internal interface IRemFactory : IDisposable
    {
        //Method here for accessing remote instance

        object CreateInstance(Type interfaceType, object[] args);

        /// <summary>
        /// Lookup uses the type alone; instances needing their own identity go through the
        /// instanceId calls below.
        /// </summary>
        object GetInstanceOf(Type type);

        void DisposeInstanceOf(Type type);

        //methods here are for creating an instance with an identifier so that
        //it can be retrieve when a key is made available...

        object CreateMultipleInstance(string instanceId, Type interfaceType, object[] args);

        object GetMultipleInstanceOf(string instanceId, Type type);

        /// <summary>
        /// Needs the same instanceId and type that were used to create the instance.
        /// </summary>
        void DisposeMultipleInstanceOf(string instanceId, Type type);
    }
}
