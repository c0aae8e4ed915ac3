using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Reflection;
using RaltaLia.Acq;
using RaltaLia.AcqInterfaces;


namespace RaltaLia.GarmeTec.Acq
{
    /// <summary>
    /// Remoting factory that creates and caches the acquisition objects.
    /// </summary>
    sealed class LVEmsDaiAcqFactory : MarshalByRefObject, IFactory, IDisposable
    {
        static int numInstances=0;     
        
        /// <summary>
        /// Static, so it is shared by every factory in the AppDomain. Keys are the type's full name
        /// followed by the index in decimal.
        /// </summary>
        private static System.Collections.Hashtable remoteObjects = new System.Collections.Hashtable();
        private bool disposed = false;
		
		/// <summary>
		/// Default CTOR
		/// </summary>
        public LVEmsDaiAcqFactory()
            : this(null)
        {
        }
        
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="initParams">null or first element must be an integer corresponding to the port</param>
		public LVEmsDaiAcqFactory(object[] initParams)
        {
            //Port
            int port = 9165;
            // When initParams is not null it must hold at least one element, or indexing it
            // throws.
            if (initParams != null && initParams[0] is int)
            {
                port = (int)initParams[0];
            }
            
            // Only the first construction registers the channel and the service. Remoting builds
            // the singleton through the default constructor, which ends up here again, and the
            // counter keeps that second pass from registering the port twice.
            if (numInstances == 0)
            {            
                try
                {
		    //Channel using port, reached from this machine only
                    System.Runtime.Remoting.Channels.IChannel channel = new System.Runtime.Remoting.Channels.Tcp.TcpChannel(new System.Collections.Hashtable { { "port", port }, { "bindTo", "127.0.0.1" } }, null, null);
                    ChannelServices.RegisterChannel(channel,false);
		    
		    //Register the factory as a well-known singleton service
                    RemotingConfiguration.RegisterWellKnownServiceType(typeof(LVEmsDaiAcqFactory), "GarmeTecAcq.rem", WellKnownObjectMode.Singleton);                                                                                                                  
		    
                    numInstances++;
                }
                catch (Exception ex)
                {
                    // On failure, for example a port already in use, the counter stays 0, so the
                    // next construction tries to register again.
                    Console.WriteLine(ex.Message);
                }
            }
        }

        /// <summary>
        /// Destructor
		/// </summary>
        ~LVEmsDaiAcqFactory()
        {
            Dispose(false);
        }
        

		/// <summary>
		/// IDispose
		/// </summary>
        public void Dispose()
        {                        
            // Resetting the counter lets the next construction register the channel again.
            numInstances = 0;
        }
        
		/// <summary>
		/// the name of the component
		/// </summary>
		public string ComponentName
        {
            get { return AppDomain.CurrentDomain.FriendlyName;}
        }
        

		/// <summary>
		/// Not supported by this factory.
		/// </summary>
		/// <param name="interfaceType">The return type you're expecting.</param>
		/// <param name="args">any params to pass to the instance constructor</param>
		/// <returns>Always null.</returns>      
        public object CreateInstance(Type interfaceType, object[] args)
        {
            return null;
        }
		
		/// <summary>
		/// Not supported by this factory.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns>Always null.</returns>
        public object GetInstanceOf(Type type)
        {
            return null;
        }

		/// <summary>
		/// Permits to create multiple instance
		/// </summary>
		/// <param name="interfaceType">The type.</param>
		/// <param name="index">index of the object</param>
		/// <param name="args">any params to pass to the instance constructor</param>
		/// <returns>Returns the instance of the specified type.</returns>
		public object CreateMultiInstance(Type interfaceType, int index, object[] args)
        {                                                 
            //where to search the possible implementation 
            Type[] types = this.GetType().Assembly.GetTypes();
            string  typeName = string.Empty;
            //assembly name
            string assemblyName = this.GetType().Assembly.GetName().Name;

            if (interfaceType == null)
                throw new Exception("interfaceType null");

            // get the type that can be assigned to the interface type
            if (interfaceType.IsInterface)
            {
                foreach (Type type in types)
                {
                    // The first concrete match in the order GetTypes returns wins.
                    if (interfaceType.IsAssignableFrom(type) && !type.IsInterface)
                    {
                        typeName = type.FullName;
                        break;
                    }
                }
            }
            else
            {
                foreach (Type type in types)
                {
                    // A class type is matched only by identity, so derived classes are not chosen.
                    if (interfaceType == type)
                    {
                        typeName = type.FullName;
                        break;
                    }
                }
            }

