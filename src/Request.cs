/*
 * Holds a set of named string values, plus one integer count and one string array, which other
 * code fills through set methods and reads back through get methods. No method here reads or
 * combines more than one field, checks its input, parses a number, or touches a browser, form or
 * file. Each setter only overwrites its own field and each getter only returns it, so a value is
 * whatever the last setter call or direct assignment left there. Calls may come in any order, and
 * a value that was never set reads as its initializer.
 */
using System;

namespace WebBrowser
{
    /// <summary>
    /// A new instance has every string field set to "", except the log encoding, which starts as
    /// "MS932". The array field starts as null and the count starts at 0. Nothing records whether a
    /// setter ran, so callers can tell "not set" from "set" only by comparing against these
    /// defaults.
    /// </summary>
    public class Request
    {
        /// <summary>
        /// Read through getMETHOD and written through setMETHOD. Like every private field below, it
        /// can be reached only through its pair of accessors.
        /// </summary>
        private string METHOD = "";
        private string USE_BASE64 = "";
        private string GET_URL = "";
        private string POST_LOGINNAME = "";
        private string POST_PASSWORD = "";
        private string POST_BUTTON_NAME = "";
        private string POST_FORM_NUM = "";
        private string POST_JAVASCRIPT_METHOD = "";
        /// <summary>
        /// This is the only array field, and unlike the strings it has no initializer.
        /// getPOST_JAVASCRIPT_PARAM therefore returns null until setPOST_JAVASCRIPT_PARAM has been
        /// called.
        /// </summary>
        private string[] POST_JAVASCRIPT_PARAM;
        private string POST_FRAME_NUM = "";
        /// <summary>
        /// A plain int with no initializer, so an instance that never calls setFrameCount reports
        /// 0.
        /// </summary>
        private int FrameCount;
        private string InputValue = "";

        private string InputName = "";

        private string FormNumber = "";

        /// <summary>
        /// Held as text, like the other number-like values here: the form, text area, frame and
        /// select numbers, the item numbers and the sleep time. Nothing in this class parses them,
        /// so a caller doing arithmetic must convert the text and handle the "" default, which does
        /// not parse as a number.
        /// </summary>
        private string InputNumber = "";

        private string TextAreaNumber = "";

        private string FrameNumber = "";

        private string ScriptErrors = "";

        private string TimeStampe = "";

        private string ButtonName = "";

        private string CheckBoxName = "";

        private string CheckBoxItemNumber = "";

        private string RadioButtonName = "";

        private string RadioButtonItemNumber = "";

        private string SelectName = "";

        private string SelectNumber = "";

        private string SelectItemNumber = "";

        private string Msg = "";

        private string LogName = "";

        private string LogDeleteString = "";

        private string LogStartString = "";

        private string LogEndString = "";
        /// <summary>
        /// The one string field that does not default to "". Until setLogEncode is called,
        /// getLogEncode returns "MS932".
        /// </summary>
        private String LogEncode = "MS932";

        private String JavaScriptMethod = "";

        private String SleepTime = "";

