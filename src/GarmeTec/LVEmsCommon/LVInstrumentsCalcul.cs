using System;

namespace RaltaLia.GarmeTec.LVEmsCommon
{
    /// <summary>
    /// temporarily localized data containers that are used to quickly get
    /// usefull data that can be calculated from the raw data buffer (from phase shifter input)
    /// Remark:Do not manipulate directly these fields. Clients must use setter/getter
    /// </summary>
    internal class LVInstrumentsCalcul
    {
        #region privateData
        private bool sens;
        private double max;
        private double min;
        private int startIndex;
        private int lastIndex;
        private double median;
        private double seuilInf;
        private double seuilSup;
        private int nbPeriods;
        private double xMin;
        private double xMax;
        private float []points ;
        #endregion

        public LVInstrumentsCalcul()
        {
            points = new float[0];
        }
        public LVInstrumentsCalcul(float []aPoints)
        {
            points = aPoints;
            CalculParameter();
        }
        public float []Points
        {
            get { return points; }
            set { points = value; }
        }
        public int StartIndex
        {
            get { return startIndex; }
            set { startIndex = value; }
        }
        public int LastIndex
        {
            get { return lastIndex; }
            set { lastIndex = value; }
        }

        public int NbPeriods
        {
            get { return nbPeriods; }
            set { nbPeriods = value; }
        }

        /// <summary>
        /// return the number of points for one period from the total number of points (1024) 
        /// calculated from xMin and xMax
        /// </summary>
        /// <returns></returns>
        public double GetLengthPeriod()
        {
            // Samples per period in fractional index units. Example: xMin 10.5, xMax 710.5 and 7
            // periods give 100 points per period.
            double lengthPeriod;
            if (nbPeriods != 0)
            {
                lengthPeriod = ((double)(xMax - xMin) / nbPeriods);
            }
            else {lengthPeriod = 0; }

            return lengthPeriod;
        }

