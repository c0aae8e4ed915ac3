/*
 * A RichTextBox subclass that a hex editor builds on, mapping the caret to line and column and
 * drawing bytes as text. The caret, line and position members all read SelectionStart and resolve
 * it through WinForms char-index calls, with LineIndex serving Position. Display helpers turn
 * control characters into a visible dot and convert hex digits to byte values. SetTextTabLocations
 * sets tab stops from a font width that GetFontWidth measures. Derived classes do their setup by
 * overriding InitializeComponent, which the constructor calls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// Summary description for HexEditBase.
	/// </summary>
	internal class HexEditBase : System.Windows.Forms.RichTextBox
	{
		protected const int EM_LINEINDEX  = 187;
		protected const int EM_LINEFROMCHAR = 201;
		protected const int EM_GETSEL = 176;

		// Window messages
		[ComVisible(true)]
		public class Window 
		{
			[ComVisible(true)]
			public enum Msgs 
			{
				[ComVisible(true)]
				WM_KEYDOWN = 0x100
			};

			/// <summary>
			/// Win32 entry points declared for callers; the members of this class reach the same
			/// results through WinForms instead.
			/// </summary>
			[System.Runtime.InteropServices.DllImportAttribute("user32", EntryPoint="SendMessage")]
			[ComVisible(true)]
			public static extern IntPtr SendMessage(HandleRef hWnd,int msg, int wParam, int lParam);

			[System.Runtime.InteropServices.DllImportAttribute("user32", EntryPoint="GetCaretPos")]
			[ComVisible(true)]
			public static extern int GetCaretPos ( ref Point lpPoint );
		};

		[ComVisible(true)]
		public class Keyboard 
		{
			// Virtual Key Codes
			[ComVisible(true)]
			public enum VirtualKeys 
			{
				[ComVisible(true)]
				LSHIFT		= 0xA0,
				[ComVisible(true)]
				RSHIFT		= 0xA1,
				[ComVisible(true)]
				LCONTROL	= 0xA2,
				[ComVisible(true)]
				RCONTROL	= 0xA3,
				[ComVisible(true)]
				LMENU		= 0xA4,
				[ComVisible(true)]
				RMENU		= 0xA5,
				[ComVisible(true)]
				F1			= 0x70,
				[ComVisible(true)]
				F2			= 0x71,
				[ComVisible(true)]
				F3			= 0x72,
				[ComVisible(true)]
				F4			= 0x73,
				[ComVisible(true)]
				F5			= 0x74,
				[ComVisible(true)]
				F6			= 0x75,
				[ComVisible(true)]
				F7			= 0x76,
				[ComVisible(true)]
				F8			= 0x77,
				[ComVisible(true)]
				F9			= 0x78,
				[ComVisible(true)]
				F10			= 0x79,
				[ComVisible(true)]
				F11			= 0x7A,
				[ComVisible(true)]
				F12			= 0x7B,
				[ComVisible(true)]
				KEY_F		= 0x46
			};

			[DllImport("user32.dll")]
			[ComVisible(true)]
			public static extern ushort GetKeyState(int keyCode); 
		
			/// <summary>
			/// True while Shift is held; rsState stays 0, so the ModifierKeys test alone sets the
			/// result.
			/// </summary>
			[ComVisible(true)]
			public static bool ShiftPressed 
			{
				[ComVisible(true)]
				get 
				{
   					ushort lsState = 0;
					ushort rsState = 0;

					// GetKeyState is a user32 call, absent under Mono: WinForms' ModifierKeys tells
					// the same without telling left from right.
					lsState = (Control.ModifierKeys & Keys.Shift) != 0 ? (ushort)0x8000 : (ushort)0;
					return ((lsState & 0x8000) != 0) || (0 != (rsState & 0x8000));
				}
			}
		
			/// <summary>
			/// Works like ShiftPressed, but tests Keys.Control.
			/// </summary>
			[ComVisible(true)]
			public static bool CtrlPressed 
			{
				[ComVisible(true)]
				get 
				{
					ushort lsState = 0;
					ushort rsState = 0;

					lsState = (Control.ModifierKeys & Keys.Control) != 0 ? (ushort)0x8000 : (ushort)0;
					return ((lsState & 0x8000) != 0) || (0 != (rsState & 0x8000));
				}
			}
		};

		protected bool noUpdate;
		protected ContextMenu menuContext;

		/// <summary>
		/// InitializeComponent is virtual, so an override runs here, before the derived
		/// constructor's body.
		/// </summary>
		public HexEditBase()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Client-area coordinates of the character at SelectionStart, not of the system caret.
		/// </summary>
		[ComVisible(true)]
		public Point CaretPosition 
		{
			[ComVisible(true)]
			get 
			{
				Point point = Point.Empty;

				// WinForms' GetPositionFromCharIndex replaces the user32 GetCaretPos.
				point = GetPositionFromCharIndex( this.SelectionStart );

				return point;
			}
		}

		/// <summary>
		/// Returns the character index where the given zero-based line starts, which Position uses
		/// to turn a selection index into a column.
		/// </summary>
		[ComVisible(true)]
		public int LineIndex( int line ) 
		{
			IntPtr charIndex;

			// A line of -1 asks for the first character index of the line that holds the caret.
			// The WinForms members replace the user32 EM_LINEINDEX message.
			charIndex = (IntPtr)( line == -1 ? GetFirstCharIndexOfCurrentLine() : GetFirstCharIndexFromLine( line ) );

			return (int)charIndex;
		}

		/// <summary>
		/// Start index of the line that holds the caret.
		/// </summary>
		[ComVisible(true)]
		public int LineIndex() 
		{
			return LineIndex( -1 );
		}

		/// <summary>
		/// A line and column pair, as built by Position.
		/// </summary>
		[ComVisible(true)]
		public class CharPosition 
		{
			protected int line;
			protected int chartr;

			public CharPosition() 
			{ 
			}

			public CharPosition(int line, int chartr) 
			{ 
				this.LinePos = line;
				this.CharPos = chartr;
			}

			[ComVisible(true)]
			public int LinePos 
			{
				[ComVisible(true)]
				get 
				{ 
					return this.line; 
				}
				[ComVisible(true)]
				set 
				{ 
					this.line = value; 
				}
			}

			[ComVisible(true)]
			public int CharPos 
			{
				[ComVisible(true)]
				get 
				{ 
					return this.chartr; 
				}
				[ComVisible(true)]
				set 
				{ 
					this.chartr = value; 
				}
			}

			[ComVisible(true)]
			public override string ToString() 
			{
				return string.Format("{{L={0}, C={1}}}", this.LinePos, this.CharPos);
			}

		}

		[ComVisible(true)]
		public CharPosition Position 
		{
			[ComVisible(true)]
			get 
			{
				CharPosition pos = new CharPosition();

				// Zero-based line that holds the selection start.
				pos.LinePos = GetLineFromCharIndex( this.SelectionStart );
				// Column of the selection start: selection start minus the first character index
				// of its line. A line starting at 40 with selection at 43 gives 3.
				pos.CharPos = this.SelectionStart - LineIndex( pos.LinePos );

				return pos;
			}
		}

		/// <summary>
		/// Characters below the space (control codes) show as a middle dot so they cannot break the
		/// layout; every other character passes through unchanged.
		/// </summary>
		protected char GetDisplayChar( char data ) 
		{
			if ( ' ' > data ) data = '·';
			return data;
		}

		/// <summary>
		/// The byte value becomes the char code, so 0x41 shows as 'A' and 0x0A as the dot.
		/// </summary>
		protected char GetDisplayChar( byte data ) 
		{
			return GetDisplayChar( (char)data );
		}
		
		/// <summary>
		/// Average width of a wide glyph in whole pixels, taken from sixteen W's and floored by
		/// integer division.
		/// </summary>
		protected int GetFontWidth() 
		{
			Graphics g = CreateGraphics();
			
			int fontChars = 0;
			string testString = "WWWWWWWWWWWWWWWW";

			// For a measured width of 120.95, 121.04 truncates to 121, and 121 / 16 gives 7.
			fontChars = (int)(g.MeasureString(testString, this.Font).Width + 0.09) / testString.Length; 

			return fontChars;
		}

		/// <summary>
		/// Sets 32 tab stops four character widths apart; a width of 7 puts them at 28, 56 and so
		/// on up to 896.
		/// </summary>
		[ComVisible(true)]
		public void SetTextTabLocations() 
		{
			int count = 4;
			int tbn = 32;
			
			int[] a = new int[tbn];
			int fontWidth = GetFontWidth();
			
			for(int i = 0; i < tbn; i++)
				a[i] = fontWidth * ((i + 1) * count);

			SelectionTabs = a;
		}

		/// <summary>
		/// '0' to '9' give 0 to 9; any other character is read as an uppercase letter, so 'A' gives
		/// 10 and 'F' gives 15.
		/// </summary>
		protected byte HexCtoB( char var ) 
		{
			byte b = 0;

			if( var >= '0' && var <= '9' ) 
				b = (byte)(var - 0x30);
			else 
				b = (byte)(var - 0x41 + 10);

			return b;
		}

		/// <summary>
		/// Empty hook for derived classes; the constructor calls it.
		/// </summary>
		[ComVisible(true)]
		public virtual void InitializeComponent() 
		{
		}
	}
}
