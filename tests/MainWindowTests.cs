/*
 * Drives the main window, Form1, through its site fields and buttons, then checks what it stores.
 * The stores are the MySite site list, each site's SiteConfig file, the per-site rows held by
 * DataManager and the create and upload dates kept by LogManager. AddSite fills the three fields,
 * presses add and returns the new site's ID from the grid's second column. Later steps use that ID
 * to load the stored settings.
 */
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;
using WebBrowser;
using Xunit;

public class MainWindowTests : TestBase
{
    static Form1 Open()
    {
        Form1 form = new Form1();
        form.Show();
        return form;
    }

    static DataGridView Grid(Form1 form)
    {
        return Find<DataGridView>(form, "dataGridView1");
    }

    static string AddSite(Form1 form, string name, string work, string hp)
    {
        Find<TextBox>(form, "SiteName_txt").Text = name;
        Find<TextBox>(form, "workDir_txt").Text = work;
        Find<TextBox>(form, "homepageDir_txt").Text = hp;
        Click(form, "追加");
        // The added site's row becomes the selected one.
        return (string)Grid(form).SelectedRows[0].Cells[1].Value;
    }

    [Fact]
    public void SiteIsListedAgainAfterRestartWithItsDates()
    {
        Form1 form = Open();
        string id = AddSite(form, "サイトA", "w", "h");
        form.Close();
        // Dates are saved while the window is closed, so reopening shows the grid reads them on
        // load into columns 2 and 3.
        LogManager.GetInstance().Save(MySite.GetInstance().siteArrayList, new Hashtable { { id, "【成功】作成" } }, new Hashtable { { id, "【失敗】送信" } });

        form = Open();
        DataGridView grid = Grid(form);
        Assert.Equal(1, grid.Rows.Count);
        Assert.Equal(new object[] { "サイトA", id, "【成功】作成", "【失敗】送信" },
            new[] { grid.Rows[0].Cells[0].Value, grid.Rows[0].Cells[1].Value, grid.Rows[0].Cells[2].Value, grid.Rows[0].Cells[3].Value });
        SiteConfig site = new SiteConfig();
        site.Load(id);
        Assert.Equal(new[] { "サイトA", "w", "h" }, new[] { site.SiteName, site.workDir, site.homepageDir });
        form.Close();
    }

    [Fact]
    public void EmptyFieldIsRefusedAndSiteIsRenamedAndDeleted()
    {
        Form1 form = Open();
        // Creating with no site chosen, and then adding with an empty work folder, each only show
        // a message.
        Click(form, "作成（貼り替え）");
        Find<TextBox>(form, "SiteName_txt").Text = "サイトA";
        Click(form, "追加");
        Assert.Equal(new[] { "サイトを選択して下さい", "作業フォルダを入力して下さい" }, Ui.Messages);
        Assert.Empty(MySite.GetInstance().siteArrayList);
        // A refused add writes nothing, not even the param folder.
        Assert.False(Directory.Exists(Path.Combine(Dir, "data", "param")));

        string id = AddSite(form, "サイトA", "w", "h");
        Find<TextBox>(form, "SiteName_txt").Text = "サイトB";
        // Save renames the selected site; the stored line begins with the name, a tab and the ID.
        Click(form, "保存");
        Assert.Equal("サイトB", Grid(form).Rows[0].Cells[0].Value);
        MySite.GetInstance().Load();
        Assert.StartsWith("サイトB\t" + id + "\t", (string)MySite.GetInstance().siteArrayList[0]);

        Grid(form).Rows[0].Selected = true;
        Click(form, "削除");
        Assert.Equal(0, Grid(form).Rows.Count);
        MySite.GetInstance().Load();
        Assert.Empty(MySite.GetInstance().siteArrayList);
        form.Close();
    }

    [Fact]
    public void CsvRowsBecomeTheSiteData()
    {
        string before = config.csv_path;
        try
        {
            // csv_path is shared config, so the old value is restored in finally.
            config.csv_path = Path.GetTempPath();
            Form1 form = Open();
            string id = AddSite(form, "サイトA", "w", "h");
            Ui.FilePath = Path.Combine(Dir, "data.csv");
            // The one-cell row 短い is dropped, leaving one row of three cells.
            File.WriteAllText(Ui.FilePath, "行1,メモ,こんにちは\r\n短い\r\n", Encoding.GetEncoding(932));
            Click(form, "データ読込");
            ArrayList rows = DataManager.GetInstance().GetDataDataArray(id);
            Assert.Single(rows);
            Assert.Equal(new[] { "行1", "メモ", "こんにちは" }, (string[])rows[0]);
            Assert.Equal(new[] { "1件のデータを読込みました" }, Ui.Messages);
            // After loading, csv_path becomes the folder of the chosen file.
            Assert.Equal(Dir, config.csv_path);
            form.Close();
        }
        finally
        {
            config.csv_path = before;
        }
    }

    [Fact]
    public void CreateFillsTagsFromTheSiteData()
    {
        Form1 form = Open();
        string work = MakeDir("work", "index.html", "sub/a.txt");
        string hp = Path.Combine(Dir, "hp");
        string id = AddSite(form, "サイトA", work, hp);
        // The third cell of the data row fills the tag in both files, including the .txt one in a
        // subfolder.
        DataManager.GetInstance().SetDataDataArray(id, new ArrayList { new[] { "行1", "メモ", "こんにちは" } });
        Click(form, "作成（貼り替え）");
        Assert.Equal("<p>こんにちは</p>", File.ReadAllText(Path.Combine(hp, "index.html"), Encoding.GetEncoding(932)));
        Assert.Equal("<p>こんにちは</p>", File.ReadAllText(Path.Combine(hp, "sub", "a.txt"), Encoding.GetEncoding(932)));
        // Column 2 of the grid shows the result of the creation run.
        Assert.StartsWith("【成功】", (string)Grid(form).Rows[0].Cells[2].Value);
        form.Close();
    }
}
