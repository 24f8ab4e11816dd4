/*
 * Guesses the text encoding of a byte buffer in fixed passes. A control-byte scan comes first and
 * returns UTF-16 or null. Next comes a search for escape sequences. Last, separate passes count
 * the bytes that match Shift_JIS, EUC-JP and UTF-8 patterns. The strictly highest count wins; a
 * tie at the top, or all counts zero, returns null, so callers must handle null.
 */
using System.Text;

namespace WebBrowser
{
	/// <summary>
	/// エンコードのチェック
	/// </summary>
	internal class CheckEncode
	{
		/// <summary>
		/// エンコードを取得
		/// </summary>
		/// <param name="byts"></param>
		/// <returns></returns>
		public static Encoding GetCode(byte[] byts)
		{
			int len = byts.Length;
			int ctrCodes = 0,
				ctrNulls = 0,
				ctrJISchars = 0,
				ctrSJISchars = 0,
				ctrSJISkanas = 0,
				ctrUTFchars = 0;
			byte b1, b2;

			for (int i = 0; i < len; i++)
			{
				// Any byte 0x00–0x06, 0x7F or 0xFF sends the method to the binary check below, so
				// the text passes never run for such a buffer.
				if (byts[i] <= 0x06 || byts[i] == 0x7F || byts[i] == 0xFF)
				{
					ctrCodes++;
					// A zero byte counts only when it is neither the first nor the last byte and
					// follows a byte of 0x7F or less, as ASCII text looks when stored low byte
					// first in UTF-16.
					if (len - 1 > i && byts[i] == 0x00 && i > 0 && byts[i - 1] <= 0x7F)
						// WAVE or AVI : Little Endian
						ctrNulls++;
				}
			}

			// Binary
			if (ctrCodes > 0)
			{
				if (ctrNulls > 0)
					// Unicode : UTF-16
					return Encoding.Unicode;
				return null;
			}

			for (int i = 0; i < len - 1; i++)
			{
				b1 = byts[i];
				b2 = byts[i + 1];

				//----- JIS -----
				if (b1 == 0x1b)
				{
					// An escape followed by a high byte returns ASCII at once, before any later
					// escape test or scoring pass is reached.
					if (b2 >= 0x80)
						// ASCII : US-ASCII
						return Encoding.ASCII;

					if (len - 2 > i && b2 == 0x24 && byts[i + 2] == 0x40)
						// JIS : iso-2022-jp
						return Encoding.GetEncoding(50220);

					if (len - 2 > i && b2 == 0x24 && byts[i + 2] == 0x42)
						// JIS : iso-2022-jp
						return Encoding.GetEncoding(50220);

					if (len - 5 > i && b2 == 0x26 && byts[i + 2] == 0x40
						&& byts[i + 3] == 0x1b && byts[i + 4] == 0x24 && byts[i + 5] == 0x42)
						// JIS : iso-2022-jp
						return Encoding.GetEncoding(50220);

					if (len - 3 > i && b2 == 0x24 && byts[i + 2] == 0x28 && byts[i + 3] == 0x44)
						// JIS : iso-2022-jp
						return Encoding.GetEncoding(50220);

					if (len - 2 > i && b2 == 0x28 && (byts[i + 2] == 0x42 || byts[i + 2] == 0x4a))
						// JIS : iso-2022-jp
						return Encoding.GetEncoding(50220);

					if (len - 2 > i && b2 == 0x28 && byts[i + 2] == 0x49)
						// JIS : iso-2022-jp
						return Encoding.GetEncoding(50220);
				}
			}

			for (int i = 0; i < len - 1; i++)
			{
				b1 = byts[i];
				b2 = byts[i + 1];

				//----- ShiftJIS(CP932) -----
				if ((b1 >= 0x81 && b1 <= 0x9f) || (b1 >= 0xe0 && b1 <= 0xfc))
				{
					// Each lead/trail pair adds 2 and skips its trail byte, so a trail byte is
					// never counted again as the lead of another pair.
					if ((b2 >= 0x40 && b2 <= 0x7e) || (b2 >= 0x80 && b2 <= 0xfc))
					{
						ctrSJISchars += 2;
						i++;
					}
				}
			}

			for (int i = 0; i < len - 1; i++)
			{
				b1 = byts[i];
				b2 = byts[i + 1];

				//----- EUC(CP51932) -----
				if (((b1 >= 0xa1 && b1 <= 0xfe) && (b2 >= 0xa1 && b2 <= 0xfe))
					|| (b1 == 0x8e && b2 >= 0xa1 && b2 <= 0xdf))
				{
					ctrJISchars += 2;
					i++;
				}
				else if (len - 2 > i && b1 == 0x8f && (b2 >= 0xa1 && b2 <= 0xfe)
					&& (byts[i + 2] >= 0xa1 && byts[i + 2] <= 0xfe))
				{
					ctrJISchars += 3;
					i += 2;
				}
			}

			for (int i = 0; i < len - 1; i++)
			{
				b1 = byts[i];
				b2 = byts[i + 1];

				//----- UTF-8 -----
				if ((b1 >= 0xc0 && b1 <= 0xdf) && (b2 >= 0x80 && b2 <= 0xbf))
				{
					ctrUTFchars += 2;
					i++;
				}
				else if (len - 2 > i && (b1 >= 0xe0 && b1 <= 0xef) && (b2 >= 0x80 && b2 <= 0xbf)
					&& (byts[i + 2] >= 0x80 && byts[i + 2] <= 0xbf))
				{
					ctrUTFchars += 3;
					i += 2;
				}
			}

			// Example: E3 81 82 scores 2 as Shift_JIS (E3 then 81), 0 as EUC-JP and 3 as UTF-8, so
			// UTF-8 is returned.
			if (ctrJISchars > ctrSJISchars && ctrJISchars > ctrUTFchars)
				// EUC : EUC-JP
				return Encoding.GetEncoding(51932);

			if (ctrSJISchars > ctrJISchars && ctrSJISchars > ctrUTFchars)
				// ShiftJIS : Shift_JIS
				return Encoding.GetEncoding(932);

			if (ctrUTFchars > ctrJISchars && ctrUTFchars > ctrSJISchars)
				// UTF-8 : UTF-8
				return Encoding.UTF8;

			return null;
		}
	}
}
