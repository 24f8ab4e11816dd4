/*
 * Keeps a homepage date and an upload date for each site ID, read from data\log.csv, and writes
 * that file back. LoadOldData clears both tables and refills them from the file. GetHompeDate and
 * GetUploadDate read only these tables, so they show what the last load found. Save reloads the
 * file, merges each listed site's new values over the old ones, rewrites the whole file with a
 * header row and reloads again so the tables match the disk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualBasic.FileIO;

namespace WebBrowser
{
    /// <summary>
    /// ログManagerクラス
    /// </summary>
    public class LogManager
    {
        /// <summary>
        /// SiteDataTable_Hompeフィールド
        /// </summary>
        Hashtable SiteDataTable_Hompe = new Hashtable();
        /// <summary>
        /// SiteDataTable_Uploadフィールド
        /// </summary>
        Hashtable SiteDataTable_Upload = new Hashtable();
        /// <summary>
        /// インスタンスです。
        /// </summary>
        private LogManager log = GetInstance();
        /// <summary>
        /// 環境情報モジュール
        /// </summary>
        private Config config = Config.GetInstance();
        /// <summary>
        /// プライベートコンストラクタです。
        /// </summary>
        private LogManager()
        {
        }
        /// <summary>
        /// インスタンス取得
        /// </summary>
        /// <returns>設定インスタンス</returns>
        public static LogManager GetInstance()
        {
            return LogManager.instance;
        }
        /// <summary>
        /// GetHompeDate
        /// </summary>
        /// <param name="SiteID">サイトID</param>
        /// <returns>結果です。</returns>
        public string GetHompeDate(string SiteID)
        {
            // A site with no entry or an empty value shows なし. A longer value is cut to its first
            // 25 characters, so a 30-character value returns characters 0 through 24.
            string str = (string)this.SiteDataTable_Hompe[SiteID];
            if (str == null || "".Equals(str))
            {
                return "なし";
            }
            if (str.Length > 25)
            {
                str = str.Substring(0, 25);
            }
            return str;
        }
        /// <summary>
        /// GetUploadDate
        /// </summary>
        /// <param name="SiteID">サイトID</param>
        /// <returns>結果です。</returns>
        public string GetUploadDate(string SiteID)
        {
            // Follows the same rules as GetHompeDate, applied to the upload table filled from the
            // fourth column.
            string str = (string)this.SiteDataTable_Upload[SiteID];
            if (str == null || "".Equals(str))
            {
                return "なし";
            }
            if (str.Length > 25)
            {
                str = str.Substring(0, 25);
            }
            return str;
        }
        /// <summary>
        /// Reflesh
        /// </summary>
        public void Reflesh()
        {
            // Rereads log.csv and ignores the returned flag, so a read error is seen only in the
            // message box.
            this.LoadOldData();
        }
        /// <summary>
        /// LoadOldData
        /// </summary>
        /// <returns>false when log.csv could not be read to its end.</returns>
        public bool LoadOldData()
        {
            TextFieldParser textFieldParser = null;
            try
            {
                string dir = this.config.configPath + "data";
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                // Both tables are cleared before the file is checked, so a missing log.csv leaves
                // them empty and the method still returns true.
                this.SiteDataTable_Hompe.Clear();
                this.SiteDataTable_Upload.Clear();
                if (File.Exists(dir + "\\log.csv"))
                {
                    // The file is read as code page 932 (Shift_JIS), split on commas, with quoted
                    // fields allowed and whitespace trimmed.
                    textFieldParser = new TextFieldParser(dir + "\\log.csv", Encoding.GetEncoding(932));
                    textFieldParser.TextFieldType = FieldType.Delimited;
                    textFieldParser.Delimiters = new string[]
					{
						","
					};
                    textFieldParser.HasFieldsEnclosedInQuotes = true;
                    textFieldParser.TrimWhiteSpace = true;
                    while (!textFieldParser.EndOfData)
                    {
                        string[] fields = textFieldParser.ReadFields();
                        // Column 0, the site name, is not kept. A three-field row sets only the
                        // homepage date. A row of four or more fields sets both dates and ignores
                        // the rest, and shorter rows are skipped. The header row that Save writes
                        // also has four fields, so it is stored under the key サイトID.
                        if (fields.Length == 3)
                        {
                            string SiteID = fields[1];
                            string hompeDate = fields[2];
                            // When a site ID appears on several rows, the last row wins.
                            if (this.SiteDataTable_Hompe.Contains(SiteID))
                            {
                                this.SiteDataTable_Hompe.Remove(SiteID);
                            }
                            this.SiteDataTable_Hompe[SiteID] = hompeDate;
                        }
                        else
                        {
                            if (fields.Length >= 4)
                            {
                                string SiteID = fields[1];
                                string hompeDate = fields[2];
                                string uploadDate = fields[3];
                                if (this.SiteDataTable_Hompe.Contains(SiteID))
                                {
                                    this.SiteDataTable_Hompe.Remove(SiteID);
                                }
                                this.SiteDataTable_Hompe[SiteID] = hompeDate;
                                if (this.SiteDataTable_Upload.Contains(SiteID))
                                {
                                    this.SiteDataTable_Upload.Remove(SiteID);
                                }
                                this.SiteDataTable_Upload[SiteID] = uploadDate;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the user rather than thrown; the result tells that the
                // tables hold only part of the file.
                MessageBox.Show(ex.Message);
                return false;
            }
            finally
            {
                // The parser is closed on every path, including after an exception partway through
                // the file.
                if (textFieldParser != null)
                {
                    textFieldParser.Close();
                }
            }
            return true;
        }
        /// <summary>
        /// Saveメソッドです。
        /// </summary>
        /// <param name="SiteNameIDList">サイト名IDリスト</param>
        /// <param name="NewSiteDataTable_Hompe">サイトデータテーブル</param>
        /// <param name="NewSiteDataTable_Upload">サイトデータテーブル</param>
        public void Save(ArrayList SiteNameIDList, Hashtable NewSiteDataTable_Hompe, Hashtable NewSiteDataTable_Upload)
        {
            try
            {
                // Reloads the file first so that sites without a new value keep their previously
                // logged dates. A file that can't be read is not overwritten.
                if (!this.LoadOldData())
                {
                    return;
                }
                // Null tables are replaced with empty ones, so every site below falls back to its
                // previously logged values.
                if (NewSiteDataTable_Hompe == null)
                {
                    NewSiteDataTable_Hompe = new Hashtable();
                }
                if (NewSiteDataTable_Upload == null)
                {
                    NewSiteDataTable_Upload = new Hashtable();
                }
                ArrayList arrayList = new ArrayList();
                string[] header = new string[]
				{
					"サイト名",
					"サイトID",
					"ホムペ作成情報",
					"アップロード情報"
				};
                arrayList.Add(header);
                for (int i = 0; i < SiteNameIDList.Count; i++)
                {
                    // Each entry is read as text in the form name, tab, ID. Entries with fewer
                    // than two tab-separated parts get no row in the file.
                    string line = SiteNameIDList[i].ToString();
                    string[] fields = line.Split(new char[]
					{
						'\t'
					});
                    if (fields.Length >= 2)
                    {
                        string SiteID = fields[1];
                        string SiteName = fields[0];
                        // A non-empty new value wins, then the logged value, then an empty string.
                        // For example, if the new table has nothing for ID A and the log holds
                        // value X for A, row A keeps X.
                        string hompeDate = (string)NewSiteDataTable_Hompe[SiteID];
                        if (hompeDate == null || "".Equals(hompeDate))
                        {
                            hompeDate = (string)this.SiteDataTable_Hompe[SiteID];
                        }
                        if (hompeDate == null)
                        {
                            hompeDate = "";
                        }
                        string uploadDate = (string)NewSiteDataTable_Upload[SiteID];
                        if (uploadDate == null || "".Equals(uploadDate))
                        {
                            uploadDate = (string)this.SiteDataTable_Upload[SiteID];
                        }
                        if (uploadDate == null)
                        {
                            uploadDate = "";
                        }
                        // Only sites in SiteNameIDList get rows, so a site that is logged but no
                        // longer listed drops out of the rewritten file.
                        string[] row = new string[]
						{
							SiteName,
							SiteID,
							hompeDate,
							uploadDate
						};
                        arrayList.Add(row);
                    }
                }
                string dir = this.config.configPath + "data";
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                string path = dir + "\\log.csv";
                // The file is overwritten with the header plus one row per listed site, then
                // reloaded so the getters show what was just written.
                CSVUtil.CSVWrite(path, arrayList);
                this.LoadOldData();
            }
            catch (Exception ex)
            {
                // Failures, including a null SiteNameIDList, are shown to the user and not
                // rethrown.
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// インスタンスフィールド
        /// </summary>
        private static LogManager instance = new LogManager();
    }
}
