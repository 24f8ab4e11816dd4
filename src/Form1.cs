/*
 * Runs the main window: a grid lists the sites from MySite, the three text boxes edit the selected
 * site's name and folders through the shared SiteConfig, and the buttons add, save or delete a
 * site, edit FTP settings, load a data CSV, or run the replace and upload dialogs. Each action
 * reads the selected ids from the grid, loads SiteConfig for each id, and builds a FileData or
 * FTPData array for FileForm or FTPForm. After those dialogs close, their log tables go to
 * LogManager and the grid is rebuilt so its date columns refresh. SiteConfig holds one site at a
 * time, so it is loaded for an id right before that site's fields are read or saved.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace WebBrowser
{
	/// <summary>
	/// メイン画面です。サイトの一覧を持ち、作成（貼り替え）、アップロード、ＦＴＰ設定の各画面を開きます。
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Singletons shared with the other screens; siteConfig holds whichever site was loaded
		/// last.
		/// </summary>
		private Config config = Config.GetInstance();
		private MySite mySite = MySite.GetInstance();
		private SiteConfig siteConfig = SiteConfig.GetInstance();
		private DataManager dataManager = DataManager.GetInstance();
		private LogManager logManager = LogManager.GetInstance();
		private Sound sound = Sound.GetInstance();

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.DataGridView dataGridView1;
		private System.Windows.Forms.DataGridViewTextBoxColumn SiteName_col;
		private System.Windows.Forms.DataGridViewTextBoxColumn SiteID_col;
		private System.Windows.Forms.DataGridViewTextBoxColumn Hompe_col;
		private System.Windows.Forms.DataGridViewTextBoxColumn Upload_col;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox SiteName_txt;
		private System.Windows.Forms.TextBox workDir_txt;
		private System.Windows.Forms.TextBox homepageDir_txt;
		private System.Windows.Forms.Button add_btn;
		private System.Windows.Forms.Button save_btn;
		private System.Windows.Forms.Button delete_btn;
		private System.Windows.Forms.Button ftp_btn;
		private System.Windows.Forms.Button data_btn;
		private System.Windows.Forms.Button create_btn;
		private System.Windows.Forms.Button upload_btn;

		public Form1()
		{
			InitializeComponent();
		}

		/// <summary>
		/// configPath is set by Program.Main after the constructor, so the lists are read here.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
			// Runs before SetSiteList, whose rows take their two date columns from logManager.
			logManager.LoadOldData();
			SetSiteList(null);
		}

		private void Form1_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Position and size are stored in config as strings and written by Save each time the
			// window closes.
			config.window_x = "" + Left;
			config.window_y = "" + Top;
			config.window_width = "" + Width;
			config.window_height = "" + Height;
			config.Save();
		}

		/// <summary>
		/// Reloads the site list and fills the grid; the row of SiteID, if given, is selected.
		/// </summary>
		private void SetSiteList(string SiteID)
		{
			// Each list entry is tab separated with the site name in field 0 and the id in field
			// 1; the grid is rebuilt from the reloaded list on every call.
			mySite.Load();
			dataGridView1.Rows.Clear();
			for(int i = 0; i < mySite.siteArrayList.Count; i++){
				string[] line = mySite.siteArrayList[i].ToString().Split('\t');
				dataGridView1.Rows.Add(line[0], line[1], logManager.GetHompeDate(line[1]), logManager.GetUploadDate(line[1]));
			}
			// Cleared before the id match so that only the requested row ends up selected; with
			// SiteID null no cell equals it and nothing stays selected.
			dataGridView1.ClearSelection();
			foreach(DataGridViewRow row in dataGridView1.Rows){
				if(row.Cells[1].Value.Equals(SiteID)){
					row.Selected = true;
				}
			}
		}

		/// <summary>
		/// Returns the ids of the selected rows in list order, or null with a message when none is
		/// selected.
		/// </summary>
		private ArrayList GetSelectedIDs()
		{
			ArrayList ids = new ArrayList();
			foreach(DataGridViewRow row in dataGridView1.Rows){
				if(row.Selected){
					ids.Add(row.Cells[1].Value.ToString());
				}
			}
			if(ids.Count == 0){
				MessageBox.Show("サイトを選択して下さい","確認");
				return null;
			}
			return ids;
		}

		private void dataGridView1_SelectionChanged(object sender, System.EventArgs e)
		{
			// A row is selected as it is added, before its cells hold values.
			if(dataGridView1.SelectedRows.Count > 0 && dataGridView1.SelectedRows[0].Cells[1].Value != null){
				// Fills the three boxes from the stored settings, so they show the first selected
				// row's site until edited.
				siteConfig.Load((string)dataGridView1.SelectedRows[0].Cells[1].Value);
				SiteName_txt.Text = siteConfig.SiteName;
				workDir_txt.Text = siteConfig.workDir;
				homepageDir_txt.Text = siteConfig.homepageDir;
			}
		}

		/// <summary>
		/// An empty box is refused with its message and focused.
		/// </summary>
		private bool IsInputOK()
		{
			// Boxes and names pair by index and are checked in screen order, so only the first
			// empty box is reported.
			TextBox[] boxes = { SiteName_txt, workDir_txt, homepageDir_txt };
			string[] names = { "サイト名", "作業フォルダ", "ホムペフォルダ" };
			for(int i = 0; i < boxes.Length; i++){
				if("".Equals(boxes[i].Text)){
					boxes[i].Focus();
					MessageBox.Show(names[i] + "を入力して下さい","確認");
					return false;
				}
			}
			return true;
		}

		private void SaveSiteConfig(string SiteID)
		{
			// Loading first puts this site's stored settings into the shared siteConfig, so Save
			// writes them back along with the three edited fields rather than another site's
			// values.
			siteConfig.Load(SiteID);
			siteConfig.SiteName = SiteName_txt.Text;
			siteConfig.workDir = workDir_txt.Text;
			siteConfig.homepageDir = homepageDir_txt.Text;
			siteConfig.Save(SiteID);
		}

		// 追加
		private void add_btn_Click(object sender, System.EventArgs e)
		{
			sound.Play(1);
			if(!IsInputOK()){
				return;
			}
			DateTime now = DateTime.Now;
			// The id is the current time to the second, 14 digits; if it is taken, the time one
			// second later is tried, then two seconds later, until siteHashTable lacks it.
			string SiteID = now.ToString("yyyyMMddHHmmss");
			for(int i = 1; mySite.siteHashTable.Contains(SiteID); i++){
				SiteID = now.AddSeconds(i).ToString("yyyyMMddHHmmss");
			}
			SaveSiteConfig(SiteID);
			// The third field is the creation time with separators; the entry is appended, so a
			// new site shows at the bottom.
			mySite.siteArrayList.Add(SiteName_txt.Text + "\t" + SiteID + "\t" + now.ToString("yyyy/MM/dd HH:mm:ss"));
			mySite.Save();
			SetSiteList(SiteID);
		}

		// 保存
		private void save_btn_Click(object sender, System.EventArgs e)
		{
			sound.Play(1);
			ArrayList ids = GetSelectedIDs();
			if(ids == null || !IsInputOK()){
				return;
			}
			// Only the first selected site is saved, and its name is rewritten in every list entry
			// that carries its id.
			string SiteID = (string)ids[0];
			SaveSiteConfig(SiteID);
			for(int i = 0; i < mySite.siteArrayList.Count; i++){
				string[] line = mySite.siteArrayList[i].ToString().Split('\t');
				if(line[1].Equals(SiteID)){
					line[0] = SiteName_txt.Text;
					mySite.siteArrayList[i] = string.Join("\t", line);
				}
			}
			mySite.Save();
			SetSiteList(SiteID);
		}

		// 削除
		private void delete_btn_Click(object sender, System.EventArgs e)
		{
			sound.Play(208);
			ArrayList ids = GetSelectedIDs();
			if(ids == null || MessageBox.Show("削除しますか？","確認",MessageBoxButtons.YesNo) != DialogResult.Yes){
				return;
			}
			// Walks backwards so RemoveAt does not shift entries still to be checked; each entry
			// with the first selected id goes, while other selected sites stay.
			for(int i = mySite.siteArrayList.Count - 1; i >= 0; i--){
				if(mySite.siteArrayList[i].ToString().Split('\t')[1].Equals(ids[0])){
					mySite.siteArrayList.RemoveAt(i);
				}
			}
			mySite.Save();
			SetSiteList(null);
		}

		// ＦＴＰ設定
		private void ftp_btn_Click(object sender, System.EventArgs e)
		{
			sound.Play(1);
			string SiteID = null;
			FTPForm2 ftpForm2 = new FTPForm2();
			// With no row selected the dialog opens empty and nothing is stored afterwards, since
			// SiteID stays null.
			if(dataGridView1.SelectedRows.Count > 0){
				SiteID = dataGridView1.SelectedRows[0].Cells[1].Value.ToString();
				siteConfig.Load(SiteID);
				ftpForm2.SetFTPData(siteConfig.ftpHost, siteConfig.ftpUser, siteConfig.ftpPassword, siteConfig.ftpDir,
					"1".Equals(siteConfig.ftpPassive), "1".Equals(siteConfig.ftpFTPES), "1".Equals(siteConfig.ftppassword_off));
			}
			ftpForm2.ShowDialog();
			// IsCancel is false only when the dialog was closed by ＦＴＰサーバ情報の引用.
			if(SiteID != null && !ftpForm2.IsCancel){
				// Reloaded so that the fields not taken from the dialog are this site's when Save
				// writes them; each flag goes back as "1" or "0", the form it was read in.
				siteConfig.Load(SiteID);
				siteConfig.ftpHost = ftpForm2.ftpHost;
				siteConfig.ftpUser = ftpForm2.ftpUser;
				siteConfig.ftpPassword = ftpForm2.ftpPassword;
				siteConfig.ftpDir = ftpForm2.ftpDir;
				siteConfig.ftpPassive = ftpForm2.ftpPassive ? "1" : "0";
				siteConfig.ftpFTPES = ftpForm2.ftpFTPES ? "1" : "0";
				siteConfig.ftppassword_off = ftpForm2.password_off ? "1" : "0";
				siteConfig.Save(SiteID);
			}
			ftpForm2.Dispose();
		}

		// データ読込
		private void data_btn_Click(object sender, System.EventArgs e)
		{
			sound.Play(1);
			ArrayList ids = GetSelectedIDs();
			if(ids == null){
				return;
			}
			OpenFileDialog opDlg = new OpenFileDialog();
			opDlg.Title = "データのCSVファイルを選択してください";
			opDlg.Filter = "CSVファイル(*.csv)|*.csv|すべてのファイル(*.*)|*.*";
			opDlg.InitialDirectory = config.csv_path;
			if(opDlg.ShowDialog() == DialogResult.OK){
				// The rows are stored for the first selected site only, and the folder is kept in
				// config so the next dialog opens there.
				ArrayList rows = CSVUtil.CSVRead(opDlg.FileName, config.dataminlenght);
				dataManager.SetDataDataArray((string)ids[0], rows);
				config.csv_path = Path.GetDirectoryName(opDlg.FileName);
				config.Save();
				MessageBox.Show(rows.Count + "件のデータを読込みました","確認");
			}
		}

		// 作成（貼り替え）
		private void create_btn_Click(object sender, System.EventArgs e)
		{
			sound.Play(34);
			ArrayList ids = GetSelectedIDs();
			if(ids == null){
				return;
			}
			// exts and the flags read below pair by index, so a site whose Replace_IsHtml is "1"
			// gets ".html" in its list.
			string[] exts = { ".txt", ".pl", ".html", ".htm", ".php", ".cgi" };
			FileData[] FileDatas = new FileData[ids.Count];
			for(int i = 0; i < ids.Count; i++){
				string SiteID = (string)ids[i];
				siteConfig.Load(SiteID);
				string[] flags = { siteConfig.Replace_IsTxt, siteConfig.Replace_IsPl, siteConfig.Replace_IsHtml, siteConfig.Replace_IsHtm, siteConfig.Replace_IsPhp, siteConfig.Replace_IsCgi };
				ArrayList replace_extensions = new ArrayList();
				for(int k = 0; k < exts.Length; k++){
					if("1".Equals(flags[k])){
						replace_extensions.Add(exts[k]);
					}
				}
				// One rule per text column of the site's data: cells 2 and on of its widest row.
				int width = 0;
				// Each data row adds its cell count minus two; width starts at 0, so a site with
				// no rows, or only rows of two cells or fewer, gets no rules. Example: rows of 5
				// and 7 cells give 3 and 5, so width is 5 and rules 1 to 5 use indexes 0 to 4.
				foreach(string[] row in dataManager.GetDataDataArray(SiteID)){
					width = Math.Max(width, row.Length - 2);
				}
				string[] replace_string = new string[width];
				for(int k = 0; k < width; k++){
					// With tag name T and id S, k = 0 gives "<%T1%>=Replace2", a tab, S, a tab and
					// 0: the tag number counts from 1 while the trailing index counts from 0.
					replace_string[k] = "<%" + siteConfig.SiteTagName + (k + 1) + "%>=Replace2\t" + SiteID + "\t" + k;
				}
				FileData fileData = new FileData();
				fileData.SetSiteID(SiteID);
				fileData.SetSiteName(siteConfig.SiteName);
				fileData.SetfromDirName(siteConfig.workDir);
				fileData.SettoDirName(siteConfig.homepageDir);
				fileData.Setreplace_extensions((string[])replace_extensions.ToArray(typeof(string)));
				fileData.Setreplace_string(replace_string);
				FileDatas[i] = fileData;
			}
			FileForm fileForm = new FileForm();
			fileForm.SetFileDatas(FileDatas);
			fileForm.ShowDialog();
			// The create log goes in the second argument with null in the third; upload_btn_Click
			// passes them the other way round.
			logManager.Save(mySite.siteArrayList, fileForm.GetLogTable(), null);
			ShowResult(fileForm.IsOK(), fileForm.GetErrorList(), (string)ids[0]);
			fileForm.Dispose();
		}

		// アップロード
		private void upload_btn_Click(object sender, System.EventArgs e)
		{
			sound.Play(102);
			ArrayList ids = GetSelectedIDs();
			if(ids == null){
				return;
			}
			FTPData[] ftpDatas = new FTPData[ids.Count];
			for(int i = 0; i < ids.Count; i++){
				string SiteID = (string)ids[i];
				siteConfig.Load(SiteID);
				FTPData ftpData = new FTPData();
				ftpData.SetSiteID(SiteID);
				ftpData.SetSiteName(siteConfig.SiteName);
				ftpData.SetftpHost(siteConfig.ftpHost);
				ftpData.Setusername(siteConfig.ftpUser);
				ftpData.Setpassword(siteConfig.ftpPassword);
				// KeepAlive is always off; passive mode and FTPES turn on only for the string "1".
				ftpData.SetKeepAlive(false);
				ftpData.SetPassiveMode("1".Equals(siteConfig.ftpPassive));
				ftpData.SetFTPESMode("1".Equals(siteConfig.ftpFTPES));
				ftpData.SetuploadPath(siteConfig.ftpDir);
				// Files are sent from the homepage folder, which create_btn_Click passes as the
				// destination of the replace step.
				ftpData.SetFileDirectory(siteConfig.homepageDir);
				ftpDatas[i] = ftpData;
			}
			FTPForm ftpForm = new FTPForm();
			ftpForm.SetFTPDatas(ftpDatas);
			ftpForm.ShowDialog();
			logManager.Save(mySite.siteArrayList, null, ftpForm.GetLogTable());
			ShowResult(ftpForm.IsOK(), ftpForm.GetErrorList(), (string)ids[0]);
			ftpForm.Dispose();
		}

		/// <summary>
		/// Refreshes the dates and shows the dialog's error lines when it did not succeed.
		/// </summary>
		private void ShowResult(bool IsOK, ArrayList ErrorList, string SiteID)
		{
			// Runs first, whatever the outcome, so the date columns show what the dialog's logs
			// just saved and the first selected site is selected again.
			SetSiteList(SiteID);
			// Error lines are shown only on failure and only when there are any, one per line.
			if(!IsOK && ErrorList.Count > 0){
				MessageBox.Show(string.Join("\r\n", (string[])ErrorList.ToArray(typeof(string))),"確認");
			}
		}

		/// <summary>
		/// Disposes the designer container before the base form.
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
			this.dataGridView1 = new System.Windows.Forms.DataGridView();
			this.SiteName_col = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.SiteID_col = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Hompe_col = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Upload_col = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.SiteName_txt = new System.Windows.Forms.TextBox();
			this.workDir_txt = new System.Windows.Forms.TextBox();
			this.homepageDir_txt = new System.Windows.Forms.TextBox();
			this.add_btn = new System.Windows.Forms.Button();
			this.save_btn = new System.Windows.Forms.Button();
			this.delete_btn = new System.Windows.Forms.Button();
			this.ftp_btn = new System.Windows.Forms.Button();
			this.data_btn = new System.Windows.Forms.Button();
			this.create_btn = new System.Windows.Forms.Button();
			this.upload_btn = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGridView1
			// 
			this.dataGridView1.AllowUserToAddRows = false;
			this.dataGridView1.AllowUserToDeleteRows = false;
			this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.SiteName_col,
			this.SiteID_col,
			this.Hompe_col,
			this.Upload_col});
			this.dataGridView1.Location = new System.Drawing.Point(12, 12);
			this.dataGridView1.MultiSelect = true;
			this.dataGridView1.Name = "dataGridView1";
			this.dataGridView1.ReadOnly = true;
			this.dataGridView1.RowHeadersVisible = false;
			this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView1.Size = new System.Drawing.Size(660, 250);
			this.dataGridView1.TabIndex = 0;
			this.dataGridView1.SelectionChanged += new System.EventHandler(this.dataGridView1_SelectionChanged);
			// 
			// SiteName_col
			// 
			this.SiteName_col.HeaderText = "サイト名";
			this.SiteName_col.Name = "SiteName_col";
			this.SiteName_col.Width = 150;
			// 
			// SiteID_col
			// 
			this.SiteID_col.HeaderText = "サイトID";
			this.SiteID_col.Name = "SiteID_col";
			this.SiteID_col.Width = 110;
			// 
			// Hompe_col
			// 
			this.Hompe_col.HeaderText = "ホムペ作成情報";
			this.Hompe_col.Name = "Hompe_col";
			this.Hompe_col.Width = 200;
			// 
			// Upload_col
			// 
			this.Upload_col.HeaderText = "アップロード情報";
			this.Upload_col.Name = "Upload_col";
			this.Upload_col.Width = 200;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 275);
			this.label1.Name = "label1";
			this.label1.Text = "サイト名";
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 300);
			this.label2.Name = "label2";
			this.label2.Text = "作業フォルダ";
			// 
			// label3
			// 
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 325);
			this.label3.Name = "label3";
			this.label3.Text = "ホムペフォルダ";
			// 
			// SiteName_txt
			// 
			this.SiteName_txt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.SiteName_txt.Location = new System.Drawing.Point(100, 272);
			this.SiteName_txt.Name = "SiteName_txt";
			this.SiteName_txt.Size = new System.Drawing.Size(400, 19);
			this.SiteName_txt.TabIndex = 1;
			// 
			// workDir_txt
			// 
			this.workDir_txt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.workDir_txt.Location = new System.Drawing.Point(100, 297);
			this.workDir_txt.Name = "workDir_txt";
			this.workDir_txt.Size = new System.Drawing.Size(400, 19);
			this.workDir_txt.TabIndex = 2;
			// 
			// homepageDir_txt
			// 
			this.homepageDir_txt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.homepageDir_txt.Location = new System.Drawing.Point(100, 322);
			this.homepageDir_txt.Name = "homepageDir_txt";
			this.homepageDir_txt.Size = new System.Drawing.Size(400, 19);
			this.homepageDir_txt.TabIndex = 3;
			// 
			// add_btn
			// 
			this.add_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.add_btn.Location = new System.Drawing.Point(510, 270);
			this.add_btn.Name = "add_btn";
			this.add_btn.Size = new System.Drawing.Size(50, 23);
			this.add_btn.TabIndex = 4;
			this.add_btn.Text = "追加";
			this.add_btn.UseVisualStyleBackColor = true;
			this.add_btn.Click += new System.EventHandler(this.add_btn_Click);
			// 
			// save_btn
			// 
			this.save_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.save_btn.Location = new System.Drawing.Point(566, 270);
			this.save_btn.Name = "save_btn";
			this.save_btn.Size = new System.Drawing.Size(50, 23);
			this.save_btn.TabIndex = 5;
			this.save_btn.Text = "保存";
			this.save_btn.UseVisualStyleBackColor = true;
			this.save_btn.Click += new System.EventHandler(this.save_btn_Click);
			// 
			// delete_btn
			// 
			this.delete_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.delete_btn.Location = new System.Drawing.Point(622, 270);
			this.delete_btn.Name = "delete_btn";
			this.delete_btn.Size = new System.Drawing.Size(50, 23);
			this.delete_btn.TabIndex = 6;
			this.delete_btn.Text = "削除";
			this.delete_btn.UseVisualStyleBackColor = true;
			this.delete_btn.Click += new System.EventHandler(this.delete_btn_Click);
			// 
			// ftp_btn
			// 
			this.ftp_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.ftp_btn.Location = new System.Drawing.Point(12, 355);
			this.ftp_btn.Name = "ftp_btn";
			this.ftp_btn.Size = new System.Drawing.Size(100, 23);
			this.ftp_btn.TabIndex = 7;
			this.ftp_btn.Text = "ＦＴＰ設定";
			this.ftp_btn.UseVisualStyleBackColor = true;
			this.ftp_btn.Click += new System.EventHandler(this.ftp_btn_Click);
			// 
			// data_btn
			// 
			this.data_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.data_btn.Location = new System.Drawing.Point(118, 355);
			this.data_btn.Name = "data_btn";
			this.data_btn.Size = new System.Drawing.Size(100, 23);
			this.data_btn.TabIndex = 8;
			this.data_btn.Text = "データ読込";
			this.data_btn.UseVisualStyleBackColor = true;
			this.data_btn.Click += new System.EventHandler(this.data_btn_Click);
			// 
			// create_btn
			// 
			this.create_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.create_btn.Location = new System.Drawing.Point(224, 355);
			this.create_btn.Name = "create_btn";
			this.create_btn.Size = new System.Drawing.Size(130, 23);
			this.create_btn.TabIndex = 9;
			this.create_btn.Text = "作成（貼り替え）";
			this.create_btn.UseVisualStyleBackColor = true;
			this.create_btn.Click += new System.EventHandler(this.create_btn_Click);
			// 
			// upload_btn
			// 
			this.upload_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.upload_btn.Location = new System.Drawing.Point(360, 355);
			this.upload_btn.Name = "upload_btn";
			this.upload_btn.Size = new System.Drawing.Size(100, 23);
			this.upload_btn.TabIndex = 10;
			this.upload_btn.Text = "アップロード";
			this.upload_btn.UseVisualStyleBackColor = true;
			this.upload_btn.Click += new System.EventHandler(this.upload_btn_Click);
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(684, 390);
			this.Controls.Add(this.dataGridView1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.SiteName_txt);
			this.Controls.Add(this.workDir_txt);
			this.Controls.Add(this.homepageDir_txt);
			this.Controls.Add(this.add_btn);
			this.Controls.Add(this.save_btn);
			this.Controls.Add(this.delete_btn);
			this.Controls.Add(this.ftp_btn);
			this.Controls.Add(this.data_btn);
			this.Controls.Add(this.create_btn);
			this.Controls.Add(this.upload_btn);
			this.Name = "Form1";
			this.Text = "ホムペ作成・アップロード";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
			this.Load += new System.EventHandler(this.Form1_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

	}
}