        /// <summary>
        /// The fields from here to NO2 are public, so code can assign them directly or through
        /// their set/get methods. Both routes reach the same field, so a direct write is seen by
        /// the getter and a setter call is seen by direct reads.
        /// </summary>
        public string SleepTimeMode = "";
        public string Tuika = "";
        public string StartString = "";
        public string EndString = "";
        public string CutMode = "";
        public string BRMode = "";
        public string LinkMode = "";
        public string JavaScriptMothod = "";
        public string JavaScriptParam = "";
        public String IncludeString = "";
        public String MaxLength = "";
        public String Add1String = "";
        public String Add2String = "";
        public String FileName = "";
        /// <summary>
        /// Accessed by SetNO1/GetNO1. Their capitalized Set/Get differs from the lower-case set/get
        /// used by most other pairs, as do SetIncludeString/GetIncludeString and SetNO2/GetNO2, so
        /// callers must match that casing.
        /// </summary>
        public string NO1="";
        public string NO2 = "";
        /// <summary>
        /// Like every setter in this class, stores the argument as given, with no trimming, check
        /// or conversion. Passing null replaces the "" default, and the matching getter then
        /// returns null. SleepTime is a separate field from the public SleepTimeMode, and setting
        /// one leaves the other untouched.
        /// </summary>
        public void setSleepTime(String SleepTime)
        {
            this.SleepTime = SleepTime;
        }
        public String getSleepTime()
        {
            return SleepTime;
        }
        /// <summary>
        /// Writes the private JavaScriptMethod field only. The public JavaScriptMothod field
        /// (setJavaScriptMothod) and POST_JAVASCRIPT_METHOD (setPOST_JAVASCRIPT_METHOD) each hold
        /// their own value, and no setter copies between the three.
        /// </summary>
        public void setJavaScriptMethod(String JavaScriptMethod)
        {
            this.JavaScriptMethod = JavaScriptMethod;
        }
        public String getJavaScriptMethod()
        {
            return JavaScriptMethod;
        }
        /// <summary>
        /// Overwrites the "MS932" default, so after setLogEncode("") the getter returns "" rather
        /// than falling back to it.
        /// </summary>
        public void setLogEncode(String LogEncode)
        {
            this.LogEncode = LogEncode;

        }
        public String getLogEncode()
        {
            return LogEncode;
        }
        public void setLogEndString(String LogEndString)
        {
            this.LogEndString = LogEndString;

        }
        public String getLogEndString()
        {
            return LogEndString;
        }
        public void setLogStartString(String LogStartString)
        {
            this.LogStartString = LogStartString;

        }
        public String getLogStartString()
        {
            return LogStartString;
        }
        public void setLogDeleteString(String LogDeleteString)
        {
            this.LogDeleteString = LogDeleteString;

        }
        public String getLogDeleteString()
        {
            return LogDeleteString;
        }
        public void setLogName(String LogName)
        {
            this.LogName = LogName;

        }
        public String getLogName()
        {
            return LogName;
        }
        public void setMsg(String Msg)
        {
            this.Msg = Msg;
        }
        public String getMsg()
        {
            return Msg;
        }

        public void setSelectNumber(String SelectNumber)
        {
            this.SelectNumber = SelectNumber;
        }
        public String getSelectNumber()
        {
            return SelectNumber;
        }

        public void setSelectItemNumber(String SelectItemNumber)
        {
            this.SelectItemNumber = SelectItemNumber;
        }
        public String getSelectItemNumber()
        {
            return SelectItemNumber;
        }
        public void setSelectName(String SelectName)
        {
            this.SelectName = SelectName;

        }
        public String getSelectName()
        {
            return SelectName;
        }
        public void setRadioButtonItemNumber(String RadioButtonItemNumber)
        {
            this.RadioButtonItemNumber = RadioButtonItemNumber;
        }
        public String getRadioButtonItemNumber()
        {
            return RadioButtonItemNumber;
        }
        public void setRadioButtonName(String RadioButtonName)
        {
            this.RadioButtonName = RadioButtonName;

        }
        public String getRadioButtonName()
        {
            return RadioButtonName;
        }


        public void setTimeStampe(String TimeStampe)
        {
            this.TimeStampe = TimeStampe;
        }
        public String getTimeStampe()
        {
            return TimeStampe;
        }

        public void setCheckBoxItemNumber(String CheckBoxItemNumber)
        {
            this.CheckBoxItemNumber = CheckBoxItemNumber;
        }
        public String getCheckBoxItemNumber()
        {
            return CheckBoxItemNumber;
        }
        public void setCheckBoxName(String CheckBoxName)
        {
            this.CheckBoxName = CheckBoxName;

        }
        public String getCheckBoxName()
        {
            return CheckBoxName;
        }
        public void setButtonName(String ButtonName)
        {
            this.ButtonName = ButtonName;

        }
        public String getButtonName()
        {
            return ButtonName;
        }

        public void setScriptErrors(String ScriptErrors)
        {
            this.ScriptErrors = ScriptErrors;

        }
        public String getScriptErrors()
        {
            return ScriptErrors;
        }
        /// <summary>
        /// Writes FrameNumber only. POST_FRAME_NUM, set by setPOST_FRAME_NUM, and the integer
        /// FrameCount are separate fields, and no method keeps the three in step.
        /// </summary>
        public void setFrameNumber(String FrameNumber)
        {
            this.FrameNumber = FrameNumber;

        }
        public String getFrameNumber()
        {
            return FrameNumber;
        }

