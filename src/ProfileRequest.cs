/*
 * Holds the settings for one scripted web request as text: a frame and a form number, a method, a
 * Base64 flag, a URL, the login name and password values, a button name, and a JavaScript method
 * with its parameters. Each value is private and reached only through its own set/get pair.
 * Nothing is validated, parsed or combined here.
 */
namespace WebBrowser {
	public class ProfileRequest {

        /// <summary>
        /// Numbers and flags such as this one are kept as strings. Every string value starts as
        /// empty, not null.
        /// </summary>
        private string POST_FRAME_NUM = "";

        public void setPOST_FRAME_NUM(string POST_FRAME_NUM)
        {
            this.POST_FRAME_NUM = POST_FRAME_NUM;
        }
        
        public string getPOST_FRAME_NUM()
        {
            return POST_FRAME_NUM;
        }
        
        private string METHOD = "";

        public void setMETHOD(string METHOD)
        {
            this.METHOD = METHOD;
        }
        
        public string getMETHOD()
        {
            return METHOD;
        }
        
        /// <summary>
        /// Kept as text. Which values count as on or off is decided outside this class.
        /// </summary>
        private string USE_BASE64 = "";

        public void setUSE_BASE64(string USE_BASE64)
        {
            this.USE_BASE64 = USE_BASE64;
        }
        
        public string getUSE_BASE64()
        {
            return USE_BASE64;
        }
        
        private string GET_URL = "";

        public void setGET_URL(string GET_URL)
        {
            this.GET_URL = GET_URL;
        }
        
        public string getGET_URL()
        {
            return GET_URL;
        }
        
        private string POST_LOGINNAME = "";

        public void setPOST_LOGINNAME(string POST_LOGINNAME)
        {
            this.POST_LOGINNAME = POST_LOGINNAME;
        }
        
        public string getPOST_LOGINNAME()
        {
            return POST_LOGINNAME;
        }
        
        private string POST_PASSWORD = "";

        public void setPOST_PASSWORD(string POST_PASSWORD)
        {
            this.POST_PASSWORD = POST_PASSWORD;
        }
        
        public string getPOST_PASSWORD()
        {
            return POST_PASSWORD;
        }
        
        private string POST_BUTTON_NAME = "";

        public void setPOST_BUTTON_NAME(string POST_BUTTON_NAME)
        {
            this.POST_BUTTON_NAME = POST_BUTTON_NAME;
        }
        
        public string getPOST_BUTTON_NAME()
        {
            return POST_BUTTON_NAME;
        }
        
        private string POST_FORM_NUM = "";

        public void setPOST_FORM_NUM(string POST_FORM_NUM)
        {
            this.POST_FORM_NUM = POST_FORM_NUM;
        }
        
        public string getPOST_FORM_NUM()
        {
            return POST_FORM_NUM;
        }

        private string POST_JAVASCRIPT_METHOD = "";

        public void setPOST_JAVASCRIPT_METHOD(string POST_JAVASCRIPT_METHOD)
        {
            this.POST_JAVASCRIPT_METHOD = POST_JAVASCRIPT_METHOD;
        }
        
        public string getPOST_JAVASCRIPT_METHOD()
        {
            return POST_JAVASCRIPT_METHOD;
        }
        
        /// <summary>
        /// This is the only value that starts as null. The setter keeps the caller's array, so
        /// later changes to that array are seen by the getter.
        /// </summary>
        private string[] POST_JAVASCRIPT_PARAM;

        public void setPOST_JAVASCRIPT_PARAM(string[] POST_JAVASCRIPT_PARAM)
        {
            this.POST_JAVASCRIPT_PARAM = POST_JAVASCRIPT_PARAM;
        }
        
        public string[] getPOST_JAVASCRIPT_PARAM()
        {
            return POST_JAVASCRIPT_PARAM;
        }

	}
}
