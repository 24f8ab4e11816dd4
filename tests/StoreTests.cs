/*
 * Checks that each store writes its data encrypted and reads it back unchanged. The stores covered
 * are the shared Config, per-site SiteConfig files, the log of create and upload dates, the group
 * list, and the dictionary tool's settings and site list. Most tests set every public string field
 * through reflection, save, clear or reload, and compare. They then check which files remain in
 * the data folders, so a plain copy left beside an encrypted one fails them.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using WebBrowser;
using Xunit;

public class StoreTests : TestBase
{
    static readonly Encoding Sjis = Encoding.GetEncoding(932);

    /// <summary>
    /// Returns the public instance string fields whose names are not in except, so newly added
    /// fields join the round trip automatically.
    /// </summary>
    static FieldInfo[] StringFields(Type t, params string[] except)
    {
        return t.GetFields(BindingFlags.Public | BindingFlags.Instance)
            .Where(f => f.FieldType == typeof(string) && !except.Contains(f.Name)).ToArray();
    }

    [Fact]
    public void ConfigSaveAndReloadBringBackEveryFieldEncrypted()
    {
        // configPath is where the file goes; version and htaccess_tmp are never saved, and
        // google_sitemap is skipped on load.
        FieldInfo[] fields = StringFields(typeof(Config), "configPath", "free_version", "version", "htaccess_tmp", "google_sitemap");
        // The current values are kept so finally can restore the shared config for other tests.
        object[] before = fields.Select(f => f.GetValue(config)).ToArray();
        // URLs, the password and the htaccess text may hold '='.
        Func<FieldInfo, string> value = f => "値" + f.Name + (new[] { "homeurl", "httpUrl", "ftpPassword", "htaccess" }.Contains(f.Name) ? "?a=1&b=2" : "");
        try
        {
            // Each field gets 値 plus its own name, so a value that lands in the wrong field is
            // caught.
            foreach (FieldInfo f in fields) f.SetValue(config, value(f));
            config.Save();
            // Blanking every field before Reload proves the values come back from the file.
            foreach (FieldInfo f in fields) f.SetValue(config, "");
            config.Reload();
            foreach (FieldInfo f in fields) Assert.Equal(value(f), f.GetValue(config));
            // free_version is left out of the round trip, yet it reads back as "1" after Reload.
            Assert.Equal("1", config.free_version);
            Assert.Equal(new[] { "config.ini.enc" }, Directory.GetFiles(Path.Combine(Dir, "data")).Select(Path.GetFileName));
            string raw = Sjis.GetString(File.ReadAllBytes(Path.Combine(Dir, "data", "config.ini.enc")));
            // The raw file, read as Shift_JIS text, does not hold a saved value, so the contents
            // are not stored in plain text.
            Assert.DoesNotContain("値loginname_off", raw);
        }
        finally
        {
            for (int i = 0; i < fields.Length; i++) fields[i].SetValue(config, before[i]);
        }
    }

    [Fact]
    public void EncryptedFileOpensOnlyWithItsOwnPassword()
    {
        string path = Path.Combine(Dir, "a.txt");
        File.WriteAllBytes(path, Sjis.GetBytes("日本語\r\n"));
        Encrypt.EncryptFile(path, "one");
        File.Delete(path);
        // A wrong password throws CryptographicException and leaves no decrypted file behind.
        Assert.Throws<CryptographicException>(() => Encrypt.DecryptFile(path + ".enc", "two"));
        Assert.False(File.Exists(path));
        Encrypt.DecryptFile(path + ".enc", "one");
        // The right password restores the exact bytes, CRLF included.
        Assert.Equal(Sjis.GetBytes("日本語\r\n"), File.ReadAllBytes(path));
    }

    [Fact]
    public void SiteConfigRoundTripCopyReplaceAndInhibitedKey()
    {
        SiteConfig sc = new SiteConfig();
        FieldInfo[] fields = StringFields(typeof(SiteConfig));
        // Every string field gets a distinct value, then three are overwritten with values holding
        // '=', '/' and '?'.
        foreach (FieldInfo f in fields) f.SetValue(sc, "値" + f.Name);
        sc.ftpDir = "/www";
        sc.ftpPassword = "p=w";
        sc.httpUrl = "http://a.example/?a=1";
        sc.Save("s1");
        // FileCopy duplicates s1's file as s2, and Replace swaps /www for /public in s2 alone.
        sc.FileCopy("s1", "s2");
        sc.Replace("s2", "/www", "/public");

        SiteConfig loaded = new SiteConfig();
        loaded.Load("s1");
        foreach (FieldInfo f in fields) Assert.Equal(f.GetValue(sc), f.GetValue(loaded));
        loaded.Load("s2");
        Assert.Equal("/public", loaded.ftpDir);
        // Replace changes ftpDir alone and leaves the copied SiteName intact.
        Assert.Equal("値SiteName", loaded.SiteName);
        // A site with no file yet gets the defaults, not the last site's values.
        loaded.Load("s3");
        foreach (FieldInfo f in fields) Assert.Equal(f.GetValue(new SiteConfig()), f.GetValue(loaded));
        Assert.Equal(new[] { "s1_config.ini.enc", "s2_config.ini.enc" },
            Directory.GetFiles(Path.Combine(Dir, "data", "param")).Select(Path.GetFileName).OrderBy(n => n));

        // IsReplaceOK refuses the key "Name" and the empty key, and allows "ftp".
        Assert.False(sc.IsReplaceOK("Name"));
        Assert.False(sc.IsReplaceOK(""));
        Assert.True(sc.IsReplaceOK("ftp"));
    }

    [Fact]
    public void LogKeepsDatesPerSiteAndOldOnesWhereNoneIsGiven()
    {
        LogManager log = LogManager.GetInstance();
        ArrayList sites = new ArrayList { "A\tid1\t2026", "B\tid2\t2026" };
        // The create date keeps the timestamp and the single space after it; the rest of the text
        // is cut.
        log.Save(sites, new Hashtable { { "id1", "【成功】2026年01月02日03時04分05秒 それ以降は切る" } }, null);
        // An empty create date keeps the one saved before, while the upload date is added.
        log.Save(sites, new Hashtable { { "id1", "" } }, new Hashtable { { "id1", "【成功】up" } });
        log.LoadOldData();
        Assert.Equal("【成功】2026年01月02日03時04分05秒 ", log.GetHompeDate("id1"));
        Assert.Equal("【成功】up", log.GetUploadDate("id1"));
        // An ID with no stored date, or an unknown ID, gives なし.
        Assert.Equal("なし", log.GetHompeDate("id2"));
        Assert.Equal("なし", log.GetUploadDate("id3"));

        // An old log that can't be read is left as it is, with the rows after the bad one.
        string path = Path.Combine(Dir, "data", "log.csv");
        // The quote followed by x makes the first appended row unreadable, with a valid row after
        // it.
        File.AppendAllText(path, "\"B\"x,id2,old\r\nA,id1,keep,up\r\n", Sjis);
        log.Save(sites, new Hashtable { { "id2", "new" } }, null);
        Assert.Contains("A,id1,keep,up", File.ReadAllText(path, Sjis));
        // The unreadable log is reported with a single message.
        Assert.Single(Ui.Messages);
    }

    [Fact]
    public void GroupsComeBackFromTheEncryptedFile()
    {
        GroupManager groups = GroupManager.GetInstance();
        groups.groupArrayList = new ArrayList { "グループ1", "グループ2" };
        groups.groupHashTable = new Hashtable { { "グループ1", "10" }, { "グループ2", "20" } };
        // Save writes both the ordered name list and the per-name values, and Load rebuilds both.
        groups.Save();
        groups.Load();
        Assert.Equal(new object[] { "グループ1", "グループ2" }, groups.groupArrayList.ToArray());
        Assert.Equal("20", groups.groupHashTable["グループ2"]);
        // The param folder holds the encrypted group file and nothing else.
        Assert.Equal(new[] { "gr.ini.enc" }, Directory.GetFiles(Path.Combine(Dir, "data", "param")).Select(Path.GetFileName));
    }

    [Fact]
    public void DictionaryToolSettingsAndSitesAreReadFromItsFolder()
    {
        string baseDir = Path.Combine(Dir, "ziten");
        Directory.CreateDirectory(Path.Combine(baseDir, "data", "param"));
        string ini = Path.Combine(baseDir, "data", "config.ini");
        // Values hold '=', so each line must split at its first '=' only: separator=a=b gives a=b.
        File.WriteAllText(ini, "separator=a=b\r\nIsCsv=0\r\nftpHost=ftp.example\r\nftpPassword=p=w\r\nhomeurl=http://a.example/?a=1\r\n", Sjis);
        Encrypt.EncryptFile(ini, "CONFIG_ENCRYPTION_KEY");
        File.Delete(ini);
        string st = Path.Combine(baseDir, "data", "param", "st.ini");
        // The second row has only two cells and is dropped; the first keeps its tab-joined form.
        File.WriteAllText(st, "辞書1\tHTTP://A.example\tx\r\n短い\t行\r\n", Sjis);
        Encrypt.EncryptFile(st, "<file-encryption-password>");
        File.Delete(st);

        ZitenConfig.GetInstance().Load(baseDir + "\\");
        ZitenMySite.GetInstance().Load(baseDir + "\\");
        Assert.Equal("a=b", ZitenConfig.GetInstance().separator);
        Assert.Equal("0", ZitenConfig.GetInstance().IsCsv);
        Assert.Equal("ftp.example", ZitenConfig.GetInstance().ftpHost);
        Assert.Equal("p=w", ZitenConfig.GetInstance().ftpPassword);
        Assert.Equal("http://a.example/?a=1", ZitenConfig.GetInstance().homeurl);
        Assert.Equal(new object[] { "辞書1\tHTTP://A.example\tx" }, ZitenMySite.GetInstance().siteArrayList.ToArray());
        // siteHashTable maps the site URL, lower-cased, to the dictionary name.
        Assert.Equal("辞書1", ZitenMySite.GetInstance().siteHashTable["http://a.example"]);
        // Loading leaves no decrypted st.ini behind.
        Assert.False(File.Exists(st));
    }
}
