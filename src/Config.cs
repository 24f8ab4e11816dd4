/*
 * Keeps the application's settings in one shared object and persists them to an encrypted
 * key=value file in the Shift-JIS code page. The only instance is built when the class is first
 * touched, and its constructor loads the file at once, so every caller of GetInstance sees loaded
 * values. Save writes each setting as one CRLF-terminated "key=value" line to data\config.ini
 * under configPath, encrypts that file and deletes the plain copy. Load decrypts config.ini.enc
 * back to config.ini, parses it line by line and deletes the plain copy again. Reload runs Load on
 * the existing instance. Settings are strings, mostly numbers or flags kept as text.
 */
namespace WebBrowser
{
    using System;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// All settings are public mutable fields on one instance with no locking, so any caller can
    /// change a value in place. A change is written to disk only when Save is called, and it is
    /// lost if Reload runs first.
    /// </summary>
    public class Config
    {
        /// <summary>
        /// The numeric fields from here to window_y2 hold numbers as text ("0" by default), so
        /// callers must parse them. Load copies their text unchecked, and Save writes it back
        /// unchanged.
        /// </summary>
        public string loginname_off = "0";
        public string dataname_off = "0";
        public string password_off = "0";
        public string window_width = "0";
        public string window_height = "0";
        public string window_x = "0";
        public string window_y = "0";
        public string window_width2 = "0";
        public string window_height2 = "0";
        public string window_x2 = "0";
        public string window_y2 = "0";
        /// <summary>
        /// Neither Save nor Load touches this flag, so it always starts as false and lives only in
        /// memory.
        /// </summary>
        public bool IsOpenEvent;
        public string free_version = "1";
        /// <summary>
        /// version is not written by Save and not read by Load, so it always has this default
        /// value.
        /// </summary>
        public string version = "1.5";
        /// <summary>
        /// Load reads homeurl with GetValue, so an '=' inside a query string survives the round
        /// trip.
        /// </summary>
        public string homeurl = "http://www.yahoo.co.jp/";
        public string SelectedPath = ".";
        public string SelectedPath2 = ".";
        public string EmojiPath = "";
        public string GaibuPath1 = "";
        public string GaibuPath2 = "";
        public string GaibuPath3 = "";
        public string GaibuPath4 = "";
        public string GaibuPath5 = "";
        public string GaibuPath6 = "";
        public string GaibuPath7 = "";
        public string GaibuPath8 = "";
        public string GaibuPath10 = "";
        public string ftpKind = "";
        /// <summary>
        /// The four ftp defaults from here to ftpDir are display text, not real values, and they
        /// stay in place until the file supplies a line for the key.
        /// </summary>
        public string ftpHost = "ＦＴＰサーバ名(必須)";
        public string ftpUser = "ＦＴＰユーザ名(必須)";
        /// <summary>
        /// Load reads ftpPassword with GetValue, so a password containing '=' is kept whole. It is
        /// stored in the same file as every other setting and is protected only by the file
        /// encryption in Save.
        /// </summary>
        public string ftpPassword = "ＦＴＰパスワード(必須)";
        public string ftpDir = "/www など(必須)";
        public string ftpPassive = "";
        public string ftpFTPES = "0";
        public string httpUrl = "http://あなたのホムペのURL/";
        public string errorCount = "0";
        public string hpdelete_flg = "0";
        public string hpcreate_flg = "0";
        /// <summary>
        /// Line breaks inside this value are kept as the %%RN%% marker instead of CRLF, because a
        /// real CR would end the line in the config file and cut the value short on Load.
        /// </summary>
        public string htaccess = "AddType application/x-mpeg .amc%%RN%%AddType video/3gpp2 .3g2%%RN%%AddType video/3gpp .3gp%%RN%%AddType video/3gpp .3gpp%%RN%%";
        /// <summary>
        /// htaccess_tmp is not written by Save or read by Load, so it always starts equal to the
        /// htaccess default.
        /// </summary>
        public string htaccess_tmp = "AddType application/x-mpeg .amc%%RN%%AddType video/3gpp2 .3g2%%RN%%AddType video/3gpp .3gp%%RN%%AddType video/3gpp .3gpp%%RN%%";
        public string devID = "";
        public string afiID = "";
        public string accessID = "";
        public string assoID = "";
        public string adsense = "";
        public string adsense2 = "";
        public string google_htmlfile = "googleXXXX.html";
        /// <summary>
        /// The path is relative, so ".\data" resolves against the process's current directory when
        /// Save or Load runs, not against the executable's folder. Because field initializers run
        /// before the constructor body, this value is already set when the constructor calls Load.
        /// </summary>
        public string configPath = @".\";
        public string backupDir = @".\";
        public string timerKankaku = "";
        public string mainNoVisible = "0";
        public string SplitterDistance = "220";
        public string autoskip = "自動スキップを実行しない";
        /// <summary>
        /// Holds 27 entries: 10, 10 and 7 across the three rows. This array and iconArray_base are
        /// separate objects with the same contents, so changing one does not change the other, and
        /// Save and Load persist neither.
        /// </summary>
        public string[] iconArray = new string[] { 
            "薔薇（レッド）", "薔薇（ブルー）", "薔薇（パープル）", "薔薇（ライム）", "薔薇（イエロー）", "薔薇（アクア）", "薔薇（ホットピンク）", "薔薇（ブラック）", "携帯電話", "インターネット", 
            "ノート", "ハート", "パソコン", "ノートパソコン", "フォルダ", "ホームページ", "家", "YouTube", "ヤフー", "グーグル", 
            "楽天", "アマゾン", "モバイル", "ブログ", "メモ", "日記", "モモ"
         };
        public string[] iconArray_base = new string[] { 
            "薔薇（レッド）", "薔薇（ブルー）", "薔薇（パープル）", "薔薇（ライム）", "薔薇（イエロー）", "薔薇（アクア）", "薔薇（ホットピンク）", "薔薇（ブラック）", "携帯電話", "インターネット", 
            "ノート", "ハート", "パソコン", "ノートパソコン", "フォルダ", "ホームページ", "家", "YouTube", "ヤフー", "グーグル", 
            "楽天", "アマゾン", "モバイル", "ブログ", "メモ", "日記", "モモ"
         };
        /// <summary>
        /// The default holds CRLF line breaks and two placeholders in &lt;% %&gt; brackets. Save
        /// replaces each CR with %%RN%% and drops each LF, and it changes this field in place, so
        /// after the first Save the in-memory value carries markers instead of line breaks.
        /// </summary>
        public string google_sitemap = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>\r\n<urlset xmlns=\"http://www.google.com/schemas/sitemap/0.84\"\r\nxmlns:mobile=\"http://www.google.com/schemas/sitemap-mobile/1.0\">\r\n<url>\r\n<loc><%携帯サイトURL%></loc>\r\n<mobile:mobile/>\r\n<priority>1.0</priority>\r\n<changefreq>monthly</changefreq>\r\n<lastmod><%更新日%></lastmod>\r\n</url>\r\n</urlset>\r\n";
        public string SaveHPDir = "";
        /// <summary>
        /// Unlike configPath, this default is an absolute path. Load reads it with GetValue, so a
        /// stored path keeps any '=' it contains.
        /// </summary>
        public string SaveTmpDir = @"c:\norviro_tmp";
        public string htmlcreate_flg = "0";
        public string imgalt_flg = "1";
        public string csv_path = "";
        /// <summary>
        /// This is the only int setting besides the bool above. It is not saved or loaded, so it is
        /// always 2 at startup.
        /// </summary>
        public int dataminlenght = 2;
        public string usermail = "";
        public string MaxSize = "";
        public string IsUwagaki = "";
        public string sound_flg = "1";
        public string ZitenID = "";
        public string commonString1 = "";
        public string commonString2 = "";
        public string commonString3 = "";
        public string commonString4 = "";
        public string commonString5 = "";
        public string commonString6 = "";
        public string commonString7 = "";
        public string commonString8 = "";
        public string commonString9 = "";
        public string commonString10 = "";
        public string edit_window_width = "0";
        public string edit_window_height = "0";
        public string edit_window_x = "0";
        public string edit_window_y = "0";
        public string makeup_mode = "0";
        public string replace_string1 = "テキスト";
        public string replace_string2 = "共通テキスト";
        public string NoUseCommonGroupName = "";
        /// <summary>
        /// A timeout kept as text. Load copies it unchecked, so a non-numeric value reaches
        /// whichever code parses it.
        /// </summary>
        public string ftpTimeout = "60";
        public string predelete = "0";
        /// <summary>
        /// The static initializer builds the single instance the first time Config is used. Because
        /// the constructor calls Load, a missing or unreadable file shows a message box at that
        /// moment instead of throwing to the caller.
        /// </summary>
        private static Config config = new Config();

