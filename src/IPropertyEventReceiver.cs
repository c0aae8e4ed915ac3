/*
 * Receives mouse wheel delta and position for a described property, plus a Ctrl flag.
 */
using System.ComponentModel;

namespace RaltaLia
{
    internal interface IPropertyEventReceiver
    {
        void MouseWheel(int delta, int x, int y, PropertyDescriptor descriptor, PropertySpec spec, bool ctrl);
    }
}
