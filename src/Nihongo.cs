namespace WebBrowser
{
	/// <summary>
	/// 日本語の処理を集めたクラス
	/// </summary>
	public class Nihongo
	{
		/// <summary>
		/// 半角かどうかを判定する
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static bool IsHanaku(string str)
		{
			// 文字数を取得する
			int strlen = str.Length;
			// Shift-JISでのバイト数を取得する
			int bytelen = System.Text.Encoding.GetEncoding(932).GetByteCount(str);
			// 文字数分のバイト数が無ければ全角文字が含まれている。　→　半角ではない。
			if (strlen == bytelen) {
				// True only when every character is one byte in Shift-JIS. An empty string gives 0
				// == 0, so it counts as single-byte.
				return true;
			}
			return false;
		}

	}//class
}
