/*
 * Loads site entries from an encrypted tab-separated file under the given base directory into one
 * shared instance. It decrypts the file to a plaintext copy, reads that copy as code page 932 and
 * deletes it afterwards. Each line with at least three fields is kept whole in siteArrayList. Its
 * lowercased second field maps to its first field in siteHashTable.
 */
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib;

namespace WebBrowser
{
	/// <summary>
	/// 辞典・マイ辞書管理情報処理
	/// </summary>
	public class ZitenMySite
	{
		private static ZitenMySite zitenMySite = new ZitenMySite();
		public bool siteCheck;
		public ArrayList siteArrayList = new ArrayList();
		public ArrayList siteArrayList2 = new ArrayList();
		public Hashtable siteHashTable = new Hashtable();

		private Config config = Config.GetInstance();

		//========================
		//　コンストラクタ
		//========================
		private ZitenMySite()
		{
		}

		//========================
		//　インスタンス判別
		//========================
		public static ZitenMySite GetInstance()
		{
			return zitenMySite;
		}

		/// <summary>
		/// 辞典・マイ辞書管理情報データ読み込み
		/// </summary>
		/// <param name="baseDir"></param>
		public void Load(string baseDir)
		{
			// All three collections are cleared before the file check, so a missing file leaves
			// them empty; siteArrayList2 is only cleared here.
			siteArrayList.Clear();
			siteArrayList2.Clear();
			siteHashTable.Clear();

			//------------------------------
			//　辞典・マイ辞書管理情報データ読み込み
			//　復号化後、読み込みをして最後はファイル削除
			//------------------------------
			if (File.Exists(baseDir + @"data\param\st.ini.enc") == true)
			{
				//----------------
				//　復号化
				//----------------
				Encrypt.DecryptFile(baseDir + @"data\param\st.ini.enc", "<file-encryption-password>");

				StreamReader sr = new StreamReader(baseDir + @"data\param\st.ini", Encoding.GetEncoding(932));
				string zenbuData = sr.ReadToEnd();
				sr.Close();
				zenbuData = zenbuData.Replace("\n", "");

				//----- 行ごとに文字列を区切る -----
				foreach (string data in zenbuData.Split('\r'))
				{
					string datasData = data.Trim();
					//----- さらに、1行をタブでバラバラにして配列に格納する -----
					string[] val = datasData.Split('\t');
					if ((val.Length) < 3)
					{
						continue;
					}

					string siteName = val[0];
					string siteUrl = val[1];

					//----- サイト管理データ処理 -----
					siteArrayList.Add(datasData);
					// Keys are lowercased, so URLs that differ only in case share one entry and
					// the last line read sets its name, while siteArrayList still keeps each line.
					siteHashTable[siteUrl.ToLower()] = siteName;
				}

				//----------------
				//　ファイル削除
				//----------------
				File.Delete(baseDir + @"data\param\st.ini");
			}
			//------------------------------
			//　リストデータが無い場合
			//------------------------------
			else
			{
				return;
			}
		}
	}
}
