using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WebBrowser;
using Xunit;

public class UploadTests : TestBase, IDisposable
{
    readonly FtpServer ftp = new FtpServer();

    public void Dispose()
    {
        ftp.Dispose();
    }

    [Fact]
    public void UploadPutsTheHomepageTreeOnTheServer()
    {
        string hp = MakeDir("hp", "index.html", "a.txt", "b.png", "sub/c.html", "sub/d.png");
        File.WriteAllText(Path.Combine(hp, "index.html"), "x\r\ny\r\n");
        File.WriteAllText(Path.Combine(hp, "b.png"), "x\r\ny\r\n");
        Form1 form = new Form1();
        form.Show();
        Find<TextBox>(form, "SiteName_txt").Text = "サイトA";
        Find<TextBox>(form, "workDir_txt").Text = MakeDir("work");
        Find<TextBox>(form, "homepageDir_txt").Text = hp;
        Click(form, "追加");
        DataGridView grid = Find<DataGridView>(form, "dataGridView1");
        string id = (string)grid.SelectedRows[0].Cells[1].Value;
        SiteConfig sc = SiteConfig.GetInstance();
        sc.Load(id);
        sc.ftpHost = ftp.Host;
        sc.ftpUser = FtpServer.User;
        sc.ftpPassword = FtpServer.Password;
        sc.ftpDir = "/www/site";
        sc.Save(id);

        Click(form, "アップロード");
        string root = Path.Combine(ftp.Root, "www", "site");
        Assert.Equal(5, Directory.GetFiles(root, "*", SearchOption.AllDirectories).Length);
        Assert.True(File.Exists(Path.Combine(root, "sub", "d.png")));
        Assert.Equal("x\ny\n", File.ReadAllText(Path.Combine(root, "index.html")));
        Assert.Equal("x\r\ny\r\n", File.ReadAllText(Path.Combine(root, "b.png")));
        Assert.StartsWith("【成功】", (string)grid.Rows[0].Cells[3].Value);
        form.Close();
    }
}

public class FolderUploadTests : TestBase, IDisposable
{
    readonly FtpServer ftp = new FtpServer();

    public void Dispose()
    {
        ftp.Dispose();
    }

    [Fact]
    public void FolderTreeFilteredByExtensionIsOnTheServer()
    {
        string dir = MakeDir("hp", "a.html", "b.png", "sub/c.html", "sub/deeper/d.html");
        ProgressBar bar = new ProgressBar { Maximum = 10 };
        FTPUtil util = FTPUtil.GetInstance();
        Assert.True(util.FTPDataUpdate(ftp.Host, FtpServer.User, FtpServer.Password, false, true, false, "/up", dir, new[] { ".HTML" }, bar));
        string[] files = Directory.GetFiles(Path.Combine(ftp.Root, "up"), "*", SearchOption.AllDirectories)
            .Select(f => f.Substring(ftp.Root.Length)).OrderBy(f => f).ToArray();
        Assert.Equal(new[] { "/up/a.html", "/up/sub/c.html", "/up/sub/deeper/d.html" }, files);
        Assert.Equal(3, bar.Value);

        Assert.True(util.FTPAccessCheck(ftp.Host, FtpServer.User, FtpServer.Password, false, false, false, "/new/dir"));
        Assert.True(Directory.Exists(Path.Combine(ftp.Root, "new", "dir")));
        Assert.False(util.FTPAccessCheck(ftp.Host, FtpServer.User, "wrong", false, true, false, "/up"));
    }
}

public class UploadFailureTests : TestBase, IDisposable
{
    readonly FtpServer ftp = new FtpServer();

    public void Dispose()
    {
        ftp.Dispose();
    }

    FTPData Site(string id, string password, string folder)
    {
        FTPData d = new FTPData();
        d.SetSiteID(id);
        d.SetftpHost(ftp.Host);
        d.Setusername(FtpServer.User);
        d.Setpassword(password);
        d.SetuploadPath("/");
        d.SetFileDirectory(folder);
        return d;
    }

    static FTPForm Run(params FTPData[] datas)
    {
        FTPForm form = new FTPForm();
        form.SetFTPDatas(datas);
        form.ShowDialog();
        return form;
    }

    [Fact]
    public void WrongOrEmptyFieldsEndInFailureWithTheirMessages()
    {
        string hp = MakeDir("hp", "a.html");
        FTPForm form = Run(Site("s1", "wrong", hp), Site("s2", "", hp), Site("s3", FtpServer.Password, ""));
        Assert.False(form.IsOK());
        Assert.EndsWith(" FTPサーバにアクセスできません：" + ftp.Host + "/" + FtpServer.User, (string)form.GetLogTable()["s1"]);
        Assert.EndsWith(" パスワード名が入力されていません", (string)form.GetLogTable()["s2"]);
        Assert.EndsWith(" アップロード元フォルダが入力されていません", (string)form.GetLogTable()["s3"]);
        Assert.StartsWith("【失敗】", (string)form.GetLogTable()["s3"]);
        Assert.Empty(Directory.GetFileSystemEntries(ftp.Root));
    }

    [Fact]
    public void MoreThanTenFilesEndInTheFreeVersionMessage()
    {
        string hp = MakeDir("hp", "1.html", "2.html", "3.html", "4.html", "5.html", "6.html", "7.html", "8.html", "9.html", "10.html", "sub/11.html");
        FTPForm form = Run(Site("s1", FtpServer.Password, hp));
        Assert.False(form.IsOK());
        Assert.Equal(new[] { "無料版では、１０ファイル以上アップロードできません\r\n\r\n対象ファイルを１０ファイル以内にして下さい" }, Ui.Messages);
        Assert.Empty(Directory.GetFileSystemEntries(ftp.Root));
    }
}
