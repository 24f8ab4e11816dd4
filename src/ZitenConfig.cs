/*
 * Keeps the application's settings in one shared object of public fields with built-in defaults,
 * and fills them from config.ini in the data folder. Load decrypts data\config.ini.enc, reads the
 * plain config.ini as Shift-JIS, splits each line at '=' and copies the values of known keys into
 * the fields, then deletes the plain file. Most keys take only the text between the first '=' and
 * any next '=', while keys read through GetValue keep the full text. Fields keep their defaults
 * for keys missing from the file, or when the encrypted file is absent. Errors show a message box
 * instead of being thrown.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace WebBrowser
{
	/// <summary>
	/// config.ini
	/// </summary>
	public class ZitenConfig
	{
		// シングルトンにする。
		// 起動毎はConfigのみ
		static ZitenConfig config = new ZitenConfig();

		// 内容
		public bool IsOpenEvent = false; // イベントで全体を追加されているかどうか

		/// <summary>
		/// Settings are kept as text exactly as read, with flags as "0" or "1". Nothing here parses
		/// or checks them.
		/// </summary>
		public string loginname_off = "0";
		public string dataname_off = "0";
		public string password_off = "0";
		public string window_width = "0";
		public string window_height = "0";
		public string window_x = "0";
		public string window_y = "0";
		/// <summary>
		/// A second window position and size, loaded from its own keys ending in 2.
		/// </summary>
		public string window_width2 = "0";
		public string window_height2 = "0";
		public string window_x2 = "0";
		public string window_y2 = "0";
		public string free_version = "1";
		public string version = "0.7";
		/// <summary>
		/// Loaded through GetValue, so a URL whose query holds '=' is kept whole.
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
		public string ftpKind = "";
		/// <summary>
		/// These defaults stay until config.ini supplies a value. ftpPassword is loaded through
		/// GetValue and so may contain '=', while the other FTP keys keep only the text up to a
		/// second '='.
		/// </summary>
		public string ftpHost = "ＦＴＰサーバ名(必須)";
		public string ftpUser = "ＦＴＰユーザ名(必須)";
		public string ftpPassword = "ＦＴＰパスワード(必須)";
		public string ftpDir = "/www など(必須)";
		public string ftpPassive = "";
		public string httpUrl = "http://あなたのホムペのURL/";
		public string errorCount = "0";
		public string hpdelete_flg = "0";
		public string hpcreate_flg = "0";
		/// <summary>
		/// Line breaks are written as %%RN%%, the marker that CSVUtil.MOZI_RN turns into CRLF. This
		/// keeps the whole value on one config.ini line, since Load splits lines at CR.
		/// </summary>
		public string htaccess = "AddType application/x-mpeg .amc%%RN%%" +
								"AddType video/3gpp2 .3g2%%RN%%" +
								"AddType video/3gpp .3gp%%RN%%" +
								"AddType video/3gpp .3gpp%%RN%%";
		/// <summary>
		/// Starts as a copy of the htaccess default; Load never assigns it.
		/// </summary>
		public string htaccess_tmp = "AddType application/x-mpeg .amc%%RN%%" +
								"AddType video/3gpp2 .3g2%%RN%%" +
								"AddType video/3gpp .3gp%%RN%%" +
								"AddType video/3gpp .3gpp%%RN%%";	// 作業用
		
		public string devID = "";
		public string afiID = "";

		public string accessID = "";
		public string assoID = "";
	
		public string adsense = "";
		public string adsense2 = "";
		public string google_htmlfile = "googleXXXX.html";
		public string configPath = ".\\";
		public string backupDir = ".\\";
		/// <summary>
		/// Read with GetValue, so even '=' works as a separator. The line separator== splits into
		/// separator, empty and empty, and GetValue rejoins the last two to =.
		/// </summary>
		public string separator = "$";
		public string sound_flg = "1";

		public string csv_path = "";
		
		public string UserNavi = "0";
		public string fontSize = "";
		
		public string chk_filenameonly = "0";
		
		public string google_sitemap = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>\r\n" +
"<urlset xmlns=\"http://www.google.com/schemas/sitemap/0.84\"\r\n" +
"xmlns:mobile=\"http://www.google.com/schemas/sitemap-mobile/1.0\">\r\n" +
"<url>\r\n" +
"<loc><%携帯サイトURL%></loc>\r\n" +
"<mobile:mobile/>\r\n" +
"<priority>1.0</priority>\r\n" +
"<changefreq>monthly</changefreq>\r\n" +
"<lastmod><%更新日%></lastmod>\r\n" +
"</url>\r\n" +
"</urlset>\r\n";
		
		public string SaveHPDir = "";
		public string htmlcreate_flg = "0";
		public string imgalt_flg = "1";
		
		/// <summary>
		/// These are per-file-type processing switches with a default of "1", each loaded from a
		/// key of the same name.
		/// </summary>
		public string IsTxt = "1"; // txtファイルを処理する
		public string IsCsv = "1"; // csvファイルを処理する
		public string IsHtml = "1"; // htmlファイルを処理する
		public string IsHtm = "1"; // htmファイルを処理する
		public string IsPhp = "1"; // phpファイルを処理する
		public string IsCgi = "1"; // cgiファイルを処理する
		public string IsSubDir = "1"; // サブフォルダを処理与する
		public string IsBackup = "1"; // バックアップを作成する
		public string SearchPattern = ""; // ファイル名のパターン

		/// <summary>
		/// The private constructor and the static field make this instance the only one; it is
		/// created when the type is initialized.
		/// </summary>
		private ZitenConfig(){
			
		}

		/// <summary>
		/// Returns that one shared instance, never null. Its fields hold defaults until Load runs.
		/// </summary>
		public static ZitenConfig GetInstance(){
			return config;
		}

		/// <summary>
		/// valueを取得
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		private string GetValue(string[] data)
		{
			
			try {
				string value = "";
				
				// Rejoins everything after the key with '='. The line adsense=a=b splits into
				// adsense, a and b and gives a=b, whereas keys read by data_array[1], such as
				// ftpHost, would keep only a.
				for (int i = 1; i < data.Length; i++) {
					if (i > 1) {
						value += "=";
					}
					value += data[i];
				}
				return value;

				
			} catch (Exception e) {
				MessageBox.Show(e.Message);
			}
			return "";
		}
		/// <summary>
		/// 読み込み
		/// </summary>
		public void Load(string baseDir)
		{
			try {
				
				// baseDir is joined without a separator, so it must end with one: app\ gives
				// app\data\config.ini.enc.
				string data_dir = baseDir + "data";

				// Nothing is read when the encrypted file is missing, so all fields keep their
				// defaults.
				if (File.Exists(data_dir + "\\config.ini.enc")) {
		
					// 復号
					Encrypt.DecryptFile(data_dir + "\\config.ini.enc", "CONFIG_ENCRYPTION_KEY");
				
					// Reads data\config.ini in code page 932 right after the DecryptFile call; the
					// file is deleted again at the end of this block.
					StreamReader sr = new StreamReader(data_dir + "\\config.ini",
					                                   System.Text.Encoding.GetEncoding(932));
					string str = sr.ReadToEnd();
					sr.Close();
					// Dropping LF and splitting at CR turns each CRLF-terminated line into one
					// entry. Empty entries are skipped below.
					str = str.Replace("\n", "");

					foreach (string line in str.Split('\r')) {
						
						// Trim only cleans the ends of the line, not the text around '='. The line
						// window_x = 5 yields the key window_x with a trailing space, which
						// matches no key.
						string line_trim = line.Trim(); // 前後の空白、復帰を削除する
					
						
						// Each '=' starts a new part, so values holding '=' need GetValue to be
						// rebuilt.
						string[] data_array = line_trim.Split('=');

						// Lines without '=' are skipped, and key= gives two parts and sets that
						// field to the empty string. Keys compare case-sensitively, and unknown
						// keys are ignored.
						if (data_array.Length >= 2) {
							if (data_array[0].Equals("loginname_off")) {
								this.loginname_off = data_array[1];
							} else if (data_array[0].Equals("dataname_off")) {
								this.dataname_off = data_array[1];
							} else if (data_array[0].Equals("password_off")) {
								this.password_off = data_array[1];
							} else if (data_array[0].Equals("window_width")) {
								this.window_width = data_array[1];
							} else if (data_array[0].Equals("window_height")) {
								this.window_height = data_array[1];
							} else if (data_array[0].Equals("window_x")) {
								this.window_x = data_array[1];
							} else if (data_array[0].Equals("window_y")) {
								this.window_y = data_array[1];
							} else if (data_array[0].Equals("window_width2")) {
								this.window_width2 = data_array[1];
							} else if (data_array[0].Equals("window_height2")) {
								this.window_height2 = data_array[1];
							} else if (data_array[0].Equals("window_x2")) {
								this.window_x2 = data_array[1];
							} else if (data_array[0].Equals("window_y2")) {
								this.window_y2 = data_array[1];
							} else if (data_array[0].Equals("free_version")) {
								this.free_version = data_array[1];
							} else if (data_array[0].Equals("homeurl")) {
								this.homeurl = GetValue(data_array);
							} else if (data_array[0].Equals("SelectedPath")) {
								this.SelectedPath = data_array[1];
							} else if (data_array[0].Equals("SelectedPath2")) {
								this.SelectedPath2 = data_array[1];
							} else if (data_array[0].Equals("EmojiPath")) {
								this.EmojiPath = data_array[1];
							} else if (data_array[0].Equals("GaibuPath1")) {
								this.GaibuPath1 = data_array[1];
							} else if (data_array[0].Equals("GaibuPath2")) {
								this.GaibuPath2 = data_array[1];
							} else if (data_array[0].Equals("GaibuPath3")) {
								this.GaibuPath3 = data_array[1];
							} else if (data_array[0].Equals("GaibuPath4")) {
								this.GaibuPath4 = data_array[1];
							} else if (data_array[0].Equals("GaibuPath5")) {
								this.GaibuPath5 = data_array[1];
							} else if (data_array[0].Equals("GaibuPath6")) {
								this.GaibuPath6 = data_array[1];
							} else if (data_array[0].Equals("GaibuPath7")) {
								this.GaibuPath7 = data_array[1];
							} else if (data_array[0].Equals("GaibuPath8")) {
								this.GaibuPath8 = data_array[1];
							} else if (data_array[0].Equals("ftpKind")) {
								this.ftpKind = data_array[1];
							} else if (data_array[0].Equals("ftpHost")) {
								this.ftpHost = data_array[1];
							} else if (data_array[0].Equals("ftpUser")) {
								this.ftpUser = data_array[1];
							} else if (data_array[0].Equals("ftpPassword")) {
								this.ftpPassword = GetValue(data_array);
							} else if (data_array[0].Equals("ftpDir")) {
								this.ftpDir = data_array[1];
							} else if (data_array[0].Equals("ftpPassive")) {
								this.ftpPassive = data_array[1];
							} else if (data_array[0].Equals("httpUrl")) {
								this.httpUrl = GetValue(data_array);
							} else if (data_array[0].Equals("errorCount")) {
								this.errorCount = data_array[1];
							} else if (data_array[0].Equals("hpdelete_flg")) {
								this.hpdelete_flg = data_array[1];
							} else if (data_array[0].Equals("hpcreate_flg")) {
								this.hpcreate_flg = data_array[1];
							} else if (data_array[0].Equals("htaccess")) {
								this.htaccess = GetValue(data_array);
							} else if (data_array[0].Equals("afiID")) {
								this.afiID = GetValue(data_array);
							} else if (data_array[0].Equals("devID")) {
								this.devID = GetValue(data_array);
							} else if (data_array[0].Equals("accessID")) {
								this.accessID = GetValue(data_array);
							} else if (data_array[0].Equals("assoID")) {
								this.assoID = GetValue(data_array);
							} else if (data_array[0].Equals("adsense")) {
								this.adsense = GetValue(data_array);
							} else if (data_array[0].Equals("adsense2")) {
								this.adsense2 = GetValue(data_array);
							} else if (data_array[0].Equals("google_htmlfile")) {
								this.google_htmlfile = data_array[1];
							} else if (data_array[0].Equals("google_sitemap")) {
							} else if (data_array[0].Equals("SaveHPDir")) {
								this.SaveHPDir = GetValue(data_array);
							} else if (data_array[0].Equals("htmlcreate_flg")) {
								this.htmlcreate_flg = GetValue(data_array);
							} else if (data_array[0].Equals("imgalt_flg")) {
								this.imgalt_flg = GetValue(data_array);
							} else if (data_array[0].Equals("backupDir")) {
								this.backupDir = GetValue(data_array);
							} else if (data_array[0].Equals("separator")) {
								this.separator = GetValue(data_array);
							} else if (data_array[0].Equals("sound_flg")) {
								this.sound_flg = data_array[1];
							} else if (data_array[0].Equals("csv_path")) {
								this.csv_path = data_array[1];
							} else if (data_array[0].Equals("UserNavi")) {
								this.UserNavi = data_array[1];
							} else if (data_array[0].Equals("fontSize")) {
								this.fontSize = data_array[1];
							} else if (data_array[0].Equals("IsTxt")) {
								this.IsTxt = data_array[1];
							} else if (data_array[0].Equals("IsCsv")) {
								this.IsCsv = data_array[1];
							} else if (data_array[0].Equals("IsHtml")) {
								this.IsHtml = data_array[1];
							} else if (data_array[0].Equals("IsHtm")) {
								this.IsHtm = data_array[1];
							} else if (data_array[0].Equals("IsPhp")) {
								this.IsPhp = data_array[1];
							} else if (data_array[0].Equals("IsCgi")) {
								this.IsCgi = data_array[1];
							} else if (data_array[0].Equals("IsSubDir")) {
								this.IsSubDir = data_array[1];
							} else if (data_array[0].Equals("IsBackup")) {
								this.IsBackup = data_array[1];
							} else if (data_array[0].Equals("SearchPattern")) {
								this.SearchPattern = data_array[1];
							} else if (data_array[0].Equals("chk_filenameonly")) {
								this.chk_filenameonly = data_array[1];
							}


						}//if
					
					}//for
					// Removes the decrypted plain file once every line has been handled.
					File.Delete(data_dir + "\\config.ini");
				}
			} catch (Exception e) {
				// Fields assigned before the failure keep their new values; the rest keep their
				// defaults.
				MessageBox.Show(e.Message);
			}
		}
	}//class
}
