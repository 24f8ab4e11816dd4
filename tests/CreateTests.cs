/*
 * Runs the site-creation dialog end to end. Each test writes source folders and data into the test
 * folder, then passes one or more site descriptions to the form through Run, which blocks in
 * ShowDialog until the run ends. It then checks the written files, the form's error list, its
 * per-site log table and the shown messages. Site builds a description whose sole replaceable
 * extension is .HTML and whose rules are lines of the form tag=kind, tab, table ID, tab, column.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using WebBrowser;
using Xunit;

public class CreateTests : TestBase
{
    /// <summary>
    /// Code page 932 (Shift_JIS) is used for every file written and read back in these tests.
    /// </summary>
    static readonly Encoding Sjis = Encoding.GetEncoding(932);

    /// <summary>
    /// ShowDialog returns only once the form closes, so the returned form already holds the run's
    /// result, errors and log table.
    /// </summary>
    static FileForm Run(params FileData[] datas)
    {
        FileForm form = new FileForm();
        form.SetFileDatas(datas);
        form.ShowDialog();
        return form;
    }

    FileData Site(string id, string from, string to, params string[] rules)
    {
        FileData d = new FileData();
        d.SetSiteID(id);
        d.SetSiteName("サイト" + id);
        d.SetfromDirName(from);
        d.SettoDirName(to);
        // Only .HTML is listed, yet a.html is filled, so the extension match ignores case; b.txt
        // is copied with its tag left untouched.
        d.Setreplace_extensions(new[] { ".HTML" });
        d.Setreplace_string(rules);
        return d;
    }

    [Fact]
    public void CommonTablesAndFileValuesFillTheTags()
    {
        string common = Path.Combine(Dir, "data", "cm", "c1_data.csv");
        Directory.CreateDirectory(Path.GetDirectoryName(common));
        CSVUtil.CSVWrite(common, new ArrayList { new[] { "a", "b", "共通の値" } });
        // The common table is left only in encrypted form, so the form must decrypt it itself to
        // fill the tag.
        Encrypt.EncryptFile(common, "YOUR_COMMON_DATA_PASSWORD");
        File.Delete(common);
        File.WriteAllText(Path.Combine(Dir, "ins.txt"), "挿入", Sjis);
        File.WriteAllText(Path.Combine(Dir, "ins2.txt"), "x\"y", Sjis);
        // Column 0 in a rule picks the third cell of a row: for common row a,b,共通の値 it gives 共通の値.
        // A FILE: cell inserts the file's text as it is, while a file2: cell inserts it quoted
        // with inner quotes doubled, so x"y becomes "x""y".
        DataManager.GetInstance().SetDataDataArray("s1", new ArrayList { new[] { "r", "m", "FILE:" + Dir + "/ins.txt", "file2:" + Dir + "/ins2.txt" } });
        string work = MakeDir("work", "a.html", "b.txt");
        File.WriteAllText(Path.Combine(work, "a.html"), "<%共通1%>|<%t1%>|<%t2%>|<%none%>", Sjis);

        // Column 5 is past the end of the c1 row, so <%none%> is replaced with empty text.
        FileForm form = Run(Site("s1", work, Path.Combine(Dir, "hp"),
            "<%共通1%>=Replace1\tc1\t0", "<%t1%>=Replace2\ts1\t0", "<%t2%>=Replace2\ts1\t1", "<%none%>=Replace1\tc1\t5"));

        Assert.True(form.IsOK());
        Assert.Equal("共通の値|挿入|\"x\"\"y\"|", File.ReadAllText(Path.Combine(Dir, "hp", "a.html"), Sjis));
        Assert.Equal("<p><%テキスト1%></p>", File.ReadAllText(Path.Combine(Dir, "hp", "b.txt"), Sjis));
        Assert.StartsWith("【成功】", (string)form.GetLogTable()["s1"]);
    }

    [Fact]
    public void BadFoldersEndInFailure()
    {
        string work = MakeDir("work", "a.html");
        // s1 has no source folder, s2 copies onto itself and s3 targets a folder inside its own
        // source; s4 is the one valid site.
        FileForm form = Run(Site("s1", Path.Combine(Dir, "none"), Path.Combine(Dir, "hp1")),
            Site("s2", work, work),
            Site("s3", Dir + "\\work", Dir + "\\work\\hp"),
            Site("s4", work, Path.Combine(Dir, "hp4")));
        // A later site's copy keeps the earlier sites' errors.
        Assert.False(form.IsOK());
        // The three refused sites each add one entry to the error list.
        Assert.Equal(3, form.GetErrorList().Count);
        Assert.StartsWith("【成功】", (string)form.GetLogTable()["s4"]);
        Assert.Contains("【失敗】", (string)form.GetLogTable()["s1"]);
        Assert.EndsWith("コピー元フォルダが存在しません：" + Path.Combine(Dir, "none"), (string)form.GetLogTable()["s1"]);
        Assert.EndsWith("コピー元フォルダとコピー先フォルダが同じです：" + work, (string)form.GetLogTable()["s2"]);
        Assert.Contains("コピー元フォルダがコピー先フォルダに含まれています", (string)form.GetLogTable()["s3"]);
        Assert.False(File.Exists(Path.Combine(Dir, "work", "hp", "a.html")));
    }

    [Fact]
    public void EscapeStopsTheRun()
    {
        // A pipe in the working folder holds the copy until something is written to it.
        string pipe = Path.Combine(MakeDir("work"), "a.txt");
        Process.Start("mkfifo", pipe).WaitForExit();
        // The cancel button is pressed as soon as the form shows, while the worker is still
        // blocked opening the pipe.
        Ui.OnShown<FileForm>(f => ((IButtonControl)f.CancelButton).PerformClick());
        FileForm form = Run(Site("s1", Path.GetDirectoryName(pipe), Path.Combine(Dir, "hp")));
        // Writing to the pipe releases the blocked worker; as a background thread it cannot keep
        // the test process alive if the write never completes.
        new Thread(() => File.WriteAllText(pipe, "x")) { IsBackground = true }.Start();
        // The worker is a private field read through reflection, then polled for up to 10 s until
        // it ends.
        Thread worker = (Thread)typeof(FileForm).GetField("thread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        for (DateTime end = DateTime.Now.AddSeconds(10); worker.IsAlive && DateTime.Now < end; ) Thread.Sleep(10);
        // A run that went on would log its result once the copy is let through.
        Assert.Empty(form.GetLogTable());
    }

    [Fact]
    public void MoreThanTenFilesEndInTheFreeVersionMessage()
    {
        // Eleven files, one of them in a subfolder, so files below the top folder count toward the
        // limit.
        string work = MakeDir("work", "1.html", "2.html", "3.html", "4.html", "5.html", "6.html", "7.html", "8.html", "9.html", "10.html", "sub/11.html");
        FileForm form = Run(Site("s1", work, Path.Combine(Dir, "hp")));
        Assert.False(form.IsOK());
        Assert.Equal(new[] { "無料版では、１０ファイル以上貼り替えができません\r\n\r\n対象ファイルを１０ファイル以内にして下さい" }, Ui.Messages);
        // The limit is checked before anything is copied, so the destination stays empty.
        Assert.False(File.Exists(Path.Combine(Dir, "hp", "1.html")));
    }
}
