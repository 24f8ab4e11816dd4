/*
 * Copies each site's source folder tree into its destination folder on a background thread, then
 * rewrites chosen text files by filling in placeholders. A caller passes the sites in with
 * SetFileDatas and shows the form. Load starts worker, which checks each site's folders, counts
 * matching files for the progress bars and calls CopyDirectory. CopyDirectory copies files and,
 * for listed extensions, replaces text with values that GetReplaceValue takes from a random row of
 * a data table. ErrorList, the per-site log tables and IsAllFILEOK hold the results, and the
 * caller reads them through GetErrorList, GetLogTable and IsOK once the form has closed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.Reflection;
using System.IO;
using System.Management;
using System.Web;

namespace WebBrowser
{
	public class FileForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// The single copy thread; both cancel handlers abort it, and Load aborts any earlier one
		/// before starting a new one.
		/// </summary>
		System.Threading.Thread thread;

		/// <summary>
		/// Set only through SetFileDatas, which must run before the form loads, because Load reads
		/// it to decide whether to start the worker.
		/// </summary>
		private FileData[] FileDatas = null;
		/// <summary>
		/// Becomes true only at the end of a run that had no cancel, no error entries and no failed
		/// top-level copy; IsOK returns it.
		/// </summary>
		private bool IsAllFILEOK = false;
		public  bool IsCancel = false;
		/// <summary>
		/// FileDataCount sizes the site bar; totalFileCount and currentFileCount are per site and
		/// size and fill the file bar.
		/// </summary>
		private int FileDataCount = 0;
		private int totalFileCount = 0;
		private int currentFileCount = 0;

		/// <summary>
		/// Each entry is "SiteName,SiteID,message", or a bare message for a null entry or an empty
		/// run.
		/// </summary>
		private System.Collections.ArrayList ErrorList=new System.Collections.ArrayList();

		/// <summary>
		/// All three tables are keyed by SiteID: start time, joined failure messages, and the final
		/// success or failure line that GetLogTable returns.
		/// </summary>
		private System.Collections.Hashtable LogTable_Time = new System.Collections.Hashtable();
		private System.Collections.Hashtable LogTable_NG   = new System.Collections.Hashtable();
		private System.Collections.Hashtable LogTable_Info   = new System.Collections.Hashtable();

		private Config config = Config.GetInstance();
		private MySite mySite = MySite.GetInstance();
		private SiteConfig siteConfig= SiteConfig.GetInstance(); 
		private Sound sound = Sound.GetInstance();

		private DataManager dataManager = DataManager.GetInstance();
		private CommonDataManager commondataManager = CommonDataManager.GetInstance();

		private Random rnd = new System.Random();
		/// <summary>
		/// Caches of the last table loaded for each replace kind, so placeholders that use the same
		/// table id reuse the loaded rows.
		/// </summary>
		private System.Collections.ArrayList commonDataDataArray = null;
		private System.Collections.ArrayList dataDataArray = null;
		private string commonDataDataArray_id = "";
		private string dataDataArray_id = "";

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button closeButton;
		private System.Windows.Forms.ProgressBar FTP_Bar;
		private System.Windows.Forms.ProgressBar FILE_Bar;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label SiteName_lbl;



		public FileForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Resets the result flags and clears all logs so a reused form does not report an earlier
		/// run.
		/// </summary>
		public void SetFileDatas(FileData[] FileDatas)
		{
			this.FileDatas = FileDatas; 
			this.IsAllFILEOK = false;
			this.IsCancel = false;

			ErrorList.Clear();
			LogTable_Time.Clear();
			LogTable_NG.Clear();
			LogTable_Info.Clear();
		}

		/// <summary>
		/// Appends to the site's failure text with "/" between messages, e.g. "A" and then "B"
		/// gives "A/B".
		/// </summary>
		private void SetErrorLog(string SiteID,string message){
			string log = "";
			if(LogTable_NG.Contains(SiteID)){
				log = (string)LogTable_NG[SiteID];
				LogTable_NG.Remove(SiteID);
			}
			if(!"".Equals(log)){
				log += "/";
			}
			log += message;
			LogTable_NG[SiteID] = log;
		}

		private void 終了ToolStripMenuItem1_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// コピー処理のスレッドを開始します。
		/// </summary>
		private void FileForm_Load(object sender, System.EventArgs e)
		{
			// With nothing to copy, no thread starts and the form stays open with one error entry,
			// so IsOK stays false.
			try{
				if(FileDatas!=null&&FileDatas.Length>0){
					try{
						if(thread!=null){
							thread.Abort();
						}
					}catch(Exception){
					}
					thread = new System.Threading.Thread(new System.Threading.ThreadStart(worker));
					thread.Start();
				}else{
					ErrorList.Add("コピー対象のデータがありません");
					MessageBox.Show("コピー対象のデータがありません","確認");
				}
			}catch(Exception){
			}
		}
		
		/// <summary>
		/// Handler for the 1×1 closeButton, which is the form's CancelButton and so is triggered by
		/// Escape.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			sound.Play(1);
			// Escape stops the run as キャンセル does, so nothing changes the results once the
			// dialog is gone.
			IsCancel = true;
			try{
				if(thread!=null){
					thread.Abort();
				}
			}catch(Exception){
			}
			this.Close();
		}

		private void FileForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
		}

		/// <summary>
		/// Runs off the UI thread, so every control update goes through Invoke, which blocks until
		/// the UI thread has run the delegate.
		/// </summary>
		private void worker(){
			try{
				this.Invoke(new MethodInvoker(()=>{
					this.Refresh();
				}));
		
				FileDataCount = 0;
				totalFileCount = 0;
				currentFileCount = 0;
		
				ErrorList.Clear();
				LogTable_Time.Clear();
				LogTable_NG.Clear();
				LogTable_Info.Clear();

				FileDataCount = FileDatas.Length;

				bool IsFILEOK = true;
				for(int i = 0; i < FileDatas.Length; i++){
					if(IsCancel)break;

					FileData FileData = FileDatas[i];
					// A null entry adds an error and the loop goes on with the next site.
					if(FileData==null){
						ErrorList.Add("フォルダ情報が空になっています");
					}else{
			
						MethodInvoker mi = null;
			
						string SiteID = FileData.GetSiteID();
						string SiteName = FileData.GetSiteName();
			
						string fromDirName = FileData.GetfromDirName();
						string toDirName = FileData.GettoDirName();
						string[] extensions = FileData.Getextensions();
						string[] replace_string = FileData.Getreplace_string();
						string[] replace_extensions = FileData.Getreplace_extensions();
			
						if(LogTable_Time.Contains(SiteID)){
							LogTable_Time.Remove(SiteID);
						}
						// Start time like 2024年03月05日09時07分02秒, padded by getXX; it marks the site
						// as reached for the summary below.
						DateTime time = DateTime.Now;
						string tmp = time.Year+"年"+getXX(time.Month)+"月"+getXX(time.Day)+"日"+getXX(time.Hour)+"時"+getXX(time.Minute)+"分"+getXX(time.Second)+"秒";
						LogTable_Time[SiteID] = tmp;
			
						// Counted fresh for each site, so the file bar and the free-version limit
						// apply per site.
						totalFileCount = 0;
						DirectoryFileCountup(fromDirName,extensions);
						currentFileCount = 0;
			
						// In the free version, a site with more than 10 matching files ends the
						// whole run: the form closes and IsAllFILEOK stays false.
						if(config.free_version.Equals("1") && totalFileCount > 10){
							sound.Play(205);
							MessageBox.Show("無料版では、１０ファイル以上貼り替えができません\r\n\r\n対象ファイルを１０ファイル以内にして下さい","確認");
							this.Invoke(new MethodInvoker(()=>{
								this.Close();
							}));
							return;
						}
			
						// The destination is created before validation, so the "does not exist"
						// branch is reached only when this creation failed; an empty one is "not
						// entered".
						try{
							if(!Directory.Exists(toDirName)){
								Directory.CreateDirectory(toDirName);
							}
						}catch(Exception){
						}
			
						// Checks run in order and only the first failure is logged; a site that
						// fails any check is skipped without counting as a copy failure, though
						// its error entry still blocks IsAllFILEOK.
						if("".Equals(fromDirName)||!Directory.Exists(fromDirName)){
							ErrorList.Add(SiteName+","+SiteID+",コピー元フォルダが存在しません："+fromDirName);
							SetErrorLog(SiteID,"コピー元フォルダが存在しません："+fromDirName);
						}else
						if(!"".Equals(toDirName)&&!Directory.Exists(toDirName)){
							ErrorList.Add(SiteName+","+SiteID+",コピー先フォルダが存在しません："+toDirName);
							SetErrorLog(SiteID,"コピー先フォルダが存在しません："+toDirName);
						}else
						if("".Equals(toDirName)){
							ErrorList.Add(SiteName+","+SiteID+",コピー先フォルダが入力されていません："+toDirName);
							SetErrorLog(SiteID,"コピー先フォルダが入力されていません："+toDirName);
						}else
						if(fromDirName.Equals(toDirName)){
							ErrorList.Add(SiteName+","+SiteID+",コピー元フォルダとコピー先フォルダが同じです："+toDirName);
							SetErrorLog(SiteID,"コピー元フォルダとコピー先フォルダが同じです："+toDirName);
						}else
						if((toDirName+"\\").IndexOf(fromDirName+"\\")!=-1){
							ErrorList.Add(SiteName+","+SiteID+",コピー元フォルダがコピー先フォルダに含まれています："+toDirName);
							SetErrorLog(SiteID,"コピー元フォルダがコピー先フォルダに含まれています："+toDirName+" "+fromDirName);
						}else
						if((fromDirName+"\\").IndexOf(toDirName+"\\")!=-1){
							ErrorList.Add(SiteName+","+SiteID+",コピー先フォルダがコピー元フォルダに含まれています："+toDirName);
							SetErrorLog(SiteID,"コピー先フォルダがコピー元フォルダに含まれています："+toDirName+" "+fromDirName);
						}else{
							// Reading i inside the delegate is safe because Invoke runs it before
							// the loop moves on.
							mi = new MethodInvoker(()=>{
								SiteName_lbl.Text = "【実行サイト】"+SiteName+"（"+(i+1)+"/"+FileDataCount+"）";
								FTP_Bar.Minimum = 0;
								FTP_Bar.Maximum = FileDataCount;
								FTP_Bar.Value = i+1;
							});
							this.Invoke(mi);
			
							this.Invoke(new MethodInvoker(()=>{
								FILE_Bar.Minimum = 0;
								FILE_Bar.Maximum = totalFileCount;
								FILE_Bar.Value = currentFileCount;
							}));
							this.Invoke(new MethodInvoker(()=>{
								this.Refresh();
							}));
			
							// With predelete set to "1", the whole destination tree is removed
							// first; CopyDirectory then recreates it.
							if("1".Equals(config.predelete)){
								DeleteDirectory(toDirName);
							}
							bool IsOK = CopyDirectory(SiteID,SiteName,fromDirName,toDirName,extensions,replace_string,replace_extensions);
							if(!IsOK){
								IsFILEOK = false;
							}
						}
					}
				}

				System.Threading.Thread.Sleep(500);
	
				// Per-file errors do not make CopyDirectory return false, but they reach
				// ErrorList, so they still block overall success.
				if(IsFILEOK&&!IsCancel&&ErrorList.Count==0){
					IsAllFILEOK = true;
				}

				// Builds the summary; this loop stops at the first null entry, so later sites get
				// no summary line.
				for(int i = 0; i < FileDatas.Length; i++){
					FileData FileData = FileDatas[i];
					if(FileData==null){
						break;
					}
					string SiteID = FileData.GetSiteID();
					string SiteName = FileData.GetSiteName();
					string Time  = (string)LogTable_Time[SiteID];
					string NG  = (string)LogTable_NG[SiteID];
					if(LogTable_Info.Contains(SiteID)){
						LogTable_Info.Remove(SiteID);
					}
					// A site with a start time and no failure text is 【成功】; one with failure text
					// is 【失敗】 plus the text; a site never reached gets no line.
					if(Time!=null&&!"".Equals(Time)&&NG==null){
						LogTable_Info[SiteID]="【成功】"+Time;
					}else if(Time!=null&&!"".Equals(Time)&&NG!=null&&!"".Equals(NG)){
						LogTable_Info[SiteID]="【失敗】"+Time+" "+NG;
					}
				}

				this.Invoke(new MethodInvoker(()=>{
					this.Close();
				}));
			}catch(Exception){
			}
		}

		public bool IsOK(){
			return IsAllFILEOK;
		}
		/// <summary>
		/// Adds to totalFileCount the files under DirectoryName, at any depth, that pass the same
		/// extension filter CopyDirectory uses; errors stop the count silently.
		/// </summary>
		private void DirectoryFileCountup(string DirectoryName,string[] extensions){

			try{
				if(!Directory.Exists(DirectoryName)){
					return;
				}

				string[] files = Directory.GetFiles(DirectoryName);
				for(int i = 0;i<files.Length;i++){
					bool IsCopy = false;
					// No extension list means every file counts; otherwise the comparison ignores
					// case and includes the dot, e.g. ".HTML" matches ".html".
					if(extensions==null||extensions.Length==0){
						IsCopy = true;
					}else{
						string ext = Path.GetExtension(files[i]).ToLower();
						for(int k = 0; k < extensions.Length; k++){
							if(ext.Equals(extensions[k].ToLower())){
								IsCopy = true;
								break;
							}
						}
					}
					if(IsCopy){
						totalFileCount++;
					}
				}

				string[] dirs = Directory.GetDirectories(DirectoryName);
				for(int i = 0; i < dirs.Length; i++){
					DirectoryFileCountup(dirs[i],extensions);
				}
			}catch(Exception){
			}

		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			sound.Play(33);
			IsCancel = true;
			try{
				if(thread!=null){
					thread.Abort();
				}
			}catch(Exception){
			}
			Close();
		}

		public System.Collections.ArrayList GetErrorList(){
			return ErrorList;
		}

		public System.Collections.Hashtable GetLogTable(){
			return LogTable_Info;
		}


		/// <summary>
		/// Copies one folder level and recurses into subfolders. It returns false only when an
		/// exception escapes the folder-level steps; failures of single files are logged and
		/// skipped, and the results of the recursive calls do not change the return value.
		/// </summary>
		public bool CopyDirectory ( string SiteID, string SiteName, string fromDirName, string toDirName,string[] extensions,string[] replace_string,string[] replace_extensions ){
			try{
				//フォルダ内に存在するすべてのファイルをコピー
				if( !Directory.Exists(toDirName) ){
					Directory.CreateDirectory(toDirName);
					File.SetAttributes(toDirName,File.GetAttributes(fromDirName));
				}
				// Ensures a trailing separator so file and subfolder names can be appended
				// directly.
				if(toDirName[toDirName.Length-1]!=System.IO.Path.DirectorySeparatorChar){
					toDirName=toDirName+System.IO.Path.DirectorySeparatorChar;
				}
				string[] files = Directory.GetFiles(fromDirName);
				foreach( string file in files ){
					// Unfiltered branch: every file is copied, then continue skips the filtered
					// path below.
					if(extensions==null||extensions.Length==0){
						try{
							currentFileCount++;
							this.Invoke(new MethodInvoker(()=>{
								FILE_Bar.Value = currentFileCount;
							}));

							string distFileName = toDirName + System.IO.Path.GetFileName(file);
							string DestDirName = System.IO.Path.GetDirectoryName(distFileName);

							if(!Directory.Exists(DestDirName)){
								Directory.CreateDirectory(DestDirName);
							}
						
							try{
								// If deleting the old copy fails, the error is logged but
								// File.Copy is still tried with overwrite.
								if(File.Exists(distFileName)){
									File.Delete(distFileName);
								}
							}catch(Exception){
								ErrorList.Add(SiteName+","+SiteID+",ファイルコピーエラー：以下のファイルのコピーができません。"+distFileName);
								SetErrorLog(SiteID,"ファイルコピーエラー：以下のファイルのコピーができません。"+distFileName);
							}
						
							File.Copy( file, distFileName, true );
						
							// Rewriting needs both a replace-extension list and replace pairs, and
							// only files whose extension is listed are rewritten.
							if(replace_extensions!=null&&replace_extensions.Length>0&&replace_string!=null&&replace_string.Length>0){
								bool IsReplace = false;
								string ext = System.IO.Path.GetExtension(distFileName).ToLower();
								for(int k = 0; k < replace_extensions.Length; k++){
									if(ext.Equals(replace_extensions[k].ToLower())){
										IsReplace = true;
										break;
									}
								}
								if(IsReplace){
									// The raw bytes go to CheckEncode.GetCode; if it throws or
									// returns null, "SJIS" is used, and the same encoding is used
									// to read and to write the file back.
									FileStream fs = new FileStream(distFileName,System.IO.FileMode.Open, System.IO.FileAccess.Read);
									byte[] bt = new byte[fs.Length];
									fs.Read(bt,0,bt.Length);
									fs.Close();
									System.Text.Encoding enc=null;
									enc = System.Text.Encoding.GetEncoding("SJIS");
									try{
										enc = CheckEncode.GetCode(bt);
									}catch(Exception){}

									if(enc==null){enc = System.Text.Encoding.GetEncoding("SJIS");}

									System.IO.StreamReader sin = new StreamReader(distFileName,enc);
									string text = sin.ReadToEnd();
									sin.Close();
									// Pairs apply in list order, each to the output of the
									// previous one; a value is drawn once per pair and file, so
									// every match in one file gets the same value.
									for(int k = 0; k < replace_string.Length; k++){
										string[] strarray = GetStringArray(replace_string[k]);
										if(strarray!=null&&strarray.Length==2){
											string dist = GetReplaceValue(strarray[1]);
											text = text.Replace(strarray[0],dist);
										}
									}
									// Closed even when the write fails or the run is cancelled.
									using(StreamWriter sw = new System.IO.StreamWriter(distFileName,false,enc)){
										sw.Write(text);
									}
								}
							}
						}catch(Exception e){
							ErrorList.Add(SiteName+","+SiteID+",ファイルコピーエラー："+e.Message);
							SetErrorLog(SiteID,e.Message);
						}
						continue;
					}

					// Filtered branch: only files whose extension matches the list are copied and
					// counted.
					bool IsCopy = false;
					string ext2 = Path.GetExtension(file).ToLower();
					for(int k = 0; k < extensions.Length; k++){
						if(ext2.Equals(extensions[k].ToLower())){
							IsCopy = true;
							break;
						}
					}

					if(IsCopy){
						try{
							currentFileCount++;
							this.Invoke(new MethodInvoker(()=>{
								FILE_Bar.Value = currentFileCount;
							}));

							string distFileName = toDirName + System.IO.Path.GetFileName(file);

							try{
								if(File.Exists(distFileName)){
									File.Delete(distFileName);
								}
							}catch(Exception){
								ErrorList.Add(SiteName+","+SiteID+",ファイルコピーエラー：以下のファイルのコピーができません。"+distFileName);
								SetErrorLog(SiteID,"ファイルコピーエラー：以下のファイルのコピーができません。"+distFileName);
							}
						
							File.Copy( file, distFileName, true );
	
							if(replace_extensions!=null&&replace_extensions.Length>0&&replace_string!=null&&replace_string.Length>0){
								bool IsReplace = false;
								string ext = System.IO.Path.GetExtension(distFileName).ToLower();
								for(int k = 0; k < replace_extensions.Length; k++){
									if(ext.Equals(replace_extensions[k].ToLower())){
										IsReplace = true;
										break;
									}
								}
								if(IsReplace){
									FileStream fs = new FileStream(distFileName,System.IO.FileMode.Open, System.IO.FileAccess.Read);
									byte[] bt = new byte[fs.Length];
									fs.Read(bt,0,bt.Length);
									fs.Close();
									System.Text.Encoding enc=null;
									enc = System.Text.Encoding.GetEncoding("SJIS");
									try{
										enc = CheckEncode.GetCode(bt);
									}catch(Exception){}

									if(enc==null){enc = System.Text.Encoding.GetEncoding("SJIS");}

									System.IO.StreamReader sin = new StreamReader(distFileName,enc);
									string text = sin.ReadToEnd();
									sin.Close();
									for(int k = 0; k < replace_string.Length; k++){
										string[] strarray = GetStringArray(replace_string[k]);
										if(strarray!=null&&strarray.Length==2){
											string dist = GetReplaceValue(strarray[1]);
											text = text.Replace(strarray[0],dist);
										}
									}
									// Closed even when the write fails or the run is cancelled.
									using(StreamWriter sw = new System.IO.StreamWriter(distFileName,false,enc)){
										sw.Write(text);
									}
								}
							}

						}catch(Exception e){
							ErrorList.Add(SiteName+","+SiteID+",ファイルコピーエラー："+e.Message);
							SetErrorLog(SiteID,e.Message);
						}
					}
				}
				//サブフォルダ内のフォルダをコピー
				string[] dirs = Directory.GetDirectories(fromDirName);
				// Each subfolder maps to the same name under the destination, with the same
				// filters and replacements.
				foreach( string dir in dirs ){
					CopyDirectory(SiteID, SiteName, dir, toDirName+System.IO.Path.GetFileName(dir),extensions,replace_string,replace_extensions);
				}


			}catch(Exception e){
				ErrorList.Add(SiteName+","+SiteID+",ファイルコピーエラー："+e.Message);
				SetErrorLog(SiteID,e.Message);
				return false;
			}

			return true;
		}


		/// <summary>
		/// Deletes the folder and everything under it; any failure, such as a missing folder, is
		/// ignored.
		/// </summary>
		public void DeleteDirectory ( string DirName){
			try{
				Directory.Delete(DirName,true);
			}catch(Exception){
			}
		}


		/// <summary>
		/// Splits at the first "=" only: "a=b=c" gives {"a","b=c"}, "a=" gives {"a",""}, and text
		/// without "=" gives null, so that pair is skipped.
		/// </summary>
		private string[] GetStringArray(string str){
			try{
				if(str==null){
					return null;
				}
				string[] parts = str.Split('=');
				string value = "";
				for(int i = 1; i < parts.Length; i++){
					if(i>1){
						value+="=";
					}
					value += parts[i];
				}
				if(parts!=null&&parts.Length>=2){
					return new string[]{parts[0],value};
				}
			}catch(Exception e){
				MessageBox.Show(e.Message);
			}
			return null;
		}

		/// <summary>
		/// The spec must be three tab-separated parts: a kind ("Replace1" or "Replace2"), a table
		/// id and a column number. Any other shape, an unknown kind or an exception gives "".
		/// </summary>
		private string GetReplaceValue(string str){
			string retstr = "";
			if(str==null||"".Equals(str)){
				return retstr;
			}

			string[] parts = str.Split('\t');
			if(parts.Length!=3){
				return retstr;
			}
			try{
				if("Replace1".Equals(parts[0])){
					if(!commonDataDataArray_id.Equals(parts[1]) || commonDataDataArray==null){
						commonDataDataArray_id = parts[1];
						commonDataDataArray = commondataManager.GetDataDataArray(parts[1]);
					}
					// Column numbers start after two leading fields: column 0 reads row[2], and a
					// row too short for the column gives "".
					int colnumber = Convert.ToInt16(parts[2]);
					// A random row is picked on each call; an empty table makes the index lookup
					// throw, and the result is "".
					int cnt = rnd.Next(commonDataDataArray.Count); 
					string[] row = (string[])commonDataDataArray[cnt]; 
					if(row!=null&&colnumber+2<row.Length){
						retstr = CSVUtil.MOZI_RN(row[colnumber+2]);
						if(retstr==null){
							retstr = "";
						}
						// A value starting with "file:" or "file2:", in any case, is replaced by
						// that file's content.
						if(retstr.ToLower().IndexOf("file:")==0){
							retstr = ReadFile(retstr);
						}else if(retstr.ToLower().IndexOf("file2:")==0){
							retstr = ReadFile2(retstr);
						}
					}
				}else if("Replace2".Equals(parts[0])){
					if(!dataDataArray_id.Equals(parts[1]) || dataDataArray==null){
						dataDataArray_id = parts[1];
						dataDataArray=dataManager.GetDataDataArray(parts[1]);
					}
					int colnumber = Convert.ToInt16(parts[2]);
					int cnt = rnd.Next(dataDataArray.Count); 
					string[] row = (string[])dataDataArray[cnt]; 
					if(row!=null&&colnumber+2<row.Length){
						retstr = CSVUtil.MOZI_RN(row[colnumber+2]);
						if(retstr==null){
							retstr = "";
						}
						if(retstr.ToLower().IndexOf("file:")==0){
							retstr = ReadFile(retstr);
						}else if(retstr.ToLower().IndexOf("file2:")==0){
							retstr = ReadFile2(retstr);
						}
					}
				}
			}catch(Exception){
			}
			return retstr;
		}

		/// <summary>
		/// Pads to two digits: 5 gives "05" and 12 gives "12".
		/// </summary>
		private string getXX(int i){
			string ret;
			if(i<10){
				ret = "0"+i;
			}else{
				ret = ""+i;
			}
			return ret;
		}


		/// <summary>
		/// Adds the 0x200 bit to the class style of the form's window class.
		/// </summary>
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams param = base.CreateParams;
				param.ClassStyle = param.ClassStyle | 0x200;
				return param;
			}
		}
		/// <summary>
		/// Drops the 5-character "file:" prefix and returns the file's text, using the same
		/// encoding check as the rewrite step; a missing file or any error gives "".
		/// </summary>
		private string ReadFile(string FilePath)
		{
			string retstr = "";
			try{
				FilePath = FilePath.Substring(5,FilePath.Length-5);
				if(File.Exists(FilePath)){

					FileStream fs = new FileStream(FilePath,System.IO.FileMode.Open, System.IO.FileAccess.Read);
					byte[] bt = new byte[fs.Length];
					fs.Read(bt,0,bt.Length);
					fs.Close();
					System.Text.Encoding enc=null;
					enc = System.Text.Encoding.GetEncoding("SJIS");
					try{
						enc = CheckEncode.GetCode(bt);
					}catch(Exception){}

					if(enc==null){enc = System.Text.Encoding.GetEncoding("SJIS");}

					System.IO.StreamReader sin = new StreamReader(FilePath,enc);
					retstr = sin.ReadToEnd();
					sin.Close();

				}
			}catch(Exception){}
			return retstr;
		}

		/// <summary>
		/// Drops the 6-character "file2:" prefix, reads a copy at path + "_tmp.txt", writes that
		/// text back as a one-field row with CSVUtil.CSVWrite_NoRN, rereads it and then deletes the
		/// copy; the source file itself is only read.
		/// </summary>
		private string ReadFile2(string FilePath)
		{
			FilePath = FilePath.Substring(6,FilePath.Length-6);
			string tmppath = FilePath+"_tmp.txt";
			string retstr="";
			try{

				if(File.Exists(FilePath)){
					if(File.Exists(tmppath)){
						File.Delete(tmppath);
					}
					System.IO.File.Copy(FilePath,tmppath);

					retstr = ReadFile("file:"+tmppath);

					string[] strarray = {retstr};
					System.Collections.ArrayList dataArray = new ArrayList();
					dataArray.Add(strarray);
					CSVUtil.CSVWrite_NoRN(tmppath,dataArray);

					retstr = ReadFile("file:"+tmppath);

					File.Delete(tmppath);
				}
			}catch(Exception){
			}
			return retstr;
		}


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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileForm));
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
			// FileForm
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
			this.Name = "FileForm";
			this.Text = "作成（貼り替え）中…";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FileForm_FormClosing);
			this.Load += new System.EventHandler(this.FileForm_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

	}


}
