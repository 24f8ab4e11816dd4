/*
 * Tests CSVUtil's round trip and line-break helpers, encoding detection in CheckEncode,
 * Nihongo.IsHanaku and Sound's clip lookup. CheckEncode is reached by name through reflection. The
 * Sound test swaps private fields and saves config.sound_flg, restoring both in finally, because
 * Sound and Config are shared singletons.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using WebBrowser;
using Xunit;

public class UtilTests : TestBase
{
    /// <summary>
    /// Code page 932 is Shift_JIS.
    /// </summary>
    static readonly Encoding Sjis = Encoding.GetEncoding(932);

    [Fact]
    public void CsvFieldsSurviveWriteAndRead()
    {
        string path = Path.Combine(Dir, "a.csv");
        // Fields hold a quote, a comma, CRLF, surrounding spaces, a trailing space or full-width
        // space before CRLF, and an empty value. All must read back unchanged.
        string[] row = { "a\"b", "c,d", "行1\r\n行2", " 前後 ", "末尾 \r\n次", "全角　\r\n次", "" };
        CSVUtil.CSVWrite(path, new ArrayList { row });
        // Passing true appends a second row to the file.
        CSVUtil.CSVWrite(path, new ArrayList { new[] { "x", "y" } }, true);
        ArrayList read = CSVUtil.CSVRead(path);
        Assert.Equal(row, (string[])read[0]);
        Assert.Equal(new[] { "x", "y" }, (string[])read[1]);
        // Rows shorter than the given size are dropped.
        Assert.Single(CSVUtil.CSVRead(path, 3));
        // A missing file gives an empty list instead of an exception.
        Assert.Empty(CSVUtil.CSVRead(Path.Combine(Dir, "none.csv")));
    }

    [Fact]
    public void CsvWithoutLineBreaksAndLineBreakMarkers()
    {
        string path = Path.Combine(Dir, "b.csv");
        CSVUtil.CSVWrite_NoRN(path, new ArrayList { new[] { "a", "b" }, new[] { "c" } });
        // Rows are written with no line break between them, so "a,b" followed by "c" gives "a,bc".
        Assert.Equal("a,bc", File.ReadAllText(path, Sjis));
        // Of three CRLFs, the first two become markers and the last stays a real line break.
        Assert.Equal("a%%RN%%%%RN%%\r\nb", CSVUtil.RN_MOZI("a\r\n\r\n\r\nb"));
        Assert.Equal("a\r\n\r\n\r\nb", CSVUtil.MOZI_RN(CSVUtil.RN_MOZI("a\r\n\r\n\r\nb")));
        Assert.Null(CSVUtil.RN_MOZI(null));
    }

    static Encoding GetCode(byte[] bytes)
    {
        Type t = typeof(Config).Assembly.GetType("WebBrowser.CheckEncode");
        return (Encoding)t.GetMethod("GetCode").Invoke(null, new object[] { bytes });
    }

    [Fact]
    public void EncodingsAreToldApart()
    {
        string text = "日本語のテキストです";
        Assert.Equal(932, GetCode(Sjis.GetBytes(text)).CodePage);
        Assert.Equal(51932, GetCode(Encoding.GetEncoding(51932).GetBytes(text)).CodePage);
        Assert.Equal(Encoding.UTF8, GetCode(Encoding.UTF8.GetBytes(text)));
        // ESC $ B and ESC ( B are the ISO-2022-JP escape sequences, and 50220 is that code page.
        Assert.Equal(50220, GetCode(new byte[] { 0x1b, 0x24, 0x42, 0x46, 0x7c, 0x1b, 0x28, 0x42 }).CodePage);
        // The UTF-16 bytes of "ab" contain zero bytes.
        Assert.Equal(Encoding.Unicode, GetCode(Encoding.Unicode.GetBytes("ab")));
        // Returns null when the bytes point to no encoding, as with these control bytes and with
        // empty input.
        Assert.Null(GetCode(new byte[] { 0x01, 0x02, 0x03 }));
        // Equal counts (one EUC pair, one Shift_JIS pair) decide nothing.
        Assert.Null(GetCode(new byte[] { 0xe0, 0xe0 }));
        Assert.Null(GetCode(new byte[0]));
        // True for ASCII and half-width katakana, false once a hiragana character appears.
        Assert.True(Nihongo.IsHanaku("abc ｱｲｳ"));
        Assert.False(Nihongo.IsHanaku("abcあ"));
    }

    [Fact]
    public void EachSoundCodeFindsItsClip()
    {
        Sound sound = Sound.GetInstance();
        // The private thread field is set when Play starts a clip.
        FieldInfo thread = typeof(Sound).GetField("thread", BindingFlags.NonPublic | BindingFlags.Instance);
        // Run as the program, the entry assembly holds the clips.
        typeof(Sound).GetField("assembly", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sound, typeof(Sound).Assembly);
        string flag = config.sound_flg;
        try
        {
            int[] codes = { 0, 1, 2, 3, 5, 31, 32, 33, 34, 35, 101, 102, 103, 104, 201, 202, 203, 204, 205, 206, 207, 208, 210, 301, 302, 303, 304, 305 };
            // The greeting (20) has no clip at hour 0.
            codes = codes.Concat(DateTime.Now.Hour == 0 ? new int[0] : new[] { 20 }).ToArray();
            foreach (int code in codes)
            {
                // Cleared first, so a non-null value afterwards proves this code started a thread.
                thread.SetValue(sound, null);
                sound.Play(code);
                Assert.True(thread.GetValue(sound) != null, "code " + code);
                // The clip ends, so a closed program exits. The state is polled: Mono's Thread.Join
                // can crash the process on a thread that ends while it is joined.
                Func<bool> playing = () => (((Thread)thread.GetValue(sound)).ThreadState & ThreadState.Stopped) == 0;
                // Polls for up to five seconds.
                for (DateTime end = DateTime.Now.AddSeconds(5); playing() && DateTime.Now < end; ) Thread.Sleep(1);
                Assert.False(playing(), "code " + code + " never ends");
            }
            // With sound_flg "0", Play starts no thread.
            config.sound_flg = "0";
            thread.SetValue(sound, null);
            sound.Play(1);
            Assert.Null(thread.GetValue(sound));
        }
        finally
        {
            config.sound_flg = flag;
            typeof(Sound).GetField("assembly", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sound, null);
        }
    }
}
