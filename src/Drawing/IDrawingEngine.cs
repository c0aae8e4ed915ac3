using System.Drawing;

namespace RaltaLia.Drawing
{
	/// <summary>
	/// Surface the vector objects draw on: each object asks it for the Graphics of the current
	/// paint, already set to the view's translation and zoom.
	/// </summary>
	internal interface IDrawingEngine
	{
		Graphics GetGraphics();
	}
}
