/*
 * Starts the program as the system would and checks its window placement and that only one copy
 * runs. StartProgram calls the private Program.Main through reflection on its own STA thread,
 * which Windows Forms requires. WaitForMainWindow polls the open forms for a visible Form1. The
 * second test starts real processes under mono instead.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using WebBrowser;
using Xunit;

public class StartTests : TestBase
{
    static Thread StartProgram()
    {
        MethodInfo main = typeof(Form1).Assembly.GetType("WebBrowser.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
        Thread t = new Thread(() => main.Invoke(null, null));
        t.SetApartmentState(ApartmentState.STA);
        t.Start();
        return t;
    }

    static Form1 WaitForMainWindow()
    {
        // Up to 100 polls of 100 ms, about 10 s, before giving up with null.
        for (int i = 0; i < 100; i++)
        {
            Thread.Sleep(100);
            Form1 form = Application.OpenForms.OfType<Form1>().FirstOrDefault(f => f.Visible);
            if (form != null) return form;
        }
        return null;
    }

    [Fact]
    public void MainWindowOpensWhereItWasLeftAndSecondStartIsRefused()
    {
        string cwd = Directory.GetCurrentDirectory();
        string[] before = { config.window_x, config.window_y, config.window_width, config.window_height };
        try
        {
            // Config is read from the current folder, so the test points it at the test folder
            // before saving the placement.
            Directory.SetCurrentDirectory(Dir);
            config.window_x = "100";
            config.window_y = "120";
            config.window_width = "500";
            config.window_height = "400";
            config.Save();
            Thread first = StartProgram();
            Form1 form = WaitForMainWindow();
            Assert.NotNull(form);
            // The form belongs to the program's thread, so its position and size are read through
            // Invoke.
            int[] placement = (int[])form.Invoke((Func<int[]>)(() => new[] { form.Left, form.Top, form.Width, form.Height }));
            Assert.Equal(new[] { 100, 120, 500, 400 }, placement);

            Thread second = StartProgram();
            // A second start must return within 10 s and open no second main window.
            Assert.True(second.Join(10000));
            Assert.Single(Application.OpenForms.OfType<Form1>());

            // Moving and then closing the window saves its placement, which Reload reads back as x
            // 30.
            form.Invoke((MethodInvoker)(() => { form.Left = 30; form.Close(); }));
            Assert.True(first.Join(10000));
            config.Reload();
            Assert.Equal(new[] { "30", "120", "500", "400" }, new[] { config.window_x, config.window_y, config.window_width, config.window_height });
        }
        finally
        {
            // The current folder and the in-memory placement fields are put back for the tests
            // that follow.
            Directory.SetCurrentDirectory(cwd);
            config.window_x = before[0];
            config.window_y = before[1];
            config.window_width = before[2];
            config.window_height = before[3];
        }
    }

    [Fact]
    public void SecondProgramProcessExitsAtOnce()
    {
        ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + typeof(Form1).Assembly.Location + "\"") { WorkingDirectory = Dir, UseShellExecute = false };
        Process first = Process.Start(start);
        try
        {
            // The main window's Load makes the data folder, after the start was let through.
            for (int i = 0; i < 100 && !Directory.Exists(Path.Combine(Dir, "data")); i++) Thread.Sleep(100);
            // The second process must quit within 10 s while the first keeps running.
            Process second = Process.Start(start);
            Assert.True(second.WaitForExit(10000));
            Assert.False(first.HasExited);
        }
        finally
        {
            // The first process has no other way to end here, so it is killed.
            first.Kill();
        }
    }
}