        public void setTextAreaNumber(String TextAreaNumber)
        {
            this.TextAreaNumber = TextAreaNumber;

        }
        public String getTextAreaNumber()
        {
            return TextAreaNumber;
        }
        public void setInputNumber(String InputNumber)
        {
            this.InputNumber = InputNumber;

        }
        public String getInputNumber()
        {
            return InputNumber;
        }
        /// <summary>
        /// Stores the form number as text. POST_FORM_NUM is a distinct field with its own setter,
        /// so setting one does not change what the other getter returns.
        /// </summary>
        public void setFormNumber(String FormNumber)
        {
            this.FormNumber = FormNumber;

        }
        /// <summary>
        /// Accepts any int, including zero and negative values, since no range is enforced here.
        /// getFrameCount returns exactly the last value stored.
        /// </summary>
        public void setFrameCount(int FrameCount)
        {
            this.FrameCount = FrameCount;

        }
        public int getFrameCount()
        {
            return this.FrameCount;

        }
        public String getFormNumber()
        {
            return FormNumber;
        }
        public void setInputValue(String InputValue)
        {
            this.InputValue = InputValue;

        }
        public String getInputValue()
        {
            return InputValue;
        }
        public void setInputName(String InputName)
        {
            this.InputName = InputName;

        }
        public String getInputName()
        {
            return InputName;
        }
        /// <summary>
        /// Stores the value as given. Example: after setFrameNumber("2") and
        /// setPOST_FRAME_NUM("5"), getFrameNumber returns "2" and getPOST_FRAME_NUM returns "5".
        /// </summary>
        public void setPOST_FRAME_NUM(String POST_FRAME_NUM)
        {
            this.POST_FRAME_NUM = POST_FRAME_NUM;

        }
        public String getPOST_FRAME_NUM()
        {
            return POST_FRAME_NUM;

        }

        public void setMETHOD(String METHOD)
        {
            this.METHOD = METHOD;
        }
        public String getMETHOD()
        {
            return METHOD;
        }
        public void setUSE_BASE64(String USE_BASE64)
        {
            this.USE_BASE64 = USE_BASE64;
        }
        public String getUSE_BASE64()
        {
            return USE_BASE64;
        }

