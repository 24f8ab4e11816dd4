/*
 * Keeps one CSV data list per story ID under data\st in the configured folder, with only an
 * encrypted copy left on disk between calls. SetDataDataArray writes the list, encrypts it and
 * deletes the plain file, or deletes both files when the list is empty. GetDataDataArray decrypts,
 * reads and deletes the plain file again. Both methods report errors in a message box instead of
 * throwing, and all callers share the one instance from GetInstance.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace WebBrowser
{
    /// <summary>
    /// ストーリーNo.Managerクラス
    /// </summary>
    public class DataManager
    {
        /// <summary>
        /// 環境情報モジュール
        /// </summary>
        private Config config = Config.GetInstance();
        /// <summary>
        /// プライベートコンストラクタです。
        /// </summary>
        private DataManager()
        {
        }
        /// <summary>
        /// インスタンス取得
        /// </summary>
        /// <returns>設定インスタンス</returns>
        public static DataManager GetInstance()
        {
            // The instance comes from the static field initializer, so every caller shares the
            // Config reference it took when it was built.
            return DataManager.manager;
        }
        /// <summary>
        /// Saveメソッドです。
        /// </summary>
        /// <param name="StoryID">ストーリーID</param>
        /// <param name="datadataList">アップロードデータリスト</param>
        public void SetDataDataArray(string StoryID, ArrayList datadataList)
        {
            try
            {
                // configPath is joined by plain concatenation, so it has to end with a path
                // separator for data\st to land inside it.
                string dir = this.config.configPath + @"data\st";
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                // An empty list removes the story's data completely by deleting both the plain and
                // the encrypted file, so a later load has nothing to decrypt. A null list throws
                // here and ends in the message box.
                if (datadataList.Count == 0)
                {
                    string fileName = this.config.configPath + @"data\st\" + StoryID + "_data.csv";
                    if (File.Exists(fileName))
                    {
                        File.Delete(fileName);
                    }
                    string encFileName = this.config.configPath + @"data\st\" + StoryID + "_data.csv.enc";
                    if (File.Exists(encFileName))
                    {
                        File.Delete(encFileName);
                    }
                }
                else
                {
                    string fileName = this.config.configPath + @"data\st\" + StoryID + "_data.csv";
                    CSVUtil.CSVWrite(fileName, datadataList);
                    // The loader looks for this file name plus .enc, so the encrypted copy has to
                    // sit beside the plain CSV under that name. The plain CSV is then deleted.
                    Encrypt.EncryptFile(this.config.configPath + @"data\st\" + StoryID + "_data.csv", "YOUR_SITE_DATA_PASSWORD");
                    File.Delete(fileName);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Loadメソッドです。
        /// </summary>
        /// <param name="StoryID">ストーリーID</param>
        /// <returns>アップロードデータリスト</returns>
        public ArrayList GetDataDataArray(string StoryID)
        {
            // If the data\st folder is missing, or any step below fails, the method returns a new
            // empty list.
            if (Directory.Exists(this.config.configPath + @"data\st"))
            {
                try
                {
                    string fileName = this.config.configPath + @"data\st\" + StoryID + "_data.csv";
                    if (File.Exists(this.config.configPath + @"data\st\" + StoryID + "_data.csv.enc"))
                    {
                        Encrypt.DecryptFile(this.config.configPath + @"data\st\" + StoryID + "_data.csv.enc", "YOUR_SITE_DATA_PASSWORD");
                    }
                    // With no .enc file, this reads whatever plain file is present. The result is
                    // returned only after the plain copy is deleted.
                    ArrayList result = CSVUtil.CSVRead(fileName, this.config.dataminlenght);
                    File.Delete(fileName);
                    return result;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("データ読込エラー3:" + ex.Message);
                }
            }
            return new ArrayList();
        }
        /// <summary>
        /// インスタンスフィールド
        /// </summary>
        private static DataManager manager = new DataManager();
    }
}