        /// <summary>
        /// The constructor is private, so the static field above holds the only instance.
        /// </summary>
        private Config()
        {
            // If data\config.ini.enc does not exist, Load reads nothing and every field keeps its
            // default.
            this.Load();
        }

        /// <summary>
        /// Each call returns the same object, so a change made through one caller is seen by all
        /// others.
        /// </summary>
        public static Config GetInstance()
        {
            return config;
        }

        /// <summary>
        /// Rebuilds a value from every part after the key, putting back the '=' signs that Split
        /// removed. For example, the line "adsense=a=b=c" splits into ["adsense","a","b","c"] and
        /// this returns "a=b=c". Keys read with strArray[1] instead keep only the text up to the
        /// second '=': "ftpDir=x=1" gives "x".
        /// </summary>
        private string GetValue(string[] data)
        {
            try
            {
                string str = "";
                for (int i = 1; i < data.Length; i++)
                {
                    // The separator goes before every part except the first, so the value gets
                    // back exactly one '=' between each pair of pieces and none at either end.
                    if (i > 1)
                    {
                        str = str + "=";
                    }
                    str = str + data[i];
                }
                return str;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
            // This is reached only after the catch, so a failed rebuild yields an empty value
            // instead of throwing to Load.
            return "";
        }

        /// <summary>
        /// Writes every persisted setting and then replaces the plain file with its encrypted form.
        /// Any failure, including a directory or encryption error, is caught and shown in a message
        /// box, so the caller gets no sign that saving failed.
        /// </summary>
        public void Save()
        {
            try
            {
                // Uses the static instance's configPath. Since the constructor is private and only
                // the static field creates an instance, this is the same object as this.
                string path = config.configPath + "data";
                // Creates data on first save. Load only checks for the .enc file, so the directory
                // need not exist before this.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                // false truncates any existing plain file. Load must read with the same code page,
                // 932, or non-ASCII text such as the Japanese defaults will not survive a round
                // trip.
                StreamWriter writer = new StreamWriter(path + @"\config.ini", false, Encoding.GetEncoding(932));
                // Load splits lines on CR, so every line ends in CRLF whatever the platform's newline.
                writer.NewLine = "\r\n";
                // Load matches lines by key, not by position, so the order of these lines can
                // change freely. Adding a setting needs a WriteLine here and a matching branch in
                // Load, or the value will be written but never read back.
                writer.WriteLine("loginname_off=" + this.loginname_off);
                writer.WriteLine("dataname_off=" + this.dataname_off);
                writer.WriteLine("password_off=" + this.password_off);
                writer.WriteLine("window_width=" + this.window_width);
                writer.WriteLine("window_x=" + this.window_x);
                writer.WriteLine("window_y=" + this.window_y);
                // Values are written raw, so a value that contains CR or LF is split across lines
                // on Load. The text after the break is then read as a separate line, and if it
                // holds an '=' it can set another key.
                writer.WriteLine("window_height=" + this.window_height);
                writer.WriteLine("window_width2=" + this.window_width2);
                writer.WriteLine("window_x2=" + this.window_x2);
                writer.WriteLine("window_y2=" + this.window_y2);
                writer.WriteLine("window_height2=" + this.window_height2);
                writer.WriteLine("free_version=" + this.free_version);
                writer.WriteLine("homeurl=" + this.homeurl);
                writer.WriteLine("SelectedPath=" + this.SelectedPath);
                writer.WriteLine("SelectedPath2=" + this.SelectedPath2);
                writer.WriteLine("EmojiPath=" + this.EmojiPath);
                writer.WriteLine("GaibuPath1=" + this.GaibuPath1);
                writer.WriteLine("GaibuPath2=" + this.GaibuPath2);
                writer.WriteLine("GaibuPath3=" + this.GaibuPath3);
                writer.WriteLine("GaibuPath4=" + this.GaibuPath4);
                writer.WriteLine("GaibuPath5=" + this.GaibuPath5);
                writer.WriteLine("GaibuPath6=" + this.GaibuPath6);
                writer.WriteLine("GaibuPath7=" + this.GaibuPath7);
                writer.WriteLine("GaibuPath8=" + this.GaibuPath8);
                writer.WriteLine("GaibuPath10=" + this.GaibuPath10);
                writer.WriteLine("ftpKind=" + this.ftpKind);
                writer.WriteLine("ftpHost=" + this.ftpHost);
                writer.WriteLine("ftpUser=" + this.ftpUser);
                writer.WriteLine("ftpPassword=" + this.ftpPassword);
                writer.WriteLine("ftpDir=" + this.ftpDir);
                writer.WriteLine("ftpPassive=" + this.ftpPassive);
                writer.WriteLine("ftpFTPES=" + this.ftpFTPES);
                writer.WriteLine("httpUrl=" + this.httpUrl);
                writer.WriteLine("errorCount=" + this.errorCount);
                writer.WriteLine("hpdelete_flg=" + this.hpdelete_flg);
                writer.WriteLine("hpcreate_flg=" + this.hpcreate_flg);
                // htaccess is written as stored. It already uses %%RN%% in place of line breaks,
                // which keeps it on one line.
                writer.WriteLine("htaccess=" + this.htaccess);
                writer.WriteLine("afiID=" + this.afiID);
                writer.WriteLine("devID=" + this.devID);
                writer.WriteLine("accessID=" + this.accessID);
                writer.WriteLine("assoID=" + this.assoID);
                writer.WriteLine("adsense=" + this.adsense);
                writer.WriteLine("adsense2=" + this.adsense2);
                writer.WriteLine("google_htmlfile=" + this.google_htmlfile);
                // CR becomes %%RN%% first and LF is then dropped, so each CRLF pair turns into a
                // single %%RN%%. A lone LF is removed with no marker, which joins the text on
                // either side of it.
                this.google_sitemap = this.google_sitemap.Replace("\r", "%%RN%%");
                this.google_sitemap = this.google_sitemap.Replace("\n", "");
                // Load matches this key but assigns nothing from it, so the written sitemap is not
                // restored into the field on the next start or Reload.
                writer.WriteLine("google_sitemap=" + this.google_sitemap);
                writer.WriteLine("SaveHPDir=" + this.SaveHPDir);
                writer.WriteLine("SaveTmpDir=" + this.SaveTmpDir);
                writer.WriteLine("htmlcreate_flg=" + this.htmlcreate_flg);
                writer.WriteLine("imgalt_flg=" + this.imgalt_flg);
                writer.WriteLine("backupDir=" + this.backupDir);
                writer.WriteLine("csv_path=" + this.csv_path);
                writer.WriteLine("usermail=" + this.usermail);
                writer.WriteLine("MaxSize=" + this.MaxSize);
                writer.WriteLine("IsUwagaki=" + this.IsUwagaki);
                writer.WriteLine("sound_flg=" + this.sound_flg);
                writer.WriteLine("ZitenID=" + this.ZitenID);
                writer.WriteLine("timerKankaku=" + this.timerKankaku);
                writer.WriteLine("autoskip=" + this.autoskip);
                writer.WriteLine("mainNoVisible=" + this.mainNoVisible);
                writer.WriteLine("SplitterDistance=" + this.SplitterDistance);
                writer.WriteLine("commonString1=" + this.commonString1);
                writer.WriteLine("commonString2=" + this.commonString2);
                writer.WriteLine("commonString3=" + this.commonString3);
                writer.WriteLine("commonString4=" + this.commonString4);
                writer.WriteLine("commonString5=" + this.commonString5);
                writer.WriteLine("commonString6=" + this.commonString6);
                writer.WriteLine("commonString7=" + this.commonString7);
                writer.WriteLine("commonString8=" + this.commonString8);
                writer.WriteLine("commonString9=" + this.commonString9);
                writer.WriteLine("commonString10=" + this.commonString10);
                writer.WriteLine("edit_window_width=" + this.edit_window_width);
                writer.WriteLine("edit_window_x=" + this.edit_window_x);
                writer.WriteLine("edit_window_y=" + this.edit_window_y);
                writer.WriteLine("edit_window_height=" + this.edit_window_height);
                writer.WriteLine("makeup_mode=" + this.makeup_mode);
                writer.WriteLine("replace_string1=" + this.replace_string1);
                writer.WriteLine("replace_string2=" + this.replace_string2);
                writer.WriteLine("NoUseCommonGroupName=" + this.NoUseCommonGroupName);
                writer.WriteLine("ftpTimeout=" + this.ftpTimeout);
                writer.WriteLine("predelete=" + this.predelete);
                // The writer must be closed before encryption so that all buffered lines are
                // flushed and the file is released for Encrypt to read.
                writer.Close();
                // Load expects the encrypted copy at config.ini.enc with the same password string.
                // A change to either the name or the password here needs the same change in Load.
                Encrypt.EncryptFile(path + @"\config.ini", "CONFIG_FILE_PASSWORD");
                // Deletes the plain copy so only the encrypted file stays on disk. If EncryptFile
                // throws, this line is skipped and the plain file remains.
                File.Delete(path + @"\config.ini");
            }
            catch (Exception exception)
            {
                // The error is shown and swallowed, so the fields keep their in-memory values and
                // the caller carries on as if saving had worked.
                MessageBox.Show("設定ファイルの保存に失敗しました。\r\n" + exception.Message, "エラー");
            }
        }

        /// <summary>
        /// Fields whose keys are absent from the file are not reset, so they keep whatever value
        /// they held before, which is the default on the first load and the current value on
        /// Reload.
        /// </summary>
        private void Load()
        {
            try
            {
                string path = this.configPath + "data";
                // Only the encrypted file is checked. A leftover plain config.ini without a .enc
                // file is ignored here.
                if (File.Exists(path + @"\config.ini.enc"))
                {
                    // Decrypting writes the plain text to config.ini, which the next line reads.
                    // The same file is deleted after parsing, so the plain copy exists only while
                    // Load runs.
                    Encrypt.DecryptFile(path + @"\config.ini.enc", "CONFIG_FILE_PASSWORD");
                    // Code page 932 matches the encoding Save writes with. A different encoding
                    // here would garble the Japanese defaults and any non-ASCII value.
                    StreamReader reader = new StreamReader(path + @"\config.ini", Encoding.GetEncoding(932));
                    string zenbuData = reader.ReadToEnd();
                    reader.Close();
                    // Dropping every LF and then splitting on CR turns each CRLF line from Save
                    // into one entry. For example, "a=1\r\nb=2\r\n" becomes "a=1\rb=2\r" and
                    // splits to ["a=1","b=2",""].
                    zenbuData = zenbuData.Replace("\n", "");
                    foreach (string line in zenbuData.Split(new char[] { '\r' }))
                    {
                        // Trim strips whitespace only from the ends of the line, so "ftpDir= /www"
                        // gives the value " /www" with its leading space. Every '=' splits, so
                        // "ftpDir=a=b" gives ["ftpDir","a","b"].
                        string[] strArray = line.Trim().Split('=');
                        // Lines with no '=', including the empty entry after the final CR, give
                        // one part and are skipped. A line "key=" gives ["key",""] and sets the
                        // field to an empty string.
                        if (strArray.Length >= 2)
                        {
                            // Keys are compared with ordinal, case-sensitive Equals, so "Homeurl"
                            // matches nothing and is ignored. When a key appears twice, the later
                            // line wins because each match overwrites the field.
                            if (strArray[0].Equals("loginname_off"))
                            {
                                // Keys read with strArray[1] keep only the text before a second
                                // '='. Keys read with GetValue keep the whole rest of the line.
                                this.loginname_off = strArray[1];
                            }
                            else if (strArray[0].Equals("dataname_off"))
                            {
                                this.dataname_off = strArray[1];
                            }
                            else if (strArray[0].Equals("password_off"))
                            {
                                this.password_off = strArray[1];
                            }
                            else if (strArray[0].Equals("window_width"))
                            {
                                this.window_width = strArray[1];
                            }
                            else if (strArray[0].Equals("window_height"))
                            {
                                this.window_height = strArray[1];
                            }
                            else if (strArray[0].Equals("window_x"))
                            {
                                this.window_x = strArray[1];
                            }
                            else if (strArray[0].Equals("window_y"))
                            {
                                this.window_y = strArray[1];
                            }
                            else if (strArray[0].Equals("window_width2"))
                            {
                                this.window_width2 = strArray[1];
                            }
                            else if (strArray[0].Equals("window_height2"))
                            {
                                this.window_height2 = strArray[1];
                            }
                            else if (strArray[0].Equals("window_x2"))
                            {
                                this.window_x2 = strArray[1];
                            }
                            else if (strArray[0].Equals("window_y2"))
                            {
                                this.window_y2 = strArray[1];
                            }
                            else if (strArray[0].Equals("free_version"))
                            {
                                this.free_version = strArray[1];
                            }
                            else if (strArray[0].Equals("homeurl"))
                            {
                                this.homeurl = this.GetValue(strArray);
                            }
                            else if (strArray[0].Equals("SelectedPath"))
                            {
                                this.SelectedPath = strArray[1];
                            }
                            else if (strArray[0].Equals("SelectedPath2"))
                            {
                                this.SelectedPath2 = strArray[1];
                            }
                            else if (strArray[0].Equals("EmojiPath"))
                            {
                                this.EmojiPath = strArray[1];
                            }
                            else if (strArray[0].Equals("GaibuPath1"))
                            {
                                this.GaibuPath1 = strArray[1];
                            }
                            else if (strArray[0].Equals("GaibuPath2"))
                            {
                                this.GaibuPath2 = strArray[1];
                            }
                            else if (strArray[0].Equals("GaibuPath3"))
                            {
                                this.GaibuPath3 = strArray[1];
                            }
                            else if (strArray[0].Equals("GaibuPath4"))
                            {
                                this.GaibuPath4 = strArray[1];
                            }
                            else if (strArray[0].Equals("GaibuPath5"))
                            {
                                this.GaibuPath5 = strArray[1];
                            }
                            else if (strArray[0].Equals("GaibuPath6"))
                            {
                                this.GaibuPath6 = strArray[1];
                            }
                            else if (strArray[0].Equals("GaibuPath7"))
                            {
                                this.GaibuPath7 = strArray[1];
                            }
                            else if (strArray[0].Equals("GaibuPath8"))
                            {
                                this.GaibuPath8 = strArray[1];
                            }
                            else if (strArray[0].Equals("GaibuPath10"))
                            {
                                this.GaibuPath10 = strArray[1];
                            }
                            else if (strArray[0].Equals("ftpKind"))
                            {
                                this.ftpKind = strArray[1];
                            }
                            else if (strArray[0].Equals("ftpHost"))
                            {
                                this.ftpHost = strArray[1];
                            }
                            else if (strArray[0].Equals("ftpUser"))
                            {
                                this.ftpUser = strArray[1];
                            }
                            else if (strArray[0].Equals("ftpPassword"))
                            {
                                // Through GetValue, a password line "ftpPassword=p=q" yields "p=q"
                                // rather than "p".
                                this.ftpPassword = this.GetValue(strArray);
                            }
                            else if (strArray[0].Equals("ftpDir"))
                            {
                                this.ftpDir = strArray[1];
                            }
                            else if (strArray[0].Equals("ftpPassive"))
                            {
                                this.ftpPassive = strArray[1];
                            }
                            else if (strArray[0].Equals("ftpFTPES"))
                            {
                                this.ftpFTPES = strArray[1];
                            }
                            else if (strArray[0].Equals("httpUrl"))
                            {
                                this.httpUrl = this.GetValue(strArray);
                            }
                            else if (strArray[0].Equals("errorCount"))
                            {
                                this.errorCount = strArray[1];
                            }
                            else if (strArray[0].Equals("hpdelete_flg"))
                            {
                                this.hpdelete_flg = strArray[1];
                            }
                            else if (strArray[0].Equals("hpcreate_flg"))
                            {
                                this.hpcreate_flg = strArray[1];
                            }
                            else if (strArray[0].Equals("htaccess"))
                            {
                                // The %%RN%% markers come back unchanged. Turning them into real
                                // line breaks is left to whatever code uses htaccess.
                                this.htaccess = this.GetValue(strArray);
                            }
                            else if (strArray[0].Equals("afiID"))
                            {
                                this.afiID = this.GetValue(strArray);
                            }
                            else if (strArray[0].Equals("devID"))
                            {
                                this.devID = this.GetValue(strArray);
                            }
                            else if (strArray[0].Equals("accessID"))
                            {
                                this.accessID = this.GetValue(strArray);
                            }
                            else if (strArray[0].Equals("assoID"))
                            {
                                this.assoID = this.GetValue(strArray);
                            }
                            else if (strArray[0].Equals("adsense"))
                            {
                                // The adsense values and the ID fields above are read with
                                // GetValue, so a snippet or ID that contains '=' is kept whole.
                                this.adsense = this.GetValue(strArray);
                            }
                            else if (strArray[0].Equals("adsense2"))
                            {
                                this.adsense2 = this.GetValue(strArray);
                            }
                            else if (strArray[0].Equals("google_htmlfile"))
                            {
                                this.google_htmlfile = strArray[1];
                            }
                            else if (!strArray[0].Equals("google_sitemap"))
                            {
                                if (strArray[0].Equals("SaveHPDir"))
                                {
                                    this.SaveHPDir = this.GetValue(strArray);
                                }
                                else if (strArray[0].Equals("SaveTmpDir"))
                                {
                                    // A path read here keeps any '=' through GetValue, while the
                                    // paths above such as SelectedPath and GaibuPath1 use
                                    // strArray[1] and are cut at a second '='.
                                    this.SaveTmpDir = this.GetValue(strArray);
                                }
                                else if (strArray[0].Equals("htmlcreate_flg"))
                                {
                                    this.htmlcreate_flg = this.GetValue(strArray);
                                }
                                else if (strArray[0].Equals("imgalt_flg"))
                                {
                                    this.imgalt_flg = this.GetValue(strArray);
                                }
                                else if (strArray[0].Equals("backupDir"))
                                {
                                    this.backupDir = this.GetValue(strArray);
                                }
                                else if (strArray[0].Equals("csv_path"))
                                {
                                    this.csv_path = this.GetValue(strArray);
                                }
                                else if (strArray[0].Equals("usermail"))
                                {
                                    this.usermail = this.GetValue(strArray);
                                }
                                else if (strArray[0].Equals("MaxSize"))
                                {
                                    this.MaxSize = this.GetValue(strArray);
                                }
                                else if (strArray[0].Equals("IsUwagaki"))
                                {
                                    this.IsUwagaki = this.GetValue(strArray);
                                }
                                else if (strArray[0].Equals("sound_flg"))
                                {
                                    this.sound_flg = this.GetValue(strArray);
                                }
                                else if (strArray[0].Equals("ZitenID"))
                                {
                                    this.ZitenID = this.GetValue(strArray);
                                }
                                else if (strArray[0].Equals("timerKankaku"))
                                {
                                    this.timerKankaku = this.GetValue(strArray);
                                }
                                else if (strArray[0].Equals("autoskip"))
                                {
                                    this.autoskip = this.GetValue(strArray);
                                }
                                else if (strArray[0].Equals("mainNoVisible"))
                                {
                                    this.mainNoVisible = this.GetValue(strArray);
                                }
                                else if (strArray[0].Equals("SplitterDistance"))
                                {
                                    // Unlike its neighbours, SplitterDistance is read with
                                    // strArray[1], so it keeps only the text up to a second '='.
                                    this.SplitterDistance = strArray[1];
                                }
                                else if (strArray[0].Equals("commonString1"))
                                {
                                    this.commonString1 = this.GetValue(strArray);
                                }
                                else if (strArray[0].Equals("commonString2"))
                                {
                                    this.commonString2 = this.GetValue(strArray);
                                }
                                else if (strArray[0].Equals("commonString3"))
                                {
                                    this.commonString3 = this.GetValue(strArray);
                                }
                                else if (strArray[0].Equals("commonString4"))
                                {
                                    this.commonString4 = this.GetValue(strArray);
                                }
                                else if (strArray[0].Equals("commonString5"))
                                {
                                    this.commonString5 = this.GetValue(strArray);
                                }
                                else if (strArray[0].Equals("commonString6"))
                                {
                                    this.commonString6 = this.GetValue(strArray);
                                }
                                else if (strArray[0].Equals("commonString7"))
                                {
                                    this.commonString7 = this.GetValue(strArray);
                                }
                                else if (strArray[0].Equals("commonString8"))
                                {
                                    this.commonString8 = this.GetValue(strArray);
                                }
                                else if (strArray[0].Equals("commonString9"))
                                {
                                    this.commonString9 = this.GetValue(strArray);
                                }
                                else if (strArray[0].Equals("commonString10"))
                                {
                                    this.commonString10 = this.GetValue(strArray);
                                }
                                else if (strArray[0].Equals("edit_window_width"))
                                {
                                    this.edit_window_width = strArray[1];
                                }
                                else if (strArray[0].Equals("edit_window_height"))
                                {
                                    this.edit_window_height = strArray[1];
                                }
                                else if (strArray[0].Equals("edit_window_x"))
                                {
                                    this.edit_window_x = strArray[1];
                                }
                                else if (strArray[0].Equals("edit_window_y"))
                                {
                                    this.edit_window_y = strArray[1];
                                }
                                else if (strArray[0].Equals("makeup_mode"))
                                {
                                    this.makeup_mode = strArray[1];
                                }
                                else if (strArray[0].Equals("replace_string1"))
                                {
                                    // Both replace strings use strArray[1], so a value such as
                                    // "a=b" is restored only as "a".
                                    this.replace_string1 = strArray[1];
                                }
                                else if (strArray[0].Equals("replace_string2"))
                                {
                                    this.replace_string2 = strArray[1];
                                }
                                else if (strArray[0].Equals("NoUseCommonGroupName"))
                                {
                                    // NoUseCommonGroupName is also read with strArray[1] and is
                                    // cut at any second '='.
                                    this.NoUseCommonGroupName = strArray[1];
                                }
                                else if (strArray[0].Equals("ftpTimeout"))
                                {
                                    this.ftpTimeout = strArray[1];
                                }
                                else if (strArray[0].Equals("predelete"))
                                {
                                    this.predelete = strArray[1];
                                }
                            }
                        }
                    }
                    // This runs only if parsing finishes. An exception earlier in the try jumps to
                    // the catch and skips this delete.
                    File.Delete(path + @"\config.ini");
                }
            }
            catch (Exception exception)
            {
                // The error is shown and swallowed. Fields assigned before the failure keep their
                // new values and the rest keep their old ones.
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Re-reads the file into the existing instance, so references held by callers see the new
        /// values. Keys missing from the file keep their in-memory values instead of going back to
        /// defaults, and any unsaved edits to keys that are in the file are overwritten.
        /// </summary>
        public void Reload()
        {
            this.Load();
        }
    }
}
