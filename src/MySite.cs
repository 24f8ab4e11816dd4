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
        public ArrayList siteArrayList2 = new ArrayList();
        public Hashtable siteHashTable = new Hashtable();

        private Config config = Config.GetInstance();
        private DataManager dataManager = DataManager.GetInstance();
        /// <summary>
        /// ロードメソッドです。
        /// </summary>
        public void Load()
        {
            // All three collections are cleared first, so calling Load again rebuilds them rather
            // than adding duplicate entries.
            this.siteArrayList.Clear();
            this.siteArrayList2.Clear();
            this.siteHashTable.Clear();
            // If the encrypted list file does not exist, the collections stay empty.
            if (File.Exists(this.config.configPath + @"data\param\st.ini.enc"))
            {
                // Decrypting writes a plain st.ini beside the encrypted file, and the reader below
                // opens that plain file.
                Encrypt.DecryptFile(this.config.configPath + @"data\param\st.ini.enc", "YOUR_SITE_LIST_PASSWORD");
                // Code page 932 is used for reading; Save writes with the same encoding, so the
                // two must stay in step.
                StreamReader streamReader = new StreamReader(this.config.configPath + @"data\param\st.ini", Encoding.GetEncoding(932));
                string s = streamReader.ReadToEnd();
                streamReader.Close();
                // Line feeds are removed and the text is split on carriage returns, so both CRLF
                // and lone CR line endings give one entry per line.
                s = s.Replace("\n", "");
                string[] array = s.Split(new char[]
                {
                    '\r'
                });
                string[] array2 = array;
                for (int i = 0; i < array2.Length; i++)
                {
                    string s2 = array2[i];
                    string text = s2.Trim();
                    // Each line is tab separated: field 0 is stored as the value in siteHashTable
                    // and field 1 is used as the key and the data id. Lines with fewer than three
                    // fields, including blank lines, are skipped.
                    string[] array3 = text.Split(new char[]
                    {
                        '\t'
                    });
                    if (array3.Length >= 3)
                    {
                        string text2 = array3[0];
                        string text3 = array3[1];
                        // siteArrayList keeps the whole trimmed line, so Save writes back every
                        // field unchanged.
                        this.siteArrayList.Add(text);
                        // The key is lower-cased, so lookups by field 1 ignore case. A repeated
                        // key keeps the value from the last line that has it.
                        this.siteHashTable[text3.ToLower()] = text2;
                        // GetDataDataArray returns an empty list rather than null when there is no
                        // data directory, so a site with no data still gets the "x" header row
                        // below.
                        ArrayList dataDataArray = this.dataManager.GetDataDataArray(text3);
                        if (dataDataArray != null)
                        {
                            // The header row has "x" in the index column; the rows after it carry
                            // the row index j and the first column of that data row.
                            this.siteArrayList2.Add(text + "\tx\t");
                            for (int j = 0; j < dataDataArray.Count; j++)
                            {
                                string[] array4 = (string[])dataDataArray[j];
                                if (array4.Length > 0)
                                {
                                    this.siteArrayList2.Add(string.Concat(new object[]
                                    {
                                        text,
                                        "\t",
                                        j,
                                        "\t",
                                        array4[0]
                                    }));
                                }
                                else
                                {
                                    // A data row with no columns still gets an index, with an
                                    // empty value after the last tab.
                                    this.siteArrayList2.Add(string.Concat(new object[]
                                    {
                                        text,
                                        "\t",
                                        j,
                                        "\t"
                                    }));
                                }
                            }
                        }
                    }
                }
                // The plain text copy is deleted once it has been read. If reading throws, this
                // line is not reached.
                File.Delete(this.config.configPath + @"data\param\st.ini");
            }
        }
        /// <summary>
        /// Saveメソッドです。
        /// </summary>
        public void Save()
        {
            // The lines are sorted ordinally before writing, so the saved order does not depend on
            // the order in which sites were added.
            string[] array = (string[])this.siteArrayList.ToArray(typeof(string));
            Array.Sort<string>(array);
            string text = "";
            for (int i = 0; i < array.Length; i++)
            {
                // Every line ends in CRLF, which Load splits back apart.
                text = text + array[i] + "\r\n";
            }
            string text2 = this.config.configPath + @"data\param";
            if (!Directory.Exists(text2))
            {
                Directory.CreateDirectory(text2);
            }
            // The file is overwritten, not appended to, and is written in code page 932 to match
            // Load.
            StreamWriter streamWriter = new StreamWriter(this.config.configPath + @"data\param\st.ini", false, Encoding.GetEncoding(932));
            streamWriter.Write(text);
            streamWriter.Close();
            Encrypt.EncryptFile(this.config.configPath + @"data\param\st.ini", "YOUR_SITE_LIST_PASSWORD");
            // Only the encrypted file is left on disk after saving.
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
            // A single shared instance; the constructor is private, so every caller works on the
            // same lists.
            return MySite.mysite;
        }

        /// <summary>
        /// インスタンスフィールド
        /// </summary>
        private static MySite mysite = new MySite();
    }
}
