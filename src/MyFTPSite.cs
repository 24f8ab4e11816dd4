using System.Collections;
using System.IO;
using System.Text;

namespace WebBrowser
{
    /// <summary>
    /// ＦＴＰサーバManagerクラス
    /// </summary>
    public class MyFTPSite
    {

        public ArrayList siteArrayList = new ArrayList();
        public Hashtable siteHashTable = new Hashtable();

        private Config config = Config.GetInstance();
        /// <summary>
        /// ロードメソッドです。
        /// </summary>
        public void Load()
        {
            this.siteArrayList.Clear();
            this.siteHashTable.Clear();
            // With no file, both collections stay empty after the clears above.
            if (File.Exists(this.config.configPath + @"data\param\ftp.ini.enc"))
            {
                // Writes the plain ftp.ini beside the .enc file; it is deleted once read, and a
                // throw before that skips the delete.
                Encrypt.DecryptFile(this.config.configPath + @"data\param\ftp.ini.enc", "YOUR_FTP_LIST_PASSWORD");
                // Code page 932 (Shift_JIS), the same as Save, so a file round-trips unchanged.
                StreamReader streamReader = new StreamReader(this.config.configPath + @"data\param\ftp.ini", Encoding.GetEncoding(932));
                string s = streamReader.ReadToEnd();
                streamReader.Close();
                // Dropping "\n" lets "\r\n" and bare "\r" endings both split on '\r'.
                s = s.Replace("\n", "");
                foreach (string line in s.Split(new char[] { '\r' }))
                {
                    // 0 kind, 1 host, 2 user, 3 password, 4 folder, 5 passive, 6 password_off,
                    // optional 7 FTPS. The key joins host, user and folder, as FTPForm2 looks it up.
                    string text = line.Trim();
                    string[] array = text.Split(new char[] { '\t' });
                    // Blank lines, including the one after the final "\r\n", and lines with fewer
                    // than seven fields are skipped.
                    if (array.Length >= 7)
                    {
                        this.siteArrayList.Add(text);
                        // A repeated key keeps the later line's value in the table, while both
                        // lines stay in the list.
                        this.siteHashTable[array[1] + array[2] + array[4]] = array[1];
                    }
                }
                File.Delete(this.config.configPath + @"data\param\ftp.ini");
            }
        }
        /// <summary>
        /// Saveメソッドです。
        /// </summary>
        public void Save()
        {
            // Written in list order, not sorted, so moves made with ▲ and ▼ survive.
            string text = "";
            for (int i = 0; i < this.siteArrayList.Count; i++)
            {
                // Each line ends in "\r\n", which Load splits on.
                text = text + this.siteArrayList[i] + "\r\n";
            }
            string text2 = this.config.configPath + @"data\param";
            if (!Directory.Exists(text2))
            {
                Directory.CreateDirectory(text2);
            }
            StreamWriter streamWriter = new StreamWriter(this.config.configPath + @"data\param\ftp.ini", false, Encoding.GetEncoding(932));
            streamWriter.Write(text);
            streamWriter.Close();
            // The plain text is removed right after encryption, so only the .enc file is left once
            // this returns.
            Encrypt.EncryptFile(this.config.configPath + @"data\param\ftp.ini", "YOUR_FTP_LIST_PASSWORD");
            File.Delete(this.config.configPath + @"data\param\ftp.ini");
        }
        /// <summary>
        /// プライベートコンストラクタです。
        /// </summary>
        private MyFTPSite()
        {
        }
        /// <summary>
        /// インスタンス取得
        /// </summary>
        /// <returns>設定インスタンス</returns>
        public static MyFTPSite GetInstance()
        {
            // The instance is made once with the type, and every caller shares its collections.
            return MyFTPSite.myftpsite;
        }

        /// <summary>
        /// インスタンスフィールド
        /// </summary>
        private static MyFTPSite myftpsite = new MyFTPSite();
    }
}
