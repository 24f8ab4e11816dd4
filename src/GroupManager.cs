/*
 * Holds a shared list of group names and a name-to-id table in one instance reached through
 * GetInstance. Load decrypts an encrypted tab-separated file to a plaintext copy, reads it as code
 * page 932, fills both collections and deletes the copy. Save writes the list back in order, then
 * encrypts the result and deletes the plaintext. Paths are built by appending to
 * config.configPath, so that value has to end with a separator.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib;

namespace WebBrowser
{
	/// <summary>
	/// グループ管理情報処理
	/// </summary>
	public class GroupManager
	{
		private static GroupManager gManager = new GroupManager();
		public bool siteCheck;
		/// <summary>
		/// Keeps load order and any duplicate names, while groupHashTable holds one id per name:
		/// the last one read.
		/// </summary>
		public ArrayList groupArrayList = new ArrayList();
		public Hashtable groupHashTable = new Hashtable();

		private Config config = Config.GetInstance();

		//========================
		//　コンストラクタ
		//========================
		private GroupManager()
		{
		}

		//========================
		//　インスタンス判別
		//========================
		public static GroupManager GetInstance()
		{
			return gManager;
		}

		/// <summary>
		/// グループ管理情報データ読み込み
		/// </summary>
		public void Load()
		{
			// Cleared before the file check, so a missing file leaves both collections empty
			// rather than holding old data.
			this.groupArrayList.Clear();
			this.groupHashTable.Clear();

			//------------------------------
			//　グループ管理情報データ読み込み
			//　復号化後、読み込みをして最後はファイル削除
			//------------------------------
			if (File.Exists(config.configPath + @"data\param\gr.ini.enc") == true)
			{
				//----------------
				//　復号化
				//----------------
				Encrypt.DecryptFile(config.configPath + @"data\param\gr.ini.enc", "<file-encryption-password>");

				StreamReader sr = new StreamReader(config.configPath + @"data\param\gr.ini", Encoding.GetEncoding(932));
				string zenbuData = sr.ReadToEnd();
				sr.Close();
				// Dropping line feeds and splitting on carriage returns handles CRLF or CR line
				// ends; a file with only line feeds reads as one line.
				zenbuData = zenbuData.Replace("\n", "");

				//----- 行ごとに文字列を区切る -----
				foreach (string data in zenbuData.Split('\r'))
				{
					string datasData = data.Trim();
					//----- さらに、1行をタブでバラバラにして配列に格納する -----
					string[] val = datasData.Split('\t');
					// Lines with fewer than two tab fields, blank ones included, are skipped;
					// fields after the second are ignored.
					if ((val.Length) < 2)
					{
						continue;
					}

					string groupName = val[0];
					string groupId = val[1];

					//----- グループ管理データ処理 -----
					this.groupArrayList.Add(groupName);
					this.groupHashTable[groupName] = groupId;
				}

				//----------------
				//　ファイル削除
				//----------------
				File.Delete(config.configPath + @"data\param\gr.ini");
			}
			//------------------------------
			//　リストデータが無い場合
			//------------------------------
			else
			{
				return;
			}
		}

		/// <summary>
		/// グループ管理情報データ書き込み
		/// </summary>
		public void Save()
		{
			string zenbuData = "";
			//----- グループ管理データ処理 -----
			for (int i = 0; i < groupArrayList.Count; i++)
			{
				string groupName = groupArrayList[i].ToString();
				// A name missing from the table gives a null id, which is written as an empty
				// field.
				string groupId = (string)groupHashTable[groupName];
				zenbuData += groupName + "\t" + groupId + "\r\n";
			}

			string dir = config.configPath + @"data\param";
			if (Directory.Exists(dir) == false)
			{
				Directory.CreateDirectory(dir);
			}

			StreamWriter sw = new StreamWriter(config.configPath + @"data\param\gr.ini", false, Encoding.GetEncoding(932));
			sw.Write(zenbuData);
			sw.Close();
			//----- 暗号化 -----
			Encrypt.EncryptFile(config.configPath + @"data\param\gr.ini", "<file-encryption-password>");
			
			//----- 暗号化前のファイルを削除する -----
			File.Delete(config.configPath + @"data\param\gr.ini");
		}

	}
}
