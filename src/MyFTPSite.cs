/*
 * Keeps one shared, in-memory list of FTP site entries, each a tab-separated line, and persists it
 * to an encrypted file under the config path. Load decrypts that file to a plain Shift_JIS file
 * (code page 932), reads it, deletes it, and rebuilds the list and lookup table. Save writes the
 * list back the same way and encrypts it. Callers edit siteArrayList directly before calling Save.
 */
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

        /// <summary>
        /// Whole entry lines, in display and save order.
        /// </summary>
        public ArrayList siteArrayList = new ArrayList();
        /// <summary>
        /// Maps host+user+folder to host; Save never reads it, so it is only rebuilt by Load.
        /// </summary>
        public Hashtable siteHashTable = new Hashtable();

        private Config config = Config.GetInstance();
        /// <summary>
        /// ロードメソッドです。
        /// </summary>
        public void Load()
        {
            this.siteArrayList.Clear();
            this.siteHashTable.Clear();
            if (File.Exists(this.config.configPath + @"data\param\ftp.ini.enc"))
            {
                Encrypt.DecryptFile(this.config.configPath + @"data\param\ftp.ini.enc", "YOUR_FTP_LIST_PASSWORD");
                StreamReader streamReader = new StreamReader(this.config.configPath + @"data\param\ftp.ini", Encoding.GetEncoding(932));
                string zenbuData = streamReader.ReadToEnd();
                streamReader.Close();
                // Dropping LF and splitting on CR handles CRLF and CR line ends; an LF-only file
                // would become one long line.
                zenbuData = zenbuData.Replace("\n", "");
                foreach (string line in zenbuData.Split(new char[] { '\r' }))
                {
                    // 0 kind, 1 host, 2 user, 3 password, 4 folder, 5 passive, 6 password_off,
                    // optional 7 FTPS. The key joins host, user and folder, as FTPForm2 looks it up.
                    string entry = line.Trim();
                    string[] fields = entry.Split(new char[] { '\t' });
                    // Blank or short lines have fewer than seven fields and are skipped.
                    if (fields.Length >= 7)
                    {
                        this.siteArrayList.Add(entry);
                        // A duplicate key keeps the last host, but both entries stay in the list.
                        this.siteHashTable[fields[1] + fields[2] + fields[4]] = fields[1];
                    }
                }
                // Removes the decrypted plain copy so only the encrypted file remains.
                File.Delete(this.config.configPath + @"data\param\ftp.ini");
            }
        }
        /// <summary>
        /// Saveメソッドです。
        /// </summary>
        public void Save()
        {
            // Written in list order, not sorted, so moves made with ▲ and ▼ survive.
            string zenbuData = "";
            for (int i = 0; i < this.siteArrayList.Count; i++)
            {
                // Every entry, including the last, ends with CRLF, which Load's split tolerates.
                zenbuData = zenbuData + this.siteArrayList[i] + "\r\n";
            }
            string dir = this.config.configPath + @"data\param";
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            StreamWriter streamWriter = new StreamWriter(this.config.configPath + @"data\param\ftp.ini", false, Encoding.GetEncoding(932));
            streamWriter.Write(zenbuData);
            streamWriter.Close();
            // Encrypts the plain file just written; the next line deletes that plain copy.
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
            // The instance is created once when the class is first used.
            return MyFTPSite.myftpsite;
        }

        /// <summary>
        /// インスタンスフィールド
        /// </summary>
        private static MyFTPSite myftpsite = new MyFTPSite();
    }
}