        /// <summary>
        /// For DC mesures, calcul the area divided by the number of points
        /// </summary>
        /// <returns></returns>
        public double CalculDC()
        {
            double moyDC = 0;
            // Averages over [startIndex, lastIndex). The end index is excluded, so after the
            // no-period fallback the last sample is left out. An empty array gives 0/0 = NaN.
            if (startIndex != lastIndex)
            {
                for (int i = startIndex; i < lastIndex; ++i)
                {
                   moyDC = moyDC + points[i];
                }
                moyDC = moyDC / (lastIndex - startIndex);
            }
            else
            {
                for (int i = 0; i < points.GetLength(0); ++i)
                {
                    moyDC = moyDC + points[i];
                }
                moyDC = moyDC / points.GetLength(0);
            }
            return moyDC;
        }
        /// <summary>
        /// For AC mesures, calcul the power average over the time
        /// by taking the square root of the power of the wave
        /// </summary>
        /// <returns>RMS value</returns>
        public double CalculRMS()
        {
            // Same range rule as CalculDC. The window spans whole periods, so the RMS is not
            // biased by a partial cycle.
            double rms = 0;
            if (startIndex != lastIndex)
            {
                for (int i = startIndex; i < lastIndex; ++i)
                {
                    rms = rms + (points[i]) * (points[i]);
                }
                rms = System.Math.Sqrt(rms / (lastIndex - startIndex));
            }
            else
            {
                for (int i = 0; i < points.GetLength(0); ++i)
                {
                    rms = rms + (points[i]) * (points[i]);
                }
                rms = System.Math.Sqrt(rms / (points.GetLength(0)));
            }
            return rms;
        }
        /// <summary>
        /// Always uses the whole buffer, whatever period window CalculParameter found.
        /// </summary>
        public double CalculRMSTotal()
        {
            double rms = 0;
            for (int i = 0; i < points.GetLength(0); ++i)
            {
                rms = rms + (points[i]) * (points[i]);
            }
            rms = System.Math.Sqrt(rms / (points.GetLength(0)));
            return rms;
        }
        /// <summary>
        /// Calcul the crete value in the points array, by taking the maximum
        /// and the minimum and taking average if there are many periods
        /// </summary>
        /// <returns></returns>
        public double CalculCrete()
        {
            double PosMaxAv = 0;
            double PosMinAv = 0;

            // The span is split into nbPeriods equal slices with integer division. Each slice's
            // max and min are averaged over the slices.
            if (startIndex != lastIndex && nbPeriods > 0)
            {
                //calcul sur une periode
                int Index = (lastIndex - startIndex + 1) / nbPeriods;

                double maxMoyen = points[startIndex];
                double minMoyen = points[startIndex];
                for (int i = 0; i < (nbPeriods); i++)
                {
                    int valueX1 = startIndex + (i) * Index;
                    // Per-slice extremes start at the slice's first point.
                    double max = points[valueX1];
                    double min = points[valueX1];
                    for (int j = valueX1; j < valueX1 + Index; j++)
                    {
                        if (points[j] > max)
                        { max = points[j]; }
                        if (points[j] < min)
                        { min = points[j]; }
                    }
                    PosMaxAv = PosMaxAv + max;
                    PosMinAv = PosMinAv + min;
                }
                PosMaxAv = PosMaxAv / nbPeriods;
                PosMinAv = PosMinAv / nbPeriods;
            }
            else
            {
                double max = points[0];
                double min = points[0];
                for (int i = 0; i < points.GetLength(0); i++)
                {
                    if (points[i] > max)
                    { max = points[i]; }
                    if (points[i] < min)
                    { min = points[i]; }
                }
                PosMaxAv = max;
                PosMinAv = min;
            }

            // Half the peak-to-peak value. Example: average max 10 and average min -2 give 6.
            return (PosMaxAv - PosMinAv) / 2;
        }
        /// <summary>
        /// Calcul the frequency of a component in the points array.
        /// Note that in case of external trigger (DC value) the result is zero 
        /// </summary>
        /// <param name="acqPeriod"> </param>
        /// <returns> </returns>
        public double CalculFrequency(double acqPeriod)
        {
            // A negative count (CalculParameter never ran on data with periods) is clamped so the
            // result is not negative.
            if (nbPeriods < 0)
            {
                nbPeriods = 0;
            }
            double freq;
            if ((xMax - xMin) != 0 )
            {
                // acqPeriod is the time between samples. Example: 7 periods over 700 samples at
                // 0.0001 s gives 7 / 0.07 = 100 Hz.
                freq = (nbPeriods) / ((acqPeriod) * (xMax - xMin));
            }
            else
            {
                freq = 0;
            }
            return freq;
        }
        /// <summary>
        /// Compensate les déphasages introduits par les safety guards des acquisitions sur hardware.
        /// Only for display purpose.
        /// </summary>
        /// <param name="nbrChannel">Nombre de canaux récupérés</param>
        /// <param name="nbrPoints">Nombre de points par canal</param>
        /// <param name="nbrPtsMax">Nombre de points réellement récupérés depuis EmsAssistant</param>
        /// <param name="aPoints">Les canaux récupérés</param>
        public void CompenseDephasage(int nbrChannel,int nbrPoints,int nbrPtsMax,float [] aPoints)
        {
        	// Channel i occupies aPoints[i*nbrPtsMax ...]. Channel 0 is the reference and is left
        	// unchanged.
        	for ( int i = 1 ; i < nbrChannel; i++)
        	{
        		// Channel i is shifted back by i/nbrChannel of a sample by linear interpolation
        		// with its previous sample. Example: with 8 channels, channel 2 uses 0.25, so
        		// steps 0 then 4 become 0 then 3.
        		float deltaCanal = (float) i / nbrChannel;
        		float valPrecedente = aPoints[i*nbrPtsMax];

        		for ( int j = 0 ; j < nbrPoints - 1; ++j)
        		{
        			float gap = aPoints[i*nbrPtsMax+j+1] - valPrecedente;
        			// The raw value is kept before overwriting, so the next gap uses unshifted
        			// data. The first sample of each channel stays as is.
        			valPrecedente =  aPoints[i*nbrPtsMax+j+1];
        			aPoints[i*nbrPtsMax+j+1] = aPoints[i*nbrPtsMax+j+1] - (gap*deltaCanal);
        		}
        	}
        }

