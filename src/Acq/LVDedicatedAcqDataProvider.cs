using System;
using RaltaLia.Collections;
using System.Threading;


using System.Timers;

namespace RaltaLia.Acq
{
    /// <summary>
    /// Asks for data only when the buffer is empty, and retries a failed read.
    /// </summary>
    internal abstract class LVDedicatedAcqDataProvider : LVBasicAcqDataProvider
    {
        protected IIo mIIo;
        private System.Timers.Timer mTimer;

		   
        
        /// <summary>
        /// Constructeur par défaut
        /// </summary>
        public LVDedicatedAcqDataProvider() 
        {
            mTimer = new System.Timers.Timer();
            // The handler drains the buffer and stops the timer, so each start gives one drain.
            mTimer.Elapsed += new ElapsedEventHandler(OnInvalidatePrefetchData);
        }

        // Méthode virtuelle pure permettant d'indiquer au tampon circulaire des données dédier l'identifiant du tampon
        // désiré afin qu'il puisse réceptionner les données par la suite...
        protected abstract void InitDataReception(Type dataType, int bufferSize);

        // Méthode virtuelle pure permettant de faire une requête de lecture sur le flot de données
        protected abstract void RequestData();
        
        /// <summary>
        /// Lire les données dans le tampon...
        /// </summary>
        /// <param name="timeOut">Temps avant l'expiration</param>
        /// <returns>Tampon de données</returns>
        public override LVAcqData[] GetData(int timeOut)
        {
            // Any exception counts as a failed try, not only timeouts; after three the error is
            // replaced.
            int tentativeMaximum = 3; // Tentative de lectures...
            for (int tentative = 0; tentative < tentativeMaximum; tentative++)
            {
                try
                {
                    // Si les données contenues dans le tampon circulaire sont vides, alors on fait une requête au
                    // PAMS afin de lire les données
                    if (mDataBuffer.IsEmpty())
                    {
                        // No new request while buffered data remains; that data is read first.
                        RequestData();
                    }
                    
                    // Lire les données dans le tampon mémoire
                    return base.GetData(timeOut);
                }
                catch (Exception) 
                {
                    // Si c'est la dernière tentative de lecture qui a échouée, on lève une exception
                    // sinon... On consomme l'exception et on retourne au début de la boucle
                    if (tentative >= (tentativeMaximum - 1))
                    {
                        // Reached only on the third try; the last two cases below never run with a
                        // maximum of 3.
                        Console.WriteLine("Data Provider : Last chance timeout ! -> Exception thrown.");
                        throw new Exception("Timeout dépassé");
                    }
                    else
                    {
                        switch (tentative)
                        {
                            case 0:
                                Console.WriteLine("Data Provider : First chance timeout !");
                                break;

                            case 1:
                                Console.WriteLine("Data Provider : Second chance timeout !");
                                break;

                            case 3:
                                Console.WriteLine("Data Provider : Third chance timeout !");
                                break;

                            case 4:
                                Console.WriteLine("Data Provider : Fourth chance timeout !");
                                break;
                        }
                    }
                }
            }
            return null;
        }
 
        private void OnInvalidatePrefetchData(object sender, ElapsedEventArgs e)
        {
            // ReadAll with no timeout blocks this timer thread until data comes or Stop is called.
            mDataBuffer.ReadAll();
            mTimer.Stop();
        }
    }  
}