        public void setGET_URL(String GET_URL)
        {
            this.GET_URL = GET_URL;
        }
        public String getGET_URL()
        {
            return GET_URL;
        }
        public void setPOST_LOGINNAME(String POST_LOGINNAME)
        {
            this.POST_LOGINNAME = POST_LOGINNAME;
        }
        public String getPOST_LOGINNAME()
        {
            return POST_LOGINNAME;
        }
        public void setPOST_PASSWORD(String POST_PASSWORD)
        {
            this.POST_PASSWORD = POST_PASSWORD;
        }
        public String getPOST_PASSWORD()
        {
            return POST_PASSWORD;
        }
        public void setPOST_BUTTON_NAME(String POST_BUTTON_NAME)
        {
            this.POST_BUTTON_NAME = POST_BUTTON_NAME;
        }
        public String getPOST_BUTTON_NAME()
        {
            return POST_BUTTON_NAME;
        }
        public void setPOST_FORM_NUM(String POST_FORM_NUM)
        {
            this.POST_FORM_NUM = POST_FORM_NUM;
        }
        public String getPOST_FORM_NUM()
        {
            return POST_FORM_NUM;
        }
        public void setPOST_JAVASCRIPT_METHOD(String POST_JAVASCRIPT_METHOD)
        {
            this.POST_JAVASCRIPT_METHOD = POST_JAVASCRIPT_METHOD;
        }
        public String getPOST_JAVASCRIPT_METHOD()
        {
            return POST_JAVASCRIPT_METHOD;
        }
        /// <summary>
        /// Stores the array reference itself, not a copy. Later changes the caller makes to the
        /// array's elements show up through getPOST_JAVASCRIPT_PARAM, and passing null puts the
        /// field back to its initial state.
        /// </summary>
        public void setPOST_JAVASCRIPT_PARAM(String[] POST_JAVASCRIPT_PARAM)
        {
            this.POST_JAVASCRIPT_PARAM = POST_JAVASCRIPT_PARAM;
        }
        /// <summary>
        /// Returns the stored reference, so a caller that writes into the returned array changes
        /// what every later caller of this getter sees. Callers must handle a null result when no
        /// array was ever set.
        /// </summary>
        public String[] getPOST_JAVASCRIPT_PARAM()
        {
            return POST_JAVASCRIPT_PARAM;
        }
        /// <summary>
        /// Sets the public SleepTimeMode field, which is distinct from the private SleepTime behind
        /// setSleepTime. Storing a mode here does not clear or change the stored sleep time.
        /// </summary>
        public void setSleepTimeMode(String SleepTimeMode)
        {
            this.SleepTimeMode = SleepTimeMode;
        }
        public String getSleepTimeMode()
        {
            return SleepTimeMode;
        }
        public void setTuika(String Tuika)
        {
            this.Tuika = Tuika;
        }
        public String getTuika()
        {
            return Tuika;
        }
        public void setStartString(String StartString)
        {
            this.StartString = StartString;
        }
        public String getStartString()
        {
            return StartString;
        }
        public void setEndString(String EndString)
        {
            this.EndString = EndString;
        }
        public String getEndString()
        {
            return EndString;
        }
        public void setCutMode(String CutMode)
        {
            this.CutMode = CutMode;
        }
        public String getCutMode()
        {
            return CutMode;
        }
        public void setBRMode(String BRMode)
        {
            this.BRMode = BRMode;
        }
        public String getBRMode()
        {
            return BRMode;
        }
        public void setLinkMode(String LinkMode)
        {
            this.LinkMode = LinkMode;
        }
        public String getLinkMode()
        {
            return LinkMode;
        }
        /// <summary>
        /// Writes the public JavaScriptMothod field, not the private JavaScriptMethod used by
        /// setJavaScriptMethod. A value stored here is returned only by getJavaScriptMothod and by
        /// direct reads of the field.
        /// </summary>
        public void setJavaScriptMothod(String JavaScriptMothod)
        {
            this.JavaScriptMothod = JavaScriptMothod;
        }
        public String getJavaScriptMothod()
        {
            return JavaScriptMothod;
        }
        /// <summary>
        /// Holds a single string, independent of the POST_JAVASCRIPT_PARAM array. Setting either
        /// one leaves the other as it was.
        /// </summary>
        public void setJavaScriptParam(String JavaScriptParam)
        {
            this.JavaScriptParam = JavaScriptParam;
        }
        public String getJavaScriptParam()
        {
            return JavaScriptParam;
        }
        public void SetIncludeString(String IncludeString)
        {
            this.IncludeString = IncludeString;
        }
        public String GetIncludeString()
        {
            return IncludeString;
        }
        /// <summary>
        /// The maximum length is kept as text like the other numeric-looking values. A caller
        /// comparing lengths must parse it and decide what the "" default means.
        /// </summary>
        public void setMaxLength(String MaxLength)
        {
            this.MaxLength = MaxLength;
        }
        public String getMaxLength()
        {
            return MaxLength;
        }
        public void setAdd1String(String Add1String)
        {
            this.Add1String = Add1String;
        }
        public String getAdd1String()
        {
            return Add1String;
        }
        public void setAdd2String(String Add2String)
        {
            this.Add2String = Add2String;
        }
        public String getAdd2String()
        {
            return Add2String;
        }
        /// <summary>
        /// The file name is stored unchanged. Whether it is a relative or full path is left
        /// entirely to the code that reads it back.
        /// </summary>
        public void setFileName(String FileName)
        {
            this.FileName = FileName;
        }
        public String getFileName()
        {
            return FileName;
        }
        public void SetNO1(String NO1)
        {
            this.NO1 = NO1;
        }
        public String GetNO1()
        {
            return NO1;
        }
        /// <summary>
        /// Follows the same pattern as SetNO1, with a capital S and no check on the argument. The
        /// field is also public, so direct assignment bypasses this method with the same effect.
        /// </summary>
        public void SetNO2(String NO2)
        {
            this.NO2 = NO2;
        }
        public String GetNO2()
        {
            return NO2;
        }
    }
}
