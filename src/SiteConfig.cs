/*
 * Stores one site's FTP and editing settings as public string fields and moves them to and from a
 * per-site file under data\param in Config.configPath. Save writes key=value lines to
 * <DirName>_config.ini, passes it to Encrypt.EncryptFile and deletes the plain file. Load, when
 * <DirName>_config.ini.enc exists, decrypts it, parses the plain text back into the fields and
 * deletes that text again; Replace edits the decrypted text and re-encrypts it, and FileCopy
 * duplicates a site's encrypted file. A static instance is shared through GetInstance, though the
 * constructor is public too.
 */
using System;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace WebBrowser
{
    public class SiteConfig
    {
        /// <summary>
        /// configPath is read from this shared Config at each call, so Program.Main must have set
        /// it before any Save, Load, Replace or FileCopy.
        /// </summary>
        Config config = Config.GetInstance();
        #region ftp_install
        /// <summary>
        /// Several fields hold "0" or "1" rather than bool; the initial values here must stay the
        /// same as those in reset, which the constructor also applies.
        /// </summary>
        public string SiteName = "";
        public string ftpKind = "";
        public string ftpHost = "ＦＴＰサーバ名(必須)";
        public string ftpUser = "ＦＴＰユーザ名(必須)";
        public string ftpPassword = "ＦＴＰパスワード(必須)";
        public string ftpDir = "/www など(必須)";
        public string ftpPassive = "";
        public string ftpFTPES = "0";
        public string ftppassword_off = "0";
        public string open_url = "0";
        public string open_dir = "0";
        public string httpUrl = "http://";
        public string homepageDir = "";
        public string workDir = "";
        public string Copy_IsTxt = "0";
        public string Copy_IsPl = "0";
        public string Copy_IsHtml = "0";
        public string Copy_IsHtm = "0";
        public string Copy_IsPhp = "0";
        public string Copy_IsCgi = "0";
        public string Copy_Mode = "0";
        public string Upload_IsTxt = "0";
        public string Upload_IsPl = "0";
        public string Upload_IsHtml = "0";
        public string Upload_IsHtm = "0";
        public string Upload_IsPhp = "0";
        public string Upload_IsCgi = "0";
        public string Upload_Mode = "0";

        public string Replace_IsTxt = "1";
        public string Replace_IsPl = "1";
        public string Replace_IsHtml = "1";
        public string Replace_IsHtm = "1";
        public string Replace_IsPhp = "1";
        public string Replace_IsCgi = "1";
        public string Replace_Etc = "";
        public string FTP_Etc = "";
        public string SiteTagName = "テキスト";
        #endregion

        /// <summary>
        /// Created when the type is first used; Replace can swap it for a new instance, after which
        /// GetInstance returns the new one.
        /// </summary>
        private static SiteConfig siteConfig = new SiteConfig();

        public SiteConfig()
        {
            reset();
        }

        //インスタンス取得
        public static SiteConfig GetInstance()
        {
            return siteConfig;
        }
        /// <summary>
        /// Rejoins every item after the first '=' so a value containing '=' survives the split in
        /// Load; e.g. 'ftpPassword=a=b' splits into 'ftpPassword', 'a', 'b' and gives 'a=b'. Load
        /// calls it only with at least two items.
        /// </summary>
        string GetValue(string[] data)
        {
            string strrtn = "";
            for (int i = 1; i < data.Length; i++)
            {
                if (i > 1)
                {
                    strrtn += "=";
                }
                strrtn += data[i];
            }
            return strrtn;
        }


        /// <summary>
        /// DirName becomes part of the file name, so each site has its own file under data\param.
        /// </summary>
        public void Save(string DirName)
        {
            try
            {
                string configPath = config.configPath + "data";

                // Creates data\param on first save; CreateDirectory also makes a missing data
                // folder on the way.
                if (!System.IO.Directory.Exists(configPath+"\\param"))
                {
                    System.IO.Directory.CreateDirectory(configPath + "\\param");
                }

                // false overwrites any earlier plain file; text is written in code page 932, the
                // same one Load and Replace read with.
                System.IO.StreamWriter sw = new System.IO.StreamWriter(configPath + "\\param\\" + DirName + "_config.ini", false, Encoding.GetEncoding(932));
                // Load splits lines on CR, so every line ends in CRLF whatever the platform's newline.
                sw.NewLine = "\r\n";
                #region ftp_install
                // Line order does not matter to Load, which matches by key, but a value must hold
                // no line break, or its remainder is read as a separate line.
                sw.WriteLine("SiteName="+SiteName);
                sw.WriteLine("ftpKind=" + ftpKind);
                sw.WriteLine("ftpHost=" + ftpHost);
                sw.WriteLine("ftpUser=" + ftpUser);
                sw.WriteLine("ftpPassword=" + ftpPassword);
                sw.WriteLine("ftpDir=" + ftpDir);
                sw.WriteLine("ftpPassive=" + ftpPassive);
                sw.WriteLine("ftpFTPES=" + ftpFTPES);
                sw.WriteLine("ftppassword_off=" + ftppassword_off);
                sw.WriteLine("httpUrl=" + httpUrl);
                sw.WriteLine("homepageDir=" + homepageDir);
                sw.WriteLine("workDir=" + workDir);
                sw.WriteLine("open_url=" + open_url);
                sw.WriteLine("open_dir=" + open_dir);
                sw.WriteLine("Copy_IsTxt=" + Copy_IsTxt);
                sw.WriteLine("Copy_IsPl=" + Copy_IsPl);
                sw.WriteLine("Copy_IsHtml=" + Copy_IsHtml);
                sw.WriteLine("Copy_IsHtm=" + Copy_IsHtm);
                sw.WriteLine("Copy_IsPhp=" + Copy_IsPhp);
                sw.WriteLine("Copy_IsCgi=" + Copy_IsCgi);
                sw.WriteLine("Copy_Mode=" + Copy_Mode);
                sw.WriteLine("Upload_IsTxt=" + Upload_IsTxt);
                sw.WriteLine("Upload_IsPl=" + Upload_IsPl);
                sw.WriteLine("Upload_IsHtml=" + Upload_IsHtml);
                sw.WriteLine("Upload_IsHtm=" + Upload_IsHtm);
                sw.WriteLine("Upload_IsPhp=" + Upload_IsPhp);
                sw.WriteLine("Upload_IsCgi=" + Upload_IsCgi);
                sw.WriteLine("Upload_Mode=" + Upload_Mode);
                sw.WriteLine("Replace_IsTxt=" + Replace_IsTxt);
                sw.WriteLine("Replace_IsPl=" + Replace_IsPl);
                sw.WriteLine("Replace_IsHtml=" + Replace_IsHtml);
                sw.WriteLine("Replace_IsHtm=" + Replace_IsHtm);
                sw.WriteLine("Replace_IsPhp=" + Replace_IsPhp);
                sw.WriteLine("Replace_IsCgi=" + Replace_IsCgi);
                sw.WriteLine("Replace_Etc=" + Replace_Etc);
                sw.WriteLine("FTP_Etc=" + FTP_Etc);
                sw.WriteLine("SiteTagName="+SiteTagName);
    #endregion
                // Closing flushes the text to disk before Encrypt.EncryptFile reads the file.
                sw.Close();

                //暗号化処理
                Encrypt.EncryptFile(configPath + "\\param\\" + DirName + "_config.ini", "CONFIG_ENCRYPTION_PASSWORD");

                //ファイル削除
                System.IO.File.Delete(configPath + "\\param\\" + DirName + "_config.ini");
            }
            catch (Exception ex)
            {
                // A failure at any step lands here and the later steps are skipped, so when
                // writing fails the earlier encrypted file is left as it was.
                MessageBox.Show("設定ファイルの保存に失敗しました。\r\n" + ex.Message, "エラー");
            }
        }
        public void Load(string DirName)
        {
            string configPath = config.configPath + "data";
            System.IO.StreamReader sr = null;
            try
            {
                // Clears the previous site's values before reading.
                reset();
                // With no encrypted file for DirName the fields keep the reset values and no
                // message is shown.
                if (System.IO.File.Exists(configPath + "\\param\\" + DirName + "_config.ini.enc"))
                {
                    Encrypt.DecryptFile(configPath + "\\param\\" + DirName + "_config.ini.enc", "CONFIG_ENCRYPTION_PASSWORD");

                    // Reads the plain text produced by the decryption step; if that file is
                    // missing, the reader throws into the catch below.
                    sr = new System.IO.StreamReader(configPath + "\\param\\" + DirName + "_config.ini", Encoding.GetEncoding(932)); //932で指定すればいいよ
                    string all = sr.ReadToEnd(); //全読み込み
                    sr.Close();
                    #region ftp_read
                    //文字列をリストに分解
                    all = all.Replace("\n", "");
                    // Removing LF and splitting on CR handles both CRLF and CR-only text, but
                    // LF-only text would become one long line, parsed as the first key with the
                    // rest of the file in its value.
                    foreach (string str in all.Split('\r'))
                    {
                        // Trim drops spaces around the line; a line with no '=', such as the empty
                        // one after the last line break, gives one item and is skipped, while
                        // 'ftpKind=' gives an empty value. Keys compare case-sensitively, unknown
                        // keys are ignored and a repeated key keeps its last value.
                        string[] data = str.Trim().Split(new char[] { '=' });
                        if (data.Length >= 2)
                        {
                            if (data[0].Equals("SiteName"))
                            {
                                // SiteName, ftpPassword and httpUrl go through GetValue, so any
                                // '=' inside them is kept.
                                SiteName = GetValue(data);
                            }
                            else if (data[0].Equals("ftpKind"))
                            {
                                // Keys other than SiteName, ftpPassword and httpUrl take only the
                                // text up to a second '=', e.g. 'ftpDir=/a=b' loads as '/a'.
                                ftpKind = data[1];
                            }
                            else if (data[0].Equals("ftpHost"))
                            {
                                ftpHost = data[1];
                            }
                            else if (data[0].Equals("ftpUser"))
                            {
                                ftpUser = data[1];
                            }
                            else if (data[0].Equals("ftpPassword"))
                            {
                                ftpPassword = GetValue(data);
                            }
                            else if (data[0].Equals("ftpDir"))
                            {
                                ftpDir = data[1];
                            }
                            else if (data[0].Equals("ftpPassive"))
                            {
                                ftpPassive = data[1];
                            }
                            else if (data[0].Equals("ftpFTPES"))
                            {
                                ftpFTPES = data[1];
                            }
                            else if (data[0].Equals("ftppassword_off"))
                            {
                                ftppassword_off = data[1];
                            }
                            else if (data[0].Equals("open_url"))
                            {
                                open_url = data[1];
                            }
                            else if (data[0].Equals("open_dir"))
                            {
                                open_dir = data[1];
                            }
                            else if (data[0].Equals("httpUrl"))
                            {
                                httpUrl = GetValue(data);
                            }
                            else if (data[0].Equals("homepageDir"))
                            {
                                homepageDir = data[1];
                            }
                            else if (data[0].Equals("workDir"))
                            {
                                workDir = data[1];
                            }
                            else if (data[0].Equals("Copy_IsTxt"))
                            {
                                Copy_IsTxt = data[1];
                            }
                            else if (data[0].Equals("Copy_IsPl"))
                            {
                                Copy_IsPl = data[1];
                            }
                            else if (data[0].Equals("Copy_IsHtml"))
                            {
                                Copy_IsHtml = data[1];
                            }
                            else if (data[0].Equals("Copy_IsHtm"))
                            {
                                Copy_IsHtm = data[1];
                            }
                            else if (data[0].Equals("Copy_IsPhp"))
                            {
                                Copy_IsPhp = data[1];
                            }
                            else if (data[0].Equals("Copy_IsCgi"))
                            {
                                Copy_IsCgi = data[1];
                            }
                            else if (data[0].Equals("Copy_Mode"))
                            {
                                Copy_Mode = data[1];
                            }
                            else if (data[0].Equals("Upload_IsTxt"))
                            {
                                Upload_IsTxt = data[1];
                            }
                            else if (data[0].Equals("Upload_IsPl"))
                            {
                                Upload_IsPl = data[1];
                            }
                            else if (data[0].Equals("Upload_IsHtml"))
                            {
                                Upload_IsHtml = data[1];
                            }
                            else if (data[0].Equals("Upload_IsHtm"))
                            {
                                Upload_IsHtm = data[1];
                            }
                            else if (data[0].Equals("Upload_IsPhp"))
                            {
                                Upload_IsPhp = data[1];
                            }
                            else if (data[0].Equals("Upload_IsCgi"))
                            {
                                Upload_IsCgi = data[1];
                            }
                            else if (data[0].Equals("Upload_Mode"))
                            {
                                Upload_Mode = data[1];
                            }
                            else if (data[0].Equals("Replace_IsTxt"))
                            {
                                Replace_IsTxt = data[1];
                            }
                            else if (data[0].Equals("Replace_IsPl"))
                            {
                                Replace_IsPl = data[1];
                            }
                            else if (data[0].Equals("Replace_IsHtml"))
                            {
                                Replace_IsHtml = data[1];
                            }
                            else if (data[0].Equals("Replace_IsHtm"))
                            {
                                Replace_IsHtm = data[1];
                            }
                            else if (data[0].Equals("Replace_IsPhp"))
                            {
                                Replace_IsPhp = data[1];
                            }
                            else if (data[0].Equals("Replace_IsCgi"))
                            {
                                Replace_IsCgi = data[1];
                            }
                            else if (data[0].Equals("Replace_Etc"))
                            {
                                Replace_Etc = data[1];
                            }
                            else if (data[0].Equals("FTP_Etc"))
                            {
                                FTP_Etc = data[1];
                            }
                            else if (data[0].Equals("SiteTagName"))
                            {
                                SiteTagName = data[1];
                            }
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                // Values parsed before the failure are kept; the rest stay at their reset values.
                MessageBox.Show("設定ファイルの読込みに失敗しました。\r\n" + ex.Message, "エラー");
            }
            finally
            {
                //ファイルを閉じる
                if (sr != null)
                {
                    try
                    {
                        // sr was already closed after reading; this second Close only matters when
                        // ReadToEnd threw.
                        sr.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            try
            {
                // The plain copy is removed whether or not parsing succeeded, and any error in
                // removing it is dropped.
                if (System.IO.File.Exists(configPath + "\\param\\" + DirName + "_config.ini"))
                {
                    System.IO.File.Delete(configPath + "\\param\\" + DirName + "_config.ini");
                }
            }
            catch (Exception)
            {
            }
        }

        //設定ファイルのコピー
        public void FileCopy(string BaseFile, string NewFile)
        {
            string configPath = config.configPath + "data";
            // File.Copy without overwrite throws when NewFile already has a file, and nothing here
            // catches it, so the caller receives the exception.
            System.IO.File.Copy(configPath + "\\param\\" + BaseFile + "_config.ini.enc", configPath + "\\param\\" + NewFile + "_config.ini.enc");
        }

        //パラメータ初期化
        private void reset()
        {
            // Restores every field to its initial value, so a site without a file keeps nothing
            // of the site loaded before it.
            SiteName = "";
            ftpKind = "";
            ftpHost = "ＦＴＰサーバ名(必須)";
            ftpUser = "ＦＴＰユーザ名(必須)";
            ftpPassword = "ＦＴＰパスワード(必須)";
            ftpDir = "/www など(必須)";
            ftpPassive = "";
            ftpFTPES = "0";
            ftppassword_off = "0";
            httpUrl = "http://";
            homepageDir = "";
            workDir = "";
            open_url = "0";
            open_dir = "0";
            Copy_IsTxt = Copy_IsPl = Copy_IsHtml = Copy_IsHtm = Copy_IsPhp = Copy_IsCgi = Copy_Mode = "0";
            Upload_IsTxt = Upload_IsPl = Upload_IsHtml = Upload_IsHtm = Upload_IsPhp = Upload_IsCgi = Upload_Mode = "0";
            // The Replace flags start at "1", while the Copy and Upload flags start at "0".
            Replace_IsTxt = Replace_IsPl = Replace_IsHtml = Replace_IsHtm = Replace_IsPhp = Replace_IsCgi = "1";
            Replace_Etc = "";
            FTP_Etc = "";
            SiteTagName = "テキスト";
        }

        //文字置き換え保存
        public void Replace(string DirName, string str1, string str2)
        {
            // Works on raw text, not by key: every occurrence of str1 in the whole file changes,
            // key names included, so a short str1 can rename a key that Load will then ignore.
            string configPath = config.configPath + "data";
            if (System.IO.File.Exists(configPath + "\\param\\" + DirName + "_config.ini.enc"))
            {
                //復号化処理
                Encrypt.DecryptFile(configPath + "\\param\\" + DirName + "_config.ini.enc", "CONFIG_ENCRYPTION_PASSWORD");

                System.IO.StreamReader sr = new System.IO.StreamReader(configPath + "\\param\\" + DirName + "_config.ini", Encoding.GetEncoding(932));
                string TempString = sr.ReadToEnd();
                sr.Close();
                sr = null;

                TempString = TempString.Replace(str1, str2);

                System.IO.StreamWriter sw = new System.IO.StreamWriter(configPath + "\\param\\" + DirName + "_config.ini", false, Encoding.GetEncoding(932));
                // WriteLine adds a line break after the text; Load drops the resulting empty line.
                sw.WriteLine(TempString);
                sw.Close();

                //暗号化処理
                Encrypt.EncryptFile(configPath + "\\param\\" + DirName + "_config.ini", "CONFIG_ENCRYPTION_PASSWORD");

                //ファイル削除
                System.IO.File.Delete(configPath + "\\param\\" + DirName + "_config.ini");

            }
            else
            {
                // With no file for DirName nothing is written; the shared instance is replaced by
                // a fresh one holding defaults, and references taken earlier from GetInstance keep
                // the old object.
                siteConfig = new SiteConfig();
            }
        }

        /// <summary>
        /// Returns false when str occurs anywhere inside an inhibited key name, e.g. 'Site', 'Name'
        /// or 'SiteName'; an empty str also gives false, because IndexOf of an empty string returns
        /// 0.
        /// </summary>
        public bool IsReplaceOK(string str)
        {
            string[] inhibited = { "SiteName" };

            foreach (string val in inhibited)
            {
                if (val.IndexOf(str) >= 0)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
