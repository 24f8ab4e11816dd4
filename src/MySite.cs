/*
 * Holds the list of registered sites, read from and written to an encrypted st.ini under
 * data\param. Load decrypts the file, reads it as tab-separated lines and fills three collections:
 * the raw lines, a table from lowercased ID to name, and a second list that adds one entry for
 * each data row DataManager holds for that site. Save writes the raw lines back sorted, encrypts
 * them and deletes the plain copy. Callers share the one instance from GetInstance and use these
 * public collections directly.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace WebBrowser
{
    /// <summary>
    /// サイトManagerクラス
    /// </summary>
    public class MySite
    {

        public bool siteCheck;
        public ArrayList siteArrayList = new ArrayList();
        /// <summary>
        /// Holds two kinds of entry for each site. The first is the site line followed by a tab, x
        /// and a tab. After it comes one entry per data row: the line, a tab, the row index, a tab
        /// and the row's first cell, or nothing after the last tab when the row has no cells.
        /// </summary>
        public ArrayList siteArrayList2 = new ArrayList();
        public Hashtable siteHashTable = new Hashtable();

        private Config config = Config.GetInstance();
        private DataManager dataManager = DataManager.GetInstance();
        /// <summary>
        /// ロードメソッドです。
        /// </summary>
        public void Load()
        {
            // All three collections are cleared first, so they stay empty when st.ini.enc is
            // missing.
            this.siteArrayList.Clear();
            this.siteArrayList2.Clear();
            this.siteHashTable.Clear();
            if (File.Exists(this.config.configPath + @"data\param\st.ini.enc"))
            {
                Encrypt.DecryptFile(this.config.configPath + @"data\param\st.ini.enc", "YOUR_SITE_LIST_PASSWORD");
                StreamReader streamReader = new StreamReader(this.config.configPath + @"data\param\st.ini", Encoding.GetEncoding(932));
                string zenbuData = streamReader.ReadToEnd();
                streamReader.Close();
                // Dropping every LF and then splitting on CR handles both CR LF and CR-only line
                // ends. For example, a CR LF b CR LF becomes a, b and an empty trailing piece,
                // which the field check below skips.
                zenbuData = zenbuData.Replace("\n", "");
                string[] lines = zenbuData.Split(new char[]
                {
                    '\r'
                });
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i].Trim();
                    string[] fields = line.Split(new char[]
                    {
                        '\t'
                    });
                    // Lines with fewer than three tab-separated fields are skipped. Extra fields
                    // stay in the stored line.
                    if (fields.Length >= 3)
                    {
                        string SiteName = fields[0];
                        string SiteID = fields[1];
                        this.siteArrayList.Add(line);
                        // IDs are lowercased to form keys, so IDs that differ only in case share
                        // one name entry and the later line wins. siteArrayList still keeps both
                        // lines.
                        this.siteHashTable[SiteID.ToLower()] = SiteName;
                        ArrayList dataDataArray = this.dataManager.GetDataDataArray(SiteID);
                        if (dataDataArray != null)
                        {
                            this.siteArrayList2.Add(line + "\tx\t");
                            for (int j = 0; j < dataDataArray.Count; j++)
                            {
                                string[] row = (string[])dataDataArray[j];
                                if (row.Length > 0)
                                {
                                    // For example, row index 0 whose first cell is abc gives the
                                    // site line followed by a tab, 0, a tab and abc.
                                    this.siteArrayList2.Add(string.Concat(new object[]
                                    {
                                        line,
                                        "\t",
                                        j,
                                        "\t",
                                        row[0]
                                    }));
                                }
                                else
                                {
                                    this.siteArrayList2.Add(string.Concat(new object[]
                                    {
                                        line,
                                        "\t",
                                        j,
                                        "\t"
                                    }));
                                }
                            }
                        }
                    }
                }
                // The decrypted plain file is removed after reading, so only the encrypted copy
                // stays on disk.
                File.Delete(this.config.configPath + @"data\param\st.ini");
            }
        }
        /// <summary>
        /// Saveメソッドです。
        /// </summary>
        public void Save()
        {
            // ToArray(typeof(string)) needs every entry to be a string. The sort orders only the
            // file; siteArrayList itself keeps its order.
            string[] lines = (string[])this.siteArrayList.ToArray(typeof(string));
            Array.Sort<string>(lines);
            string zenbuData = "";
            for (int i = 0; i < lines.Length; i++)
            {
                // Each line ends with CR LF, which Load splits back into lines.
                zenbuData = zenbuData + lines[i] + "\r\n";
            }
            string dir = this.config.configPath + @"data\param";
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            StreamWriter streamWriter = new StreamWriter(this.config.configPath + @"data\param\st.ini", false, Encoding.GetEncoding(932));
            streamWriter.Write(zenbuData);
            streamWriter.Close();
            Encrypt.EncryptFile(this.config.configPath + @"data\param\st.ini", "YOUR_SITE_LIST_PASSWORD");
            File.Delete(this.config.configPath + @"data\param\st.ini");
        }
        /// <summary>
        /// プライベートコンストラクタです。
        /// </summary>
        private MySite()
        {
        }
        /// <summary>
        /// インスタンス取得
        /// </summary>
        /// <returns>設定インスタンス</returns>
        public static MySite GetInstance()
        {
            return MySite.mysite;
        }

        /// <summary>
        /// インスタンスフィールド
        /// </summary>
        private static MySite mysite = new MySite();
    }
}
