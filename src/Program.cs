/*
 * Starts the application: places the main form from the window position and size kept in Config,
 * then runs it. When free_version is "1" the form runs only if a named mutex is free and a lock on
 * a file in the temp folder succeeds, so a second copy ends without showing anything; otherwise no
 * such check is made.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace WebBrowser
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {

            Config config = Config.GetInstance();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Form1 form1 = new Form1();
            try
            {
                // configPath becomes the working folder with a trailing backslash, which
                // SiteConfig puts in front of its data folder.
                config.configPath = System.IO.Path.GetFullPath(".") + @"\";

                // Convert.ToInt16 throws for text that is not a number or lies outside -32768 to
                // 32767; the outer catch then shows the message and the form keeps its default
                // placement.
                int x = Convert.ToInt16(config.window_x);
                int y = Convert.ToInt16(config.window_y);

                // A position of -10 or less on either axis skips the saved values: the else branch
                // centres the form and maximises it.
                if (x > -10 && y > -10)
                {
                    form1.StartPosition = FormStartPosition.Manual;
                    form1.Top = y;
                    form1.Left = x;

                    try
                    {
                        int w = Convert.ToInt16(config.window_width);
                        int h = Convert.ToInt16(config.window_height);
                        // Sizes below 350 by 200 are ignored and the form keeps its designed size;
                        // any error here is dropped so the position already set stays.
                        if (w >= 350 && h >= 200)
                        {
                            int MaxHeight = Screen.GetWorkingArea(new System.Drawing.Point(10, 10)).Height;
                            int MaxWidth = Screen.GetWorkingArea(new System.Drawing.Point(10, 10)).Width;
                            // A saved size reaching the working area is set to that area less 100
                            // pixels and centred before maximising, e.g. a 1920-wide area gives
                            // width 1820 at left 50, the size used once the window is restored.
                            if (h >= MaxHeight || w >= MaxWidth)
                            {
                                //最大化
                                form1.Width = MaxWidth - 100;
                                form1.Height = MaxHeight - 100;
                                form1.Left = (MaxWidth - form1.Width) / 2;
                                form1.Top = (MaxHeight - form1.Height) / 2;
                                form1.WindowState = FormWindowState.Maximized;
                            }
                            else
                            {
                                form1.Width = w;
                                form1.Height = h;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    form1.StartPosition = FormStartPosition.Manual;
                    int Height = Screen.GetWorkingArea(new System.Drawing.Point(10, 10)).Height;
                    int Width = Screen.GetWorkingArea(new System.Drawing.Point(10, 10)).Width;
                    form1.Left = (Width - form1.Width) / 2;
                    form1.Top = (Height - form1.Height) / 2;
                    form1.WindowState = FormWindowState.Maximized;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            try
            {
                if ("1".Equals(config.free_version))
                {
                    Mutex mutex = new Mutex(false, Application.ProductName);
                    // IsOnlyStart runs only if the mutex was free; when either check fails, Run is
                    // skipped and Main returns with no message.
                    if (mutex.WaitOne(0, false) && IsOnlyStart())
                    {
                        Application.Run(form1);
                    }
                    // Keeps the mutex reachable for the whole of Run, so it stays held until the
                    // form closes.
                    GC.KeepAlive(mutex);
                    mutex.Close();
                }
                else
                {
                    Application.Run(form1);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Mono shares no named mutex between processes, so a lock on a file in the temp folder
        /// refuses a second start there too. The lock lasts while the process holds the file.
        /// </summary>
        private static System.IO.FileStream lockFile;

        private static bool IsOnlyStart()
        {
            try
            {
                // FileShare.ReadWrite lets a second process open the file; the refusal comes from
                // Lock on byte 0, which throws IOException while another process holds that range,
                // and the static field keeps this stream alive.
                lockFile = new System.IO.FileStream(System.IO.Path.Combine(System.IO.Path.GetTempPath(), Application.ProductName + ".lock"),
                    System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
                lockFile.Lock(0, 1);
                return true;
            }
            catch (System.IO.IOException)
            {
                return false;
            }
        }

    }
}
