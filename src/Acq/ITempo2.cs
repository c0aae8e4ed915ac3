/*
 * Contract for fitting a curve of points into a given screen size.
 */
using System.Drawing; 

namespace RaltaLia.Acq
{
    internal interface ITempo2
    {
        PointF[] FitCurveToSize(PointF[] curve, Size screenSize);
    }
}
