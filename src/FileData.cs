/*
 * Carries one site's copy settings between callers: a source and a target folder name, a site name
 * and ID, and three string arrays for extensions and replacement text. Each value is a public
 * field with a matching Set/Get pair, so callers may use either. Nothing is checked or copied
 * here.
 */
namespace WebBrowser
{
    /// <summary>
    /// ファイル情報です。
    /// </summary>
    public class FileData
    {

        public string fromDirName = "";

        public void SetfromDirName(string fromDirName)
        {
            this.fromDirName = fromDirName;
        }
        
        public string GetfromDirName()
        {
            return fromDirName;
        }

        public string toDirName = "";
        
        public void SettoDirName(string toDirName)
        {
            this.toDirName = toDirName;
        }
        
        public string GettoDirName()
        {
            return toDirName;
        }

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

        /// <summary>
        /// This array is null until it is set. The setter stores the caller's array itself, so
        /// later changes to that array show through the getter.
        /// </summary>
        public string[] extensions;

        public void Setextensions(string[] extensions)
        {
            this.extensions = extensions;
        }
        
        public string[] Getextensions()
        {
            return extensions;
        }
        
        public string[] replace_extensions;

        public void Setreplace_extensions(string[] replace_extensions)
        {
            this.replace_extensions = replace_extensions;
        }
        
        public string[] Getreplace_extensions()
        {
            return replace_extensions;
        }

        /// <summary>
        /// This array is kept apart from replace_extensions and has no tie to it in this class. Any
        /// pairing of the two by index is left to the code that fills them.
        /// </summary>
        public string[] replace_string;

        public void Setreplace_string(string[] replace_string)
        {
            this.replace_string = replace_string;
        }
        
        public string[] Getreplace_string()
        {
            return replace_string;
        }

    }
}