        /// <summary>
        /// Returns the fractional index of the first rising crossing of avgValue. It returns 0 when
        /// there is no such crossing.
        /// </summary>
        public double CalculPhase(double avgValue)
        {
            double retour = 0;
            for (int i = 0; i < points.GetLength(0)-1; i++)
            {
                double val1 = points[i] - avgValue;
                double val2 = points[i+1] - avgValue;
                if (val1 <= 0 && val2 > 0)
                {
                    retour = (i+(-val1)/(val2-val1));    
                    break;
                }
            }
            return retour;
        }

        /// <summary>
        ///  Calcule la transformée de Fourier d'un tableau de "n" réel dont le nombre d'élément "n" est une puissance de 2.
        ///  Le tableau "data" est indexé à partir de 1 (data[1...n]).
        ///  Cette fonction modifie le tableau réel "data" d'entrée en tableau d'information complexe.
        ///  Si isign = 1, le module est ensuite placé dans data[2...n] et la phase dans data[n + 2...2 * n].
        ///  Cette fonction utilise la transformée rapide de Fourier de Danielson-Lanczos.
        /// </summary>
        /// <param name="data"> Le tableau d'entrée </param>
        /// <param name="n"> Le nombre de valeurs réelles de "data" à partir de 1 </param>
        /// <param name="isign"> Si isign = 1 alors transformée directe, sinon transformée inverse </param>
        public static void CalculFFT(ref float[] data, ulong n, int isign)
        {
            // data is 1-based, so data[0] is never touched. n must be a power of two and the array
            // must hold at least 2*n+1 entries, because magnitude and phase are written up to
            // data[2*n].
            const double PI = 3.141592653589793;

            float c1 = 0.5f;
            double theta = PI / (n >> 1);
            float c2;
            if (isign == 1)
            {
                c2 = -0.5f;
                // A real sequence of n values is transformed as n/2 complex values, then untangled
                // into the real spectrum by the loop below.
                four1(ref data, n >> 1, 1);
            }
            else
            {
                c2 = 0.5f;
                theta = -theta;
            }
            // The twiddle factor is advanced by a trigonometric recurrence, avoiding Sin/Cos calls
            // on every iteration.
            double wtemp = System.Math.Sin(0.5 * theta);
            double wpr = -2.0 * wtemp * wtemp;
            double wpi = System.Math.Sin(theta);
            double wr = 1.0 + wpr;
            double wi = wpi;
            ulong np3 = n + 3;
            for (ulong i = 2; i <= (n >> 2); i++)
            {
                ulong i1 = i + i - 1;
                ulong i2 = 1 + i1;
                ulong i3 = np3 - i2;
                ulong i4 = 1 + i3;
                float h1r = c1 * (data[i1] + data[i3]);
                float h1i = c1 * (data[i2] - data[i4]);
                float h2r = -c2 * (data[i2] + data[i4]);
                float h2i = c2 * (data[i1] - data[i3]);
                data[i1] = (float)(h1r + wr * h2r - wi * h2i);
                data[i2] = (float)(h1i + wr * h2i + wi * h2r);
                data[i3] = (float)(h1r - wr * h2r + wi * h2i);
                data[i4] = (float)(-h1i + wr * h2i + wi * h2r);
                wtemp = wr;
                wr = wr * wpr - wi * wpi + wr;
                wi = wi * wpr + wtemp * wpi + wi;
            }
            if (isign == 1)
            {
                // data[1] and data[2] are packed with the first and last real spectrum terms,
                // which have no imaginary part.
                float first = data[1];
                data[1] = first + data[2];
                data[2] = first - data[2];
            }
            else
            {
                float first = data[1];
                data[1] = c1 * (first + data[2]);
                data[2] = c1 * (first - data[2]);
                four1(ref data, n >> 1, -1);
            }
            if (isign == 1)
            {
                // Bin i gets its magnitude in data[i+1] and its phase, in radians from Atan2, in
                // data[n+i+1]. data[1] keeps the DC term.
                for (ulong i = 1; i < n; i++)
                {
                    float real = data[2 * i + 1];
                    float imag = data[2 * i + 2];
                    data[i + 1] = (float)System.Math.Sqrt(real * real + imag * imag);
                    data[n + i + 1] = (float)System.Math.Atan2(imag, real);
                }
            }
        }

