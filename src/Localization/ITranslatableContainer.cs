using System.Windows.Forms;
using System.Resources;
using System.Runtime.InteropServices;

namespace RaltaLia.Localization
{
    /// <summary>
    /// Interface for the container to have the possibility
    /// to change the text inside
    /// </summary>
    interface ITranslatableContainer
    {
        /// <summary>
        /// Exposed to COM; gives the resources used to translate the container's text.
        /// </summary>
        [ComVisibleAttribute(true)]
        ResourceManager GetRessMgr();
    }
}
