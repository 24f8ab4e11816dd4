/*
 * Plays short WAV clips embedded in the executable that started the process, chosen by a numeric
 * code. Play maps the code to a resource stream, parks it in the shared stream field and starts a
 * worker thread. The worker takes the clip out of that field, plays it to the end on its own
 * thread, and then starts another worker to pick up any clip parked in the meantime. The sound
 * flag in Config switches all of this off, and every error is swallowed so that sound never
 * interrupts the caller.
 */
using System;
using System.IO;
using System.Media;
using System.Reflection;
using System.Threading;

namespace WebBrowser
{
    /// <summary>
    /// 音モジュールです。
    /// </summary>
    public class Sound
    {

        /// <summary>
        /// Play returns at once and never throws: the clip is chosen on the calling thread, but
        /// playback runs on a worker. Codes with no branch below, such as 4, 6 or 209, leave the
        /// stream field as it was. They start nothing unless an earlier clip is still waiting
        /// there.
        /// </summary>
        public void Play(int i)
        {
            // Only the exact string 0 turns sound off; any other value, including null, lets clips
            // play. The flag is read on every call, so a change in Config applies from the next
            // call.
            if ("0".Equals(this.config.sound_flg))
            {
                return;
            }
            try
            {
                // The codes are tested one at a time by exact equality in a nested chain, with no
                // ranges. Only the first matching branch sets the field.
                if (i == 0)
                {
                    // Names are matched exactly against the entry assembly's embedded resources. A
                    // name that is not embedded yields null, and the null check below then skips
                    // playback.
                    this.stream = this.assembly.GetManifestResourceStream("WebBrowser.makeup2.wav");
                }
                else
                {
                    // Codes 1 and 2 both select the same clip.
                    if (i == 1)
                    {
                        this.stream = this.assembly.GetManifestResourceStream("WebBrowser.s03.wav");
                    }
                    else
                    {
                        if (i == 2)
                        {
                            this.stream = this.assembly.GetManifestResourceStream("WebBrowser.s03.wav");
                        }
                        else
                        {
                            if (i == 3)
                            {
                                // Next(3) returns 0, 1 or 2 with equal chance, so code 3 picks one
                                // of three clips at random on each call.
                                Random random = new Random();
                                int clip = random.Next(3);
                                if (clip == 0)
                                {
                                    this.stream = this.assembly.GetManifestResourceStream("WebBrowser.end.wav");
                                }
                                else
                                {
                                    if (clip == 1)
                                    {
                                        this.stream = this.assembly.GetManifestResourceStream("WebBrowser.matane.wav");
                                    }
                                    else
                                    {
                                        this.stream = this.assembly.GetManifestResourceStream("WebBrowser.byby.wav");
                                    }
                                }
                            }
                            else
                            {
                                if (i == 5)
                                {
                                    this.stream = this.assembly.GetManifestResourceStream("WebBrowser.hmp.wav");
                                }
                                else
                                {
                                    if (i == 20)
                                    {
                                        // Code 20 depends on the local hour (0 to 23) and a coin
                                        // flip from Next(2). With flip 0, hours 1 to 12 pick the
                                        // oha clip and hours 13 to 23 pick the konni clip. At hour
                                        // 0 neither test passes, so no clip is set. With flip 1,
                                        // the iei clip plays at any hour. For example, at hour 9
                                        // with flip 0, 9 is above 0 and not above 12, so oha is
                                        // chosen.
                                        DateTime now = DateTime.Now;
                                        int hour = now.Hour;
                                        Random random = new Random();
                                        int clip = random.Next(2);
                                        if (clip == 0)
                                        {
                                            // The morning case sits in the else branch. The outer
                                            // branch covers hours outside 1 to 12, and of those
                                            // only 13 to 23 pass the inner test, because Hour
                                            // never reaches 24.
                                            if (hour <= 0 || hour > 12)
                                            {
                                                if (hour > 12 && hour <= 24)
                                                {
                                                    this.stream = this.assembly.GetManifestResourceStream("WebBrowser.konni.wav");
                                                }
                                            }
                                            else
                                            {
                                                this.stream = this.assembly.GetManifestResourceStream("WebBrowser.oha.wav");
                                            }
                                        }
                                        else
                                        {
                                            this.stream = this.assembly.GetManifestResourceStream("WebBrowser.iei.wav");
                                        }
                                    }
                                    else
                                    {
                                        // Codes 31 to 35 form a consecutive block, each with its
                                        // own clip.
                                        if (i == 31)
                                        {
                                            this.stream = this.assembly.GetManifestResourceStream("WebBrowser.reset.wav");
                                        }
                                        else
                                        {
                                            if (i == 32)
                                            {
                                                this.stream = this.assembly.GetManifestResourceStream("WebBrowser.clear.wav");
                                            }
                                            else
                                            {
                                                if (i == 33)
                                                {
                                                    this.stream = this.assembly.GetManifestResourceStream("WebBrowser.cancel.wav");
                                                }
                                                else
                                                {
                                                    if (i == 34)
                                                    {
                                                        this.stream = this.assembly.GetManifestResourceStream("WebBrowser.sakusei.wav");
                                                    }
                                                    else
                                                    {
                                                        if (i == 35)
                                                        {
                                                            this.stream = this.assembly.GetManifestResourceStream("WebBrowser.skip.wav");
                                                        }
                                                        else
                                                        {
                                                            // Codes 101 to 104 each select one clip.
                                                            if (i == 101)
                                                            {
                                                                this.stream = this.assembly.GetManifestResourceStream("WebBrowser.hensixyuu.wav");
                                                            }
                                                            else
                                                            {
                                                                if (i == 102)
                                                                {
                                                                    this.stream = this.assembly.GetManifestResourceStream("WebBrowser.upload.wav");
                                                                }
                                                                else
                                                                {
                                                                    if (i == 103)
                                                                    {
                                                                        this.stream = this.assembly.GetManifestResourceStream("WebBrowser.arigatou.wav");
                                                                    }
                                                                    else
                                                                    {
                                                                        if (i == 104)
                                                                        {
                                                                            this.stream = this.assembly.GetManifestResourceStream("WebBrowser.copy.wav");
                                                                        }
                                                                        else
                                                                        {
                                                                            // The 200 block covers 201 to 208 and then 210. Code
                                                                            // 209 has no branch and falls through with nothing
                                                                            // chosen.
                                                                            if (i == 201)
                                                                            {
                                                                                this.stream = this.assembly.GetManifestResourceStream("WebBrowser.osirasegaarimasu.wav");
                                                                            }
                                                                            else
                                                                            {
                                                                                if (i == 202)
                                                                                {
                                                                                    this.stream = this.assembly.GetManifestResourceStream("WebBrowser.hixyouzi.wav");
                                                                                }
                                                                                else
                                                                                {
                                                                                    if (i == 203)
                                                                                    {
                                                                                        this.stream = this.assembly.GetManifestResourceStream("WebBrowser.okiniiri.wav");
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        if (i == 204)
                                                                                        {
                                                                                            this.stream = this.assembly.GetManifestResourceStream("WebBrowser.ok.wav");
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            if (i == 205)
                                                                                            {
                                                                                                this.stream = this.assembly.GetManifestResourceStream("WebBrowser.bubu.wav");
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                if (i == 206)
                                                                                                {
                                                                                                    this.stream = this.assembly.GetManifestResourceStream("WebBrowser.modoru.wav");
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    if (i == 207)
                                                                                                    {
                                                                                                        this.stream = this.assembly.GetManifestResourceStream("WebBrowser.tugie.wav");
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        if (i == 208)
                                                                                                        {
                                                                                                            this.stream = this.assembly.GetManifestResourceStream("WebBrowser.sakuzixyo.wav");
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            if (i == 210)
                                                                                                            {
                                                                                                                this.stream = this.assembly.GetManifestResourceStream("WebBrowser.ikuwayo.wav");
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                // Codes 301 to 305 are the last mapped block, and no
                                                                                                                // larger code matches anything.
                                                                                                                if (i == 301)
                                                                                                                {
                                                                                                                    this.stream = this.assembly.GetManifestResourceStream("WebBrowser.check.wav");
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    if (i == 302)
                                                                                                                    {
                                                                                                                        this.stream = this.assembly.GetManifestResourceStream("WebBrowser.close.wav");
                                                                                                                    }
                                                                                                                    else
                                                                                                                    {
                                                                                                                        if (i == 303)
                                                                                                                        {
                                                                                                                            this.stream = this.assembly.GetManifestResourceStream("WebBrowser.open.wav");
                                                                                                                        }
                                                                                                                        else
                                                                                                                        {
                                                                                                                            if (i == 304)
                                                                                                                            {
                                                                                                                                this.stream = this.assembly.GetManifestResourceStream("WebBrowser.sansiyo.wav");
                                                                                                                            }
                                                                                                                            else
                                                                                                                            {
                                                                                                                                if (i == 305)
                                                                                                                                {
                                                                                                                                    this.stream = this.assembly.GetManifestResourceStream("WebBrowser.homepage.wav");
                                                                                                                                }
                                                                                                                            }
                                                                                                                        }
                                                                                                                    }
                                                                                                                }
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // A thread is started only when a clip is waiting. The field is overwritten with
                // each new thread, so it refers only to the most recent one, and earlier workers
                // keep running untracked.
                if (this.stream != null)
                {
                    // New threads are foreground by default and are not changed here, so a clip
                    // that is still playing keeps the process alive until it ends.
                    this.thread = new Thread(new ThreadStart(this.worker));
                    this.thread.Start();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 音を出力します。
        /// </summary>
        private void worker()
        {
            // Errors during playback are swallowed here too, so a bad clip ends only this worker.
            // Any clip still parked in the field then waits until the next Play starts a worker.
            try
            {
                // The worker takes the clip out of the field, so each clip is played and closed by
                // one worker only, and a later Play's clip is never closed here.
                Stream stream = Interlocked.Exchange(ref this.stream, null);
                // An empty field means another worker already took the clip or none was parked.
                // This worker then ends without starting another.
                if (stream != null)
                {
                    // PlaySync blocks only this worker until the clip ends; the thread that called
                    // Play has already returned.
                    SoundPlayer soundPlayer = new SoundPlayer(stream);
                    soundPlayer.PlaySync();
                    // The player is disposed and the stream closed after playback, because this
                    // worker owns the clip it took from the field.
                    soundPlayer.Dispose();
                    stream.Close();
                    // A fresh worker is started after each clip to pick up any clip Play parked
                    // during playback. If nothing is parked, that worker finds null and ends, so
                    // the chain stops by itself.
                    this.thread = new Thread(new ThreadStart(this.worker));
                    this.thread.Start();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// プライベートコンストラクタです。
        /// </summary>
        private Sound()
        {
        }
        /// <summary>
        /// インスタンス取得
        /// </summary>
        /// <returns>設定インスタンス</returns>
        public static Sound GetInstance()
        {
            // Returns the instance built by the static initializer. Its assembly and config fields
            // are set once at that point, when the class is first used.
            return Sound.sound;
        }

        /// <summary>
        /// インスタンスフィールド
        /// </summary>
        private static Sound sound = new Sound();
        /// <summary>
        /// スレッドオブジェクトフィールド
        /// </summary>
        private Thread thread;
        /// <summary>
        /// ストリームフィールド
        /// </summary>
        private Stream stream;
        /// <summary>
        /// アセンブリフィールド
        /// </summary>
        private Assembly assembly = Assembly.GetEntryAssembly();
        /// <summary>
        /// 環境情報モジュール
        /// </summary>
        private Config config = Config.GetInstance();
    }
}
