using System;
using System.Collections;
using System.Threading;
using RaltaLia.Collections;

namespace RaltaLia.Acq
{
    /// <summary>
    /// Le 'LVAcqDataBuffer' vérifie si des données ont été reçues sur la carte réseau, en attendant sur les événements 
    /// 'mDataReceivedEvent' et 'mAcquisitionEndEvent'
    /// Les événements 'mDataReceivedEvent' et 'mAcquisitionEndEvent' doivent être utilisés pour signaler la réception des 
    /// données et la fin d'une acquisition
    /// </summary>
	internal class LVAcqDataBuffer : LVRingBuffer
	{
		/// <summary>
		/// Stays set while unread packets remain; Write sets it and the reads reset it, so a reader
		/// returns at once when data is already buffered.
		/// </summary>
		private ManualResetEvent mDataReceivedEvent;
		/// <summary>
		/// Set by Stop so a blocked reader wakes up and returns without data; the read that
		/// consumes it resets it for the next acquisition.
		/// </summary>
		private ManualResetEvent mAcquisitionEndEvent;
		/// <summary>
		/// Order matters: WaitAny returns the lowest signalled index, so pending data (0) is served
		/// before the end of acquisition (1).
		/// </summary>
		private ManualResetEvent[] mEvents;
		private bool mAllowDataReception;
		/// <summary>
		/// Guards only the reception flag, so Write can test it without taking the list lock.
		/// </summary>
		private Object mAllowDataReceptionLock;

        /// <summary>
        /// Constructeur par défaut
        /// </summary>
        /// <param name="type">Type d'objet paquet devant être contenu dans le tampon</param>
        /// <param name="size">Capacité du tampon</param>
		public LVAcqDataBuffer(System.Type type, int size) : this(type, size, false)
		{			
		}

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="type">Type d'objet paquet devant être contenu dans le tampon</param>
        /// <param name="size">Capacité du tampon</param>
        /// <param name="allowReception">Permet ou non le transfert du paquet dans le tampon</param>
		public LVAcqDataBuffer(System.Type type, int size, bool allowReception) : base(type, size)
		{			
			// The lock object must exist before AllowDataReception is used by any reader or
			// writer.
			mAllowDataReceptionLock = new Object();
			mAllowDataReception = allowReception;
			mDataReceivedEvent = new ManualResetEvent(false);
			mAcquisitionEndEvent = new ManualResetEvent(false);
			// Both events start unsignalled, so the first read blocks until Write or Stop signals.
			mEvents = new ManualResetEvent[] {mDataReceivedEvent, mAcquisitionEndEvent};
		}

        /// <summary>
        /// Obtenir le type du paquet
        /// </summary>
        /// <returns>Identifiant du paquet</returns>
        public LVAcqDataType GetDataType()
        {
            // Reads the type from slot 0 of the preallocated list, so it works on an empty buffer
            // but throws if the capacity is zero.
            return (LVAcqDataType)( (LVAcqData)mDataList[0] ).DataType;
        }

        /// <summary>
        /// Obtenir la clé d'acquisition
        /// </summary>
        /// <returns>un identifiant comme clé d'acquisition</returns>
        public virtual int GetAcqKey()
        {
            // The key is the packet type number; the virtual buffer files buffers under it, and
            // the router looks them up with the received IIId.
            return (int)GetDataType();
        }

        /// <summary>
        /// Lire les données à partir du tampon
        /// </summary>
        /// <returns></returns>
		public override Object Read()
		{
			// -1 means wait without limit.
			return(Read(-1));
		}

        /// <summary>
        /// Lire les données à partir du tampon avec une limite de temps
        /// </summary>
        /// <param name="timeOut">Durée limite en ms</param>
        /// <returns></returns>
        public Object Read(int timeOut)
        {
            Object readData = null;
            // Reading opens reception, so nothing is stored until a reader has asked at least once
            // or the constructor allowed it.
            AllowDataReception = true; // On autorise la réception dans le tampon donné

            int index;
            if (timeOut == -1)
            {
                index = WaitHandle.WaitAny(mEvents);
            }
            else
            {
                // A timeout returns WaitHandle.WaitTimeout, which matches no case here, so the
                // method returns null instead of throwing.
                index = WaitHandle.WaitAny(mEvents, timeOut, false);
            }
            switch (index)
            {
                case 0: // Réception des données
                    bool lockTaken2 = false;
                    ArrayList syncArray2 = null; 
                    try
                    {
                        // Same lock as Write, so a packet cannot be written while it is being read
                        // and the size tested.
                        Monitor.Enter(syncArray2 = mDataList, ref lockTaken2);
                        readData = base.Read();

                        // Lorsque la capacité est à 0 (1 seule lecture), on désactive la réception
                        if (Size == 0)
                        {
                            // Only the last buffered packet clears the signal; with packets left,
                            // the next Read returns without waiting.
                            mDataReceivedEvent.Reset();
                        }
                    }
                    finally
                    {
                        if (lockTaken2) Monitor.Exit(syncArray2);
                    }
                    break;

                case 1: // Fin de l'acquisition
                    // Reset so one Stop wakes only one wait; the next read blocks again.
                    mAcquisitionEndEvent.Reset();
                    break;
            }
            return readData;
        }