        /// <summary>
        /// Fournit les paramètres nécessaire au calcul des différentes composantes de la mesure de fréquence
        /// </summary>
        public void CalculParameter()
        {
            bool repere = false;
            int valueX1 = -1;
            int valueX2 = 0;
            // Sentinels assume samples stay within -9999..9999. With an empty array they remain,
            // and lastIndex becomes -1.
            max = -9999;
            min = 9999;
            startIndex = -1;
            lastIndex = -1;
            // nbPeriods starts at -1 because the first median crossing only fixes xMin and brings
            // the count to 0. Each further crossing adds one whole period between xMin and xMax.
            nbPeriods = -1;
            //determination du max et min
            for (int i = 0; i < points.GetLength(0); ++i)
            {
                if (points[i] > max)
                {
                    max = points[i];
                }
                if (points[i] < min)
                {
                    min = points[i];
                }
            }
            //calcul du milieu de l'amplitude
            median = (max + min) / 2;
            //calcul des seuils inf et sup
            seuilInf = median - ((max - min) / 4);
            // Thresholds sit at a quarter of the amplitude either side of the median. Example: max
            // 10, min -2 gives median 4, seuilInf 1, seuilSup 7.
            seuilSup = median + ((max - min) / 4);
            //determination du sens de la courbe
            for (int i = 0; i < points.GetLength(0) - 1; i++)
            {
                if (((points[i] < seuilInf) && (points[i + 1] >= seuilInf)) || ((points[i] > seuilInf) && (points[i + 1] <= seuilInf)))
                {
                    valueX1 = i;
                    break;
                }
            }
            for (int i = 0; i < points.GetLength(0) - 1; i++)
            {
                if (((points[i] < seuilSup) && (points[i + 1] >= seuilSup)) || ((points[i] > seuilSup) && (points[i + 1] <= seuilSup)))
                {
                    valueX2 = i;
                    break;
                }
            }
            // The slope is taken as rising when the first seuilInf crossing comes before the first
            // seuilSup crossing. Periods are then counted on rising median crossings only,
            // otherwise on falling ones.
            sens = valueX1 < valueX2;
            //Compter les periodes
            for (int i = 0; i < points.GetLength(0) - 1; i++)
            {
                //si courbe montante
                if (sens == true)
                {
                    if ((points[i] < seuilInf) && (points[i + 1] >= seuilInf))
                    {
                        // The threshold must be passed before a median crossing counts, so noise
                        // jittering around the median is not counted as extra periods. The flag is
                        // cleared after each counted crossing.
                        repere = true;
                    }
                    if ((points[i] < median) && (points[i + 1] >= median))
                    {
                        if (repere)
                        {
                            if (startIndex == -1)
                            {
                                startIndex = i;
                                //interpolation des points entre i et i+1
                                xMin = i + (((median - points[i]) / (points[i + 1] - points[i])));
                            }
                            lastIndex = i;
                            //interpolation des points entre i et i+1
                            xMax = i + (((median - points[i]) / (points[i + 1] - points[i])));
                            nbPeriods++;
                            repere = false; //On met le repere à zéro pour chaque nouvelle periode
                        }
                    }
                }
                else
                {
                    //si courbe descendante
                    if ((points[i] > seuilSup) && (points[i + 1] <= seuilSup))
                    {
                        repere = true;
                    }
                    if ((points[i] > median) && (points[i + 1] <= median))
                    {
                        if (repere)
                        {
                            if (startIndex == -1)
                            {
                                startIndex = i;
                                //interpolation des points entre i et i+1
                                xMin = i + ((((points[i]) - median) / ((points[i]) - (points[i + 1]))));
                            }
                            lastIndex = i;
                            //interpolation des points entre i et i+1
                            xMax = i + ((((points[i]) - median) / ((points[i]) - (points[i + 1]))));
                            nbPeriods++;
                            repere = false; //On met le repere à zéro pour chaque nouvelle periode
                        }
                    }
                }
            }
            // With no full period found, the whole buffer is used. xMin and xMax keep whatever
            // they held before, so GetLengthPeriod and CalculFrequency then return 0 only through
            // nbPeriods or the unchanged span.
            if (nbPeriods <= 0)
            {
                nbPeriods = 0;
                startIndex = 0;
                lastIndex = points.GetLength(0) - 1;
            }
        }

