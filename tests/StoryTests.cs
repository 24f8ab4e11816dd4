/*
 * Checks that story steps survive a save and load through the shared StoryDataManager, and that
 * CreateCSVStoryData fills, masks and prefixes the rows it writes. Steps builds one StoryData per
 * command and sets its public fields by reflection from "Field=value" strings. The round-trip test
 * compares every public field of each saved step with the loaded one. Rows reads a written CSV
 * back as arrays of "Key=value" cells. Files are expected under the per-test folder Dir, which
 * TestBase points the config at.
 */
using System.Collections;
using System.IO;
using System.Linq;
using WebBrowser;
using Xunit;

public class StoryTests : TestBase
{
    /// <summary>
    /// A singleton, so its state carries over between tests; TestSupport turns off parallel test
    /// runs.
    /// </summary>
    readonly StoryDataManager manager = StoryDataManager.GetInstance();

    // One step per command, with the values each command's row keeps.
    static StoryData[] Steps()
    {
        // The first entry of each row is the command passed to SetMethod. The rest must name
        // public StoryData fields exactly as spelled, including JavaScriptMothod, or GetField
        // returns null and SetValue throws.
        string[][] steps =
        {
            new[] { "ホムペ表示", "URL=http://a.example/?q=1", "FrameCount=2", "TimeStamp=t", "ScriptErrors=1", "Title=表示" },
            new[] { "テキスト", "FrameNumber=1", "FormNumber=2", "TextAreaNumber=3", "InputValue=値", "MaxLength=9", "Tuika=1", "BRMode=1", "Title=t", "JavaScriptMothod=j" },
            new[] { "チェックボックス", "FrameNumber=1", "CheckBoxName=c", "CheckBoxItemNumber=2", "Title=t", "JavaScriptMothod=j" },
            new[] { "ラジオボタン", "FrameNumber=1", "FormNumber=1", "InputNumber=2", "Title=t", "JavaScriptMothod=j" },
            new[] { "セレクト", "FrameNumber=1", "SelectName=s", "SelectItemNumber=2", "Title=t", "JavaScriptMothod=j" },
            new[] { "ボタン・送信", "FrameNumber=1", "FrameCount=3", "ButtonName=b", "Title=t" },
            new[] { "待ち時間", "SleepTime=5", "SleepTimeMode=1", "Title=t" },
            new[] { "手動ﾎﾞﾀﾝ・送信", "Title=t" },
            new[] { "フォーカス", "FrameNumber=1", "FormNumber=4", "Title=t" },
            new[] { "一時停止", "Title=t" },
            new[] { "メッセージ", "Title=t", "Msg=こんにちは" },
            new[] { "文字切取", "Title=t", "InputName=n", "StartString=<a>", "EndString=</a>", "Add1String=1", "Add2String=2", "CutMode=1", "BRMode=1", "LinkMode=1" },
            new[] { "文字置換", "Title=t", "InputName=n", "InputValue=v", "StartString=s", "EndString=e" },
            new[] { "文字結合", "Title=t", "InputName=n", "StartString=s", "EndString=e" },
            new[] { "ログ出力", "Title=t", "InputName=n", "StartString=s", "EndString=e", "IncludeString=i", "FileName=f.txt" },
            new[] { "JavaScript", "Title=t", "JavaScriptMothod=go", "JavaScriptParam=p,q" },
            new[] { "HTML属性", "Title=t", "InputName=n", "InputValue=v", "FormNumber=1" },
            new[] { "特殊タグ", "Title=t", "InputName=n", "InputValue=v", "InputNumber=1", "FormNumber=2" },
            new[] { "条件分岐", "Title=t", "InputName=n", "InputValue=v", "NO1=3", "NO2=4" },
        };
        return steps.Select(s =>
        {
            StoryData d = new StoryData();
            d.SetMethod(s[0]);
            foreach (string kv in s.Skip(1))
            {
                int eq = kv.IndexOf('=');
                // Every value is set as a string, so each named field must be string-typed or
                // SetValue throws ArgumentException.
                typeof(StoryData).GetField(kv.Substring(0, eq)).SetValue(d, kv.Substring(eq + 1));
            }
            return d;
        }).ToArray();
    }

