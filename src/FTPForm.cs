/*
 * Uploads local folders to one or more FTP servers from a background thread while this dialog
 * shows progress. The caller passes site settings through SetFTPDatas, and Load then starts
 * worker. For each site, worker checks the fields, counts the files to send and probes the remote
 * folder with FTPAccessCheck. It then walks the local tree through FTPDataUpdate,
 * FTPDataUpdateSaiki and FTPFileUpload. The request, response and stream fields hold one transfer
 * at a time: each step creates them only when null and nulls them when done, and the worker_skip
 * watchdog or the close handler may close them from another thread. Results are read afterwards
 * through IsOK, GetErrorList and GetLogTable.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Net;
using System.IO;

namespace WebBrowser
{
	/// <summary>
	/// A fixed tool window with two progress bars: FTP_Bar steps once per site and FILE_Bar once
	/// per selected file of the current site.
	/// </summary>
	public class FTPForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private GroupBox groupBox1;
		private Button closeButton;
		private ProgressBar FTP_Bar;
		private ProgressBar FILE_Bar;
		private Button button1;
		private Label SiteName_lbl;

		private Config config = Config.GetInstance();
		private MySite mySite = MySite.GetInstance();
		private SiteConfig siteConfig = SiteConfig.GetInstance();
		private Sound sound = Sound.GetInstance();
		/// <summary>
		/// Each entry is one failure line, mostly "site name,site ID,message"; a failed file adds
		/// two entries, one from FTPFileUpload and one from FTPDataUpdateSaiki.
		/// </summary>
		private ArrayList ErrorList = new ArrayList();
		/// <summary>
		/// Site ID to the start time of that site's run, written before its fields are checked, so
		/// a site skipped for an empty field still gets a summary line.
		/// </summary>
		private Hashtable LogTable_Time = new Hashtable();
		/// <summary>
		/// Site ID to every error for that site, joined by SetErrorLog.
		/// </summary>
		private Hashtable LogTable_NG = new Hashtable();
		/// <summary>
		/// Site ID to the final 【成功】 or 【失敗】 line built at the end of worker; a site never started
		/// gets none.
		/// </summary>
		private Hashtable LogTable_Info = new Hashtable();
		/// <summary>
		/// Remote folder paths already handed to MakeDirectory in the current phase; cleared at the
		/// start of FTPAccessCheck and of FTPDataUpdate.
		/// </summary>
		private ArrayList cacheExistsFTPDirectoryArrayList = new ArrayList();

		public FTPForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}
		private Thread thread;
		private FTPData[] ftpDatas;
		private bool IsAllFTPOK;
		public  bool IsCancel;

		/// <summary>
		/// Number of entries, null ones included; it is FTP_Bar's maximum and the total shown in
		/// the label.
		/// </summary>
		private int FTPDataCount  = 0;
		/// <summary>
		/// Files in the current site's tree that pass the filter; reset per site before
		/// DirectoryFileCountup adds to it.
		/// </summary>
		private int totalfileCount = 0;
		private int currentFileCount = 0;

		/// <summary>
		/// Only one request lives in these fields at a time, so a step that finds them null after
		/// the previous step's finally block builds a fresh request.
		/// </summary>
		private FtpWebRequest ftpReq = null;
		private FtpWebResponse ftpRes = null;
		private StreamReader sr = null;
		private Stream reqStrm = null;
		private FileStream fs = null;
		private Thread thread_skip = null;
		/// <summary>
		/// Result of the current site's upload, set true by FTPDataUpdate and false by
		/// FTPDataUpdateSaiki at a failed file.
		/// </summary>
		private bool IsFTPUtilOK;

		/// <summary>
		/// Must be called before the form is shown, since Load starts the worker only when this
		/// array is non-empty; it also clears the results of an earlier run.
		/// </summary>
		public void SetFTPDatas(FTPData[] ftpDatas)
		{
			this.ftpDatas = ftpDatas;
			IsAllFTPOK = false;
			IsCancel = false;
			ErrorList.Clear();
			LogTable_Time.Clear();
			LogTable_NG.Clear();
			LogTable_Info.Clear();
		}
		/// <summary>
		/// 使用されているすべてのリソースをクリーンアップします。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FTPForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.SiteName_lbl = new System.Windows.Forms.Label();
            this.FILE_Bar = new System.Windows.Forms.ProgressBar();
            this.FTP_Bar = new System.Windows.Forms.ProgressBar();
            this.closeButton = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.SiteName_lbl);
            this.groupBox1.Controls.Add(this.FILE_Bar);
            this.groupBox1.Controls.Add(this.FTP_Bar);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(350, 140);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // SiteName_lbl
            // 
            this.SiteName_lbl.AutoSize = true;
            this.SiteName_lbl.Location = new System.Drawing.Point(13, 22);
            this.SiteName_lbl.Name = "SiteName_lbl";
            this.SiteName_lbl.Size = new System.Drawing.Size(44, 12);
            this.SiteName_lbl.TabIndex = 25;
            this.SiteName_lbl.Text = "サイト名";
            // 
            // FILE_Bar
            // 
            this.FILE_Bar.Location = new System.Drawing.Point(13, 91);
            this.FILE_Bar.Name = "FILE_Bar";
            this.FILE_Bar.Size = new System.Drawing.Size(326, 34);
            this.FILE_Bar.TabIndex = 24;
            // 
            // FTP_Bar
            // 
            this.FTP_Bar.Location = new System.Drawing.Point(13, 46);
            this.FTP_Bar.Name = "FTP_Bar";
            this.FTP_Bar.Size = new System.Drawing.Size(326, 34);
            this.FTP_Bar.TabIndex = 23;
            // 
            // closeButton
            // 
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(317, 233);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(1, 1);
            this.closeButton.TabIndex = 16;
            this.closeButton.TabStop = false;
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.button2_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(145, 164);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(100, 23);
            this.button1.TabIndex = 17;
            this.button1.Text = "キャンセル";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // FTPForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(374, 198);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FTPForm";
            this.Text = "アップロード中…";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FTPForm_FormClosing);
            this.Load += new System.EventHandler(this.FTPForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Appends the message to the site's error text with "/" between entries, so "A" then "B"
		/// leaves "A/B"; removing the key before storing it again is the same as overwriting it.
		/// </summary>
		private void SetErrorLog(string SiteID,string message)
		{
			string log = "";
			if(LogTable_NG.Contains(SiteID))
			{
				log = (string) LogTable_NG[SiteID];
				LogTable_NG.Remove(SiteID);
			}
			if(!"".Equals(log))
			{
				log = log + "/";
			}
			log = log + message;
 			
			LogTable_NG[SiteID] = log;
		}

		private void 終了ToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Starts worker when there is at least one entry, aborting a worker from an earlier
		/// showing first; otherwise it records the error, shows a message and leaves the dialog
		/// open.
		/// </summary>
		private void FTPForm_Load(object sender, EventArgs e)
		{
			try
			{
				if(ftpDatas != null && ftpDatas.Length>0)
				{
					try
					{
						if(thread != null )
						{
							thread.Abort();
						}
					}
					catch(Exception ex)
					{
					}

                    thread = new Thread(new ThreadStart(worker));
					thread.Start();
				}
				else
				{
					ErrorList.Add("FTP対象のデータがありません");
					MessageBox.Show("FTP対象のデータがありません", "確認");
				}
			}
			catch(Exception ex)
			{
			}
		}

		private void button2_Click(object sender, EventArgs e)
		{
			sound.Play(1);
			// Escape stops the run as キャンセル does, so nothing changes the results once the
			// dialog is gone.
			IsCancel = true;
			try
			{
				if( thread != null)
				{
					thread.Abort();
				}
			}
			catch(Exception)
			{
			}
			this.Close();
		}

		/// <summary>
		/// Runs for every close, including the worker's own, releasing whatever transfer handles
		/// are still set and stopping the watchdog.
		/// </summary>
		private void FTPForm_FormClosing(object sender, FormClosingEventArgs e)
		{

			try
			{
				if( fs != null )
				{
					fs.Close();
					fs = null;
				}

				if( reqStrm != null )
				{
					reqStrm.Close();
					reqStrm = null;
				}

				if( sr != null )
				{
					sr.Close();
					sr = null;
				}

				if( ftpRes != null )
				{
					ftpRes.Close();
					ftpRes = null;
				}

				if( ftpReq != null )
				{
					ftpReq = null;
				}

			}
			catch(Exception ex)
			{
			}

			try
			{
				if( thread_skip != null )
				{
					thread_skip.Abort();
					thread_skip = null;
				}
			}
			catch(Exception ex)
			{
			}
		}

		/// <summary>
		/// Runs on its own thread, so every control update goes through Invoke. Sites are processed
		/// in order and independently: a failure skips to the next site, and only the free-version
		/// limit ends the run early.
		/// </summary>
		private void worker()
		{
			try
			{
				this.Invoke((MethodInvoker)delegate(){
					this.Refresh();
				});
				
				// Counters and tables are cleared again here, so each worker start begins from
				// empty results.
				FTPDataCount  = 0;
				totalfileCount = 0;
				currentFileCount = 0;
				ErrorList.Clear();
				LogTable_Time.Clear();
				LogTable_NG.Clear();
				LogTable_Info.Clear();

				FTPDataCount = ftpDatas.Length;
				bool IsAllOK = true;

				for(int a=0;a<ftpDatas.Length;a++)
				{
					// A cancel stops before the next site; sites not reached keep no start time
					// and so get no summary line.
					if(IsCancel)
					{
						break;
					}
					FTPData fd = ftpDatas[a];
					if(fd == null)
					{
						ErrorList.Add("FTP情報が空になっています");
						continue;
					}

					int ii = a;
					string SiteName = fd.GetSiteName();
					string SiteID                   = fd.GetSiteID();
					string ftpHost                  = fd.GetftpHost();
					string username                 = fd.Getusername();
					string password                 = fd.Getpassword();
					bool   KeepAlive                = fd.GetKeepAlive();
					bool   PassiveMode              = fd.GetPassiveMode();
					bool   FTPESMode                = fd.GetFTPESMode();
					string path                     = fd.GetuploadPath();
					string FileDirectory            = fd.GetFileDirectory();
					string[] extensions             = fd.Getextensions();
					string[] FTP_etcs               = fd.GetFTP_etcs();
 
					if(LogTable_Time.Contains(SiteID))
					{
						LogTable_Time.Remove(SiteID);
					}
					
					DateTime today = DateTime.Now;
					// Year, then two-digit month, day, hour, minute and second with 年 to 秒 between
					// them; getXX turns 3 into "03".
					string todayStr =  today.Year + "年" + getXX(today.Month) + "月" + getXX(today.Day) + "日" + getXX(today.Hour) + "時" + getXX(today.Minute) + "分" + getXX(today.Second) + "秒";
 					LogTable_Time[SiteID] = todayStr;
					totalfileCount = 0;
					DirectoryFileCountup(FileDirectory, extensions, FTP_etcs);
					currentFileCount = 0;

					// One site selecting more than ten files stops the whole free-edition run: the
					// dialog closes and the method returns before the summary, leaving IsOK false
					// and the log table empty. The check runs before the field checks; an empty
					// source folder counts zero files.
					if(config.free_version.Equals("1") && totalfileCount>10)
					{
						sound.Play(205);
						MessageBox.Show( "無料版では、１０ファイル以上アップロードできません\r\n\r\n対象ファイルを１０ファイル以内にして下さい", "確認");
						this.Invoke((MethodInvoker)delegate(){
							this.Close();
						});
						return;
					}
					// Fields are checked in this order and only the first empty one is reported
					// before the site is skipped. These skips add to ErrorList but leave IsAllOK
					// alone, which is why the final test also needs an empty ErrorList.
					if("".Equals(ftpHost))
					{
						ErrorList.Add(SiteName + "," + SiteID + ",ホスト名が入力されていません");
						SetErrorLog(SiteID,"ホスト名が入力されていません");
						continue;
					}
					if("".Equals(username))
					{
						ErrorList.Add(SiteName + "," + SiteID + ",ユーザ名が入力されていません");
						SetErrorLog(SiteID,"ユーザ名が入力されていません");
						continue;
					}
					if("".Equals(password))
					{
						ErrorList.Add(SiteName + "," + SiteID + ",パスワード名が入力されていません");
						SetErrorLog(SiteID,"パスワード名が入力されていません");
						continue;
					}

					if("".Equals(path))
					{
						ErrorList.Add(SiteName + "," + SiteID + ",アップロード先フォルダが入力されていません");
						SetErrorLog(SiteID,"アップロード先フォルダが入力されていません");
						continue;
					}
					if("".Equals(FileDirectory))
					{
						ErrorList.Add(SiteName + "," + SiteID + ",アップロード元フォルダが入力されていません");
						SetErrorLog(SiteID,"アップロード元フォルダが入力されていません");
						continue;
					}
					this.Invoke((MethodInvoker)delegate(){
						SiteName_lbl.Text = "【実行サイト】" + SiteName + "（" + (ii+1) + "/"+ FTPDataCount + "）";
					});
					// The probe may also create the remote folder; on failure the site is skipped
					// before any progress bar changes.
					if(!FTPAccessCheck(ftpHost,username,password,KeepAlive,PassiveMode,FTPESMode,path))
					{
						ErrorList.Add(SiteName + "," + SiteID + ",FTPサーバにアクセスできません：" + ftpHost + "/" + username);
						SetErrorLog(SiteID,"FTPサーバにアクセスできません：" + ftpHost + "/" + username);
						continue;
					}
					
					this.Invoke((MethodInvoker)delegate(){
						SiteName_lbl.Text = "【実行サイト】" + SiteName + "（" + (ii+1) + "/"+ FTPDataCount + "）";

						FTP_Bar.Minimum = 0;
						FTP_Bar.Maximum = FTPDataCount;
						// ii is below the entry count, so Value stays within Maximum.
						FTP_Bar.Value = ii+1;
					});
					this.Invoke((MethodInvoker)delegate(){
						FILE_Bar.Minimum = 0;
						// FILE_Bar restarts at zero with this site's count as its maximum;
						// FTPDataUpdateSaiki advances it once per selected file, so it reaches the
						// maximum when every counted file is sent.
						FILE_Bar.Maximum = totalfileCount;
						FILE_Bar.Value = currentFileCount;
					});

					this.Invoke((MethodInvoker)delegate(){
						this.Refresh();
					});
					bool IsOK = false;
					try
					{
						IsOK = FTPDataUpdate(SiteID,SiteName , ftpHost,username,password,KeepAlive,PassiveMode,FTPESMode, path,FileDirectory,extensions,FTP_etcs, FILE_Bar);
					}
					catch(Exception ex)
					{
						// A folder that can't be read fails this site with its message.
						ErrorList.Add(SiteName + "," + SiteID + ",エラー：" + ex.Message);
						SetErrorLog(SiteID,ex.Message);
					}
					// An exception leaves IsOK false, so that site counts as failed too.
					if(!IsOK)
					{
						IsAllOK = false;
					}
				}
				System.Threading.Thread.Sleep( 500 );
				
				// Success needs every site's upload to return true, no cancel, and no error entry
				// from any check or upload.
				if(IsAllOK && !IsCancel && (ErrorList.Count == 0))
				{
					IsAllFTPOK = true;
				}
				// Builds one summary line per site from the time and error tables; the loop stops
				// at the first null entry, so sites listed after it get no line.
				for (int i=0; i < ftpDatas.Length; i++)
				{
					FTPData fd = ftpDatas[i];
					if(fd == null)
					{
						break;
					}
					string SiteID      = fd.GetSiteID();
					string SiteName    = fd.GetSiteName();

					string time_str  = (string) LogTable_Time[SiteID];
					string error_str = (string) LogTable_NG[SiteID];

					if(LogTable_Info.Contains(SiteID))
					{
						LogTable_Info.Remove(SiteID);
					}
					// A start time with no error gives 【成功】; with errors it gives 【失敗】 followed by
					// the joined messages.
					if(time_str!=null && !"".Equals(time_str) && error_str==null)
					{
						LogTable_Info[SiteID] = "【成功】" + time_str;
					}
					else if(time_str!=null && !"".Equals(time_str) && error_str!=null && !"".Equals(error_str))
					{
						LogTable_Info[SiteID] = "【失敗】" + time_str + " " + error_str;
					}
				}

				try
				{
					if( thread_skip != null )
					{
						thread_skip.Abort();
						thread_skip = null;
					}
				}
				catch(Exception ex)
				{
					
				}
				// Closing on the UI thread runs FTPForm_FormClosing, which releases any handles
				// still open.
				this.Invoke((MethodInvoker)delegate(){
					this.Close();
				});
			}
			catch(Exception ex)
			{
				// Any other failure ends the run with its message and closes the dialog; after a
				// cancel the dialog is closing already.
				if(!IsCancel)
				{
					ErrorList.Add("エラー：" + ex.Message);
					try
					{
						this.BeginInvoke((MethodInvoker)delegate(){
							this.Close();
						});
					}
					catch(Exception)
					{
					}
				}
			}
		}

		/// <summary>
		/// Meaningful once the dialog has closed; it is false after a cancel, the free-version stop
		/// or any error entry.
		/// </summary>
		public bool IsOK()
		{
			return IsAllFTPOK;
		}
		/// <summary>
		/// Adds to totalfileCount for every file under the folder, recursing into each subfolder,
		/// with the same filter FTPDataUpdateSaiki uses, so the bar's maximum equals the number of
		/// files that advance it.
		/// </summary>
		private void DirectoryFileCountup(string DirectoryName , string[] extensions , string[] FTP_etcs)
		{
			// A folder that doesn't exist adds nothing, so the worker's own checks still run.
			if(!System.IO.Directory.Exists(DirectoryName))
			{
				return;
			}
			string[] files = System.IO.Directory.GetFiles(DirectoryName);
			for (int i=0; i < files.Length; i++)
			{
				bool IsUpload = false;
				// With no extensions and a null FTP_etcs every file counts. With only extensions,
				// the lower-cased extension including its dot must equal an entry, so "a.JPG"
				// matches ".jpg". A non-null FTP_etcs ignores extensions and needs an entry inside
				// the full path, case-insensitive; an empty FTP_etcs matches nothing.
				if((extensions == null || extensions.Length == 0) && FTP_etcs == null)
				{
					IsUpload = true;
				}
				else if(FTP_etcs == null)
				{
					string extension = System.IO.Path.GetExtension(files[i]).ToLower();
					for(int j=0;j<extensions.Length;j++)
					{
						if(extension.Equals(extensions[j].ToLower()))
						{
							IsUpload = true;
							break;
						}
					}
				}
				else
				{
					for(int j=0;j<FTP_etcs.Length;j++)
					{
						if(files[i].ToLower().IndexOf(FTP_etcs[j].ToLower()) >= 0)
						{
							IsUpload = true;
							break;
						}
					}
				}
				if(IsUpload)
				{
					totalfileCount++;
				}
			}

			string[] dirs = System.IO.Directory.GetDirectories(DirectoryName);
			for (int i=0; i < dirs.Length; i++)
			{
				DirectoryFileCountup(dirs[i],extensions,FTP_etcs);
			}
		}
		/// <summary>
		/// Sets IsCancel before aborting, so the worker's catch adds no error and IsOK stays false;
		/// FormClosing then releases the open transfer.
		/// </summary>
		private void button1_Click(object sender, EventArgs e)
		{
			sound.Play(33);
			IsCancel = true;
			try
			{
				if( thread != null)
				{
					thread.Abort();
				}
			}
			catch(Exception ex)
			{
			}
			this.Close();
		}
		/// <summary>
		/// Returns the list field itself; it is complete once the dialog has closed.
		/// </summary>
		public ArrayList GetErrorList()
		{
			return ErrorList;
		}

		public Hashtable GetLogTable()
		{
			return LogTable_Info;
		}

		/// <summary>
		/// Probes the upload folder by listing it, with host and path joined directly, so path must
		/// start with "/". If the listing fails for any reason, MakeDirectory runs for the path and
		/// the listing is tried once more; only a second failure returns false.
		/// </summary>
		public bool FTPAccessCheck( string ftpHost,
									string username,
									string password,
									bool KeepAlive,
									bool PassiveMode, 
									bool FTPESMode, 
									string path)
		{
			string uploadAccessDirectoryPath = "ftp://" + ftpHost + "" + path;
			// The folders recorded for the previous site say nothing of this server.
			cacheExistsFTPDirectoryArrayList.Clear();
			try
			{
				try
				{
					Uri URIUpload = new Uri( uploadAccessDirectoryPath );
					if(ftpReq == null)
					{
						ftpReq = (FtpWebRequest)WebRequest.Create( URIUpload );
					}
					ftpReq.Credentials = new NetworkCredential(username , password);
					ftpReq.Method = System.Net.WebRequestMethods.Ftp.ListDirectoryDetails; 
					ftpReq.KeepAlive = KeepAlive;
					ftpReq.UsePassive = PassiveMode;
					// FTPES forces passive mode and TLS. The callback is set on
					// ServicePointManager, so it applies to every later request in the process,
					// and it accepts only certificates with no policy errors.
					if(FTPESMode)
					{
						ftpReq.UsePassive = true;
						ftpReq.EnableSsl = true;
						ServicePointManager.ServerCertificateValidationCallback =
							(sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
					}


					if(ftpRes == null)
					{
						ftpRes = (FtpWebResponse)ftpReq.GetResponse();
					}
					if(sr == null)
					{
						sr = new StreamReader( ftpRes.GetResponseStream() );
					}
					// The listing is read to the end only to show the folder can be read; its text
					// is discarded.
					sr.ReadToEnd();
					sr.Close();
					ftpRes.Close();

				}
				catch(Exception e)
				{
					try
					{
						//フォルダが無い場合エラーになるので、強制的にディレクトリ作成
						MakeDirectory(ftpHost,username,password,KeepAlive,PassiveMode,FTPESMode,path);
						
						// MakeDirectory's finally blocks null the shared fields, so this retry
						// builds a fresh request and response instead of reusing the failed ones.
						Uri URIUpload = new Uri( uploadAccessDirectoryPath );
						if(ftpReq == null)
						{
							ftpReq = (FtpWebRequest)WebRequest.Create( URIUpload );
						}
						ftpReq.Credentials = new NetworkCredential(username , password);
						ftpReq.Method = System.Net.WebRequestMethods.Ftp.ListDirectoryDetails; 
						ftpReq.KeepAlive = KeepAlive;
						ftpReq.UsePassive = PassiveMode;
						if(FTPESMode)
						{
							ftpReq.UsePassive = true;
							ftpReq.EnableSsl = true;
							ServicePointManager.ServerCertificateValidationCallback =
								(sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
						}

						if(ftpRes == null)
						{
							ftpRes = (FtpWebResponse)ftpReq.GetResponse();
						}
						if(sr == null)
						{
							sr = new StreamReader( ftpRes.GetResponseStream() );
						}
						sr.ReadToEnd();
						sr.Close();
						ftpRes.Close();
					}
					catch(Exception e2)
					{
						return false;
					}
				}
			}
			finally
			{
				// Nulling the fields here lets the next step create its own request.
				try
				{
					if( sr != null )
					{
						sr.Close();
						sr = null;
					}

					if( ftpRes != null )
					{
						ftpRes.Close();
						ftpRes = null;
					}

					if( ftpReq != null )
					{
						ftpReq = null;
					}

				}
				catch(Exception ex)
				{
				}
			}

			return true;

		}
		/// <summary>
		/// Issues MKD for every prefix of path, shortest first: "/www/img" splits into "", "www"
		/// and "img" and gives "/", "/www" and "/www/img" once "//" is collapsed. A prefix is sent
		/// only if Nihongo.IsHanaku accepts its URL and IsExistsDirectory has not seen it. Every
		/// error is swallowed, such as a folder that already exists, so the result is always true.
		/// </summary>
		public bool MakeDirectory( string ftpHost,
									string username,
									string password,
									bool KeepAlive,
									bool PassiveMode, 
									bool FTPESMode, 
									string path)
		{
			string[] paths = path.Split('/');

			string tmp_path = "";
			for(int i=0;i<paths.Length;i++)
			{
				tmp_path = tmp_path + "/" + paths[i];
				tmp_path = tmp_path.Replace("//" , "/");
				string uploadMakePath = "ftp://" + ftpHost + tmp_path;

				try
				{
					if(Nihongo.IsHanaku(uploadMakePath) && !IsExistsDirectory(ftpHost,username,password,KeepAlive,PassiveMode,FTPESMode,tmp_path))
					{
						Uri URIUpload = new Uri( uploadMakePath );
						if(ftpReq == null)
						{
							ftpReq = (FtpWebRequest)WebRequest.Create( URIUpload );
						}
						ftpReq.Credentials = new NetworkCredential(username , password);
						ftpReq.Method = "MKD";
						// config.ftpTimeout is taken as seconds; a value that doesn't convert
						// throws here and that prefix is skipped. Only FTPES mode changes the
						// passive and TLS settings of this request.
						ftpReq.Timeout = 1000 * Convert.ToInt32(config.ftpTimeout);
						if(FTPESMode)
						{
							ftpReq.UsePassive = true;
							ftpReq.EnableSsl = true;
							ServicePointManager.ServerCertificateValidationCallback =
								(sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
						}

						if(ftpRes == null)
						{
							ftpRes = (FtpWebResponse)ftpReq.GetResponse();
						}
						ftpRes.StatusCode.ToString();
						ftpRes.Close();
					}
				}
				catch(System.Net.WebException ex)
				{
					try
					{
						FtpWebResponse response = (FtpWebResponse)ex.Response;
					}
					catch ( System.Exception ex1)
					{
					}
				}
				catch(Exception e1)
				{
				}
				finally
				{
					try
					{
						if( sr != null )
						{
							sr.Close();
							sr = null;
						}

						if( ftpRes != null )
						{
							ftpRes.Close();
							ftpRes = null;
						}

						if( ftpReq != null )
						{
							ftpReq = null;
						}

					}
					catch(Exception ex)
					{
					}
				}

			}
			return true;
		}
		/// <summary>
		/// Answers from the cache alone, asking the server nothing: the first call for a path
		/// records it and returns false, and later calls return true until the cache is cleared, so
		/// each folder gets at most one MKD per phase.
		/// </summary>
		public bool IsExistsDirectory(string ftpHost,
									string username,
									string password,
									bool KeepAlive,
									bool PassiveMode, 
									bool FTPESMode, 
									string path)
		{
 			if(cacheExistsFTPDirectoryArrayList.Contains(path))
			{
				return true;
			}
			cacheExistsFTPDirectoryArrayList.Add(path);
			return false;
			//FTP上のファイル一覧を全部取りに行くのは気が重い。。。

 		}

 		/// <summary>
 		/// Makes sure the parent folder exists, then sends one file; "/www/img/a.png" gives the
 		/// parent "/www/img". When IsUpload is false or Nihongo.IsHanaku rejects the URL, nothing
 		/// is sent but the parent is still made and true is returned. An error is logged here and
 		/// gives false.
 		/// </summary>
 		private bool FTPFileUpload(string SiteID,
									string SiteName,
 		                           string ftpHost,
									string username,
									string password,
									bool KeepAlive,
									bool PassiveMode, 
									bool FTPESMode, 
									string path,
									string FilePath,
									bool IsUpload)
		{
			string[] paths = path.Split('/');
			
			string tmp_path = "";
			for(int i=0;i<paths.Length-1;i++)
			{
				tmp_path = tmp_path + "/" + paths[i];
			}
			tmp_path = tmp_path.Replace("//" , "/");
			MakeDirectory(ftpHost,username,password,KeepAlive,PassiveMode,FTPESMode,tmp_path);
				
			string uploadPath = "ftp://" + ftpHost + "" + path;
			try
			{
				if(IsUpload && Nihongo.IsHanaku(uploadPath))
				{
					// A new watchdog is started for this transfer; aborting one that is null
					// throws, and that is ignored.
					try
					{
						thread_skip.Abort();
						thread_skip = null;
					}
					catch(Exception ex)
					{
					}
					try
					{
						thread_skip = new Thread(new ThreadStart(worker_skip));
						thread_skip.IsBackground = true;
						thread_skip.Start();
					}
					catch(Exception e2)
					{
					}

					
					Uri URIUpload = new Uri(uploadPath);
					if(ftpReq == null)
					{
						ftpReq = (FtpWebRequest)WebRequest.Create(URIUpload);
					}
					ftpReq.Credentials = new NetworkCredential(username, password);
					ftpReq.Method = System.Net.WebRequestMethods.Ftp.UploadFile; 
					
					string extension = System.IO.Path.GetExtension(FilePath);
					extension = extension.ToLower();
					// Only the file's own extension counts, so a folder named "x.txt" or a file
					// such as "a.plist" still goes binary.
					if(extension.Equals(".txt") 
					  || extension.Equals(".html")
					  || extension.Equals(".htm")
					  || extension.Equals(".php")
					  || extension.Equals(".cgi")
					  || extension.Equals(".jsp")
					  || extension.Equals(".xml")
					  || extension.Equals(".pl")
					  || extension.Equals(".bak")
					  || extension.Equals(".aspx")
					  )
					{
						ftpReq.UseBinary = false;
					}
					else
					{
						ftpReq.UseBinary = true;
					}
					ftpReq.KeepAlive = KeepAlive;
					ftpReq.UsePassive = PassiveMode;
					if(FTPESMode)
					{
						ftpReq.UsePassive = true;
						ftpReq.EnableSsl = true;
						ServicePointManager.ServerCertificateValidationCallback =
							(sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
					}


					if(reqStrm == null)
					{
						reqStrm = ftpReq.GetRequestStream();
					}
					if(fs == null)
					{
						fs = new FileStream(FilePath , FileMode.Open,FileAccess.Read);
					}
					// Copies the file in 1024-byte chunks; the response is read only after the
					// request stream is closed.
					int readSize = 0;
					byte[] buffer = new byte[1024];
					while(true)
					{
						readSize = fs.Read(buffer,0,buffer.Length);
						if(readSize==0)
						{
							break;
						}
						reqStrm.Write(buffer,0,readSize);
					}
					fs.Close();
					reqStrm.Close();

					if(ftpRes == null)
					{
						ftpRes = (FtpWebResponse)ftpReq.GetResponse();
					}
					ftpRes.StatusCode.ToString();
					ftpRes.Close();
				}
				return true;
			}
			catch (Exception e)
			{
				string mes = e.Message;
	            // A message equal to this fixed text is replaced by one naming the FTP host and
	            // site.
	            if(mes.Equals("オブジェクト参照がオブジェクト インスタンスに設定されていません。"))
	            {
	            	mes = "ＦＴＰアップロード中にタイムアウトか、あるいはエラーが発生しました。FTPホスト：" + ftpHost + " サイト名：" + SiteName;
	            }
				// This records the failure once; FTPDataUpdateSaiki adds a second entry naming the
				// local file.
				ErrorList.Add(SiteName + "," + SiteID + ",エラー：" + mes);
				SetErrorLog(SiteID,mes);
			}
			finally
			{
				// The transfer is over, so its watchdog must not close the next request's fields.
				try
				{
					if( thread_skip != null )
					{
						thread_skip.Abort();
						thread_skip = null;
					}
				}
				catch(Exception)
				{
				}
				try
				{
					if( fs != null )
					{
						fs.Close();
						fs = null;
					}

					if( reqStrm != null )
					{
						reqStrm.Close();
						reqStrm = null;
					}

					if( sr != null )
					{
						sr.Close();
						sr = null;
					}

					if( ftpRes != null )
					{
						ftpRes.Close();
						ftpRes = null;
					}

					if( ftpReq != null )
					{
						ftpReq = null;
					}

				}
				catch(Exception ex)
				{
				}
			}
			return false;
		}

 
 		/// <summary>
 		/// Uploads the files of one local folder, then recurses into each subfolder. The remote
 		/// path drops the base folder text, turns backslashes into "/", prepends path and collapses
 		/// "//": base C:\site, file C:\site\img\a.png and path "/www/" give "/www/img/a.png".
 		/// </summary>
 		private void FTPDataUpdateSaiki(string SiteID,
									string SiteName,
 		                              string ftpHost,
									string username,
									string password,
									bool KeepAlive,
									bool PassiveMode, 
									bool FTPESMode, 
									string path,
									string UploadBaseDirectoryName,
									string UploadDirectoryName,
									string[] extensions,
									string[] FTP_etcs,
									  ProgressBar Bar)
		{
			string[] files = System.IO.Directory.GetFiles(UploadDirectoryName);
			for (int i=0; i < files.Length; i++)
			{
				String FullName = files[i];
				String Name     = files[i].Replace(UploadBaseDirectoryName , "");
				Name = Name.Replace("\\","/");
				string uploadPath = path + Name;
				uploadPath = uploadPath.Replace("//" , "/");

				bool IsUpload = false;
				if((extensions == null || extensions.Length == 0) && FTP_etcs == null)
				{
					IsUpload = true;
				}
				else if(FTP_etcs == null)
				{
					string extension = System.IO.Path.GetExtension(FullName).ToLower();
					for(int j=0;j<extensions.Length;j++)
					{
						if(extension.Equals(extensions[j].ToLower()))
						{
							IsUpload = true;
							break;
						}
					}
				}
				else
				{
					for(int j=0;j<FTP_etcs.Length;j++)
					{
						if(files[i].ToLower().IndexOf(FTP_etcs[j].ToLower()) >= 0)
						{
							IsUpload = true;
							break;
						}
					}
				}

				// After a cancel the file loop stops, but subfolders are still walked, each
				// stopping at its first file.
				if(IsCancel)
				{
					break;
				}
				// Every file is passed on, selected or not, so remote folders are made even for
				// folders with no selected file. A failure returns from this folder only: its
				// remaining files and subfolders are skipped, while the caller goes on with its
				// other subfolders.
				if(!FTPFileUpload(SiteID,SiteName,ftpHost,username,password,KeepAlive,PassiveMode,FTPESMode, uploadPath,FullName,IsUpload))
				{
					IsFTPUtilOK = false;
					ErrorList.Add(SiteName + "," + SiteID + ",アップロードに失敗しました：" + FullName);
					SetErrorLog(SiteID,"ファイルのアップロード失敗：" + FullName);
					return;
				}
				if(IsCancel)
				{
					break;
				}
				// Only selected files advance the bar, matching the count from
				// DirectoryFileCountup.
				if(IsUpload)
				{
					currentFileCount ++;
					if(Bar != null)
					{
						this.Invoke((MethodInvoker)delegate(){
							Bar.Value = currentFileCount;
						});
					}
				}
			}

			string[] dirs = System.IO.Directory.GetDirectories(UploadDirectoryName);
			for (int i=0; i < dirs.Length; i++)
			{
				FTPDataUpdateSaiki(SiteID,SiteName,
				                   ftpHost,username,password,KeepAlive,PassiveMode,FTPESMode, path,UploadBaseDirectoryName,dirs[i] , extensions,FTP_etcs,Bar);
			}
		}

 		/// <summary>
 		/// Runs the recursive upload with the source folder as both base and start, and reports
 		/// whether every file sent succeeded; errors reading local folders are not caught here.
 		/// </summary>
 		private bool FTPDataUpdate(string SiteID,
									string SiteName,
 		                         string ftpHost,
									string username,
									string password,
									bool KeepAlive,
									bool PassiveMode, 
									bool FTPESMode, 
									string path,
									string UploadDirectoryName,
									string[] extensions,
									string[] FTP_etcs,
									  ProgressBar Bar)
		{
			//フォルダが無い場合エラーになるので、強制的にディレクトリ作成
			//アップロードの際でも、念のためにチェック
			IsFTPUtilOK = true;
			// Clearing the cache makes this phase issue MKD again for folders already tried in
			// FTPAccessCheck.
			cacheExistsFTPDirectoryArrayList.Clear();
			FTPDataUpdateSaiki(SiteID,
			                   SiteName,
			                   ftpHost,
			                   username,
			                   password,
			                   KeepAlive,
			                   PassiveMode,
			                   FTPESMode, 
			                   path,
			                   UploadDirectoryName,
			                   UploadDirectoryName,
			                   extensions,
			                   FTP_etcs,
			                   Bar);

			return IsFTPUtilOK;
		}

		/// <summary>
		/// Pads to two digits: 7 gives "07", 12 gives "12".
		/// </summary>
		private string getXX(int i)
		{
			string str = "";
			if(  i < 10 )
			{
				str = "0" + i;
			}
			else
			{
				str = "" + i;
			}

			return str;
		}
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				// Bit 0x200 is ORed into the class style, so every style the base form sets stays.
				cp.ClassStyle |= 0x200;
				return cp;
			}
		}

		/// <summary>
		/// Watchdog for one transfer: it waits, then closes and nulls whatever transfer handles are
		/// still set. A blocked transfer then fails on the upload thread and is reported through
		/// FTPFileUpload's catch; a transfer that ends first aborts this thread in FTPFileUpload's
		/// finally.
		/// </summary>
		private void worker_skip()
		{
			try
			{
			    int sec = 1000 * 30;
			    try
			    {
			    	// The setting is in seconds, so "60" gives 60000 ms; a value that doesn't
			    	// convert leaves the 30-second default.
			    	sec = 1000 * Convert.ToInt32(config.ftpTimeout);
			    }
			    catch(Exception ex)
			    {
			    }

			    Thread.Sleep(sec);

                if( fs != null )
	            {
	                fs.Close();
	                fs = null;
	            }
	
	            if( reqStrm != null )
	            {
	                reqStrm.Close();
	                reqStrm = null;
	            }
	
	            if( sr != null )
	            {
	                sr.Close();
	                sr = null;
	            }
	
	            if( ftpRes != null )
	            {
	                ftpRes.Close();
	                ftpRes = null;
	            }
	
	            if( ftpReq != null )
	            {
	                ftpReq = null;
	            }
					
			}
			catch(Exception e)
			{
			}
		}
	}
}
