using System.Runtime.InteropServices;

namespace RaltaLia
{
	/// <summary>
	/// This class represents categories of LVSetting objects.
	/// </summary>
	class LVSettingCategory
	{
		/// <summary>
		/// The name is fixed at construction because Name has no setter. A null name is stored as
		/// null.
		/// </summary>
		public LVSettingCategory(string name)
		{
			mName = string.Empty;
			mName = name;
		}				
	
		#region Protected members

		protected string mName;
		
		#endregion

		#region Public accessors
		
		[ComVisible(true)]		
		public string Name
		{
			
			get
			{
				return mName;
			}
		}

		#endregion
	}
}
