using System;
using System.Collections;

namespace RaltaLia.Acq
{
	/// <summary>
	/// Tampon de dispersion des données vers les buffers désirée... 
	/// </summary>
	internal class LVAcqDataVirtualBuffer 
	{
        // Table de données sous forme de clé-valeur pour chercher le tampon approprié...
        protected Hashtable mBufferList;

		/// <summary>
		/// Constructeur par défaut
		/// </summary>
		public LVAcqDataVirtualBuffer()
		{
            // The table grows past 25 as needed; the size only sets the initial room.
            mBufferList = new Hashtable(25); // Capacité initiale de 25 entrées
		}

        /// <summary>
        /// Ajouter un tampon dans la table de hashage de tampons...
        /// </summary>
        /// <param name="dataBuffer">Un objet de type dataBuffer possédant une clé d'adresse !</param>
        public void AddBuffer(LVAcqDataBuffer dataBuffer)
        {
            ArrayList toAdd;

            // Several buffers can share one key; each gets its own copy of every block.
            if (mBufferList.ContainsKey(dataBuffer.GetAcqKey()))
            {
                toAdd = ((ArrayList)mBufferList[dataBuffer.GetAcqKey()]);
            }
            else
            {
                toAdd = new ArrayList(3);
                mBufferList[dataBuffer.GetAcqKey()] = toAdd;
            }
            // The same buffer added twice gets every block twice.
            toAdd.Add(dataBuffer);
            // The list is a reference already stored, so this assignment changes nothing.
            mBufferList[dataBuffer.GetAcqKey()] = toAdd;
        }

       /// <summary>
       /// Méthode permettant de retrouver le tampon associé à un meesage. 
       /// </summary>
       /// <param name="HashCode">Id unique de l'identification dans la liste!</param>
       /// <returns>Tampon de données associé à l'Id fourni!</returns>
        public ArrayList FindBuffers(int HashCode)
        {            
            // Returns null for an unknown key; the router treats that as no subscriber.
            return ((ArrayList)mBufferList[HashCode]);
        }

        /// <summary>
        /// Enlever un Io lu dans un tampon
        /// </summary>
        /// <param name="dataBuffer">Objet de type buffer dont la clé est l'identifiant hashé</param>
        public void RemoveBuffer(LVAcqDataBuffer dataBuffer)
        {
            if (mBufferList.ContainsKey(dataBuffer.GetAcqKey()))
            {
                ArrayList buffers = ((ArrayList)mBufferList[dataBuffer.GetAcqKey()]);
                for (int i = 0; i < buffers.Count; i++)
                {
                    // Removes only the first match, once.
                    if (buffers[i].Equals(dataBuffer))
                    {
                        buffers.RemoveAt(i);
                        // Empty lists are removed so FindBuffers returns null again for that key.
                        if (buffers.Count == 0)
                        {
                            mBufferList.Remove(dataBuffer.GetAcqKey());
                        }
                        else
                        {
                            mBufferList[dataBuffer.GetAcqKey()] = buffers;
                        }
                        break;
                    }
                }
            }
        }
	}
}
