/*
 * Carries one site's FTP upload settings from Form1.upload_btn_Click, which fills one object per
 * selected site from SiteConfig, to FTPForm as an array. Each value is a public field with a
 * setter that replaces it and a getter that returns it, so the field and its accessors always hold
 * the same data.
 */
namespace WebBrowser
{
    /// <summary>
    /// ＦＴＰ情報です。
    /// </summary>
    public class FTPData
    {
        public string SiteName = "";

        public void SetSiteName(string SiteName)
        {
            this.SiteName = SiteName;
        }

        public string GetSiteName()
        {
            return SiteName;
        }

        public string SiteID = "";

        public void SetSiteID(string SiteID)
        {
            this.SiteID = SiteID;
        }

        public string GetSiteID()
        {
            return SiteID;
        }

        public string ftpHost = "";

        public void SetftpHost(string ftpHost)
        {
            this.ftpHost = ftpHost;
        }

        public string GetftpHost()
        {
            return ftpHost;
        }

        public string username = "";

        public void Setusername(string username)
        {
            this.username = username;
        }

        public string Getusername()
        {
            return username;
        }

        public string password = "";

        public void Setpassword(string password)
        {
            this.password = password;
        }

        public string Getpassword()
        {
            return password;
        }

        /// <summary>
        /// Form1 always sets this to false before handing the object to FTPForm.
        /// </summary>
        public bool KeepAlive = false;

        public void SetKeepAlive(bool KeepAlive)
        {
            this.KeepAlive = KeepAlive;
        }

        public bool GetKeepAlive()
        {
            return KeepAlive;
        }

        /// <summary>
        /// Set from SiteConfig.ftpPassive and true only when that string is "1"; FTPESMode below
        /// follows the same rule with ftpFTPES.
        /// </summary>
        public bool PassiveMode = false;

        public void SetPassiveMode(bool PassiveMode)
        {
            this.PassiveMode = PassiveMode;
        }

        public bool GetPassiveMode()
        {
            return PassiveMode;
        }

        public bool FTPESMode = false;

        public void SetFTPESMode(bool FTPESMode)
        {
            this.FTPESMode = FTPESMode;
        }

        public bool GetFTPESMode()
        {
            return FTPESMode;
        }

        /// <summary>
        /// The remote folder, copied from SiteConfig.ftpDir.
        /// </summary>
        public string uploadPath = "";

        public void SetuploadPath(string uploadPath)
        {
            this.uploadPath = uploadPath;
        }

        public string GetuploadPath()
        {
            return uploadPath;
        }

        /// <summary>
        /// The local folder whose files are sent, copied from SiteConfig.homepageDir, the same
        /// folder the create step uses as its destination.
        /// </summary>
        public string FileDirectory = "";

        public void SetFileDirectory(string FileDirectory)
        {
            this.FileDirectory = FileDirectory;
        }

        public string GetFileDirectory()
        {
            return FileDirectory;
        }

        /// <summary>
        /// Has no setter and no initial value, so it stays null unless a caller assigns the public
        /// field directly; FTP_etcs below is the same.
        /// </summary>
        public string[] extensions;

        public string[] Getextensions()
        {
            return extensions;
        }

        public string[] FTP_etcs;

        public string[] GetFTP_etcs()
        {
            return FTP_etcs;
        }

    }
}
