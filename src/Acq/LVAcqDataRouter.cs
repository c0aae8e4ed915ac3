using System;
using System.Collections;

namespace RaltaLia.Acq
{
    /// <summary>
    /// La classe LVAcqDataRouter lit et récupère les données provenant du PAMS...
    /// </summary>
    internal class LVAcqDataRouter 
    {
        // Constants
        private const int DATA_TEMPSIZE = 16384;
        /// <summary>
        /// Id of the base initialisation blocks; they may have no subscribed buffer and are dropped
        /// without an error.
        /// </summary>
        private const int PAMS_BASE_INIT = 99;

        // Variables membres
        private LVAcqDataVirtualBuffer mDataBuffers;
        /// <summary>
        /// -1 means no transmission header has been read yet; the only valid id is 0.
        /// </summary>
        private int mCurTransId;
        private int mCurTransSize;
        /// <summary>
        /// Bytes of the current transmission still to come; the transmission ends when it reaches
        /// 0.
        /// </summary>
        private int mCurTransRemainingBytes;
        private int mCurDataId;
        /// <summary>
        /// Target id of the block being read; not -1 means a block is cut across network reads and
        /// continues in the next call.
        /// </summary>
        private int mCurIIId;
        private int mCurDataSize;
        /// <summary>
        /// Bytes of the current block still missing.
        /// </summary>
        private int mCurDataRemainingBytes;
        /// <summary>
        /// Bytes of a cut block already gathered in mDataTemp.
        /// </summary>
        private int mDataTempSize;
        private byte[] mDataTemp;
        /// <summary>
        /// Octets d'un en-tête de bloc coupé entre deux lectures; null s'il n'y en a pas.
        /// </summary>
        private byte[] mPendingHeader;
        
        /// <summary>
        /// Constructeur par défaut
        /// </summary>
        /// <param name="dataBuffers">Stockage des paquets de données</param>
        public LVAcqDataRouter(LVAcqDataVirtualBuffer dataBuffers)
        {
            mCurTransId = -1;
            mCurTransSize = -1;
            mCurDataId = -1;
            mCurIIId = -1;
            // Holds one block spread over several reads; a block bigger than DATA_TEMPSIZE is
            // dropped with a reset.
            mDataTemp = new byte[DATA_TEMPSIZE];
            mDataBuffers = dataBuffers;
        }

        /// <summary>
        /// Destructeur
        /// </summary>
        ~LVAcqDataRouter()
        {
        }

