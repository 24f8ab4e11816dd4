using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using WebBrowser;
using Xunit;

// Every test shares the program's singletons (Config, MySite, ...), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets its own data folder: Config.configPath points at it, ending in '\' as
/// Program.Main sets it.
/// </summary>
public abstract class TestBase
{
    protected readonly string Dir;
    protected readonly Config config = Config.GetInstance();

    protected TestBase()
    {
        Dir = Path.Combine(Path.GetTempPath(), "wb" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Dir);
        config.configPath = Dir + "\\";
        Ui.Messages.Clear();
        Ui.Answer = DialogResult.Yes;
    }

    protected string MakeDir(string name, params string[] files)
    {
        string dir = Path.Combine(Dir, name);
        Directory.CreateDirectory(dir);
        foreach (string f in files)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, f)));
            File.WriteAllText(Path.Combine(dir, f), "<p><%テキスト1%></p>", System.Text.Encoding.GetEncoding(932));
        }
        return dir;
    }

    protected static void Click(Control form, string text)
    {
        All(form).OfType<Button>().First(b => b.Text == text).PerformClick();
    }

    protected static T Find<T>(Control form, string name) where T : Control
    {
        return (T)form.Controls.Find(name, true)[0];
    }

    static IEnumerable<Control> All(Control c)
    {
        foreach (Control child in c.Controls)
        {
            yield return child;
            foreach (Control d in All(child)) yield return d;
        }
    }
}

/// <summary>
/// Answers what a user answers: every message box is recorded and answered with Answer (or
/// OK), and every file dialog is given FilePath, from a thread that watches the open forms.
/// </summary>
public static class Ui
{
    public static readonly List<string> Messages = new List<string>();
    public static DialogResult Answer = DialogResult.Yes;
    public static string FilePath;
    // When each open dialog was last answered; one still open a second later is answered again.
    static readonly Dictionary<Form, DateTime> seen = new Dictionary<Form, DateTime>();
    const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

    static Ui()
    {
        new Thread(Watch) { IsBackground = true }.Start();
    }

    /// <summary>
    /// Runs script on this thread once a visible form of type T is open, as when a click opens a
    /// modal dialog.
    /// </summary>
    public static void OnShown<T>(Action<T> script) where T : Form
    {
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            T form = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible);
            if (form == null) return;
            timer.Dispose();
            script(form);
        };
        timer.Start();
    }

    static object Get(object o, string field)
    {
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, Any);
            if (f != null) return f.GetValue(o);
        }
        return null;
    }

    static void Watch()
    {
        while (true)
        {
            Thread.Sleep(100);
            Form[] forms;
            try { forms = Application.OpenForms.Cast<Form>().ToArray(); } catch (Exception) { continue; }
            foreach (Form f in forms)
            {
                if (!f.IsHandleCreated || !f.Visible || (seen.ContainsKey(f) && DateTime.Now < seen[f].AddSeconds(1))) continue;
                string kind = f.GetType().Name;
                if (kind == "MessageBoxForm")
                {
                    if (!seen.ContainsKey(f)) lock (Messages) Messages.Add((string)Get(f, "msgbox_text"));
                    seen[f] = DateTime.Now;
                    Button[] buttons = (Button[])Get(f, "buttons");
                    Button b = buttons.FirstOrDefault(x => x != null && x.DialogResult == Answer)
                        ?? buttons.First(x => x != null);
                    f.BeginInvoke((MethodInvoker)(() => b.PerformClick()));
                }
                else if (kind == "DialogForm")
                {
                    seen[f] = DateTime.Now;
                    object dialog = Get(f, "owner");
                    f.BeginInvoke((MethodInvoker)(() =>
                    {
                        ((ComboBox)Get(dialog, "fileNameComboBox")).Text = FilePath;
                        ((Button)Get(dialog, "openSaveButton")).PerformClick();
                    }));
                }
            }
        }
    }
}

/// <summary>
/// A real FTP server: Debian's pyftpdlib on 127.0.0.1 at a free port, with its own root, user
/// and password.
/// </summary>
public sealed class FtpServer : IDisposable
{
    public readonly string Root = Path.Combine(Path.GetTempPath(), "ftp" + Guid.NewGuid().ToString("N"));
    public readonly string Host;
    public const string User = "user1";
    public const string Password = "pass1";
    readonly Process process;

    public FtpServer()
    {
        Directory.CreateDirectory(Root);
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        Host = "127.0.0.1:" + port;
        process = Process.Start(new ProcessStartInfo("/usr/bin/python3",
            "-m pyftpdlib -i 127.0.0.1 -p " + port + " -w -d " + Root + " -u " + User + " -P " + Password)
        { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
        process.BeginErrorReadLine();
        process.BeginOutputReadLine();
        for (int i = 0; i < 100; i++)
        {
            try { new TcpClient("127.0.0.1", port).Close(); return; }
            catch (SocketException) { Thread.Sleep(100); }
        }
        throw new Exception("pyftpdlib did not start");
    }

    public void Dispose()
    {
        try { process.Kill(); } catch (Exception) { }
        Directory.Delete(Root, true);
    }
}