        /// <summary>
        /// Remplace le segment complexe data[1..2*nn] par sa transformée discrète de Fourier si data est en complexe, sinon si data est en réel inverse
        /// la transformée discrète de Fourier de data[1..nn]. nn est une puissance de 2 (this is not checked !)
        /// un paramètre négatif coresponds à la conjugaison complexe de la transformée inverse normalisée par nn
        /// </summary>
        /// <param name="data"> est un tableau en réel de taille 2*nn passé par référence d'indices de 1 à 2*nn. Modifié en complexe.</param>
        /// <param name="nn"> est le nombre total de valeurs complexes</param>
        /// <param name="isign"> permet de déterminer une TF (isign=1) ou une TF négative (isign=-1)</param>
        private static void four1(ref float[] data, ulong nn, int isign)
        {
            // Bit-reversal reordering first, then the butterfly passes. nn is not checked to be a
            // power of two, and a wrong size indexes past the data.
            ulong n = nn << 1;
            ulong j = 1;
            ulong m;
            for (ulong i = 1; i < n; i += 2)
            {
                if (j > i)
                {
                    float temp = data[j];
                    data[j] = data[i];
                    data[i] = temp;
                    temp = data[j + 1];
                    data[j + 1] = data[i + 1];
                    data[i + 1] = temp;
                }
                m = n >> 1;
                while (m >= 2 && j > m)
                {
                    j -= m;
                    m >>= 1;
                }
                j += m;
            }
            ulong mmax = 2;
            while (n > mmax)
            {
                ulong istep = mmax << 1;
                // The angle sign follows isign. The inverse (-1) is not divided by nn here.
                double theta = isign * (6.28318530717959 / mmax);
                double wtemp = System.Math.Sin(0.5 * theta);
                double wpr = -2.0 * wtemp * wtemp;
                double wpi = System.Math.Sin(theta);
                double wr = 1.0;
                double wi = 0.0;
                for (m = 1; m < mmax; m += 2)
                {
                    for (ulong i = m; i <= n; i += istep)
                    {
                        j = i + mmax;
                        float tempr = (float)(wr * data[j] - wi * data[j + 1]);
                        float tempi = (float)(wr * data[j + 1] + wi * data[j]);
                        data[j] = data[i] - tempr;
                        data[j + 1] = data[i + 1] - tempi;
                        data[i] += tempr;
                        data[i + 1] += tempi;
                    }
                    wtemp = wr;
                    wr = wr * wpr - wi * wpi + wr;
                    wi = wi * wpr + wtemp * wpi + wi;
                }
                mmax = istep;
            }
        }
    }
}
