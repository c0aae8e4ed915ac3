/*
 * Lets a derived container return the ResourceManager it inherits for localized text.
 */
using System.Resources;
using System.Runtime.InteropServices;

namespace RaltaLia.Localization
{
    interface ITranslatableHeritedContainer
    {
        [ComVisibleAttribute(true)]
        ResourceManager GetHeritedRessMgr();
    }
}
