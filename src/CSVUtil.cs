/*
 * Converts between CSV files in code page 932 (Shift-JIS) and an ArrayList whose elements are
 * string[] rows, one array per line. The writers quote any field that holds a quote, comma, CR or
 * LF, or that starts or ends with a space or tab, and they double inner quotes. They also swap a
 * half- or full-width space just before CRLF for a %SPC1% or %SPC2% marker, which the readers swap
 * back after parsing with TextFieldParser. RN_MOZI and MOZI_RN turn doubled CRLFs into a %%RN%%
 * marker and back. Failures show a message box instead of throwing.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.VisualBasic.FileIO;
using System.Windows.Forms;
using System.Collections;

namespace WebBrowser
{
	/// <summary>
	/// CSVユーティリティ
	/// </summary>
	public class CSVUtil
	{
		/// <summary>
		/// ファイルに書込み
		/// </summary>
		/// <param name="FilePath"></param>
		/// <param name="arrayList"></param>
		public static void CSVWrite(string FilePath, ArrayList arrayList)
		{
			StreamWriter writer = null;
			try {
				// 書き込むファイルを開く
				Encoding enc = Encoding.GetEncoding(932);
				// The false append flag truncates an existing file, so each call replaces the
				// whole contents.
				writer = new StreamWriter(FilePath, false, enc);

				// A null or empty list still leaves an empty file behind, because the writer above
				// has already created or truncated it.
				if (arrayList == null || arrayList.Count < 1) {
					writer.Write("");
					writer.Close();
					return;
				}

				// １行ずつ書き込む
				for (int i = 0; i < arrayList.Count; i++) {
					// Every element must be a string[]. Any other element, or a null field, throws
					// and ends the write with the error box, and what was written before it stays
					// in the file.
					string[] line_data = (string[]) arrayList[i];

					for (int j = 0; j < line_data.Length; j++) {
						string str = line_data[j];

						// A half-width space right before a line break is carried as %SPC1%: abc,
						// a space and CRLF become abc%SPC1% and CRLF. CSVRead turns the marker
						// back into the space.
						str = str.Replace(" \r\n", "%SPC1%\r\n"); // " "
						// The same applies to the full-width space U+3000, which is carried as
						// %SPC2%.
						str = str.Replace("　\r\n", "%SPC2%\r\n"); // "　"

						// A field is quoted when any of these holds. For example, a,b is written
						// as "a,b", and a field with a leading tab is also quoted, while plain abc
						// stays bare.
						if (str.IndexOf('"') > -1 ||
							str.IndexOf(',') > -1 ||
							str.IndexOf('\r') > -1 ||
							str.IndexOf('\n') > -1 ||
							str.StartsWith(" ") ||
							str.StartsWith("\t") ||
							str.EndsWith(" ") ||
							str.EndsWith("\t")) {

							if (str.IndexOf('"') > -1) {
								// Inner quotes are doubled before wrapping, so say "hi" is written
								// as "say ""hi""", which TextFieldParser reads back as the
								// original text.
								str = str.Replace("\"", "\"\"");
							}
							str = "\"" + str + "\"";
						}
						writer.Write(str);
						// Commas go only between fields, so the row {a,b,c} is written as a,b,c
						// with no trailing comma.
						if ((line_data.Length - 1) > j) {
							writer.Write(',');
						}

					}
					// Each row ends with CRLF, including the last one.
					writer.Write("\r\n");
				}
				// ファイルを閉じる
				writer.Close();
			} catch (Exception) {
				MessageBox.Show("ファイルに書込みができません", "エラー");
			} finally {
				// Closed on failure too, so the file is not left open.
				if (writer != null) {
					writer.Close();
				}
			}
		}
		/// <summary>
		/// ファイルに書込み(改行一つ無し)
		/// </summary>
		/// <param name="FilePath"></param>
		/// <param name="arrayList"></param>
		public static void CSVWrite_NoRN(string FilePath, ArrayList arrayList)
		{
			// This works like CSVWrite except that no CRLF follows any row, so rows run together.
			// Rows {a,b} and {c} produce a,bc, which TextFieldParser would read back as a single
			// row of two fields.
			StreamWriter writer = null;
			try {
				// 書き込むファイルを開く
				Encoding enc = Encoding.GetEncoding(932);
				writer = new StreamWriter(FilePath, false, enc);

				if (arrayList == null || arrayList.Count < 1) {
					writer.Write("");
					writer.Close();
					return;
				}

				// １行ずつ書き込む
				for (int i = 0; i < arrayList.Count; i++) {
					string[] line_data = (string[]) arrayList[i];

					for (int j = 0; j < line_data.Length; j++) {
						string str = line_data[j];

						str = str.Replace(" \r\n", "%SPC1%\r\n"); // " "
						str = str.Replace("　\r\n", "%SPC2%\r\n"); // "　"

						if (str.IndexOf('"') > -1 ||
							str.IndexOf(',') > -1 ||
							str.IndexOf('\r') > -1 ||
							str.IndexOf('\n') > -1 ||
							str.StartsWith(" ") ||
							str.StartsWith("\t") ||
							str.EndsWith(" ") ||
							str.EndsWith("\t")) {

							if (str.IndexOf('"') > -1) {
								str = str.Replace("\"", "\"\"");
							}
							str = "\"" + str + "\"";
						}
						writer.Write(str);
						if ((line_data.Length - 1) > j) {
							writer.Write(',');
						}

					}
				}
				// ファイルを閉じる
				writer.Close();
			} catch (Exception) {
				MessageBox.Show("ファイルに書込みができません", "エラー");
			} finally {
				// Closed on failure too, so the file is not left open.
				if (writer != null) {
					writer.Close();
				}
			}
		}
		/// <summary>
		/// ファイルに書込み
		/// </summary>
		/// <param name="FilePath"></param>
		/// <param name="arrayList"></param>
		/// <param name="IsAdd"></param>
		public static void CSVWrite(string FilePath, ArrayList arrayList, bool IsAdd)
		{
			StreamWriter writer = null;
			try {
				// 書き込むファイルを開く
				Encoding enc = Encoding.GetEncoding(932);
				// When IsAdd is true, the writer appends to an existing file instead of truncating
				// it. With an empty list, append mode leaves the file unchanged, while false
				// empties it.
				writer = new StreamWriter(FilePath, IsAdd, enc);

				if (arrayList == null || arrayList.Count < 1) {
					writer.Write("");
					writer.Close();
					return;
				}

				// １行ずつ書き込む
				for (int i = 0; i < arrayList.Count; i++) {
					string[] line_data = (string[]) arrayList[i];

					for (int j = 0; j < line_data.Length; j++) {
						string str = line_data[j];

						str = str.Replace(" \r\n", "%SPC1%\r\n"); // 半角スペース
						str = str.Replace("　\r\n", "%SPC2%\r\n"); // 全角スペース

						if (str.IndexOf('"') > -1 ||
							str.IndexOf(',') > -1 ||
							str.IndexOf('\r') > -1 ||
							str.IndexOf('\n') > -1 ||
							str.StartsWith(" ") ||
							str.StartsWith("\t") ||
							str.EndsWith(" ") ||
							str.EndsWith("\t")) {

							if (str.IndexOf('"') > -1) {
								str = str.Replace("\"", "\"\"");
							}
							str = "\"" + str + "\"";
						}
						writer.Write(str);
						if ((line_data.Length - 1) > j) {
							writer.Write(',');
						}

					}
					writer.Write("\r\n");
				}
				// ファイルを閉じる
				writer.Close();
			} catch (Exception) {
				MessageBox.Show("ファイルに書込みができません", "エラー");
			} finally {
				// Closed on failure too, so the file is not left open.
				if (writer != null) {
					writer.Close();
				}
			}
		}

		/// <summary>
		/// ファイルから読込み
		/// </summary>
		/// <param name="FilePath"></param>
		/// <returns></returns>
		public static ArrayList CSVRead(string FilePath)
		{
			// When the file does not exist, an empty list comes back without any message.
			ArrayList arrayList = new ArrayList();
			try {
				if (File.Exists(FilePath)) {
					// Shift-JISで読み込む
					TextFieldParser parser = new TextFieldParser(
						FilePath, Encoding.GetEncoding(932));
					using (parser) {

						// フィールドが , で区切られているとする
						parser.TextFieldType = FieldType.Delimited;
						parser.SetDelimiters(new string[] {","});
						// Leading and trailing spaces and tabs are kept, matching the writers that
						// quote such fields.
						parser.TrimWhiteSpace = false;

						while (parser.EndOfData == false) {
							// ReadFields handles quoted fields, so embedded commas, doubled quotes
							// and line breaks come back as one field.
							string[] line_data = parser.ReadFields();

							for (int i = 0; i < line_data.Length; i++) {
								// The writers' markers are turned back into a space or full-width
								// space before CRLF. The %SPC1%%%RN%% and %SPC2%%%RN%% forms also
								// become a single space plus CRLF.
								line_data[i] = line_data[i].Replace("%SPC1%\r\n", " \r\n");
								line_data[i] = line_data[i].Replace("%SPC2%\r\n", "　\r\n");
								line_data[i] = line_data[i].Replace("%SPC1%%%RN%%", " \r\n");
								line_data[i] = line_data[i].Replace("%SPC2%%%RN%%", "　\r\n");
							}

							arrayList.Add(line_data);

						}
					}
					// ファイルを閉じる
					parser.Close();
				}
			} catch (Exception) {
				MessageBox.Show("ＣＳＶファイルの読込みでエラーが発生しました", "エラー");
			}
			// After an error, the rows read before it are still returned.
			return arrayList;
		}

		/// <summary>
		/// ファイルから読込み
		/// </summary>
		/// <param name="FilePath"></param>
		/// <param name="array_size"></param>
		/// <returns></returns>
		public static ArrayList CSVRead(string FilePath, int array_size)
		{
			ArrayList arrayList = new ArrayList();
			try {
				if (File.Exists(FilePath)) {
					// Shift-JISで読み込む
					TextFieldParser parser = new TextFieldParser(
						FilePath, Encoding.GetEncoding(932));
					using (parser) {

						// フィールドが , で区切られているとする
						parser.TextFieldType = FieldType.Delimited;
						parser.SetDelimiters(new string[] {","});
						parser.TrimWhiteSpace = false;
						
						while (parser.EndOfData == false) {
							string[] line_data = parser.ReadFields();

							for (int i = 0; i < line_data.Length; i++) {
								line_data[i] = line_data[i].Replace("%SPC1%\r\n", " \r\n");
								line_data[i] = line_data[i].Replace("%SPC2%\r\n", "　\r\n");
							
								line_data[i] = line_data[i].Replace("%SPC1%%%RN%%", " \r\n");
								line_data[i] = line_data[i].Replace("%SPC2%%%RN%%", "　\r\n");
							}


							// Rows shorter than array_size are dropped. With array_size 3, the
							// line a,b is skipped while a,b,c,d is kept.
							if (line_data.Length >= array_size) {
								arrayList.Add(line_data);
							}

						}
					}
					// ファイルを閉じる
					parser.Close();
				}
			} catch (Exception) {
				MessageBox.Show("ファイルの読込みができません", "エラー");
			}
			return arrayList;
		}

		/// <summary>
		/// 改行二つの場合改行一つにする
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static string RN_MOZI(string str)
		{
			if (str == null) {
				return str;
			}
			// Replace works on non-overlapping matches, so the loop repeats until no pair of CRLFs
			// is left. Three CRLFs give %%RN%%%%RN%% followed by one CRLF, and two give %%RN%%
			// plus CRLF. Each pass lowers the CRLF count, so the loop ends.
			while (true) {
				if (str.IndexOf("\r\n\r\n") < 0) {
					break;
				}
				str = str.Replace("\r\n\r\n", "%%RN%%\r\n"); // 改行二つ
			}
			return str;
		}

		/// <summary>
		/// %%RN%%文字を改行に戻す
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static string MOZI_RN(string str)
		{
			if (str == null) {
				return str;
			}
			// This is the inverse of RN_MOZI: %%RN%% followed by CRLF becomes two CRLFs again.
			str = str.Replace("%%RN%%", "\r\n");

			return str;
		}
	}
}