    [Fact]
    public void EveryCommandComesBackFromTheSavedStory()
    {
        StoryData[] steps = Steps();
        manager.SetStoryDataArray("ストーリー", "st1", steps);
        StoryData[] loaded = manager.GetStoryDataArray("st1");

        // Only the encrypted file may remain in data\st. A plain st1.csv left beside it fails this
        // check.
        Assert.Equal(new[] { "st1.csv.enc" }, Directory.GetFiles(Path.Combine(Dir, "data", "st")).Select(Path.GetFileName));
        Assert.Equal(steps.Length, loaded.Length);
        for (int i = 0; i < steps.Length; i++)
        {
            foreach (var f in typeof(StoryData).GetFields())
            {
                // The static Equals means null and "" count as different. The message names the
                // command and field that failed.
                Assert.True(Equals(f.GetValue(steps[i]), f.GetValue(loaded[i])), steps[i].Method + "." + f.Name + ": " + f.GetValue(loaded[i]));
            }
        }

        // A plain story left without its .enc file is read and kept.
        manager.CreateCSVStoryData(Path.Combine(Dir, "data", "st", "st9.csv"), "ストーリー", "st9", steps, null, -1);
        Assert.Equal(steps.Length, manager.GetStoryDataArray("st9").Length);
        // The second read shows the first read left the plain file usable.
        Assert.Equal(steps.Length, manager.GetStoryDataArray("st9").Length);
    }

    static string[][] Rows(string path)
    {
        // CSVRead returns an ArrayList whose items are string arrays, hence the Cast.
        return CSVUtil.CSVRead(path).Cast<string[]>().ToArray();
    }

    [Fact]
    public void DataRowFillsTextStepsThroughTheHeadTable()
    {
        string head = Path.Combine(Dir, "data", "st", "st2_head.csv");
        Directory.CreateDirectory(Path.GetDirectoryName(head));
        CSVUtil.CSVWrite(head, new ArrayList { new[] { "1", "3" }, new[] { "0", "0" } });
        // Only the encrypted copy of the head table is kept, and the manager is expected to find
        // it in that form.
        Encrypt.EncryptFile(head, "ENCRYPTION_PASSWORD");
        File.Delete(head);
        // Two identical text steps, so the first and the second text step can each be checked
        // against the data row.
        StoryData[] steps = Steps().Where(s => s.Method == "テキスト").Concat(Steps().Where(s => s.Method == "テキスト")).ToArray();
        string path = Path.Combine(Dir, "out.csv");

        manager.CreateCSVStoryData(path, "ストーリー", "st2", steps, new[] { "名前", "メモ", "abcdef", "xyz" }, -1);
        string[][] rows = Rows(path);
        Assert.Contains("InputValue=xyz", rows[0]);
        // With this head table, the first text step takes "xyz" and the second takes "abc", the
        // first three characters of "abcdef".
        Assert.Contains("InputValue=abc", rows[1]);

        // Without a head table no text column is known, and the value is emptied.
        manager.CreateCSVStoryData(path, "ストーリー", "none", steps, new[] { "名前", "メモ", "abcdef" }, -1);
        Assert.Contains("InputValue=", Rows(path)[0]);
    }

    [Fact]
    public void MaxLengthMaskAndNameMemoRows()
    {
        string path = Path.Combine(Dir, "out.csv");
        // Skip(1) drops the page-display step, so the text step comes first.
        manager.CreateCSVStoryData(path, "ストーリー", "st3", Steps().Skip(1).ToArray(), null, 1, true, "ユーザ", "メモ");
        string[][] rows = Rows(path);
        // Expected rows are the name row, the memo row, then only two steps: the text step with
        // its value shown as "●●●" and the checkbox step.
        Assert.Equal(4, rows.Length);
        Assert.Equal(new[] { "Name=ユーザ" }, rows[0]);
        Assert.Equal(new[] { "Memo=メモ" }, rows[1]);
        Assert.Contains("InputValue=●●●", rows[2]);
        Assert.Equal("StoryCommand=チェックボックス", rows[3][0]);
    }
}
