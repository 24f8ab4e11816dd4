using System;
using System.Collections;

namespace WebBrowser
{
	/// <summary>
	/// ストーリーのヘッダ（テキスト列の定義）を扱うマネージャ
	/// Row k of a story's head table describes text column k of its data rows (cell k + 2): cell 0
	/// is the number of the story's text step it fills, cell 1 its maximum size.
	/// </summary>
	public class HeadManager
	{
		private static HeadManager manager = new HeadManager();
		private Config config = Config.GetInstance();
		private ArrayList headArray = new ArrayList();
		private HeadManager(){}

		/// <summary>
		///  HeadManagerのインスタンスを取得するStaticメソッド
		/// </summary>
		public static HeadManager GetInstance()
		{
			return manager;
		}

		/// <summary>
		///  ストーリーのヘッダを読込む。ファイルが無い時は空になる。
		/// </summary>
		public void LoadHeadData(string StoryID)
		{
			headArray = new ArrayList();
			string path = config.configPath + @"data\st\" + StoryID + "_head.csv";
			if(System.IO.File.Exists(path + ".enc"))
			{
				Encrypt.DecryptFile(path + ".enc", @"ENCRYPTION_PASSWORD");
				headArray = CSVUtil.CSVRead(path);
				System.IO.File.Delete(path);
			}
		}

		/// <summary>
		///  テキストstep番号から、それを埋めるテキスト列番号を取得。無い時は-1
		/// </summary>
		public int GetStnum_Textnum(int stnum)
		{
			for(int i = 0;i<headArray.Count;i++)
			{
				String[] cols = (String[])headArray[i];
				if(cols.Length >= 1 && ("" + stnum).Equals(cols[0].Trim()))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		///  テキスト列番号から最大サイズを取得。無い時、数値でない時は0
		/// </summary>
		public int GetTextnum_Maxsize(int textnum)
		{
			int size = 0;
			if(textnum >= 0 && textnum < headArray.Count)
			{
				String[] cols = (String[])headArray[textnum];
				if(cols.Length >= 2 && int.TryParse(cols[1].Trim(), out size))
				{
					return size;
				}
			}
			return 0;
		}
	}
}
