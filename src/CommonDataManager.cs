using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace WebBrowser
{
    /// <summary>
    /// 共通データManagerクラス
    /// </summary>
    public class CommonDataManager
    {
        /// <summary>
        /// 環境情報モジュール
        /// </summary>
        private Config config = Config.GetInstance();
        /// <summary>
        /// プライベートコンストラクタです。
        /// </summary>
        private CommonDataManager()
        {
        }
        /// <summary>
        /// インスタンス取得
        /// </summary>
        /// <returns>設定インスタンス</returns>
        public static CommonDataManager GetInstance()
        {
            // A single shared instance that reads the common tables under data\cm.
            return CommonDataManager.manager;
        }
        /// <summary>
        /// Loadメソッドです。
        /// </summary>
        /// <param name="id">共通データID</param>
        /// <returns>共通データリスト</returns>
        public ArrayList GetDataDataArray(string id)
        {
            // With no folder or no file, an empty list is returned, never null.
            string fileName = this.config.configPath + @"data\cm\" + id + "_data.csv";
            if (File.Exists(fileName + ".enc"))
            {
                try
                {
                    Encrypt.DecryptFile(fileName + ".enc", "YOUR_COMMON_DATA_PASSWORD");
                    ArrayList result = CSVUtil.CSVRead(fileName, this.config.dataminlenght);
                    File.Delete(fileName);
                    return result;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("データ読込エラー4:" + ex.Message);
                }
            }
            return new ArrayList();
        }
        /// <summary>
        /// インスタンスフィールド
        /// </summary>
        private static CommonDataManager manager = new CommonDataManager();
    }
}
