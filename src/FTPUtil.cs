/*
 * Uploads a local folder tree to an FTP server, optionally over explicit TLS. FTPDataUpdate resets
 * the run state and calls FTPDataUpdateSaiki, which walks the folders, turns each local path into
 * a remote one and hands each file to FTPFileUpload. FTPFileUpload first has MakeDirectory request
 * every prefix of the parent path, consulting IsExistsDirectory's in-memory list so a prefix is
 * requested at most once until FTPDataUpdate clears that list, and then streams the file.
 * FTPAccessCheck tests a remote folder by listing it, creating it and listing again when the first
 * listing fails. The success flag, error list, path list and counter are fields of the one shared
 * instance.
 */
using System;
using System.Net;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace WebBrowser
{
    /// <summary>
    /// Construction is private and the one instance is created eagerly, so every caller going
    /// through GetInstance shares the run state held in the fields below; two uploads running at
    /// once would mix their counters and lists.
    /// </summary>
    public class FTPUtil
    {
        /// <summary>
        /// Set to true at the start of each FTPDataUpdate call and set to false by any failed file,
        /// so the value returned is true only when every file in the run was sent or skipped by the
        /// filter.
        /// </summary>
        private bool IsFTPUtilOK = false;//FTPが正常終了したか保持
        /// <summary>
        /// Counts files actually sent in the current run and is the value given to the progress
        /// bar, so the bar's Maximum must be at least the number of files passing the filter, or
        /// the Value assignment throws out of the walk.
        /// </summary>
        private int currentFTPFileCount = 0; //FTPにコピーした件数

        private static FTPUtil ftpUtil = new FTPUtil();//自己インスタンス
        ////ディレクトリの存在確認用リスト
        ArrayList cacheExistsFTPDirectoryArrayList = new ArrayList();
        //エラーファイル格納リスト
        ArrayList FTPUtilErrorFileList = new ArrayList();
        /// <summary>
        /// Gates every MessageBox call in the upload path; while false, failures reach the caller
        /// only through return values and FTPUtilErrorFileList.
        /// </summary>
        private bool IsFTPDialogDisplay = false;//エラー情報をメッセージ表示するか判断

        private FTPUtil()
        {
        }
        /**
         * FTPUtilのシングルトンインスタンスを返す。
         * @return FTPUtilクラスのインスタンス。 
         */
        public static FTPUtil GetInstance()
        {
            return ftpUtil;
        }

        public bool FTPAccessCheck(string ftpHost, string username, string password, bool KeepAlive, bool PassiveMode, bool FTPESMode, string path)
        {
            ////接続チェック
            string uriString = "ftp://" + ftpHost + "" + path;
            try
            {
                Uri u = new Uri(uriString);
                FtpWebRequest ftp = (FtpWebRequest)WebRequest.Create(u);
                ftp.Credentials = new NetworkCredential(username, password);
                ftp.Method = WebRequestMethods.Ftp.ListDirectory;
                //KeepAliveがtrueの場合は、処理終了後切断されない。
                ftp.KeepAlive = KeepAlive;
                //PassiveModeの場合はTrue 
                ftp.UsePassive = PassiveMode;
                // FTPES overrides PassiveMode with passive mode and turns on TLS; the callback is
                // set on ServicePointManager, so it applies process-wide to later TLS connections
                // too, and it accepts a certificate only when no policy error was reported.
                if (FTPESMode)
                {
                    ftp.UsePassive = true;
                    ftp.EnableSsl = true;
                    System.Net.ServicePointManager.ServerCertificateValidationCallback =
                          delegate(
                            Object sender,
                            X509Certificate certificate,
                            X509Chain chain,
                            SslPolicyErrors sslPolicyErrors)
                          {
                              return sslPolicyErrors == SslPolicyErrors.None;
                          };
                }
                //リクエスト
                FtpWebResponse response = (FtpWebResponse)ftp.GetResponse();

                StreamReader sr = new StreamReader(response.GetResponseStream());
                //読込み
                string content = sr.ReadToEnd();
                sr.Close();

                //終了処理
                response.Close();
            }
            catch (Exception)
            {
                //エラーの場合は、ディレクトリを階層下から作成し再度チェック
                try
                {
                    // Any failure of the first listing leads here, not only a missing folder;
                    // MakeDirectory always returns true, so success is judged by the repeated
                    // listing below.
                    MakeDirectory(ftpHost, username, password, KeepAlive, PassiveMode, FTPESMode, path);

                    Uri u = new Uri(uriString);
                    FtpWebRequest ftp = (FtpWebRequest)WebRequest.Create(u);
                    ftp.Credentials = new NetworkCredential(username, password);
                    ftp.Method = WebRequestMethods.Ftp.ListDirectory;
                    //KeepAliveがtrueの場合は、処理終了後切断されない。
                    ftp.KeepAlive = KeepAlive;
                    //PassiveModeの場合はTrue 
                    ftp.UsePassive = PassiveMode;
                    // This setup repeats the first attempt's; a request option changed there must
                    // be changed here and in the other methods that build requests.
                    if (FTPESMode)
                    {
                        ftp.UsePassive = true;
                        ftp.EnableSsl = true;
                        System.Net.ServicePointManager.ServerCertificateValidationCallback =
                              delegate(
                              Object sender,
                              X509Certificate certificate,
                              X509Chain chain,
                              SslPolicyErrors sslPolicyErrors)
                              {
                                  return sslPolicyErrors == SslPolicyErrors.None;
                              };
                    }
                    //リクエスト
                    FtpWebResponse response = (FtpWebResponse)ftp.GetResponse();

                    StreamReader sr = new StreamReader(response.GetResponseStream());
                    //読込み
                    string content = sr.ReadToEnd();
                    sr.Close();

                    //終了処理
                    response.Close();
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }
            
        //FTPで指定したディレクトリの作成
        //ディレクトリを新規作成する
        public Boolean MakeDirectory(string ftpHost, string username, string password, Boolean KeepAlive, Boolean PassiveMode, bool FTPESMode, string path)
        {
            // Requests MKD for each growing prefix of path not yet in the list; e.g. '/www/a'
            // splits into '', 'www', 'a' and gives '/', '/www' and '/www/a', so the root itself is
            // requested too.
            string[] s = path.Split('/');
            string StrPath = "";
            for (int i = 0; i < s.Length; i++)
            {
                StrPath += "/" + s[i];//続合
                //存在しない場合は作成
                StrPath = StrPath.Replace("//", "/");
                string uriString = "ftp://" + ftpHost + StrPath;
                try
                {
                    // IsExistsDirectory only consults the in-memory list, so a prefix met for the
                    // first time is sent to the server even when the folder already exists there,
                    // and the server's refusal is dropped below.
                    if(!IsExistsDirectory(ftpHost, username, password, KeepAlive, PassiveMode, StrPath))
                    {
                        Uri u = new Uri(uriString);
                        FtpWebRequest ftp = (FtpWebRequest)WebRequest.Create(u);
                        ftp.Credentials = new NetworkCredential(username, password);
                        ftp.Method = WebRequestMethods.Ftp.MakeDirectory;
                        if (FTPESMode)
                        {
                            ftp.UsePassive = true;
                            ftp.EnableSsl = true;
                            System.Net.ServicePointManager.ServerCertificateValidationCallback =
                                  delegate(
                                  Object sender,
                                  X509Certificate certificate,
                                  X509Chain chain,
                                  SslPolicyErrors sslPolicyErrors)
                                  {
                                      return sslPolicyErrors == SslPolicyErrors.None;
                                  };
                        }
                        ////リクエスト
                        FtpWebResponse response = (FtpWebResponse)ftp.GetResponse();
                        response.StatusCode.ToString();
                        response.Close();
                    }
                }
                catch (WebException ex)
                {
                    //既存の場合は例外
                    try
                    {
                        // Any refusal for this prefix is dropped and the loop goes on, so one
                        // failed segment does not stop attempts on the deeper ones.
                        FtpWebResponse response = (FtpWebResponse)ex.Response;
                    }
                    catch (Exception)
                    {
                    }
                }
                catch (Exception)
                {
                }
            }
            // The result is always true; a folder that could not be made surfaces later, when the
            // listing or upload into it fails.
            return true;
        }
        //指定した保存先に指定したディレクトリが存在するか確認する。
        public bool IsExistsDirectory(string ftpHost, string username, string password, Boolean KeepAlive, Boolean PassiveMode, string path)
        {
            //キャッシュにまだ新規作成していないことを確認してセットする
            if (cacheExistsFTPDirectoryArrayList.Contains(path))
            {
                // A path seen earlier counts as existing with no server request; the comparison is
                // exact and case-sensitive, so '/www' and '/www/' are separate entries.
                return true;
            }
            // Recording before the MKD is sent means a failed creation is not retried until the
            // list is cleared, which only FTPDataUpdate does.
            cacheExistsFTPDirectoryArrayList.Add(path);
            return false;
        }

        //FTPを使用してサーバ上にファイルを作成する
        private bool FTPFileUpload(string ftpHost, string username, string password, Boolean KeepAlive, Boolean PassiveMode, bool FTPESMode, string path, string FilePath, bool IsUpload)
        {
            //親ディレクトリの存在チェック
            string[] s = path.Split('/');
            string StrPath = "";
            // Joins every segment but the last to get the parent folder; e.g. '/www/a/b.html'
            // builds '/', '//www', '//www/a', cleaned below to '/www/a'.
            for (int i = 0; i < s.Length - 1; i++)
            {
                    StrPath += @"/" + s[i];//続合
            }
            StrPath = StrPath.Replace("//", "/");

            // The parent chain is requested before the upload so the file has a folder to land in;
            // the result is not checked, and a missing folder shows up as a failed upload.
            MakeDirectory(ftpHost, username, password, KeepAlive, PassiveMode, FTPESMode, StrPath);

            string uriString = "ftp://" + ftpHost + "" + path;
            Stream fileStream = null;
            FileStream fileRead = null;
            try
            {
                //ファイル保存処理を記述
                if (IsUpload)
                {
                    //FtpWebRequest.Createメソッドでインスタンスを取得します
                    Uri u = new Uri(uriString);
                    FtpWebRequest ftp = (FtpWebRequest)WebRequest.Create(u);
                    //プロパティに認証情報の指定
                    ftp.Credentials = new NetworkCredential(username, password);
                    //アップロードファイルを指定
                    ftp.Method = WebRequestMethods.Ftp.UploadFile;

                    //拡張子を指定し、テキストorバイナリで転送する
                    string extension = Path.GetExtension(FilePath);
                    // Lower-cased so '.HTML' and '.html' choose the same mode; a file without an
                    // extension gets an empty string and goes binary.
                    extension = extension.ToLower();
                    // Uses text mode when the file's own extension is one of these; any other file
                    // goes binary, whatever its folder is called. In text mode the server may
                    // convert line endings.
                    if (extension.Equals(".txt")
                     || extension.Equals(".html")
                     || extension.Equals(".htm")
                     || extension.Equals(".php")
                     || extension.Equals(".cgi")
                     || extension.Equals(".jsp")
                     || extension.Equals(".xml")
                     || extension.Equals(".pl")
                     || extension.Equals(".aspx"))
                    {
                        ftp.UseBinary = false;
                    }
                    else
                    {
                        ftp.UseBinary = true;
                    }
                    //KeepAliveがtrueの場合は、処理終了後切断されない。
                    ftp.KeepAlive = KeepAlive;
                    //PassiveModeの場合はTrue 
                    ftp.UsePassive = PassiveMode;
                    if (FTPESMode)
                    {
                        ftp.UsePassive = true;
                        ftp.EnableSsl = true;
                        System.Net.ServicePointManager.ServerCertificateValidationCallback =
                              delegate(
                              Object sender,
                              X509Certificate certificate,
                              X509Chain chain,
                              SslPolicyErrors sslPolicyErrors)
                              {
                                  return sslPolicyErrors == SslPolicyErrors.None;
                              };
                    }
                    //ファイルストリーム
                    fileStream = ftp.GetRequestStream();
                    // The server request stream is opened before the local file, so a local file
                    // that cannot be opened leaves an open request stream for the finally block to
                    // close.
                    fileRead = new FileStream(FilePath, FileMode.Open, FileAccess.Read);
                    //ファイルデータ受信バッファ
                    //データは1024byteずつ格納される仕組みとなる
                    byte[] buffer = new byte[1024];

                    int readBytes;
                    //読み込んだ長さ分ストリームに書き込む
                    while (true)
                    {
                        // Copies in 1024-byte chunks until Read returns 0 at end of file, writing
                        // only the bytes read; e.g. a 2500-byte file goes as 1024, 1024 and 452
                        // bytes.
                        readBytes = fileRead.Read(buffer, 0, buffer.Length);
                        if (readBytes == 0) break;
                        fileStream.Write(buffer, 0, readBytes);
                    }
                    //閉じる
                    fileRead.Close();
                    // Closing the request stream ends the transfer; GetResponse then returns the
                    // server's final reply, or throws WebException when the server refused the
                    // file.
                    fileStream.Close();

                    //終了
                    FtpWebResponse response = (FtpWebResponse)ftp.GetResponse();
                    response.StatusCode.ToString();
                    //閉じる
                    response.Close();
                }
                // Also reached when IsUpload is false: the parent folders are still requested, but
                // nothing is sent and the call counts as a success.
                return true;
            }
            catch (WebException ex)
            {
                try
                {
                    // ex.Response is null when no FTP reply came back, for example on a connection
                    // failure; StatusDescription then throws and the inner catch reports
                    // ex.Message instead.
                    FtpWebResponse response = (FtpWebResponse)ex.Response;
                    if (IsFTPDialogDisplay)
                    {
                        MessageBox.Show("アップロード失敗1：" + response.StatusDescription);//エラーメッセージ
                    }
                }
                catch (Exception)
                {
                    if (IsFTPDialogDisplay)
                    {
                        MessageBox.Show("アップロード失敗2：" + ex.Message);//エラーメッセージ
                    }
                }
            }
            catch (Exception ex)
            {
                if (IsFTPDialogDisplay)
                {
                    MessageBox.Show("アップロード失敗3：" + ex.Message);//エラーメッセージ
                }
            }
            finally
            {
                // Closed on failure too, so no file or data connection stays open.
                try
                {
                    if (fileRead != null) fileRead.Close();
                    if (fileStream != null) fileStream.Close();
                }
                catch (Exception)
                {
                }
            }
            return false;
        }

        /// <summary>
        /// Uploads the files in UploadDirectoryName before recursing into its subfolders. A failed
        /// file ends only this level: its remaining files and all its subfolders are skipped, but
        /// the caller's loop still goes on to sibling folders.
        /// </summary>
        private void FTPDataUpdateSaiki(string ftpHost, string username, string password, Boolean KeepAlive, Boolean PassiveMode, bool FTPESMode, string path, string UploadBaseDirectoryName, string UploadDirectoryName, string[] extensions, ProgressBar Bar)
        {
            //指定したディレクトリのにファイルを取得
            string[] fileList = System.IO.Directory.GetFiles(UploadDirectoryName);

            //リストで保存されているファイル件数ぶん分loopで処理を行う
            for (int i = 0; i < fileList.Length; i++)
            {
                //更新・インポートでアップロードするファイルのパス
                string UpLoadFile = fileList[i];

                //転送先ファイルのパス
                string TargetFilePath = fileList[i].Replace(UploadBaseDirectoryName, "");
                // Removes every occurrence of the base folder text and turns backslashes into
                // slashes; e.g. base C:\site and file C:\site\img\a.png give /img/a.png.
                TargetFilePath = TargetFilePath.Replace("\\", "/");

                //アップロードの転送先
                string FTPTargetPath = "";
                FTPTargetPath = path + TargetFilePath;
                // With path '/www' the example above becomes '/www/img/a.png'; a trailing slash,
                // as in '/www/', gives '/www//img/a.png', which is collapsed here.
                FTPTargetPath = FTPTargetPath.Replace("//", "/");

                //UploadType判定
                bool IsUpload = false;
                // No filter uploads every file; otherwise matching is case-insensitive and
                // includes the dot, so '.png' matches A.PNG while 'png' matches nothing.
                if (extensions == null || extensions.Length == 0)
                {
                    IsUpload = true;
                }
                else
                {
                    string extension = System.IO.Path.GetExtension(UpLoadFile).ToLower();
                    for (int j = 0; j < extensions.Length; j++)
                    {
                        if (extension.Equals(extensions[j].ToLower()))
                        {
                            IsUpload = true;
                            break;
                        }
                    }
                }

                //ファイルアップロード
                if (!FTPFileUpload(ftpHost, username, password, KeepAlive, PassiveMode, FTPESMode, FTPTargetPath, UpLoadFile, IsUpload))
                {
                    // Marking the run as failed here is what makes FTPDataUpdate return false; the
                    // message stays in FTPUtilErrorFileList for the caller.
                    IsFTPUtilOK = false;
                    FTPUtilErrorFileList.Add(UpLoadFile + "のアップロードに失敗しました");
                    if (IsFTPDialogDisplay)
                    {
                        MessageBox.Show(UpLoadFile + "のアップロードに失敗しました", "確認");//エラーメッセージ
                    }
                    return;
                }
                // Files skipped by the filter still pass through FTPFileUpload, which only
                // requests their folders, but they do not advance the count.
                if (IsUpload)
                {
                    //現在コピーしているファイル件数
                    currentFTPFileCount++;
                    //ステータスバープログレス
                    if (Bar != null)
                    {
                        Bar.Value = currentFTPFileCount;
                    }
                }
            }

            //ディレクトリに再帰的に処理するため、そのフォルダ内のフォルダを検索してリストへ格納
            string[] folderList = System.IO.Directory.GetDirectories(UploadDirectoryName);
            //リストで保存されているディレクトリ件数ぶん分loopで処理を行う
            for (int i = 0; i < folderList.Length; i++)
            {
                //フォルダの一段下階層をコピーしていく
                //再帰的ﾒｿｯﾄﾞ
                FTPDataUpdateSaiki(ftpHost, username, password, KeepAlive, PassiveMode, FTPESMode, path, UploadBaseDirectoryName, folderList[i], extensions, Bar);
            }
        }
        //選択したroot配下の表示されているディレクトリを全部イン・アップロードする
        public bool FTPDataUpdate(string ftpHost, string username, string password, Boolean KeepAlive, Boolean PassiveMode, bool FTPESMode, string path, string UploadDirectoryName)
        {
            // Resets all shared run state before the walk, so results of an earlier run never
            // carry over; this overload uploads every file and shows no progress.
            IsFTPUtilOK = true;//FTPが正常終了したか保持
            FTPUtilErrorFileList.Clear();//FTPエラーファイル格納リストクリア
            //ディレクトリの存在確認用リスト
            cacheExistsFTPDirectoryArrayList.Clear();
            currentFTPFileCount = 0; //FTPにコピーした件数
            FTPDataUpdateSaiki(ftpHost, username, password, KeepAlive, PassiveMode, FTPESMode, path, UploadDirectoryName, UploadDirectoryName, null, null);

            return IsFTPUtilOK;
        }
        //選択したroot配下の表示されているディレクトリを全部イン・アップロードする
        public bool FTPDataUpdate(string ftpHost, string username, string password, Boolean KeepAlive, Boolean PassiveMode, bool FTPESMode, string path, string UploadDirectoryName ,string[] extensions ,ProgressBar Bar)
        {
            // Same reset as the other overload; extensions filters the files, and Bar, when not
            // null, receives the running count.
            IsFTPUtilOK = true;//FTPが正常終了したか保持
            FTPUtilErrorFileList.Clear();//FTPエラーファイル格納リストクリア
            //ディレクトリの存在確認用リスト
            cacheExistsFTPDirectoryArrayList.Clear();
            currentFTPFileCount = 0; //FTPにコピーした件数
            FTPDataUpdateSaiki(ftpHost, username, password, KeepAlive, PassiveMode, FTPESMode, path, UploadDirectoryName, UploadDirectoryName, extensions, Bar);

            return IsFTPUtilOK;
        }
    }
}