        /// <summary>
        /// Dispatcher les paquets vers le tampon approprié selon l'identificateur contenu dans les paquets
        /// </summary>
        /// <param name="DataBuffer"> Buffer de données reçu de la carte réseau </param>
        /// <param name="ByteCount">Nombre de données reçues </param>
        public void ProcessData(byte[] DataBuffer, int ByteCount)
        {
            // Offset in DataBuffer; every path moves it forward or returns, so the loop ends.
            int pos = 0;
            if (mPendingHeader != null)
            {
                // Les octets d'en-tête reçus au message précédent sont placés devant les nouveaux
                byte[] joined = new byte[mPendingHeader.Length + ByteCount];
                Array.Copy(mPendingHeader, 0, joined, 0, mPendingHeader.Length);
                Array.Copy(DataBuffer, 0, joined, mPendingHeader.Length, ByteCount);
                DataBuffer = joined;
                ByteCount = joined.Length;
                mPendingHeader = null;
            }
            try
            {
                Dump2LogFile("");
                Dump2LogFile("Data received :" + Convert.ToString(ByteCount, 10));
                Dump2LogFile("");
                Dump2LogFile(DataBuffer, ByteCount);
                Dump2LogFile("Data end");
                Dump2LogFile("");     
               
                // S'il n'y a plus de données en rapport avec l'Io recu à traiter, on sort pour attendre le message suivant.
                while (ByteCount > pos)
                {                                                
                    // A cut block is finished before any new header is read.
                    if ((mDataTempSize > 0) || (mCurIIId != -1)) // Continuer une réception non terminée dans l'itération précédente
                    {
                        // The whole call belongs to the cut block, so it is all copied and the
                        // loop ends. The bytes are taken from offset 0, so a continuation is
                        // expected to begin the read.
                        if (mCurDataRemainingBytes > ByteCount)
                        {
                            // S'il n'y a pas de problème au niveau de dépassement de la capacité du Array
                            if (ByteCount < (mDataTemp.Length-mDataTempSize))
                            {
                                Array.Copy(DataBuffer, 0, mDataTemp, mDataTempSize, ByteCount); 
                                // Copié dans le tableau temporaire pour préparer l'itération suivante 
                                // (Structure pas de taille fixe, attendre le reste)
                            }
                            else
                            {
                                DumpEnvironment("--Erreur : Tableau temporaire trop petit", pos);
                                ResetReception();
                                return;
                            }

                            mCurDataRemainingBytes = mCurDataRemainingBytes - ByteCount;
                            mCurTransRemainingBytes = mCurTransRemainingBytes - ByteCount;
                            mDataTempSize = mDataTempSize + ByteCount;
                            pos = pos + ByteCount;

                            // On arrête de lire dans le "ArrayList" pour attendre l'itération suivante
                        }
                        else
                        {
                            //la longueur prevus est completé il faudra nettoyer les bits temporaire !
                            if ((mCurDataRemainingBytes < 0) || (mCurDataRemainingBytes > mDataTemp.Length - mDataTempSize))
                            {
                                DumpEnvironment("--Erreur : Tableau temporaire trop petit", pos);
                                ResetReception();
                                return;
                            }
                            // Takes only the missing bytes; any bytes after them loop back and are
                            // read as the next header.
                            Array.Copy(DataBuffer, 0, mDataTemp, mDataTempSize, mCurDataRemainingBytes);
                            mCurTransRemainingBytes = mCurTransRemainingBytes - mCurDataRemainingBytes;
                            mDataTempSize = mDataTempSize + mCurDataRemainingBytes;
                            pos = pos + mCurDataRemainingBytes;
                            // Every subscribed buffer gets its own copy of the joined block.
                            ArrayList found = mDataBuffers.FindBuffers(mCurIIId);
                            if (found!=null)
                            {
                                for (int i = 0;i<found.Count;i++)
                                    ((LVAcqDataBuffer)found[i]).Write(mDataTemp, 0, mDataTempSize);
                            }
                            else
                            {
                                if (mCurIIId != PAMS_BASE_INIT) // Les codes d'initialisation de base sont ignorés
                                {
                                    DumpEnvironment("--Erreur : Trop petit ??? (Changer ce message)", pos);
                                }
                            }
                            // Remise à zéro des variables membres afin de repartir à zéro...
                            mDataTempSize = 0;
                            mCurDataId = -1;
                            mCurIIId = -1;
                            mCurDataSize = 0;
                            mCurDataRemainingBytes = mCurDataSize;
                        }
                        // Vérification de si la lecture est terminée!!!
                        if (mCurTransRemainingBytes == 0)
                        {
                            // Itération terminée... On réinitialise les données liées à l'Id de transmission
                            mCurTransId = -1;
                            mCurTransSize = 0;
                        }
                    }
                    // Arrivé à cette portion... On doit récupérer les informations liées...
                    else
                    {
                        // Un en-tête de transmission coupé attend lui aussi sa suite
                        if ((mCurTransId == -1) && (ByteCount - pos < 4))
                        {
                            mPendingHeader = new byte[ByteCount - pos];
                            Array.Copy(DataBuffer, pos, mPendingHeader, 0, ByteCount - pos);
                            return;
                        }
                        // On récupère l'id correspondant à un message pour la transmission au complet          
                        if ((mCurTransId == -1) && (ByteCount - pos >= 4))
                        {
                            // On convertit les deux premiers octets en entier (big-endian)
                            mCurTransId = DataBuffer[pos++] << 8 | DataBuffer[pos++];
                            mCurTransSize = DataBuffer[pos++] << 8 | DataBuffer[pos++];
                            // Nombre de byte dans la trame réseau envoyée...
                            mCurTransRemainingBytes = mCurTransSize;
                            // pos - 4 points back at the start of the header just read.
                            DumpEnvironment("Début d'un paquet : ", pos - 4);
                        }
                        
                        // Dans le protocole, doit toujours être égal à zéro
                        if (mCurTransId != 0)
                        {
                            // Il n'y a pas de transmission...                            
                            mCurTransId = -1;
                            mCurTransSize = 0;
                            // Returns without a full reset; the block fields stay as they are.
                            DumpEnvironment("--Erreur : Id de transmission invalide", pos);
                            return;
                        }

                        // On s'assure qu'il reste des données à lire dans le tampon...
                        if ((ByteCount > pos) && (ByteCount - pos < 4))
                        {
                            DumpEnvironment("En-tête incomplet, suite attendue", pos);
                            // L'en-tête partiel est conservé pour le message suivant
                            mPendingHeader = new byte[ByteCount - pos];
                            Array.Copy(DataBuffer, pos, mPendingHeader, 0, ByteCount - pos);
                            return;
                        }
                        if (ByteCount - pos >= 4)
                        {
                            // Block header is 4 bytes: 1-byte data id, 1-byte target IIId,
                            // big-endian 16-bit length (up to 65535).
                            mCurDataId = DataBuffer[pos++];
                            mCurIIId = DataBuffer[pos++];
                            // On dispatch à partir de l'IIID
                            mCurDataSize = DataBuffer[pos++] << 8 | DataBuffer[pos++];
                            mCurDataRemainingBytes = mCurDataSize;
                            // The transmission length counts block headers as well as their data.
                            mCurTransRemainingBytes -= 4;
                            DumpEnvironment("Début d'un IE : ", pos - 4);
                            
                            // S'il y a la place pour l'entièreté du paquet
                            if (ByteCount - pos >= mCurDataSize)
                            {
                                ArrayList found = mDataBuffers.FindBuffers(mCurIIId);
                                if (found!=null)
                                {
                                    for (int i = 0;i<found.Count;i++)
                                        ((LVAcqDataBuffer)found[i]).Write(DataBuffer, pos, mCurDataSize);
                                }
                                else
                                {
                                    if (mCurIIId != PAMS_BASE_INIT)
                                    {
                                        DumpEnvironment("--Erreur : Buffer introuvable... : " + mCurIIId, pos);
                                    }
                                }

                                // Entièreté du paquet lu et écrit dans le buffer provenant du mDataBuffers
                                pos += mCurDataSize;
                                // pos moves even when no buffer was found, so unknown blocks are
                                // skipped cleanly.
                                mCurTransRemainingBytes = mCurTransRemainingBytes - mCurDataSize;
                                // Remise à zéro des variables pour l'itération suivante
                                mCurDataId = -1;
                                mCurIIId = -1;
                                mCurDataSize = 0;
                                mCurDataRemainingBytes = mCurDataSize;
                            }
                            else // endroit ou assigner la continuation de dépassement sur les tableaux
                            {
                                // Si la longueur du paquet est inférieure au Array restant...
                                if ((mCurDataSize <= DATA_TEMPSIZE - mDataTempSize) && (ByteCount-pos <= DATA_TEMPSIZE-mDataTempSize))
                                {
                                    Array.Copy(DataBuffer, pos, mDataTemp, mDataTempSize, ByteCount - pos);// Les données débordent...
                                }
                                else
                                {
                                    DumpEnvironment("--Erreur : Tableau trop long.", pos);
                                    ResetReception();
                                    return;
                                }
                                
                                // Préparer l'itération suivant en ne remettant pas à zéro les variables de contrôles
                                mDataTempSize = ByteCount - pos;
                                // E.g. block of 1000 bytes with 300 here: 700 still missing, and
                                // the next call copies them.
                                mCurDataRemainingBytes = mCurDataRemainingBytes - (ByteCount - pos);
                                mCurTransRemainingBytes = mCurTransRemainingBytes - (ByteCount - pos);
                                pos = pos + (ByteCount - pos);
                            }
                        }
                        // Vérification de si la lecture est terminée!!!
                        if (mCurTransRemainingBytes == 0)
                        {
                            // S'il n'y a plus de données à lire... On réinitialise le tout.
                            mCurTransId = -1;
                            mCurTransSize = 0;
                        }
                    } // Fin du else
                } // Fin du while
                // Logging only; the logging methods below do nothing.
                Dump2LogFile("\nEnd data reception!\n");
            }
            catch (Exception)
            {
                // Les erreurs de décodage d'une trame sont ignorées
                ResetReception();
            }
        }

        /// <summary>
        /// Réinitialisation de l'état de la réception
        /// </summary>
        private void ResetReception()
        {
            // Drops every partial transmission and block so the next read starts on a header.
            mCurTransId = -1;
            mCurTransSize = 0;
            mCurTransRemainingBytes = 0;
            mCurDataId = -1;
            mCurIIId = -1;
            mCurDataSize = 0;
            mCurDataRemainingBytes = 0;
            mDataTempSize = 0;
        }

        /// <summary>
        /// Journalisation d'un message (inactive)
        /// </summary>
        /// <param name="txt">Message à journaliser</param>
        private void Dump2LogFile(string txt)
        {
        }

        /// <summary>
        /// Journalisation du contenu d'une trame (inactive)
        /// </summary>
        /// <param name="txt">Contenu de la trame</param>
        /// <param name="length">Nombre d'octets de la trame</param>
        private void Dump2LogFile(byte[] txt, int length)
        {
        }           
        
        /// <summary>
        /// Journalisation de l'état de la réception (inactive)
        /// </summary>
        /// <param name="message">Message à journaliser</param>
        /// <param name="pos">Position dans la trame</param>
        private void DumpEnvironment(string message, int pos)
        {
        }
    }
}
