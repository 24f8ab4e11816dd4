/*
 * Exercises the FTP server list window and the MyFTPSite singleton it edits. Its siteArrayList
 * holds one tab-separated entry per server: kind, host, user, password, folder and two flags.
 * Tests type into the named text boxes with Fill, press buttons by caption, read the grid's first
 * column with Hosts and choose rows with Select. They then check both the grid and the stored
 * entries, often after a reload, to prove the list was saved.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using WebBrowser;
using Xunit;

public class FTPListTests : TestBase
{
    /// <summary>
    /// This is the same instance the window edits, so assertions on siteArrayList see the window's
    /// changes directly.
    /// </summary>
    readonly MyFTPSite list = MyFTPSite.GetInstance();

    static void Fill(Form f, string host, string user, string password, string dir)
    {
        Find<TextBox>(f, "ftpHost_txt").Text = host;
        Find<TextBox>(f, "ftpUser_txt").Text = user;
        Find<TextBox>(f, "ftpPassword_txt").Text = password;
        Find<TextBox>(f, "ftpDir_txt").Text = dir;
    }

    static string[] Hosts(FTPForm2 f)
    {
        return f.dataGridView2.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToArray();
    }

    static void Select(FTPForm2 f, int row)
    {
        // Setting CurrentCell makes that row the one the move, delete, quote and insert buttons
        // act on.
        f.dataGridView2.CurrentCell = f.dataGridView2.Rows[row].Cells[0];
    }

    static FTPForm2 Open()
    {
        FTPForm2 f = new FTPForm2();
        f.Show();
        return f;
    }

    [Fact]
    public void ServerListKeepsItsOrderAndHandsTheServerToTheSite()
    {
        Form1 main = new Form1();
        main.Show();
        Find<TextBox>(main, "SiteName_txt").Text = "サイトA";
        Find<TextBox>(main, "workDir_txt").Text = "w";
        Find<TextBox>(main, "homepageDir_txt").Text = "h";
        Click(main, "追加");
        // The new site's ID is the second grid column of the row selected after adding.
        string id = (string)Find<DataGridView>(main, "dataGridView1").SelectedRows[0].Cells[1].Value;

        Ui.Answer = DialogResult.No;
        // This handler runs while the FTP window is open from the main window; the main window's
        // FTP button returns only after it closes.
        Ui.OnShown<FTPForm2>(f =>
        {
            Fill(f, "ftp.a.example", "userA", "passA", "/www");
            Click(f, "追加 ▼");
            Fill(f, "ftp.b.example", "userB", "passB", "/www");
            Click(f, "追加 ▼");
            // After the second add the b row is current, so ▲ moves it above a, giving b,a.
            Click(f, "▲");
            // This add repeats host a, which raises the replace question asserted below; the b,a
            // order and single a entry stay unchanged.
            Fill(f, "ftp.a.example", "userA", "other", "/www");
            Click(f, "追加 ▼");
            Assert.Equal(new[] { "ftp.b.example", "ftp.a.example" }, Hosts(f));
            Select(f, 0);
            // Quote fills the fields from the current row (b), and the next button copies them
            // into the site that opened the window.
            Click(f, "引用 ▲");
            Click(f, "ＦＴＰサーバ情報の引用");
        });
        Click(main, "ＦＴＰ設定");
        Assert.Contains("すでに登録しています。置き換えますか？", Ui.Messages);
        SiteConfig site = new SiteConfig();
        site.Load(id);
        Assert.Equal(new[] { "ftp.b.example", "userB", "passB", "/www" }, new[] { site.ftpHost, site.ftpUser, site.ftpPassword, site.ftpDir });

        // Clearing the in-memory list before reopening forces the window to read the saved list,
        // proving the order was stored.
        list.siteArrayList.Clear();
        FTPForm2 again = Open();
        Assert.Equal(new[] { "ftp.b.example", "ftp.a.example" }, Hosts(again));
        again.Close();
        main.Close();
    }

    [Fact]
    public void AddInsertsAfterTheSelectedRowOrReplacesAndDeleteMovesAndClear()
    {
        FTPForm2 f = Open();
        Fill(f, "a", "u", "p", "/"); Click(f, "追加 ▼");
        Fill(f, "b", "u", "p", "/"); Click(f, "追加 ▼");
        Select(f, 0);
        // Add inserts after the selected row: with a selected, c lands between a and b.
        Fill(f, "c", "u", "p", "/"); Click(f, "追加 ▼");
        Assert.Equal(new[] { "a", "c", "b" }, Hosts(f));

        // A repeated host b replaces the existing entry in place; field 3 of the tab-split entry
        // is the password.
        Fill(f, "b", "u", "新", "/"); Click(f, "追加 ▼");
        Assert.Equal("新", list.siteArrayList[2].ToString().Split('\t')[3]);
        Assert.Equal(3, list.siteArrayList.Count);

        // ▼ moves row 0 (a) down one place: a,c,b becomes c,a,b.
        Select(f, 0); Click(f, "▼");
        Assert.Equal(new[] { "c", "a", "b" }, Hosts(f));
        Select(f, 1); Click(f, "削除");
        Assert.Equal(new[] { "c", "b" }, Hosts(f));
        Fill(f, "a", "u", "p", "/"); Click(f, "追加 ▼");
        Assert.Equal(3, list.siteArrayList.Count);
        Click(f, "全削除");
        Assert.Empty(Hosts(f));
        // Reloading from storage shows that 全削除 also emptied the saved list.
        list.Load();
        Assert.Empty(list.siteArrayList);
        // An empty host is refused with a message, and nothing is added.
        Fill(f, "", "u", "p", "/"); Click(f, "追加 ▼");
        Assert.Contains("ＦＴＰサーバ名を入力して下さい", Ui.Messages);
        Assert.Empty(list.siteArrayList);
        f.Close();
    }

    [Fact]
    public void QuotePresetsResetAndPasswordMask()
    {
        FTPForm2 f = Open();
        // With an empty list there is nothing to quote.
        Click(f, "引用 ▲");
        // The host box keeps its placeholder text.
        Assert.Equal("ＦＴＰサーバ名(必須)", Find<TextBox>(f, "ftpHost_txt").Text);
        Find<CheckBox>(f, "ftpPassive_chk").Checked = true;
        Find<CheckBox>(f, "PasswordDispMode").Checked = true;
        // The password-mask check box writes straight into the shared config as "1" or "0".
        Assert.Equal("1", config.password_off);
        Fill(f, "a", "u", "p", "/d"); Click(f, "追加 ▼");
        // Choosing a provider replaces the host box with that provider's placeholder.
        Find<ComboBox>(f, "ServerKind_cmb").SelectedItem = "さくらインターネット";
        Assert.Equal("xxx.sakura.ne.jp(必須)", Find<TextBox>(f, "ftpHost_txt").Text);
        Find<CheckBox>(f, "PasswordDispMode").Checked = false;
        Assert.Equal("0", config.password_off);
        // Quoting restores the entry's four fields and both check boxes as they were when it was
        // added, overriding the later uncheck.
        Click(f, "引用 ▲");
        Assert.Equal(new[] { "a", "u", "p", "/d" }, new[] { "ftpHost_txt", "ftpUser_txt", "ftpPassword_txt", "ftpDir_txt" }.Select(n => Find<TextBox>(f, n).Text));
        Assert.True(Find<CheckBox>(f, "ftpPassive_chk").Checked);
        Assert.True(Find<CheckBox>(f, "PasswordDispMode").Checked);
        // Reset puts the placeholder back and clears passive mode.
        Click(f, "リセット");
        Assert.Equal("ＦＴＰサーバ名(必須)", Find<TextBox>(f, "ftpHost_txt").Text);
        Assert.False(Find<CheckBox>(f, "ftpPassive_chk").Checked);
        f.Close();
    }

    [Fact]
    public void CsvExportImportAndFFFTPImport()
    {
        FTPForm2 f = Open();
        // A password holding a comma and quotes shows that the CSV export escapes it and the
        // import undoes that.
        Fill(f, "a", "u", "p,\"q\"", "/d"); Click(f, "追加 ▼");
        Fill(f, "b", "u", "p", "/d"); Click(f, "追加 ▼");
        Ui.FilePath = Path.Combine(Dir, "list.csv");
        Click(f, "CSV出力");
        Click(f, "全削除");
        Click(f, "CSV読込");
        Assert.Equal(new[] { "a", "b" }, Hosts(f));
        Assert.Equal("p,\"q\"", list.siteArrayList[0].ToString().Split('\t')[3]);

        Ui.FilePath = Path.Combine(Dir, "FFFTP.reg");
        // The FFFTP export is UTF-16 registry text; Host2 repeats host a and is not added again,
        // so one new row appears.
        File.WriteAllText(Ui.FilePath, "Windows Registry Editor Version 5.00\r\n\r\n" +
            "[HKEY_CURRENT_USER\\Software\\sota\\FFFTP\\Options\\Host1]\r\n\"HostAdrs\"=\"ftp.c.example\"\r\n\"UserName\"=\"userC\"\r\n\"RemoteDir\"=\"/c=1\"\r\n\r\n" +
            "[HKEY_CURRENT_USER\\Software\\sota\\FFFTP\\Options\\Host2]\r\n\"HostAdrs\"=\"a\"\r\n\"UserName\"=\"u\"\r\n\"RemoteDir\"=\"/d\"\r\n", Encoding.Unicode);
        Click(f, "FFFTP読込");
        Assert.Equal(new[] { "a", "b", "ftp.c.example" }, Hosts(f));
        // Imported entries get kind 指定しない, an empty password and both flags 0; the '=' inside the
        // folder survives.
        Assert.Equal("指定しない\tftp.c.example\tuserC\t\t/c=1\t0\t0", list.siteArrayList[2]);
        f.Close();
    }

    [Fact]
    public void ConnectionCheckAgainstARealServer()
    {
        using (FtpServer ftp = new FtpServer())
        {
            FTPForm2 f = Open();
            Fill(f, ftp.Host, FtpServer.User, FtpServer.Password, "/www/");
            Click(f, "接続ﾁｪｯｸ");
            Assert.Equal("/www", Find<TextBox>(f, "ftpDir_txt").Text);
            Find<TextBox>(f, "ftpPassword_txt").Text = "wrong";
            Click(f, "接続ﾁｪｯｸ");
            // Success is reported first, then the failure for the wrong password.
            Assert.Equal(new[] { "正常に接続できました。", "接続できません。\n\nＦＴＰサーバ名、ＦＴＰユーザ名、ＦＴＰパスワード、アップロード先フォルダを確認して下さい。" }, Ui.Messages);
            f.Close();
        }
    }
}
