/*
 * Tests uploads against a real FTP server started for each test instance by FtpServer, checking
 * results by reading files under its Root. UploadTests drives Form1: it registers a site, stores
 * FTP settings through SiteConfig and clicks the upload button. FolderUploadTests calls FTPUtil
 * directly. UploadFailureTests runs FTPForm on FTPData entries and reads its log table, its error
 * list and the messages that Ui recorded. Each Dispose stops the server and deletes its root.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using WebBrowser;
using Xunit;

public class UploadTests : TestBase, IDisposable
{
    /// <summary>
    /// The field initializer starts the server before the test body runs.
    /// </summary>
    readonly FtpServer ftp = new FtpServer();

    public void Dispose()
    {
        ftp.Dispose();
    }

    [Fact]
    public void UploadPutsTheHomepageTreeOnTheServer()
    {
        // A folder named like a text file still sends its images as binary.
        string hp = MakeDir("hp", "index.html", "a.txt", "b.png", "sub.htm/c.html", "sub.htm/d.png");
        // CRLF contents show how each file travels. A text transfer stores LF; a binary transfer
        // stores the bytes unchanged.
        File.WriteAllText(Path.Combine(hp, "index.html"), "x\r\ny\r\n");
        File.WriteAllText(Path.Combine(hp, "b.png"), "x\r\ny\r\n");
        File.WriteAllText(Path.Combine(hp, "sub.htm", "d.png"), "x\r\ny\r\n");
        Form1 form = new Form1();
        form.Show();
        Find<TextBox>(form, "SiteName_txt").Text = "サイトA";
        Find<TextBox>(form, "workDir_txt").Text = MakeDir("work");
        Find<TextBox>(form, "homepageDir_txt").Text = hp;
        Click(form, "追加");
        DataGridView grid = Find<DataGridView>(form, "dataGridView1");
        // Relies on the newly added site being the selected row, with its id in column 1.
        string id = (string)grid.SelectedRows[0].Cells[1].Value;
        SiteConfig sc = SiteConfig.GetInstance();
        sc.Load(id);
        sc.ftpHost = ftp.Host;
        sc.ftpUser = FtpServer.User;
        sc.ftpPassword = FtpServer.Password;
        sc.ftpDir = "/www/site";
        // Saved before the click, so the upload reads these settings.
        sc.Save(id);

        Click(form, "アップロード");
        string root = Path.Combine(ftp.Root, "www", "site");
        // Five files: index.html, a.txt, b.png, sub.htm/c.html and sub.htm/d.png.
        Assert.Equal(5, Directory.GetFiles(root, "*", SearchOption.AllDirectories).Length);
        Assert.Equal("x\r\ny\r\n", File.ReadAllText(Path.Combine(root, "sub.htm", "d.png")));
        // The .html file went as text, so its CRLFs arrive as LF.
        Assert.Equal("x\ny\n", File.ReadAllText(Path.Combine(root, "index.html")));
        Assert.Equal("x\r\ny\r\n", File.ReadAllText(Path.Combine(root, "b.png")));
        // Column 3 holds the site's result text.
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
        // The bar's Value is expected to rise by one per uploaded file, reaching 3.
        ProgressBar bar = new ProgressBar { Maximum = 10 };
        FTPUtil util = FTPUtil.GetInstance();
        // The filter ".HTML" still matches ".html" files, while b.png is left out.
        Assert.True(util.FTPDataUpdate(ftp.Host, FtpServer.User, FtpServer.Password, false, true, false, "/up", dir, new[] { ".HTML" }, bar));
        string[] files = Directory.GetFiles(Path.Combine(ftp.Root, "up"), "*", SearchOption.AllDirectories)
            .Select(f => f.Substring(ftp.Root.Length)).OrderBy(f => f).ToArray();
        Assert.Equal(new[] { "/up/a.html", "/up/sub/c.html", "/up/sub/deeper/d.html" }, files);
        Assert.Equal(3, bar.Value);

        // The access check creates the missing nested folder /new/dir.
        Assert.True(util.FTPAccessCheck(ftp.Host, FtpServer.User, FtpServer.Password, false, false, false, "/new/dir"));
        Assert.True(Directory.Exists(Path.Combine(ftp.Root, "new", "dir")));
        Assert.False(util.FTPAccessCheck(ftp.Host, FtpServer.User, "wrong", false, true, false, "/up"));

        // A folder named like a text file still sends its images as binary.
        string bin = MakeDir("bin", "x.txt/logo.png");
        File.WriteAllText(Path.Combine(bin, "x.txt", "logo.png"), "x\r\ny\r\n");
        // No extension list is given, so every file in the folder is sent.
        Assert.True(util.FTPDataUpdate(ftp.Host, FtpServer.User, FtpServer.Password, false, true, false, "/bin", bin));
        Assert.Equal("x\r\ny\r\n", File.ReadAllText(Path.Combine(ftp.Root, "bin", "x.txt", "logo.png")));
    }
}

public class UploadFailureTests : TestBase, IDisposable
{
    readonly FtpServer ftp = new FtpServer();

    public void Dispose()
    {
        ftp.Dispose();
    }

    /// <summary>
    /// Builds one site uploading to "/". The tests vary the host, password, folder and path.
    /// </summary>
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
        // A run that never ends is closed, so that the test fails instead of hanging.
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 30000 };
        timer.Tick += (s, e) => { timer.Dispose(); form.Close(); };
        timer.Start();
        // ShowDialog blocks until the form closes. The timer still ticks inside the modal loop.
        form.ShowDialog();
        timer.Dispose();
        return form;
    }

    [Fact]
    public void WrongOrEmptyFieldsEndInFailureWithTheirMessages()
    {
        string hp = MakeDir("hp", "a.html");
        // Four sites fail in four ways: wrong password, empty password, empty folder and a folder
        // that does not exist.
        FTPForm form = Run(Site("s1", "wrong", hp), Site("s2", "", hp), Site("s3", FtpServer.Password, ""),
            Site("s4", FtpServer.Password, Path.Combine(Dir, "none")));
        Assert.False(form.IsOK());
        // The log table is keyed by site id. Each entry ends with that site's message, here
        // including host/user.
        Assert.EndsWith(" FTPサーバにアクセスできません：" + ftp.Host + "/" + FtpServer.User, (string)form.GetLogTable()["s1"]);
        Assert.EndsWith(" パスワード名が入力されていません", (string)form.GetLogTable()["s2"]);
        Assert.EndsWith(" アップロード元フォルダが入力されていません", (string)form.GetLogTable()["s3"]);
        Assert.StartsWith("【失敗】", (string)form.GetLogTable()["s3"]);
        Assert.Contains("none", (string)form.GetLogTable()["s4"]);
        // No failing site wrote anything to the server.
        Assert.Empty(Directory.GetFileSystemEntries(ftp.Root));
    }

    [Fact]
    public void SecondServerGetsTheSameFolderMadeToo()
    {
        string hp = MakeDir("hp", "a.html");
        // A second server with its own root. Both sites target /www, so the folder must be made on
        // each server.
        using (FtpServer other = new FtpServer())
        {
            FTPData first = Site("s1", FtpServer.Password, hp);
            FTPData second = Site("s2", FtpServer.Password, hp);
            first.SetuploadPath("/www");
            second.SetuploadPath("/www");
            second.SetftpHost(other.Host);
            Assert.True(Run(first, second).IsOK());
            Assert.True(File.Exists(Path.Combine(other.Root, "www", "a.html")));
        }
    }

    [Fact]
    public void EscapeStopsTheRun()
    {
        // A server that never greets keeps the access check waiting.
        System.Net.Sockets.TcpListener silent = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        silent.Start();
        FTPData site = Site("s1", FtpServer.Password, MakeDir("hp", "a.html"));
        site.SetftpHost("127.0.0.1:" + ((System.Net.IPEndPoint)silent.LocalEndpoint).Port);
        // Clicks the cancel button once the form shows, while the access check waits on the silent
        // listener.
        Ui.OnShown<FTPForm>(f => ((IButtonControl)f.CancelButton).PerformClick());
        FTPForm form = Run(site);
        // Once the server gives up, a run that went on would log its failure.
        silent.Stop();
        // Reads the private worker thread and waits up to 10 seconds for it to end before checking
        // that nothing was logged.
        Thread worker = (Thread)typeof(FTPForm).GetField("thread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        for (DateTime end = DateTime.Now.AddSeconds(10); worker.IsAlive && DateTime.Now < end; ) Thread.Sleep(10);
        Assert.Empty(form.GetErrorList());
        Assert.Empty(form.GetLogTable());
    }

    [Fact]
    public void MoreThanTenFilesEndInTheFreeVersionMessage()
    {
        // Eleven files, one of them in a subfolder, so files in subfolders count toward the limit.
        string hp = MakeDir("hp", "1.html", "2.html", "3.html", "4.html", "5.html", "6.html", "7.html", "8.html", "9.html", "10.html", "sub/11.html");
        FTPForm form = Run(Site("s1", FtpServer.Password, hp));
        Assert.False(form.IsOK());
        // Exactly one message box was shown, and Ui recorded its text.
        Assert.Equal(new[] { "無料版では、１０ファイル以上アップロードできません\r\n\r\n対象ファイルを１０ファイル以内にして下さい" }, Ui.Messages);
        Assert.Empty(Directory.GetFileSystemEntries(ftp.Root));
    }
}