        /// <summary>
        /// Lire toutes les données à partir du tampon
        /// </summary>
        /// <returns></returns>
		public ArrayList ReadAll()
		{
			return(ReadAll(-1));
		}

        /// <summary>
        /// Lire toutes les données à partir du tampon avec une limite de temps...
        /// </summary>
        /// <param name="timeOut">Durée limite en ms</param>
        /// <returns></returns>
		public ArrayList ReadAll(int timeOut)
        {
            ArrayList readData = new ArrayList();            
            AllowDataReception = true; // On autorise la réception dans le tampon donné

            int index;
            if (timeOut == -1)
            {
                index = WaitHandle.WaitAny(mEvents);
            }
            else
            {
                index = WaitHandle.WaitAny(mEvents, timeOut, false);
            }
            switch (index)
            {
                case 0: // Réception des données
                    bool lockTaken2 = false;
                    ArrayList syncArray2 = null; 
                    try
                    {
                        Monitor.Enter(syncArray2 = mDataList, ref lockTaken2);                        
                        // Reset before draining under the lock; a Write waiting on the lock sets
                        // it again after, so no packet is left unsignalled.
                        mDataReceivedEvent.Reset();
                        // Copied once so the loop count does not follow the size that base.Read
                        // lowers.
                        int size = Size;
                        for (int i = 0; i < size; i++)
                        {
                            readData.Add(base.Read());
                        }
                    }
                    finally
                    {
                        if (lockTaken2) Monitor.Exit(syncArray2);
                    }
                    break;

                case 1: // Fin de l'acquisition
                    mAcquisitionEndEvent.Reset();
                    break;

                default:
                    // Unlike Read, a timeout throws here; the end of acquisition returns an empty
                    // list.
                    if (index == WaitHandle.WaitTimeout) // Attente dépassée... Time out...
                    {
                        throw new Exception("Le Time out de " + timeOut.ToString() + "ms a été atteint !");
                    }
                    break;
            }

            return readData;
        }

        /// <summary>
        /// Arrêter le flux données
        /// </summary>
		public void Stop()
		{
            // Wakes any reader blocked in Read or ReadAll.
            mAcquisitionEndEvent.Set(); // Indiquer la fin de l'acquisition...
            // Later Writes are dropped until a new Read opens reception again.
            AllowDataReception = false; // On interdit la réception dans le tampon donné
		}

        /// <summary>
        /// Écrire un paquet dans le tampon...
        /// </summary>
        /// <param name="rawData">Tableau de données</param>
        /// <param name="sourceIndex">Premier octet du tableau contenant les données à écrire</param>
        /// <param name="length">Longeur du paquet</param>
		public void Write(byte[] rawData, int sourceIndex, int length)
		{
            // Tested without the list lock; a Stop racing this call may still let one packet in.
            if (AllowDataReception == false) return; // Il ne peut y avoir de réception... si certaines conditions ne sont pas remplies...

            bool lockTaken2 = false;
            ArrayList syncArray2 = null; 
            try
            {
                Monitor.Enter(syncArray2 = mDataList, ref lockTaken2);
                // Lorsque le nombre d'éléments dans le tableau est égal au nombre d'éléments maximal...
                lock (mSizeLock)
                {
                    // When full, the oldest packet is overwritten: the read pointer moves past it
                    // before the write. E.g. capacity 4 with 4 packets: read pointer +1, size 3,
                    // then back to 4.
                    if (mSize == mAllocatedSize)
                    {
                        // ... on enlève le premier élément du tableau pour faire place à l'élément qu'on désire ajouter...
                        lock (mReadPtrLock)
                        {
                            mReadPtr = ComputeNextValue(mReadPtr);
                        }
                        mSize--;
                    }
                }
                
                // Assignation des valeurs reçues...
                ((LVAcqData)mDataList[mWritePtr]).Assign(rawData, sourceIndex, length);
                
                // Assignation de la valeur sur l'index d'écriture :
                lock(mWritePtrLock)
                {
                    mWritePtr = ComputeNextValue(mWritePtr);
                }

                // Incrémentation de la taille...
                lock(mSizeLock)
                {
                    if (mSize < mAllocatedSize)
                    {
                        // Capped so the size never goes over the capacity.
                        mSize ++;
                    }
                    // Set while both locks are held, so a reader woken here sees the new size.
                    mDataReceivedEvent.Set();
                }               
            }
            finally
            {
                if (lockTaken2) Monitor.Exit(syncArray2);
            }
		}

        /// <summary>
        /// Vérifier si la réception des données est autorisée
        /// </summary>
		protected bool AllowDataReception
		{
			get
			{
                bool lockTaken = false;
				Object syncObject = null;
				try
				{
                    Monitor.Enter(syncObject = mAllowDataReceptionLock, ref lockTaken);
					return mAllowDataReception;
				}
				finally
				{
					if (lockTaken) Monitor.Exit(syncObject);
				}
			}
			
			set
			{
				bool lockTaken = false;
				Object syncObject = null;
				try
				{
					Monitor.Enter(syncObject = mAllowDataReceptionLock, ref lockTaken);
					mAllowDataReception = value;
				}
				finally
				{
					if (lockTaken) Monitor.Exit(syncObject);
				}
			}
		}
	}
}
