using System.Runtime.InteropServices;
using System.Xml;

namespace RaltaLia.Drawing
{
	/// <summary>
	/// A shape (rectangle, circle or banana) with the texts written in it: the shape is the first
	/// component, its texts follow in their order. The drawing XML gives each text a
	/// TextContainer child naming the shape ("RECTANGLE5"); export writes the components one by
	/// one.
	/// </summary>
	[ComVisible(false)]
	internal class LVTextContainer : LVCommonComposite
	{
		public LVTextContainer(LVVectorObject[] paramLVVectorObject) : base(paramLVVectorObject)
		{
		}

		/// <summary>
		/// paramXmlNode holds the shape's node first, then the text nodes in order.
		/// </summary>
		public LVTextContainer(XmlNode[] paramXmlNode) : base(paramXmlNode, 1)
		{
		}
	}
}
