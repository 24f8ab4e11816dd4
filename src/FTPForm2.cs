/*
 * A dialog that edits one set of FTP connection settings and manages a saved list of such
 * settings. The upper group box holds the working fields. The grid mirrors
 * myFTPSite.siteArrayList, whose entries are tab-separated record strings, and
 * myFTPSite.siteHashTable, keyed by host, user and folder joined together, keeps duplicate entries
 * out. Buttons add the working fields to the list or replace a matching entry, quote a listed
 * record back into the fields, move or delete records, export and import CSV, or import servers
 * from a .reg settings export. Each change rebuilds the grid from the list and calls
 * myFTPSite.Save. On close, the controls are copied into public fields, and IsCancel records
 * whether button1 was pressed.
 */
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System;
using System.IO;
using Microsoft.VisualBasic.FileIO;
using System.Reflection;

namespace WebBrowser
{
    /// <summary>
    /// The form keeps no list of its own. Every handler reads and writes the shared myFTPSite
    /// instance directly, and the grid is only a view that setFTPSiteListBox rebuilds after each
    /// change. Grid row i is taken to be record i throughout, so handlers use the selected row
    /// index as a list index.
    /// </summary>
    public class FTPForm2 : System.Windows.Forms.Form
    {
        private MySite mySite = MySite.GetInstance();
        /// <summary>
        /// Shared list store. Each element of siteArrayList is a string
        /// "kind\thost\tuser\tpassword\tdir\tpassive\tpassword_off\tftpes", and the three flags are
        /// "1" or "0". Records written by FFFTP_add stop after password_off, so they have seven
        /// fields, not eight.
        /// </summary>
        private MyFTPSite myFTPSite = MyFTPSite.GetInstance();


        /// <summary>
        /// Shared settings. This form reads ftpKind and SelectedPath, writes SelectedPath and
        /// password_off, and calls Save right after each write.
        /// </summary>
        private Config config = Config.GetInstance();
        private Sound sound = Sound.GetInstance();
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// These public fields are outputs only. The constructor and SetFTPData do not read them,
        /// and Form1_FormClosing overwrites all seven from the controls on every close.
        /// </summary>
        public string ftpHost = "";
        public string ftpUser = "";
        public string ftpPassword = "";
        public string ftpDir = "";
        public bool ftpPassive = false;
        public bool ftpFTPES = false;
        public bool password_off = false;

        /// <summary>
        /// Starts true and is cleared only by button1_Click. Closing through OK, the menu item, Esc
        /// or the title bar leaves it true.
        /// </summary>
        public bool IsCancel = true;


        /// <summary>
        /// Loads the stored list before filling the grid, because setFTPSiteListBox reads
        /// myFTPSite.siteArrayList. Choosing a server kind at the end raises
        /// ServerKind_SelectedIndexChanged, which fills the text boxes with template text for that
        /// kind. A later SetFTPData call replaces that text.
        /// </summary>
        public FTPForm2()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();

            // 最大化ボタンを無効にする。
            this.MaximizeBox = !this.MaximizeBox;

            myFTPSite.Load();
            this.setFTPSiteListBox();

            // Index 0 is the fallback when config.ftpKind matches no item. Moving the index from
            // -1 to 0 raises SelectedIndexChanged, so the text boxes hold template text even when
            // nothing matches.
            ServerKind_cmb.SelectedIndex = 0;
            // The loop has no break. The items are distinct, so at most one of them matches, and a
            // match raises SelectedIndexChanged again for that kind.
            for (int i = 0; i < ServerKind_cmb.Items.Count; i++)
            {
                string kind = ServerKind_cmb.Items[i].ToString();
                if (kind.Equals(config.ftpKind))
                {
                    ServerKind_cmb.SelectedIndex=i;
                }

            }
        }

        #region Windows フォーム デザイナで生成されたコード

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 設定ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 終了ToolStripMenuItem1;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox ftpUser_txt;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox ftpHost_txt;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button10;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox ftpPassword_txt;
        private System.Windows.Forms.ComboBox ServerKind_cmb;
        private System.Windows.Forms.CheckBox ftpPassive_chk;
        private System.Windows.Forms.TextBox ftpDir_txt;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.CheckBox PasswordDispMode;
        private System.Windows.Forms.GroupBox groupBox3;
        /// <summary>
        /// Read-only, single-row, full-row-select grid. Handlers rely on SelectedRows[0] being the
        /// one selected record whenever the list is not empty.
        /// </summary>
        public System.Windows.Forms.DataGridView dataGridView2;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Button button7;
        private System.Windows.Forms.Button button8;
        private System.Windows.Forms.Button button11;
        private System.Windows.Forms.Button button9;
        private System.Windows.Forms.Button button12;
        private System.Windows.Forms.Button button13;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        /// <summary>
        /// Hidden and outside the tab order. ServerKind_SelectedIndexChanged and button3_Click
        /// still write an example URL into it.
        /// </summary>
        private System.Windows.Forms.TextBox httpUrl_txt;
        private System.Windows.Forms.CheckBox ftpFTPES_chk;

