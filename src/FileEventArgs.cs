/*
 * Event data naming a file, one of its parameters and, optionally, an index, each changeable by
 * handlers after construction.
 */
using System;
using System.Runtime.InteropServices;

namespace RaltaLia
{
	internal class FileEventArgs: EventArgs
	{
		protected int fileId;
		protected LVFile.ParamId paramId;

		public FileEventArgs(int aFileId, LVFile.ParamId aParamId)
		{
			// Without an index argument Index stays -1.
			index = -1;
			fileId = aFileId;
			paramId = aParamId;
		}

		protected int index;
		public FileEventArgs(int aFileId, LVFile.ParamId aParamId, int aIndex)
		{
			// This -1 is overwritten below by aIndex.
			index = -1;
			fileId = aFileId;
			paramId = aParamId;
			index = aIndex;
		}
		
		[ComVisible(true)]
		public int FileId
		{
			[ComVisible(true)]
			get{return fileId;}
			[ComVisible(true)]
			set{fileId = value;}
		}

		[ComVisible(true)]
		public int Index
		{
			[ComVisible(true)]
			get{return index;}
			[ComVisible(true)]
			set{index = value;}
		}
		
		[ComVisible(true)]
		public LVFile.ParamId ParamId
		{
			[ComVisible(true)]
			get{return paramId;}
			[ComVisible(true)]
			set{paramId = value;}
		}
	}
}
