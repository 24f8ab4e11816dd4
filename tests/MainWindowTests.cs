using System;
using System.Collections;
using System.IO;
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

    string AddSite(Form1 form, string name, string work, string hp)
    {
        Find<TextBox>(form, "SiteName_txt").Text = name;
        Find<TextBox>(form, "workDir_txt").Text = work;
        Find<TextBox>(form, "homepageDir_txt").Text = hp;
        Click(form, "追加");
        DataGridView grid = Find<DataGridView>(form, "dataGridView1");
        return (string)grid.SelectedRows[0].Cells[1].Value;
    }

    [Fact]
    public void SiteIsKeptAndListedAgainAfterRestart()
    {
        Form1 form = Open();
        string id = AddSite(form, "サイトA", MakeDir("work"), Path.Combine(Dir, "hp"));
        form.Close();

        form = Open();
        DataGridView grid = Find<DataGridView>(form, "dataGridView1");
        Assert.Equal(1, grid.Rows.Count);
        Assert.Equal("サイトA", grid.Rows[0].Cells[0].Value);
        Assert.Equal(id, grid.Rows[0].Cells[1].Value);
        Assert.Equal("なし", grid.Rows[0].Cells[2].Value);
        form.Close();
    }

    [Fact]
    public void CreateFillsTagsFromTheSiteData()
    {
        Form1 form = Open();
        string work = MakeDir("work", "index.html");
        string hp = Path.Combine(Dir, "hp");
        string id = AddSite(form, "サイトA", work, hp);
        File.WriteAllText(Path.Combine(Dir, "data.csv"), "行1,メモ,こんにちは\r\n", System.Text.Encoding.GetEncoding(932));
        Ui.FilePath = Path.Combine(Dir, "data.csv");
        Click(form, "データ読込");
        Click(form, "作成（貼り替え）");
        Console.WriteLine("MSGS: " + string.Join(" / ", Ui.Messages));
        Assert.Equal("<p>こんにちは</p>", File.ReadAllText(Path.Combine(hp, "index.html"), System.Text.Encoding.GetEncoding(932)));
        DataGridView grid = Find<DataGridView>(form, "dataGridView1");
        Assert.StartsWith("【成功】", (string)grid.Rows[0].Cells[2].Value);
        form.Close();
    }
}