            if (typeName == string.Empty)
            {
                // The interface's own assembly is searched only when nothing matched here and it
                // is a different assembly.
                if (this.GetType().Assembly != interfaceType.Assembly)
                {
                    //search in the other assembly if not found in this one 
                    types = (interfaceType.Assembly).GetTypes();
                    //get the assembly name where the type is located
                    assemblyName = interfaceType.Assembly.GetName().Name; 

                    foreach (Type type in types)
                    {
                        if (interfaceType.IsAssignableFrom(type)
                            && !type.IsInterface)
                        {
                            typeName = type.FullName;
                            break;
                        }
                    }
                }
            }
            // Only this controller type goes through the shared per-index cache.
            if(typeName.Equals("RaltaLia.GarmeTec.Acq.LVEmsDaiController"))
            {
                IObjectHandle oh = null;
                // A controller already cached for this type and index is reused rather than
                // created again.
                oh = (IObjectHandle)remoteObjects[interfaceType.ToString() + index.ToString()];
                if (oh == null)
                {
                    try
                    {
                        // The controller is built with its default constructor from this assembly.
                        // Other types receive the factory and the index as constructor arguments.
                        oh = System.AppDomain.CurrentDomain.CreateInstance(GetType().Assembly.GetName().Name, typeName);
                    }
                    catch (Exception e)
                    {
                        return null;
                    }
                    Type[] iflist=typeName.GetType().GetInterfaces();
                    
                    // The same handle is stored under four keys, so looking up any of these types
                    // with this index returns the same controller. Hashtable.Add throws if one of
                    // these keys is already present.
                    remoteObjects.Add(typeof(IBufferController).ToString() + index.ToString(), oh);
                    remoteObjects.Add(typeName + index.ToString(), oh);
                    remoteObjects.Add(typeof(GarmeTec.LVEmsCommon.IEmsDaiController).ToString() + index.ToString(), oh);
                    remoteObjects.Add(typeof(IController).ToString() + index.ToString(), oh);
                }
                return (oh.Unwrap());
            }
            else
            {
                IObjectHandle oh=   AppDomain.CurrentDomain.CreateInstance(assemblyName,
                                                                            typeName,
                                                                            true, BindingFlags.Default,
                                                                            null, new object[] { this, index },
                                                                            null, null, null);                
                // Data providers are never cached, so every call creates a new one and
                // GetMultiInstanceOf returns null for them.
                if (!typeof(IAcqDataProvider).IsAssignableFrom(interfaceType))
                    remoteObjects[interfaceType.ToString() + index.ToString()] = oh;                
                
                return oh.Unwrap();
            }                       
        }

		/// <summary>
		/// Permits to get multi instances.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="index">index of the object</param>
		/// <returns>Returns the instance of the specified type.</returns>
        public object GetMultiInstanceOf(Type type, int index)
        {
	    object res = remoteObjects[type.ToString() + index.ToString()];
	    if(res != null)
		return ((IObjectHandle)res).Unwrap();
	    else
	    	return null;        
        }

		/// <summary>
		/// Gets the number of instance
		/// </summary>
		/// <param name="type">The Type</param>
		/// <returns>number of instances</returns>
        public int GetNbInstance(Type type)
        {
            int nb = 0;
            // Counts consecutive indices from 0 and stops at the first gap. For example, with
            // indices 0, 1 and 3 cached the result is 2.
            object oh = remoteObjects[ type.ToString() + nb.ToString() ];
            while (oh != null)
            { 
                nb++;
                oh = remoteObjects[ type.ToString() + nb.ToString() ];
            }

            return nb;
        }

		/// <summary>
		/// Clear all factory object
		/// </summary>
        public void ClearFactoryObjects()
        {
          
            // This empties the cache for all factories, so later calls create new controllers.
            remoteObjects.Clear();
        }

        /// <summary>
        /// IDispose
        /// </summary>
        /// <param name="disposing">Is disposing</param>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                // The flag is set first so that repeated calls do nothing.
                this.disposed = true;
                if(disposing)
                    GC.SuppressFinalize(this);
            }            
        }


        /// <summary>
        /// Keeps the remoted factory alive indefinitely.
        /// </summary>
        /// <returns>null, meaning an infinite lease</returns>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
