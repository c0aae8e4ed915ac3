using System.IO;
using System.Text;
using System.Runtime.InteropServices;

namespace RaltaLia
{
	/// <summary>
	/// Reads MFC formatted strings from the binary stream.
	/// </summary>
	internal static class LVMFCStringReader
	{
		/// <summary>
		/// Reads one MFC-formatted string.
		/// </summary>
		/// <param name="reader">The reader from which to get the string.</param>
		/// <returns>The read string. Empty if error</returns>
		[ComVisible(true)]
		public static string ReadCString(BinaryReader reader)
		{
			string retour = "";
			// 1 means one byte per character, 0 means two; 2-uniCode gives the byte multiplier.
			int uniCode = 1;	// 1 si ANSI, 0 si unicode
			uint stringLength = ReadStringLength(reader);
			// 0xFFFFFFFF is the mode-switch marker, not a length. The real length follows it.
			if (stringLength == 0xFFFFFFFF) 
			{
				uniCode = 1 - uniCode;	// si unicode=1, devient 0, si unicode = 0, devient 1
				stringLength = ReadStringLength(reader);
				// Two markers in a row yield an empty string.
				if (stringLength == 0xFFFFFFFF) 
				{
					return retour;
				}
			}
			
			long nbBytesToRead = stringLength;
			// Held in a long, so a 0xFFFFFFFF-range length doubled for Unicode cannot overflow.
			// For example, 5 Unicode characters need 10 bytes.
			nbBytesToRead = nbBytesToRead*(2-uniCode);	// il y a 2 octets par caractere en UniCode
			
			if (stringLength > 0) 
			{
				// Lengths the stream cannot hold are rejected before ReadBytes allocates a buffer.
				if (nbBytesToRead > int.MaxValue
					|| (reader.BaseStream.CanSeek && nbBytesToRead > reader.BaseStream.Length - reader.BaseStream.Position))
				{
					throw new EndOfStreamException();
				}
				StringBuilder StringLue = new StringBuilder();
				byte[] bytesLus = reader.ReadBytes((int) nbBytesToRead);
				if (bytesLus.Length < nbBytesToRead)
				{
					throw new EndOfStreamException();
				}
				if (uniCode != 0) 
				{
					// chaine ANSI
					for (int i=0;i<stringLength;i++)
					{
						// Each byte becomes the char of the same value (0-255); no code page is
						// applied.
						StringLue.Append((char)bytesLus[i]);
					}
				}
				else
				{
					// chaine UNICODE
					for (int i = 0; i < stringLength; i++)
					{
						// Little-endian pairs: bytes 0x41, 0x00 give 'A'.
						StringLue.Append((char)(bytesLus[i * 2] + bytesLus[i * 2 + 1] * 256));
					}
				}
				retour = StringLue.ToString();
			}
			return retour;
		}

		/// <summary>
		/// Length prefix: a byte below 0xFF is the length. 0xFF is followed by a UInt16, which is
		/// the length except that 0xFFFE marks a mode switch and 0xFFFF is followed by a UInt32.
		/// For example, FF 2C 01 gives 300.
		/// </summary>
		private static uint ReadStringLength(BinaryReader reader)
		{
			byte b = reader.ReadByte();
			if (b < 0xFF)
			{
				return (uint)b;
			}
			ushort strLen = reader.ReadUInt16();
			if (strLen == 0xFFFE) // marque pour passer d'un mode à l'autre
			{
				return 0xFFFFFFFF;
			}
			if (strLen == 0xFFFF) // grosse chaine de caractere?
			{
				uint strLen2 = reader.ReadUInt32();
				return strLen2;
			}
			return (uint)strLen;
		}
	}
}
