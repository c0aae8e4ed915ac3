// Stand-in for the DockContent of the docking library (WeifenLuo.WinFormsUI.Docking). The code
// derives its documents from it but uses only LVForm members through it and calls no docking
// member, so this is a plain LVForm.
namespace WeifenLuo.WinFormsUI.Docking
{
	internal class DockContent : RaltaLia.Windows.Forms.LVForm
	{
	}
}