        /// <summary>
        /// Both button10 (labelled OK) and button1 carry DialogResult.Cancel, so on a modally shown
        /// form either one closes the dialog after its Click handler runs. button10 is also the
        /// CancelButton, so Esc closes the form the same way. Item 0 of ServerKind_cmb is the
        /// neutral kind that reset falls back to and that FFFTP_add writes into imported records.
        /// The grid disallows user adds and deletes, so its rows change only through
        /// setFTPSiteListBox.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FTPForm2));
            this.button10 = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.設定ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.終了ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ftpFTPES_chk = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.PasswordDispMode = new System.Windows.Forms.CheckBox();
            this.httpUrl_txt = new System.Windows.Forms.TextBox();
            this.button3 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.ftpDir_txt = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.ftpPassive_chk = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.ftpPassword_txt = new System.Windows.Forms.TextBox();
            this.ftpUser_txt = new System.Windows.Forms.TextBox();
            this.ServerKind_cmb = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.ftpHost_txt = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.button13 = new System.Windows.Forms.Button();
            this.button11 = new System.Windows.Forms.Button();
            this.button12 = new System.Windows.Forms.Button();
            this.button9 = new System.Windows.Forms.Button();
            this.dataGridView2 = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.button6 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.button7 = new System.Windows.Forms.Button();
            this.button8 = new System.Windows.Forms.Button();
            this.menuStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).BeginInit();
            this.SuspendLayout();
            // 
            // button10
            // 
            this.button10.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button10.Location = new System.Drawing.Point(290, 496);
            this.button10.Name = "button10";
            this.button10.Size = new System.Drawing.Size(100, 23);
            this.button10.TabIndex = 5;
            this.button10.Text = "OK";
            this.button10.UseVisualStyleBackColor = true;
            this.button10.Click += new System.EventHandler(this.button10_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.設定ToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(674, 24);
            this.menuStrip1.TabIndex = 12;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // 設定ToolStripMenuItem
            // 
            this.設定ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.終了ToolStripMenuItem1});
            this.設定ToolStripMenuItem.Name = "設定ToolStripMenuItem";
            this.設定ToolStripMenuItem.Size = new System.Drawing.Size(51, 20);
            this.設定ToolStripMenuItem.Text = "ファイル";
            // 
            // 終了ToolStripMenuItem1
            // 
            this.終了ToolStripMenuItem1.Name = "終了ToolStripMenuItem1";
            this.終了ToolStripMenuItem1.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Q)));
            this.終了ToolStripMenuItem1.Size = new System.Drawing.Size(138, 22);
            this.終了ToolStripMenuItem1.Text = "閉じる";
            this.終了ToolStripMenuItem1.Click += new System.EventHandler(this.終了ToolStripMenuItem1_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 23);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(93, 12);
            this.label4.TabIndex = 0;
            this.label4.Text = "ＦＴＰサーバの種類";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ftpFTPES_chk);
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Controls.Add(this.PasswordDispMode);
            this.groupBox1.Controls.Add(this.httpUrl_txt);
            this.groupBox1.Controls.Add(this.button3);
            this.groupBox1.Controls.Add(this.button2);
            this.groupBox1.Controls.Add(this.ftpDir_txt);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.ftpPassive_chk);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.ftpPassword_txt);
            this.groupBox1.Controls.Add(this.ftpUser_txt);
            this.groupBox1.Controls.Add(this.ServerKind_cmb);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.ftpHost_txt);
            this.groupBox1.Location = new System.Drawing.Point(15, 24);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(647, 155);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "FTPサーバ設定";
            // 
            // ftpFTPES_chk
            // 
            this.ftpFTPES_chk.AutoSize = true;
            this.ftpFTPES_chk.Location = new System.Drawing.Point(431, 49);
            this.ftpFTPES_chk.Name = "ftpFTPES_chk";
            this.ftpFTPES_chk.Size = new System.Drawing.Size(80, 16);
            this.ftpFTPES_chk.TabIndex = 11;
            this.ftpFTPES_chk.Text = "FTPSを使う";
            this.ftpFTPES_chk.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.Location = new System.Drawing.Point(313, 119);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(166, 23);
            this.button1.TabIndex = 15;
            this.button1.Text = "ＦＴＰサーバ情報の引用";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // PasswordDispMode
            // 
            this.PasswordDispMode.AutoSize = true;
            this.PasswordDispMode.Location = new System.Drawing.Point(313, 70);
            this.PasswordDispMode.Name = "PasswordDispMode";
            this.PasswordDispMode.Size = new System.Drawing.Size(144, 16);
            this.PasswordDispMode.TabIndex = 12;
            this.PasswordDispMode.Text = "パスワードを＊表示にする";
            this.PasswordDispMode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.PasswordDispMode.UseVisualStyleBackColor = true;
            this.PasswordDispMode.CheckedChanged += new System.EventHandler(this.checkBox2_CheckedChanged);
            // 
            // httpUrl_txt
            // 
            this.httpUrl_txt.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.httpUrl_txt.Location = new System.Drawing.Point(589, 42);
            this.httpUrl_txt.MaxLength = 200;
            this.httpUrl_txt.Name = "httpUrl_txt";
            this.httpUrl_txt.Size = new System.Drawing.Size(47, 19);
            this.httpUrl_txt.TabIndex = 7;
            this.httpUrl_txt.TabStop = false;
            this.httpUrl_txt.Visible = false;
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(399, 92);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(80, 23);
            this.button3.TabIndex = 14;
            this.button3.Text = "リセット";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(313, 92);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(80, 23);
            this.button2.TabIndex = 13;
            this.button2.Text = "接続ﾁｪｯｸ";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click_1);
            // 
            // ftpDir_txt
            // 
            this.ftpDir_txt.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(204)))));
            this.ftpDir_txt.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.ftpDir_txt.Location = new System.Drawing.Point(127, 121);
            this.ftpDir_txt.MaxLength = 200;
            this.ftpDir_txt.Name = "ftpDir_txt";
            this.ftpDir_txt.Size = new System.Drawing.Size(180, 19);
            this.ftpDir_txt.TabIndex = 9;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(135)))), ((int)(((byte)(51)))), ((int)(((byte)(56)))));
            this.label5.Location = new System.Drawing.Point(10, 124);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(116, 12);
            this.label5.TabIndex = 8;
            this.label5.Text = "アップロード先フォルダ";
            // 
            // ftpPassive_chk
            // 
            this.ftpPassive_chk.AutoSize = true;
            this.ftpPassive_chk.Location = new System.Drawing.Point(313, 48);
            this.ftpPassive_chk.Name = "ftpPassive_chk";
            this.ftpPassive_chk.Size = new System.Drawing.Size(110, 16);
            this.ftpPassive_chk.TabIndex = 10;
            this.ftpPassive_chk.Text = "PASVモードを使う";
            this.ftpPassive_chk.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(135)))), ((int)(((byte)(51)))), ((int)(((byte)(56)))));
            this.label3.Location = new System.Drawing.Point(10, 99);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(84, 12);
            this.label3.TabIndex = 6;
            this.label3.Text = "ＦＴＰパスワード";
            // 
            // ftpPassword_txt
            // 
            this.ftpPassword_txt.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(204)))));
            this.ftpPassword_txt.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.ftpPassword_txt.Location = new System.Drawing.Point(127, 96);
            this.ftpPassword_txt.MaxLength = 200;
            this.ftpPassword_txt.Name = "ftpPassword_txt";
            this.ftpPassword_txt.Size = new System.Drawing.Size(180, 19);
            this.ftpPassword_txt.TabIndex = 7;
            // 
            // ftpUser_txt
            // 
            this.ftpUser_txt.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(204)))));
            this.ftpUser_txt.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.ftpUser_txt.Location = new System.Drawing.Point(127, 71);
            this.ftpUser_txt.MaxLength = 200;
            this.ftpUser_txt.Name = "ftpUser_txt";
            this.ftpUser_txt.Size = new System.Drawing.Size(180, 19);
            this.ftpUser_txt.TabIndex = 5;
            // 
            // ServerKind_cmb
            // 
            this.ServerKind_cmb.BackColor = System.Drawing.SystemColors.Window;
            this.ServerKind_cmb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ServerKind_cmb.DropDownWidth = 153;
            this.ServerKind_cmb.FormattingEnabled = true;
            this.ServerKind_cmb.ItemHeight = 12;
            this.ServerKind_cmb.Items.AddRange(new object[] {
            "指定しない",
            "さくらインターネット",
            "ロリポップ",
            "エックスサーバ",
            "忍者ホームページ",
            "ケータイ・ストリート",
            "薔薇乃ななこレンタルサーバ"});
            this.ServerKind_cmb.Location = new System.Drawing.Point(127, 20);
            this.ServerKind_cmb.MaxDropDownItems = 30;
            this.ServerKind_cmb.Name = "ServerKind_cmb";
            this.ServerKind_cmb.Size = new System.Drawing.Size(180, 20);
            this.ServerKind_cmb.TabIndex = 1;
            this.ServerKind_cmb.SelectedIndexChanged += new System.EventHandler(this.ServerKind_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(135)))), ((int)(((byte)(51)))), ((int)(((byte)(56)))));
            this.label2.Location = new System.Drawing.Point(10, 74);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(78, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "ＦＴＰユーザ名";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(135)))), ((int)(((byte)(51)))), ((int)(((byte)(56)))));
            this.label1.Location = new System.Drawing.Point(10, 49);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(78, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "ＦＴＰサーバ名";
            // 
            // ftpHost_txt
            // 
            this.ftpHost_txt.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(204)))));
            this.ftpHost_txt.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.ftpHost_txt.Location = new System.Drawing.Point(127, 46);
            this.ftpHost_txt.MaxLength = 200;
            this.ftpHost_txt.Name = "ftpHost_txt";
            this.ftpHost_txt.Size = new System.Drawing.Size(180, 19);
            this.ftpHost_txt.TabIndex = 3;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.button13);
            this.groupBox3.Controls.Add(this.button11);
            this.groupBox3.Controls.Add(this.button12);
            this.groupBox3.Controls.Add(this.button9);
            this.groupBox3.Controls.Add(this.dataGridView2);
            this.groupBox3.Controls.Add(this.button6);
            this.groupBox3.Controls.Add(this.button5);
            this.groupBox3.Controls.Add(this.button4);
            this.groupBox3.Location = new System.Drawing.Point(15, 215);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(647, 272);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "FTPサーバ一覧";
            // 
            // button13
            // 
            this.button13.Font = new System.Drawing.Font("MS UI Gothic", 9F);
            this.button13.Location = new System.Drawing.Point(431, 243);
            this.button13.Name = "button13";
            this.button13.Size = new System.Drawing.Size(80, 23);
            this.button13.TabIndex = 6;
            this.button13.Text = "CSV読込";
            this.button13.UseVisualStyleBackColor = true;
            this.button13.Click += new System.EventHandler(this.button13_Click);
            // 
            // button11
            // 
            this.button11.Font = new System.Drawing.Font("MS UI Gothic", 9F);
            this.button11.Location = new System.Drawing.Point(517, 243);
            this.button11.Name = "button11";
            this.button11.Size = new System.Drawing.Size(80, 23);
            this.button11.TabIndex = 7;
            this.button11.Text = "FFFTP読込";
            this.button11.UseVisualStyleBackColor = true;
            this.button11.Click += new System.EventHandler(this.button11_Click);
            // 
            // button12
            // 
            this.button12.Font = new System.Drawing.Font("MS UI Gothic", 9F);
            this.button12.Location = new System.Drawing.Point(345, 243);
            this.button12.Name = "button12";
            this.button12.Size = new System.Drawing.Size(80, 23);
            this.button12.TabIndex = 5;
            this.button12.Text = "CSV出力";
            this.button12.UseVisualStyleBackColor = true;
            this.button12.Click += new System.EventHandler(this.button12_Click);
            // 
            // button9
            // 
            this.button9.Font = new System.Drawing.Font("MS UI Gothic", 9F);
            this.button9.Location = new System.Drawing.Point(94, 243);
            this.button9.Name = "button9";
            this.button9.Size = new System.Drawing.Size(80, 23);
            this.button9.TabIndex = 4;
            this.button9.Text = "全削除";
            this.button9.UseVisualStyleBackColor = true;
            this.button9.Click += new System.EventHandler(this.button9_Click_1);
            // 
            // dataGridView2
            // 
            this.dataGridView2.AllowUserToAddRows = false;
            this.dataGridView2.AllowUserToDeleteRows = false;
            this.dataGridView2.AllowUserToResizeRows = false;
            this.dataGridView2.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView2.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn3});
            this.dataGridView2.Location = new System.Drawing.Point(8, 21);
            this.dataGridView2.MultiSelect = false;
            this.dataGridView2.Name = "dataGridView2";
            this.dataGridView2.ReadOnly = true;
            this.dataGridView2.RowHeadersVisible = false;
            this.dataGridView2.RowHeadersWidth = 15;
            this.dataGridView2.RowTemplate.Height = 21;
            this.dataGridView2.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dataGridView2.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView2.Size = new System.Drawing.Size(589, 216);
            this.dataGridView2.TabIndex = 0;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewTextBoxColumn1.HeaderText = "FTPｻｰﾊﾞ";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn1.Width = 170;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.FillWeight = 62.43591F;
            this.dataGridViewTextBoxColumn2.HeaderText = "FTPﾕｰｻﾞ";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.FillWeight = 124.8718F;
            this.dataGridViewTextBoxColumn3.HeaderText = "ﾌｫﾙﾀﾞ";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(606, 142);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(30, 23);
            this.button6.TabIndex = 2;
            this.button6.Text = "▼";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new System.EventHandler(this.button6_Click);
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(606, 103);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(30, 23);
            this.button5.TabIndex = 1;
            this.button5.Text = "▲";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // button4
            // 
            this.button4.Font = new System.Drawing.Font("MS UI Gothic", 9F);
            this.button4.Location = new System.Drawing.Point(8, 243);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(80, 23);
            this.button4.TabIndex = 3;
            this.button4.Text = "削除";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // button7
            // 
            this.button7.Location = new System.Drawing.Point(340, 188);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(80, 23);
            this.button7.TabIndex = 2;
            this.button7.Text = "引用 ▲";
            this.button7.UseVisualStyleBackColor = true;
            this.button7.Click += new System.EventHandler(this.button7_Click);
            // 
            // button8
            // 
            this.button8.Location = new System.Drawing.Point(240, 188);
            this.button8.Name = "button8";
            this.button8.Size = new System.Drawing.Size(80, 23);
            this.button8.TabIndex = 1;
            this.button8.Text = "追加 ▼";
            this.button8.UseVisualStyleBackColor = true;
            this.button8.Click += new System.EventHandler(this.button8_Click);
            // 
            // FTPForm2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button10;
            this.ClientSize = new System.Drawing.Size(674, 528);
            this.Controls.Add(this.button7);
            this.Controls.Add(this.button8);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.button10);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "FTPForm2";
            this.Text = "FTPサーバ管理";
            this.Load += new System.EventHandler(this.FTPForm2_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void FTPForm2_Load(object sender, System.EventArgs e)
        {

        }

        // FTP情報を設定する
        public void SetFTPData(string ftpHost
                                ,string ftpUser
                                ,string ftpPassword
                                ,string ftpDir
                                ,bool ftpPassive
                                ,bool ftpFTPES
                                ,bool password_off)
        {

            // Copies the arguments into the working controls without touching ServerKind_cmb, so
            // the shown kind stays whatever the constructor chose from config.ftpKind.
            ftpHost_txt.Text = ftpHost;
            ftpUser_txt.Text = ftpUser;
            ftpPassword_txt.Text = ftpPassword;
            ftpDir_txt.Text = ftpDir;
            ftpPassive_chk.Checked = ftpPassive;
            ftpFTPES_chk.Checked = ftpFTPES;

            // UseSystemPasswordChar is set here as well as in checkBox2_CheckedChanged, because
            // CheckedChanged is raised only when Checked actually changes. If PasswordDispMode
            // already has the requested value, the handler does not run. When it does run, it also
            // stores the choice in config and saves it.
            if (password_off)
            {
                PasswordDispMode.Checked = true;
                ftpPassword_txt.UseSystemPasswordChar = true;
            }
            else
            {
                PasswordDispMode.Checked = false;
                ftpPassword_txt.UseSystemPasswordChar = false;
            }


        }

        /// <summary>
        /// FTPサーバーの情報を datagridviewに設定する。
        /// </summary>
        public void setFTPSiteListBox()
        {
            // Clearing first makes the grid an exact rebuild. Callers can change siteArrayList in
            // any way and then call this to resynchronise.
            dataGridView2.Rows.Clear();

            for (int i = 0; i < myFTPSite.siteArrayList.Count; i++)
            {
                string record = myFTPSite.siteArrayList[i].ToString();

                string[] fields = record.Split(new char[1] { '\t' });
                // Records with fewer than seven tab fields get no row. The shown columns are host
                // (field 1), user (field 2) and folder (field 4). Kind, password and the flags
                // stay hidden.
                if (fields.Length >= 7)
                {
                    this.dataGridView2.Rows.Add(fields[1]
                                                , fields[2]
                                                , fields[4]
                                                );

                    if (fields.Length >= 3)
                    {
                        try
                        {
                            Color color;
                            // 色情報はこっちでとれない
                            color = System.Drawing.ColorTranslator.FromHtml("#ffffce");
                            // Rows[i] is the row just added only while every earlier record also
                            // produced a row. With [A, B], both valid, record 0 styles row 0 and
                            // record 1 styles row 1. Any exception from the styling is swallowed
                            // by the surrounding catch.
                            this.dataGridView2.Rows[i].Cells[0].Style.BackColor = color;
                            this.dataGridView2.Rows[i].Cells[1].Style.BackColor = color;
                            this.dataGridView2.Rows[i].Cells[2].Style.BackColor = color;

                        }
                        catch (Exception ex)
                        {
                        }

                    }
                }
            }
        }

        private void button2_Click(object sender, System.EventArgs e)
        {
            sound.Play(1);

            // Starts the file dialog in config.SelectedPath. Only a chosen existing file is
            // accepted, because of CheckFileExists.
            OpenFileDialog opDlg = new OpenFileDialog();
            opDlg.Title = "開くファイルを選択してください";
            // ダイアログを表示する
            opDlg.RestoreDirectory = true;
            opDlg.CheckFileExists = true;
            opDlg.CheckPathExists = true;
            opDlg.InitialDirectory = config.SelectedPath;

            //OKボタンがクリックされたとき
            if (opDlg.ShowDialog() == DialogResult.OK)
            {
                ftpPassword_txt.Text = opDlg.FileName;

                // Builds the folder by joining every part except the last, each followed by a
                // backslash. For example, "C:\data\list.csv" splits into "C:", "data" and
                // "list.csv" and gives "C:\data\". button11, button12 and button13 use the same
                // pattern.
                string[] parts = opDlg.FileName.Split(new char[] { '\\' });
                string folder = "";
                for (int i = 0; i < parts.Length - 1; i++)
                {
                    folder += parts[i] + "\\";
                }

                // Saving the folder lets the next file dialog opened by these handlers start in
                // it.
                config.SelectedPath = folder;
                config.Save();


            }
        }

        private void button9_Click(object sender, System.EventArgs e)
        {
            sound.Play(1);

            this.Close();
        }



        /// <summary>
        /// Close raises Form1_FormClosing, which copies the controls into the public fields.
        /// Because the button's DialogResult is Cancel, the dialog result is Cancel, the same as a
        /// close by Esc or the title bar.
        /// </summary>
        private void button10_Click(object sender, System.EventArgs e)
        {
            sound.Play(1);

            this.Close();
        }


        // サーバーの種類のコンボボックスが変更されたら
        private void ServerKind_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Every change of kind overwrites all five text boxes with template text. The "(必須)"
            // markers make that text non-empty, so the empty-field checks in button8_Click and
            // button2_Click_1 do not catch an unedited template.
            string kind = ServerKind_cmb.SelectedItem.ToString();
            // Kinds are matched by exact item text. If an item in the designer list is renamed
            // without updating these literals, that kind falls through to the final else branch.
            if ("さくらインターネット".Equals(kind))
            {
                ftpHost_txt.Text = "xxx.sakura.ne.jp(必須)";
                ftpUser_txt.Text = "FTPアカウント(必須)";
                ftpPassword_txt.Text = "FTPパスワード(必須)";
                ftpDir_txt.Text = "/www";
                httpUrl_txt.Text = "http://xxx.sakura.ne.jp/";
            }
            else if ("ロリポップ".Equals(kind))
            {
                ftpHost_txt.Text = "xxx.lolipop.jp(必須)";
                ftpUser_txt.Text = "FTPユーザ(必須)";
                ftpPassword_txt.Text = "FTPパスワード(必須)";
                ftpDir_txt.Text = "/";
                httpUrl_txt.Text = "http://xxx.lolipop.jp/";
            }
            else if ("エックスサーバ".Equals(kind))
            {
                ftpHost_txt.Text = "xxx.xsrv.jp(必須)";
                ftpUser_txt.Text = "FTPサーバーID(必須)";
                ftpPassword_txt.Text = "FTPパスワード(必須)";
                ftpDir_txt.Text = "/xxx.xsrv.jp/public_html";
                httpUrl_txt.Text = "http://xxx.xsrv.jp/";
            }
            else if ("ケータイ・ストリート".Equals(kind))
            {
                ftpHost_txt.Text = "ftp.xxx.sh(必須)";
                ftpUser_txt.Text = "FTPアカウント(必須)";
                ftpPassword_txt.Text = "FTPパスワード(必須)";
                ftpDir_txt.Text = "/httpdocs";
                httpUrl_txt.Text = "http://xxx.xxx.sh/";
            }
            else if ("薔薇乃ななこレンタルサーバ".Equals(kind))
            {
                ftpHost_txt.Text = "hosting.example";
                ftpUser_txt.Text = "ＦＴＰユーザ名(必須)";
                ftpPassword_txt.Text = "ＦＴＰパスワード(必須)";
                ftpDir_txt.Text = "/webspace/httpdocs";
                httpUrl_txt.Text = "http://xxx.hosting.example/";
            }
            else if ("忍者ホームページ".Equals(kind))
            {
                ftpHost_txt.Text = "ninja.co.jp";
                ftpUser_txt.Text = "ＦＴＰユーザ名(必須)";
                ftpPassword_txt.Text = "ＦＴＰパスワード(必須)";
                ftpDir_txt.Text = "/";
                httpUrl_txt.Text = "http://xxx.ninja.co.jp/";

            }
            else
            {
                // The fallback also covers item 0 and any kind not named above. It writes the same
                // texts that button3_Click writes on reset.
                ftpHost_txt.Text = "ＦＴＰサーバ名(必須)";
                ftpUser_txt.Text = "ＦＴＰユーザ名(必須)";
                ftpPassword_txt.Text = "ＦＴＰパスワード(必須)";
                ftpDir_txt.Text = "/www など(必須)";
                httpUrl_txt.Text = "http://あなたのホムペのURL/";

            }
        }




        // フォームを閉じるイベント
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs for every way of closing: OK, the menu item, Esc, the title bar and button1.
            // The public fields therefore hold the control values at closing whether or not
            // IsCancel was cleared. Any exception while copying is swallowed, so closing is never
            // blocked.
            try
            {
                ftpHost = ftpHost_txt.Text;
                ftpUser = ftpUser_txt.Text;
                ftpPassword = ftpPassword_txt.Text;
                ftpDir = ftpDir_txt.Text;
                ftpPassive = ftpPassive_chk.Checked;
                ftpFTPES = ftpFTPES_chk.Checked;
                password_off = PasswordDispMode.Checked;

            }
            catch (Exception ex)
            {
            }
        }


        private void button3_Click(object sender, EventArgs e)
        {

            // Sound ids are passed through to the shared Sound instance unchanged.
            sound.Play(31);

            if (System.Windows.Forms.MessageBox.Show("リセットしますか？", "確認",
            System.Windows.Forms.MessageBoxButtons.YesNo) == DialogResult.Yes)
            {

                // The index is set before the texts. If the index changes,
                // ServerKind_SelectedIndexChanged runs and writes its fallback texts, and the
                // lines below then write the same reset values in either case. PasswordDispMode is
                // not touched by a reset.
                ServerKind_cmb.SelectedIndex = 0;
                ftpPassive_chk.Checked = false;
                ftpFTPES_chk.Checked = false;
                ftpHost_txt.Text = "ＦＴＰサーバ名(必須)";
                ftpUser_txt.Text = "ＦＴＰユーザ名(必須)";
                ftpPassword_txt.Text = "ＦＴＰパスワード(必須)";
                ftpDir_txt.Text = "/www など(必須)";
                httpUrl_txt.Text = "http://あなたのホムペのURL/";

            }
        }

        /// <summary>
        /// Bound to Ctrl+Q. It closes without a sound, and Form1_FormClosing still copies the
        /// fields.
        /// </summary>
        private void 終了ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs on user clicks and also when SetFTPData or button7_Click change Checked. Quoting a
        /// record therefore also stores its password-display flag in config.
        /// </summary>
        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            if (PasswordDispMode.Checked)
            {
                // パスワードを＊表示にする
                config.password_off = "1";
                ftpPassword_txt.UseSystemPasswordChar = true;
            }
            else
            {
                // パスワードを＊表示にしない
                config.password_off = "0";
                ftpPassword_txt.UseSystemPasswordChar = false;

            }
            // The config is saved on every toggle, not only when the form closes.
            config.Save();
        }

        /// <summary>
        /// Adds the working fields as a new record after the selected row, or replaces the record
        /// that has the same host, user and folder. Steps: turn the check boxes into "1"/"0",
        /// reject empty fields, look up siteHashTable, then replace or insert, rebuild the grid,
        /// select the affected row, and call myFTPSite.Save.
        /// </summary>
        private void button8_Click(object sender, EventArgs e)
        {
            sound.Play(1);

            try
            {

                // The selected item's text becomes field 0 unchanged. button7_Click later matches
                // it back against the combo items by exact text.
                string ftpKind = ServerKind_cmb.SelectedItem.ToString();
                // These locals shadow the public fields of the same names. The public fields are
                // not changed here.
                string ftpHost = ftpHost_txt.Text;
                string ftpUser = ftpUser_txt.Text;
                string ftpPassword = ftpPassword_txt.Text;
                string ftpDir = ftpDir_txt.Text;
                string ftpPassive = "0";
                string password_off = "0";
                string ftpFTPES = "0";
                if (ftpPassive_chk.Checked)
                {
                    ftpPassive = "1";
                }
                else
                {
                    ftpPassive = "0";
                }

                if(ftpFTPES_chk.Checked){
                    ftpFTPES = "1";
                }else{
                    ftpFTPES = "0";
                }

                if (PasswordDispMode.Checked)
                {
                    password_off = "1";
                }
                else
                {
                    password_off = "0";
                }
                // Only empty strings are rejected, and the checks stop at the first empty field in
                // on-screen order. Template text left by ServerKind_SelectedIndexChanged passes
                // these checks.
                if ("".Equals(ftpHost))
                {
                    this.ftpHost_txt.Focus();
                    System.Windows.Forms.MessageBox.Show("ＦＴＰサーバ名を入力して下さい", "確認");
                    return;
                }

                if ("".Equals(ftpUser))
                {
                    this.ftpUser_txt.Focus();
                    System.Windows.Forms.MessageBox.Show("ＦＴＰユーザ名を入力して下さい", "確認");
                    return;
                }

                if ("".Equals(ftpPassword))
                {
                    this.ftpPassword_txt.Focus();
                    System.Windows.Forms.MessageBox.Show("ＦＴＰパスワードを入力して下さい", "確認");
                    return;
                }

                if ("".Equals(ftpDir))
                {
                    this.ftpDir_txt.Focus();
                    System.Windows.Forms.MessageBox.Show("アップロード先フォルダを入力して下さい", "確認");
                    return;
                }

                // The key is the plain concatenation host + user + folder, the same form that
                // button4_Click, FFFTP_add and button13_Click use, so all of them share one
                // duplicate check. For example, host "h", user "u" and folder "/www" give the key
                // "hu/www".
                Object tableObj = myFTPSite.siteHashTable[ftpHost + ftpUser + ftpDir];
                if (tableObj != null)
                {
                    // Answering No returns with no change. Yes rebuilds siteArrayList with the
                    // matching record replaced at its current position. The kind, password and
                    // flags take the form's values.
                    if (System.Windows.Forms.MessageBox.Show("すでに登録しています。置き換えますか？", "確認",
                                                        System.Windows.Forms.MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        //置き換え
                        ArrayList list = new ArrayList();
                        int j = 0;
                        for (int i = 0; i < myFTPSite.siteArrayList.Count; i++)
                        {
                            string record = myFTPSite.siteArrayList[i].ToString();

                            string[] fields = record.Split(new char[1] { '\t' });
                            // Records with fewer than seven fields are not copied into the rebuilt
                            // list. j ends at the position of the last matching record.
                            if (fields.Length >= 7)
                            {
                                // The comparison joins fields 1, 2 and 4 exactly as the hashtable
                                // key is formed, so it finds the record that made the lookup above
                                // succeed.
                                if ((fields[1] + fields[2] + fields[4]).Equals(ftpHost + ftpUser + ftpDir))
                                {
                                    j = i;
                                    list.Add(ftpKind
                                             + "\t" + ftpHost
                                             + "\t" + ftpUser
                                             + "\t" + ftpPassword
                                             + "\t" + ftpDir
                                             + "\t" + ftpPassive
                                             + "\t" + password_off
                                             + "\t" + ftpFTPES
                                             );

                                }
                                else
                                {
                                    list.Add(record);
                                }

                            }
                        }

                        myFTPSite.siteArrayList.Clear();
                        myFTPSite.siteArrayList = list;
                        setFTPSiteListBox();
                        // Row j matches record j here, because every record kept in the rebuild
                        // has seven or more fields and so gets a grid row.
                        dataGridView2.Rows[j].Selected = true;
                        this.dataGridView2.FirstDisplayedScrollingRowIndex = j;

                        // The hashtable needs no update on replace, since host, user and folder,
                        // and so the key, are unchanged.
                        myFTPSite.Save();


                    }
                    return;
                }

                // The starting value Count + 1 is overwritten on every path below. In a non-empty
                // list the new record goes right after the selected row: [A, B, C] with B selected
                // (index 1) becomes [A, B, N, C], and index ends at 2, the new row.
                int index = myFTPSite.siteArrayList.Count + 1;
                if (myFTPSite.siteArrayList.Count > 0)
                {
                    // SelectedRows[0] needs a selected row. The Count check above keeps the
                    // empty-list case out of this branch, and the catch at the end shows any
                    // exception as a message.
                    index = dataGridView2.SelectedRows[0].Index;
                    if (index >= myFTPSite.siteArrayList.Count)
                    {
                        //追加
                        index = myFTPSite.siteArrayList.Count;
                        // index is set to Count before Add, which is the position the new record
                        // takes at the end.
                        myFTPSite.siteArrayList.Add(ftpKind
                                                  + "\t" + ftpHost
                                                  + "\t" + ftpUser
                                                  + "\t" + ftpPassword
                                                  + "\t" + ftpDir
                                                  + "\t" + ftpPassive
                                                  + "\t" + password_off
                                                  + "\t" + ftpFTPES
                                                  );
                    }
                    else
                    {
                        //挿入
                        ArrayList list = new ArrayList();
                        for (int i = 0; i < myFTPSite.siteArrayList.Count; i++)
                        {
                            string str = myFTPSite.siteArrayList[i].ToString();
                            list.Add(str);

                            if (i == index)
                            {
                                list.Add(ftpKind
                                        + "\t" + ftpHost
                                        + "\t" + ftpUser
                                        + "\t" + ftpPassword
                                        + "\t" + ftpDir
                                        + "\t" + ftpPassive
                                        + "\t" + password_off
                                        + "\t" + ftpFTPES
                                        );
                            }

                        }
                        // After the loop, index points at the inserted record, one past the
                        // selected row, so the new record is selected and scrolled to.
                        index++;
                        // The old list object is emptied and the store's field is pointed at the
                        // rebuilt list. Later reads of siteArrayList see the new object.
                        myFTPSite.siteArrayList.Clear();
                        myFTPSite.siteArrayList = list;

                    }
                }
                else
                {
                    //追加
                    index = 0;
                    // With an empty list the record becomes the first entry, at index 0.
                    myFTPSite.siteArrayList.Add(ftpKind
                                              + "\t" + ftpHost
                                              + "\t" + ftpUser
                                              + "\t" + ftpPassword
                                              + "\t" + ftpDir
                                              + "\t" + ftpPassive
                                              + "\t" + password_off
                                              + "\t" + ftpFTPES
                                              );
                }


                // The key is registered only for new records. The stored value is the host, and
                // the lookups only test for null.
                myFTPSite.siteHashTable[ftpHost + ftpUser + ftpDir] = ftpHost;
                setFTPSiteListBox();

                // Scrolling and selection use index, which must equal the new record's row in the
                // grid rebuilt just above.
                this.dataGridView2.FirstDisplayedScrollingRowIndex = index;
                dataGridView2.Rows[index].Selected = true;


                myFTPSite.Save();


            }
            catch (Exception ex)
            {
                // Any exception is shown as a message, including one from Save. Changes already
                // made to the in-memory list remain.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        // 削除ボタン
        private void button4_Click(object sender, EventArgs e)
        {
            // A delete asks first, and only when the list is not empty, so SelectedRows[0] is
            // never read on an empty grid.
            sound.Play(208);

            // 削除
            if ((myFTPSite.siteArrayList.Count > 0)
                && (System.Windows.Forms.MessageBox.Show("削除しますか？", "確認",
                                                      System.Windows.Forms.MessageBoxButtons.YesNo) == DialogResult.Yes))
            {
                // The selected row index is used directly as the list index, which matches while
                // every record has a grid row.
                int index = dataGridView2.SelectedRows[0].Index;
                string str = myFTPSite.siteArrayList[index].ToString();

                string[] arr = str.Split(new char[1] { '\t' });
                // A record with fewer than seven fields is neither removed nor unregistered here,
                // but Save still runs.
                if (arr.Length >= 7)
                {
                    string ftpKind = arr[0];
                    string ftpHost = arr[1];
                    string ftpUser = arr[2];
                    string ftpPassword = arr[3];
                    string ftpDir = arr[4];
                    string ftpPassive = arr[5];
                    string password_off = arr[6];

                    // Dropping the key lets the same host, user and folder be added again later
                    // without the replace prompt.
                    myFTPSite.siteHashTable.Remove(arr[1] + arr[2] + arr[4]);
                    myFTPSite.siteArrayList.RemoveAt(index);
                    this.setFTPSiteListBox();
                }
                myFTPSite.Save();

            }

        }

        // 引用ボタン
        private void button7_Click(object sender, EventArgs e)
        {

            // FTP情報を引用
            sound.Play(1);
            // With an empty list there is no row to quote.
            if (myFTPSite.siteArrayList.Count == 0)
            {
                // Leaves the working fields unchanged when nothing is listed.
                return;
            }
            int index = dataGridView2.SelectedRows[0].Index;
            // The Count > index test keeps a row index past the list end from reading
            // siteArrayList out of range.
            if ((myFTPSite.siteArrayList.Count > 0) && myFTPSite.siteArrayList.Count > index)
            {
                string record = myFTPSite.siteArrayList[index].ToString();
                string[] fields = record.Split(new char[1] { '\t' });
                if (fields.Length >= 7)
                {
                    string ftpKind = fields[0];
                    string ftpHost = fields[1];
                    string ftpUser = fields[2];
                    string ftpPassword = fields[3];
                    string ftpDir = fields[4];
                    string ftpPassive = fields[5];
                    string password_off = fields[6];
                    // Records without an eighth field, such as those from FFFTP_add, read FTPES as
                    // "", which leaves the FTPS box unchecked below.
                    string ftpFTPES = "";
                    if (fields.Length >= 8)
                    {
                        ftpFTPES = fields[7];
                    }

                    // The kind is selected before the texts are set. A change of index runs
                    // ServerKind_SelectedIndexChanged, which would overwrite the text boxes, so
                    // setting the texts afterwards keeps the quoted values. If no item matches,
                    // the current selection stays.
                    for (int i = 0; i < ServerKind_cmb.Items.Count; i++)
                    {
                        string kind = ServerKind_cmb.Items[i].ToString();
                        if (kind.Equals(ftpKind))
                        {
                            ServerKind_cmb.SelectedIndex = i;
                        }
                    }

                    ftpHost_txt.Text = ftpHost;
                    ftpUser_txt.Text = ftpUser;
                    ftpPassword_txt.Text = ftpPassword;
                    ftpDir_txt.Text = ftpDir;
                    // Only the exact string "1" checks a box. Any other value, including "" or
                    // "true", clears it.
                    if ("1".Equals(ftpPassive))
                    {
                        ftpPassive_chk.Checked = true;
                    }
                    else
                    {
                        ftpPassive_chk.Checked = false;
                    }

                    if ("1".Equals(ftpFTPES))
                    {
                        ftpFTPES_chk.Checked = true;
                    }
                    else
                    {
                        ftpFTPES_chk.Checked = false;
                    }


                    // Changing PasswordDispMode runs checkBox2_CheckedChanged, which updates the
                    // password masking and saves the choice to config.
                    if ("1".Equals(password_off))
                    {
                        PasswordDispMode.Checked = true;
                    }
                    else
                    {
                        PasswordDispMode.Checked = false;

                    }
                }
            }
        }

        // 上へ移動
        private void button5_Click(object sender, EventArgs e)
        {
            sound.Play(1);

            if (myFTPSite.siteArrayList.Count > 0)
            {
                int index = dataGridView2.SelectedRows[0].Index;
                // Guards the list lookup. Only an index inside the list moves anything.
                if ((index < 0) || (index >= myFTPSite.siteArrayList.Count))
                {
                    return;
                }



                string selected = myFTPSite.siteArrayList[index].ToString();

                string neighbour = "";
                // A record at index 0 is already at the top, so nothing changes and nothing is
                // saved.
                if (index > 0)
                {
                    ArrayList list = new ArrayList();
                    int j = 0;
                    for (int i = 0; i < myFTPSite.siteArrayList.Count; i++)
                    {
                        string record = myFTPSite.siteArrayList[i].ToString();
                        // Writes the selected record at the previous slot. neighbour keeps the
                        // record it replaces, which goes into the selected slot on the next pass.
                        // Example: [A,B,C] with index 2 gives [A,C,B], and j = 1.
                        if (i == (index - 1))
                        {
                            j = i;
                            neighbour = record;
                            list.Add(selected);
                        }
                        else if (i == index)
                        {
                            list.Add(neighbour);
                        }
                        else
                        {
                            list.Add(record);
                        }
                    }
                    myFTPSite.siteArrayList.Clear();
                    myFTPSite.siteArrayList = list;

                    setFTPSiteListBox();
                    dataGridView2.Rows[j].Selected = true;
                    this.dataGridView2.FirstDisplayedScrollingRowIndex = j;

                    myFTPSite.Save();

                }
            }
        }


        /// <summary>
        /// Moves the selected record one place down by swapping it with the next one, then rebuilds
        /// the grid, selects the moved record and saves.
        /// </summary>
        private void button6_Click(object sender, EventArgs e)
        {
            sound.Play(1);

            if (myFTPSite.siteArrayList.Count > 0)
            {
                int index = dataGridView2.SelectedRows[0].Index;
                // An index past the list end returns without change.
                if (index >= myFTPSite.siteArrayList.Count)
                {
                    return;
                }
                string selected = myFTPSite.siteArrayList[index].ToString();

                string neighbour = "";
                // The last record cannot move down, so that case does nothing and skips the save.
                if (index < (myFTPSite.siteArrayList.Count - 1))
                {
                    ArrayList list = new ArrayList();
                    int j = 0;
                    for (int i = 0; i < myFTPSite.siteArrayList.Count; i++)
                    {
                        string record = myFTPSite.siteArrayList[i].ToString();
                        // For [A, B, C] with index 0: i=0 writes B, i=1 writes A and sets j=1, i=2
                        // copies C, giving [B, A, C] with A selected at row 1.
                        if (i == index)
                        {
                            neighbour = myFTPSite.siteArrayList[i + 1].ToString();
                            list.Add(neighbour);
                        }
                        else if (i == (index + 1))
                        {
                            j = i;
                            list.Add(selected);
                        }
                        else
                        {
                            list.Add(record);
                        }
                    }
                    myFTPSite.siteArrayList.Clear();
                    myFTPSite.siteArrayList = list;

                    setFTPSiteListBox();
                    dataGridView2.Rows[j].Selected = true;
                    this.dataGridView2.FirstDisplayedScrollingRowIndex = j;

                    myFTPSite.Save();

                }
            }
        }

        // 全削除
        private void button9_Click_1(object sender, EventArgs e)
        {
            // Both the confirmation and the clearing are skipped when the list is already empty.
            sound.Play(208);

            // 全削除
            if ((myFTPSite.siteArrayList.Count > 0)
                && (System.Windows.Forms.MessageBox.Show("全削除しますか？", "確認",
                                                      System.Windows.Forms.MessageBoxButtons.YesNo) == DialogResult.Yes))
            {
                int index = dataGridView2.SelectedRows[0].Index;

                // The key table and the list are cleared together, so later adds are not rejected
                // as duplicates of deleted entries.
                myFTPSite.siteHashTable.Clear();
                myFTPSite.siteArrayList.Clear();

                this.setFTPSiteListBox();
                // The grid is rebuilt from the now-empty list before saving, so the view matches
                // what is stored.
                myFTPSite.Save();

            }
        }


        private void button11_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("FFFTPの設定ファイル(FFFTP.reg)からサーバ情報を読込みます。\r\n\r\nサーバ情報を読込むFFFTP.regファイルを選択して下さい。\r\n\r\n\r\n※ FFFTP.regファイルは、FFFTPを起動し\r\n\r\n接続＞設定＞設定ファイルに保存\r\n\r\nから作成できます。", "確認");


            // The start folder is config.SelectedPath if it exists and is not "" or ".". Otherwise
            // it is the folder of the running assembly. button12 and button13 choose their start
            // folder the same way.
            string basedir = config.SelectedPath;
            if ((System.IO.Directory.Exists(basedir)) == false)
            {
                basedir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            }
            else if (basedir.Equals("") || basedir.Equals("."))
            {

                basedir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            }
            OpenFileDialog opDlg = new OpenFileDialog();
            opDlg.Title = "FFFTP.regファイルを選択してください";
            opDlg.Filter = "FFFTP.reg(*.reg)|*.reg";
            opDlg.FilterIndex = 1;

            // ダイアログを表示する
            opDlg.RestoreDirectory = true;
            opDlg.CheckFileExists = true;
            opDlg.CheckPathExists = true;
            opDlg.InitialDirectory = basedir;

            //OKボタンがクリックされたとき
            if (opDlg.ShowDialog() == DialogResult.OK)
            {
                //選択されたファイルのFullPathをファイル名(パス付き)に保存する
                string ClientFileName = opDlg.FileName;

                string[] parts = opDlg.FileName.Split(new char[] { '\\' });
                string folder = "";
                for (int i = 0; i < parts.Length - 1; i++)
                {
                    folder += parts[i] + "\\";
                }

                config.SelectedPath = folder;
                config.Save();

                try
                {
                    if (System.IO.File.Exists(ClientFileName))
                    {
                        // ファイル読込み
                        FileStream fs = new FileStream(ClientFileName, FileMode.Open, FileAccess.Read);
                        // The whole file is read into bs only to choose an encoding. The text
                        // itself is read again below through a StreamReader.
                        byte[] bs = new Byte[fs.Length];
                        fs.Read(bs, 0, bs.Length);
                        fs.Close();

                        // 文字コード判定
                        Encoding enc = Encoding.Unicode;//デフォルトはUTF-16

                        // If encoding detection throws, UTF-16 (Encoding.Unicode) is used instead.
                        try
                        {
                            enc = WebBrowser.CheckEncode.GetCode(bs);
                        }
                        catch (System.Exception)
                        {
                            enc = Encoding.Unicode;
                        };

                        //エンコーディングを指定して開く
                        System.IO.StreamReader sr = new System.IO.StreamReader(
                            ClientFileName, enc);


                        string readData = sr.ReadToEnd();

                        int pointer = 0;
                        int findPos = 0;
                        // Each host section starts with a header that begins with this
                        // registry-key prefix. The rest of that header, up to "]", is skipped.
                        string FFFTP_Server = "[HKEY_CURRENT_USER\\Software\\sota\\FFFTP\\Options\\Host";
                        ArrayList list = new ArrayList();

                        try
                        {
                            while (true)
                            {
                                // Each pass searches from the start of readData, because the end
                                // of every pass cuts readData so that it begins at the next
                                // header. The loop therefore walks the file header by header and
                                // stops when no header remains.
                                findPos = readData.IndexOf(FFFTP_Server);
                                if (findPos == -1)
                                {
                                    break;
                                }
                                else
                                {
                                    // findPos moves to the "]" that closes this header. endPos is
                                    // the start of the next header, or the text end for the last
                                    // section.
                                    findPos = readData.IndexOf("]", findPos + 1);
                                    int endPos = readData.IndexOf(FFFTP_Server, findPos + 1);
                                    if (endPos == -1)
                                    {
                                        endPos = readData.Length;
                                    }
                                    pointer = (findPos + 1);
                                    // The section is the text between "]" and the next header,
                                    // trimmed. For "[…Host1]\r\n\"HostAdrs\"=\"a\"\r\n[…Host2]",
                                    // it is "\"HostAdrs\"=\"a\"".
                                    string section = readData.Substring(pointer, endPos - pointer);

                                    section = section.Trim();

                                    // Lines are split on '\r' only. The Trim below removes the
                                    // '\n' left at the start of each line.
                                    string[] lines = section.Split(new char[] { '\r' });

                                    string hostName = "";
                                    string userName = "";
                                    string dirName = "";

                                    for (int i = 0; i < lines.Length; i++)
                                    {
                                        lines[i] = lines[i].Trim();
                                        // Values may contain '='. Splitting on every '=' and
                                        // rejoining with GetValue keeps them whole. For example,
                                        // "\"HostAdrs\"=\"a=b\"" gives "\"HostAdrs\"", "\"a" and
                                        // "b\"", GetValue returns "\"a=b\"", and quote removal
                                        // below leaves a=b.
                                        string[] pair = lines[i].Split(new char[] { '=' });

                                        if (pair.Length >= 2)
                                        {
                                            string key = pair[0];
                                            // Keys are compared with their quotes included. Other
                                            // keys are ignored, and a repeated key overwrites the
                                            // earlier value.
                                            if (key.Equals("\"HostAdrs\""))
                                            {
                                                hostName = GetValue(pair);
                                            }
                                            else if (key.Equals("\"UserName\""))
                                            {
                                                userName = GetValue(pair);
                                            }
                                            else if (key.Equals("\"RemoteDir\""))
                                            {
                                                dirName = GetValue(pair);
                                            }
                                        }
                                    }

                                    // Sections without a host or a user are skipped. The folder
                                    // may be empty.
                                    if ((!"".Equals(hostName))
                                        && (!"".Equals(userName)))
                                    {
                                        hostName = hostName.Replace("\"", "");
                                        userName = userName.Replace("\"", "");
                                        dirName = dirName.Replace("\"", "");
                                        // Entries for FFFTP_add hold exactly three tab fields.
                                        // FFFTP_add skips any entry whose split gives a different
                                        // count.
                                        list.Add(hostName + "\t" + userName + "\t" + dirName);
                                    }
                                    // The last section ends at the text end, so there is no next
                                    // header to move to.
                                    if (endPos >= readData.Length)
                                    {
                                        break;
                                    }

                                    // Cuts readData so it begins at the next header, which the
                                    // next IndexOf then finds at position 0.
                                    readData = readData.Substring(endPos, readData.Length - endPos);
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            // A parsing exception ends the loop. Entries gathered before it are
                            // still offered for import below.
                            System.Windows.Forms.MessageBox.Show(ex.Message);
                        };

                        sr.Close();
                        // Nothing is added without a confirmation. An empty list only produces a
                        // message.
                        if (list.Count == 0)
                        {
                            System.Windows.Forms.MessageBox.Show("サーバ情報がありません", "確認");
                        }
                        else
                        {
                            if (System.Windows.Forms.MessageBox.Show("サーバ情報を読込みますか？\r\n\r\n\r\n※パスワードは読込みませんので、後で設定して下さい。\r\n\r\n※同じFTPサーバ名、FTPユーザ名、アップロード先フォルダのサーバ情報は追加しません。", "確認",
                                                                     System.Windows.Forms.MessageBoxButtons.YesNo) == DialogResult.Yes)
                            {

                                FFFTP_add(list);

                                System.Windows.Forms.MessageBox.Show("サーバ情報の読込みを完了しました。", "確認");
                            }
                        }

                    }
                }
                catch (System.Exception ex)
                {
                    // Any exception while reading the file is replaced by a generic message.
                    // FFFTP_add catches and reports its own exceptions.
                    System.Windows.Forms.MessageBox.Show("ファイルの読込に失敗しました", "確認");
                }
            }
        }


        /// <summary>
        /// Rejoins data[1] onward with "=", undoing the split of the value part. ["k", "x", "y"]
        /// gives "x=y", and ["k", ""] gives "".
        /// </summary>
        private string GetValue(string[] data)
        {
            string ret = "";
            for (int i = 1; i < data.Length; i++)
            {
                if (i > 1)
                {
                    ret += "=";
                }
                ret += data[i];
            }
            return ret;
        }


        /// <summary>
        /// Adds each entry from button11_Click as a record with the neutral kind, an empty password
        /// and flags "0", skipping host/user/folder combinations already in siteHashTable. Each
        /// entry goes right after the current selection, which then moves to it. A run of entries
        /// therefore keeps the file's order: with the selection at s, entries land at s+1, s+2 and
        /// so on. The list is saved after every entry.
        /// </summary>
        private void FFFTP_add(ArrayList list)
        {
            try
            {
                for (int j = 0; j < list.Count; j++)
                {
                    string item = list[j].ToString();
                    string[] fields = item.Split(new char[1] { '\t' });

                    // Only entries of exactly host, user and folder are used. Anything else is
                    // passed over silently.
                    if (fields.Length == 3)
                    {
                        string ftpKind = "指定しない";
                        string ftpHost = fields[0];
                        string ftpUser = fields[1];
                        string ftpPassword = "";
                        string ftpDir = fields[2];
                        string ftpPassive = "0";
                        string password_off = "0";

                        // Each added entry registers its key below, so an entry repeated within
                        // the same import is added only once.
                        Object tableObj = myFTPSite.siteHashTable[ftpHost + ftpUser + ftpDir];
                        if (tableObj == null)
                        {
                            //追加

                            int index = myFTPSite.siteArrayList.Count + 1;
                            if (myFTPSite.siteArrayList.Count > 0)
                            {
                                // SelectedRows[0] is read only when the list is not empty. The
                                // insert then goes right after that row.
                                index = dataGridView2.SelectedRows[0].Index;
                                if (index >= myFTPSite.siteArrayList.Count)
                                {
                                    //追加
                                    index = myFTPSite.siteArrayList.Count;
                                    myFTPSite.siteArrayList.Add(ftpKind
                                                      + "\t" + ftpHost
                                                      + "\t" + ftpUser
                                                      + "\t" + ftpPassword
                                                      + "\t" + ftpDir
                                                      + "\t" + ftpPassive
                                                      + "\t" + password_off
                                                      );
                                }
                                else
                                {
                                    //挿入
                                    ArrayList list2 = new ArrayList();
                                    for (int i = 0; i < myFTPSite.siteArrayList.Count; i++)
                                    {
                                        string record = myFTPSite.siteArrayList[i].ToString();
                                        list2.Add(record);

                                        if (i == index)
                                        {
                                            list2.Add(ftpKind
                                                    + "\t" + ftpHost
                                                    + "\t" + ftpUser
                                                    + "\t" + ftpPassword
                                                    + "\t" + ftpDir
                                                    + "\t" + ftpPassive
                                                    + "\t" + password_off
                                                    );
                                        }

                                    }
                                    // After the loop, index points at the inserted record, one
                                    // past the previous selection.
                                    index++;
                                    myFTPSite.siteArrayList.Clear();
                                    myFTPSite.siteArrayList = list2;

                                }
                            }
                            else
                            {
                                //追加
                                index = 0;
                                myFTPSite.siteArrayList.Add(ftpKind
                                                          + "\t" + ftpHost
                                                          + "\t" + ftpUser
                                                          + "\t" + ftpPassword
                                                          + "\t" + ftpDir
                                                          + "\t" + ftpPassive
                                                          + "\t" + password_off
                                                          );
                            }


                            // Registering the key is what prevents later duplicates, both in this
                            // import and in later adds.
                            myFTPSite.siteHashTable[ftpHost + ftpUser + ftpDir] = ftpHost;
                            setFTPSiteListBox();

                            // Selecting the new row moves the insertion point for the next entry
                            // in the loop.
                            this.dataGridView2.FirstDisplayedScrollingRowIndex = index;
                            dataGridView2.Rows[index].Selected = true;


                            myFTPSite.Save();
                        }

                    }


                }
            }
            catch (Exception ex)
            {
                // An exception stops the remaining entries. Entries added before it were already
                // saved.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }



        // CSV出力
        private void button12_Click(object sender, EventArgs e)
        {
            try
            {

                sound.Play(1);


                // Picks the dialog's start folder with the same fallbacks as button11_Click.
                string basedir = config.SelectedPath;
                if ((System.IO.Directory.Exists(basedir)) == false)
                {
                    basedir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                }
                else if (basedir.Equals("") || basedir.Equals("."))
                {

                    basedir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                }

                // SaveFileDialog オブジェクトを作成する
                System.Windows.Forms.SaveFileDialog svDialog =
                                    new System.Windows.Forms.SaveFileDialog();

                // 「ファイルの種類」ダイアログボックスに表示する選択肢を指定する
                svDialog.FileName = "FTPリスト.csv";
                svDialog.InitialDirectory = basedir;
                svDialog.Filter = "CSVファイル(*.csv)|*.csv|すべてのファイル(*.*)|*.*";
                svDialog.FilterIndex = 1;

                // ダイアログボックスに表示するタイトルを指定する
                svDialog.Title = "保存先のファイルを選択してください";
                // RestoreDirectory restores the process working directory after the dialog closes.
                // The chosen folder is kept separately in config.SelectedPath.
                svDialog.RestoreDirectory = true;

                // 既に存在するファイル名を指定したとき警告する
                // デフォルトでTrueなので指定する必要はない
                svDialog.OverwritePrompt = true;

                // 存在しないパスが指定されたとき警告を表示する
                // デフォルトでTrueなので指定する必要はない
                svDialog.CheckPathExists = true;


                string strFileName = "";
                if (svDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    strFileName = svDialog.FileName;
                    string[] parts = svDialog.FileName.Split(new char[] { '\\' });
                    string folder = "";
                    for (int i = 0; i < parts.Length - 1; i++)
                    {
                        folder += parts[i] + "\\";
                    }

                    config.SelectedPath = folder;
                    config.Save();
                }
                else
                {
                    strFileName = "";
                }


                // A cancelled dialog leaves strFileName empty, so no file is created.
                if ("".Equals(strFileName))
                {
                    return;
                }


                // The eight header columns follow the record field order: kind, host, user,
                // password, folder, passive, password_off, FTPES.
                string[] header = new string[8] { "ｻｰﾊﾞの種類", 
                                             "FTPｻｰﾊﾞ名",
                                             "FTPﾕｰｻﾞ名",
                                             "FTPﾊﾟｽﾜｰﾄﾞ",
                                             "ｱｯﾌﾟﾛｰﾄﾞ先ﾌｫﾙﾀﾞ",
                                             "PASVﾓｰﾄﾞ(1:使用、0:使用しない)",
                                             "ﾊﾟｽﾜｰﾄﾞ非表示(1:非表示、0:表示)",
                                             "FTPSﾓｰﾄﾞ(1:使用、0:使用しない)"
                };

                //書き込むファイルを開く。ShiftJISでファイルが開かれる

                System.Text.Encoding sjisEnc = System.Text.Encoding.GetEncoding("Shift_JIS");
                // Overwrites any existing file (append is false) and writes Shift_JIS text.
                System.IO.StreamWriter sw
                    = new System.IO.StreamWriter(strFileName, false, sjisEnc);

                //フィールドを書き込む

                for (int i = 0; i < header.Length; i++)
                {
                    //フィールドを取得する
                    string field = header[i];
                    //"で囲む必要があるか
                    if (field.IndexOf('"') > -1 ||
                        field.IndexOf(',') > -1 ||
                        field.IndexOf('\r') > -1 ||
                        field.IndexOf('\n') > -1 ||
                        field.StartsWith(" ") ||
                        field.StartsWith("\t") ||
                        field.EndsWith(" ") ||
                        field.EndsWith("\t"))
                    {
                        // Fields that contain a quote, comma, CR or LF, or that start or end with
                        // a space or tab, are wrapped in quotes with inner quotes doubled. For
                        // example, ab"c becomes "ab""c". The header names contain none of these
                        // characters and are written bare.
                        if (field.IndexOf('"') > -1)
                        {
                            //"を""とする
                            field = field.Replace("\"", "\"\"");
                        }
                        //"で囲む
                        field = "\"" + field + "\"";
                    }
                    // A comma follows every field except the last, so each line has one fewer
                    // comma than columns.
                    sw.Write(field);
                    //最後の項目以外の後には、カンマを付加
                    if ((header.Length - 1) > i)
                    {
                        sw.Write(',');
                    }
                }
                sw.Write("\r\n");



                for (int j = 0; j < myFTPSite.siteArrayList.Count; j++)
                {
                    string record = myFTPSite.siteArrayList[j].ToString();
                    string[] fields = record.Split(new char[1] { '\t' });


                    // Records with fewer than seven fields are left out. A seven-field record, as
                    // written by FFFTP_add, gives a row one column shorter than the header.
                    if (fields.Length >= 7)
                    {
                        // Every field of the record is written, so the column count follows the
                        // record, not the header.
                        for (int i = 0; i < fields.Length; i++)
                        {
                            //フィールドを取得する
                            string field = fields[i];
                            //"で囲む必要があるか
                            if (field.IndexOf('"') > -1 ||
                                field.IndexOf(',') > -1 ||
                                field.IndexOf('\r') > -1 ||
                                field.IndexOf('\n') > -1 ||
                                field.StartsWith(" ") ||
                                field.StartsWith("\t") ||
                                field.EndsWith(" ") ||
                                field.EndsWith("\t"))
                            {
                                if (field.IndexOf('"') > -1)
                                {
                                    //"を""とする
                                    field = field.Replace("\"", "\"\"");
                                }
                                //"で囲む
                                field = "\"" + field + "\"";
                            }
                            sw.Write(field);
                            //最後の項目以外の後には、カンマを付加
                            if ((fields.Length - 1) > i)
                            {
                                sw.Write(',');
                            }

                            if ((i == 3) && (fields.Length == 4))
                            {
                                // メモ欄を追加
                                sw.Write(",#FFFFFF");
                            }

                        }
                        // Every row ends with CRLF, the same ending used after the header.
                        sw.Write("\r\n");

                    }

                }

                //閉じる
                sw.Close();

                // The message appears only after the writer is closed, so the file is complete
                // when the user sees it.
                System.Windows.Forms.MessageBox.Show("CSVファイル出力完了", "確認");
            }
            catch (Exception ex)
            {
                // Errors from the dialog or the writer are shown with an error title, and no list
                // data is changed by an export.
                System.Windows.Forms.MessageBox.Show(ex.Message, "エラー");
            }

        }

        // CSV読込より
        private void button13_Click(object sender, EventArgs e)
        {
            // Declared outside the try so the finally block can close it.
            TextFieldParser tfp = null;
            try
            {

                sound.Play(1);


                // Picks the dialog's start folder with the same fallbacks as button11_Click.
                string basedir = config.SelectedPath;
                if ((System.IO.Directory.Exists(basedir)) == false)
                {
                    basedir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                }
                else if (basedir.Equals("") || basedir.Equals("."))
                {

                    basedir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                }

                // OpenFileDialog オブジェクトを作成する
                System.Windows.Forms.OpenFileDialog opDlg =
                                    new System.Windows.Forms.OpenFileDialog();

                // 「ファイルの種類」ダイアログボックスに表示する選択肢を指定する
                opDlg.FileName = "FTPリスト.csv";
                opDlg.InitialDirectory = basedir;
                opDlg.Filter = "CSVファイル(*.csv)|*.csv|すべてのファイル(*.*)|*.*";
                opDlg.FilterIndex = 1;

                // ダイアログボックスに表示するタイトルを指定する
                opDlg.Title = "開くファイルを選択してください";
                opDlg.RestoreDirectory = true;

                opDlg.CheckFileExists = true;
                opDlg.CheckPathExists = true;

                string strFileName = "";
                if (opDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    strFileName = opDlg.FileName;
                    string[] parts = opDlg.FileName.Split(new char[] { '\\' });
                    string folder = "";
                    for (int i = 0; i < parts.Length - 1; i++)
                    {
                        folder += parts[i] + "\\";
                    }

                    config.SelectedPath = folder;
                    config.Save();
                }
                else
                {
                    // A cancelled dialog returns here. The finally block runs with tfp still null.
                    strFileName = "";
                    return;
                }

                // The confirmation comes before the file is opened, so No leaves the list and the
                // file untouched.
                if (System.Windows.Forms.MessageBox.Show("CSVファイルの読込みを行いますか？\r\n\r\n※同じFTPサーバ名、FTPユーザ名、アップロード先フォルダのサーバ情報は追加しません。", "確認",
                                              System.Windows.Forms.MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    ArrayList list = new ArrayList();

                    //ファイルから読み込むときはエンコーディングを指定
                    tfp
                        = new TextFieldParser(strFileName, System.Text.Encoding.GetEncoding(932));
                    //フィールドが文字で区切られているとき
                    tfp.TextFieldType = FieldType.Delimited;
                    //区切り文字を,とする
                    tfp.Delimiters = new string[] { "," };
                    //フィールドを"で囲み、改行文字、区切り文字を含めることができるか
                    tfp.HasFieldsEnclosedInQuotes = true;
                    //フィールドの前後からスペースを削除する
                    tfp.TrimWhiteSpace = true;

                    //End of Dataに達するまで繰り返す
                    while (!tfp.EndOfData)
                    {
                        //１行読み込む
                        string[] fieldData = tfp.ReadFields();
                        // Rows with fewer than seven fields are ignored. Seven-column rows, like
                        // those exported from FFFTP_add records, read FTPES as "".
                        if (fieldData.Length >= 7)
                        {
                            string ftpKind = fieldData[0];
                            string ftpHost = fieldData[1];
                            string ftpUser = fieldData[2];
                            string ftpPassword = fieldData[3];
                            string ftpDir = fieldData[4];
                            string ftpPassive = fieldData[5];
                            string password_off = fieldData[6];
                            string ftpFTPES = "";
                            if (fieldData.Length >= 8)
                            {
                                ftpFTPES = fieldData[7];
                            }

                            // The header row is skipped because its first cell matches the
                            // exported header text. Any data row whose kind equals that text is
                            // skipped too.
                            if (!"ｻｰﾊﾞの種類".Equals(ftpKind))
                            {

                                // Rows whose host + user + folder key is already registered are
                                // passed over without the replace prompt that button8_Click shows.
                                Object tableObj = myFTPSite.siteHashTable[ftpHost + ftpUser + ftpDir];
                                if (tableObj == null)
                                {

                                    //追加

                                    int index = myFTPSite.siteArrayList.Count + 1;
                                    if (myFTPSite.siteArrayList.Count > 0)
                                    {
                                        // Each new row goes right after the selection, which then
                                        // moves to it, so imported rows keep the file's order.
                                        index = dataGridView2.SelectedRows[0].Index;
                                        if (index >= myFTPSite.siteArrayList.Count)
                                        {
                                            //追加
                                            index = myFTPSite.siteArrayList.Count;
                                            myFTPSite.siteArrayList.Add(ftpKind
                                                              + "\t" + ftpHost
                                                              + "\t" + ftpUser
                                                              + "\t" + ftpPassword
                                                              + "\t" + ftpDir
                                                              + "\t" + ftpPassive
                                                              + "\t" + password_off
                                                              + "\t" + ftpFTPES
                                                              );
                                        }
                                        else
                                        {
                                            //挿入
                                            ArrayList list2 = new ArrayList();
                                            for (int i = 0; i < myFTPSite.siteArrayList.Count; i++)
                                            {
                                                string record = myFTPSite.siteArrayList[i].ToString();
                                                list2.Add(record);

                                                if (i == index)
                                                {
                                                    list2.Add(ftpKind
                                                            + "\t" + ftpHost
                                                            + "\t" + ftpUser
                                                            + "\t" + ftpPassword
                                                            + "\t" + ftpDir
                                                            + "\t" + ftpPassive
                                                            + "\t" + password_off
                                                            + "\t" + ftpFTPES

                                                            );
                                                }

                                            }
                                            // After the loop, index points at the inserted record,
                                            // one past the previous selection.
                                            index++;
                                            myFTPSite.siteArrayList.Clear();
                                            myFTPSite.siteArrayList = list2;

                                        }
                                    }
                                    else
                                    {
                                        //追加
                                        index = 0;
                                        myFTPSite.siteArrayList.Add(ftpKind
                                                                  + "\t" + ftpHost
                                                                  + "\t" + ftpUser
                                                                  + "\t" + ftpPassword
                                                                  + "\t" + ftpDir
                                                                  + "\t" + ftpPassive
                                                                  + "\t" + password_off
                                                                  + "\t" + ftpFTPES
                                                                  );
                                    }


                                    // Registering the key here means a later duplicate row in the
                                    // same file is skipped.
                                    myFTPSite.siteHashTable[ftpHost + ftpUser + ftpDir] = ftpHost;
                                    setFTPSiteListBox();

                                    this.dataGridView2.FirstDisplayedScrollingRowIndex = index;
                                    dataGridView2.Rows[index].Selected = true;


                                    // Save runs after each imported row, so rows read before an
                                    // error remain stored.
                                    myFTPSite.Save();
                                }

                            }


                        }
                    }

                    // Closing here and again in finally is harmless, since TextFieldParser.Close
                    // can be called on an already closed parser.
                    tfp.Close();

                    System.Windows.Forms.MessageBox.Show("CSVファイル読込完了", "確認");
                }
            }
            catch (Exception ex)
            {
                // Malformed lines make ReadFields throw MalformedLineException, which is reported
                // here. Rows imported before it stay in the list.
                System.Windows.Forms.MessageBox.Show(ex.Message, "エラー");
            }
            finally
            {
                // Closed after an unreadable row too, so the file is not left open.
                if (tfp != null)
                {
                    tfp.Close();
                }
            }
        }

        // ＦＴＰサーバ情報の引用
        private void button1_Click(object sender, EventArgs e)
        {
            // Only the flag changes here. The button's DialogResult of Cancel closes a modal
            // dialog, and Form1_FormClosing then copies the working fields into the public fields.
            this.IsCancel = false;
        }

        private void button2_Click_1(object sender, EventArgs e)
        {
            // Checks that the four fields are non-empty, trims one trailing slash from the folder,
            // and calls FTPUtil.FTPAccessCheck. The result only chooses which message is shown.
            sound.Play(301);

            FTPUtil ftp = FTPUtil.GetInstance();
            if ("".Equals(ftpHost_txt.Text))
            {
                this.ftpHost_txt.Focus();
                System.Windows.Forms.MessageBox.Show("ＦＴＰサーバ名を入力して下さい", "確認");
                return;
            }

            if ("".Equals(ftpUser_txt.Text))
            {
                this.ftpUser_txt.Focus();
                System.Windows.Forms.MessageBox.Show("ＦＴＰユーザ名を入力して下さい", "確認");
                return;
            }

            if ("".Equals(ftpPassword_txt.Text))
            {
                this.ftpPassword_txt.Focus();
                System.Windows.Forms.MessageBox.Show("ＦＴＰパスワードを入力して下さい", "確認");
                return;
            }

            if ("".Equals(ftpDir_txt.Text))
            {
                this.ftpDir_txt.Focus();
                System.Windows.Forms.MessageBox.Show("アップロード先フォルダを入力して下さい", "確認");
                return;
            }


            // 最後がスラッシュだったら消してしまう
            if ((ftpDir_txt.Text.Length > 1) && ftpDir_txt.Text.Substring((ftpDir_txt.Text.Length - 1), 1).Equals("/"))
            {
                // A folder longer than one character that ends in "/" loses that one slash. The
                // trimmed value is written back into the text box, so a later add stores it.
                // "/www/" becomes "/www", "/" stays "/", and "/www//" becomes "/www/".
                ftpDir_txt.Text = ftpDir_txt.Text.Substring(0, (ftpDir_txt.Text.Length - 1));
            }


            string ftpHost = ftpHost_txt.Text;
            string ftpUser = ftpUser_txt.Text;
            string ftpPassword = ftpPassword_txt.Text;
            bool ftpPassive = false;
            bool ftpFTPES = false;
            // pasv stays false. The PASV check box value goes in the separate ftpPassive argument.
            bool pasv = false;
            if (ftpPassive_chk.Checked)
            {
                ftpPassive = true;
            }
            else
            {
                ftpPassive = false;
            }

            if (ftpFTPES_chk.Checked)
            {
                ftpFTPES = true;
            }
            else
            {
                ftpFTPES = false;
            }
            


            // The folder is read after the trimming above, so the trimmed form is checked.
            string ftpDir = ftpDir_txt.Text;

            bool b = ftp.FTPAccessCheck(ftpHost
                                        , ftpUser
                                        , ftpPassword
                                        , pasv
                                        ,ftpPassive
                                        ,ftpFTPES
                                        ,ftpDir
                                        );

            // Only a true result plays the success sound. A false result shows the hint message
            // without a sound.
            if (b)
            {
                sound.Play(204);
                System.Windows.Forms.MessageBox.Show("正常に接続できました。", "確認");

            }
            else
            {
                System.Windows.Forms.MessageBox.Show("接続できません。\n\nＦＴＰサーバ名、ＦＴＰユーザ名、ＦＴＰパスワード、アップロード先フォルダを確認して下さい。", "確認");

            }
        }




        #region Dispose
        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Child components are disposed only when disposing is true, which is the path
            // Dispose() takes, not finalization.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

    }
}
