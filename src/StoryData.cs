/*
 * Holds the settings of one story step as public string fields, each with a setter that replaces
 * the value and a getter that returns it unchanged. Nothing here parses, checks or links the
 * values, so what a number, mode or name means is decided by the code that reads them; a step
 * built with new and never set has "" in every field.
 */
namespace WebBrowser
{
    /// <summary>
    /// ストーリーの１ステップの情報です。
    /// Every value is a string that starts as "", since CSVUtil.CSVWrite cannot write a null.
    /// </summary>
    public class StoryData
    {
        /// <summary>
        /// A field and its accessors share one value: assigning the field directly and calling the
        /// setter have the same effect, and the getter returns whichever came last.
        /// </summary>
        public string Title = "";

        public void SetTitle(string Title)
        {
            this.Title = Title;
        }

        public string GetTitle()
        {
            return Title;
        }

        /// <summary>
        /// Stored as given; no list of allowed values is kept here, so an unknown value or ""
        /// passes through to the reader.
        /// </summary>
        public string Method = "";

        public void SetMethod(string Method)
        {
            this.Method = Method;
        }

        public string GetMethod()
        {
            return Method;
        }

        /// <summary>
        /// Kept as plain text; nothing here checks that it forms a valid address.
        /// </summary>
        public string URL = "";

        public void SetURL(string URL)
        {
            this.URL = URL;
        }

        public string GetURL()
        {
            return URL;
        }

        /// <summary>
        /// Held as text like every count and number in this class, so "" and non-digits survive
        /// until a reader parses them.
        /// </summary>
        public string FrameCount = "";

        public void SetFrameCount(string FrameCount)
        {
            this.FrameCount = FrameCount;
        }

        public string GetFrameCount()
        {
            return FrameCount;
        }

        /// <summary>
        /// A string rather than a DateTime; its format is whatever the writer put in.
        /// </summary>
        public string TimeStamp = "";

        public void SetTimeStamp(string TimeStamp)
        {
            this.TimeStamp = TimeStamp;
        }

        public string GetTimeStamp()
        {
            return TimeStamp;
        }

        /// <summary>
        /// FrameNumber, FormNumber, TextAreaNumber and InputNumber are four independent strings;
        /// setting one leaves the others as they were.
        /// </summary>
        public string FrameNumber = "";

        public void SetFrameNumber(string FrameNumber)
        {
            this.FrameNumber = FrameNumber;
        }

        public string GetFrameNumber()
        {
            return FrameNumber;
        }

        public string FormNumber = "";

        public void SetFormNumber(string FormNumber)
        {
            this.FormNumber = FormNumber;
        }

        public string GetFormNumber()
        {
            return FormNumber;
        }

        public string TextAreaNumber = "";

        public void SetTextAreaNumber(string TextAreaNumber)
        {
            this.TextAreaNumber = TextAreaNumber;
        }

        public string GetTextAreaNumber()
        {
            return TextAreaNumber;
        }

        public string InputNumber = "";

        public void SetInputNumber(string InputNumber)
        {
            this.InputNumber = InputNumber;
        }

        public string GetInputNumber()
        {
            return InputNumber;
        }

        /// <summary>
        /// InputName and InputValue are held separately; nothing here requires one when the other
        /// is set.
        /// </summary>
        public string InputName = "";

        public void SetInputName(string InputName)
        {
            this.InputName = InputName;
        }

        public string GetInputName()
        {
            return InputName;
        }

        public string InputValue = "";

        public void SetInputValue(string InputValue)
        {
            this.InputValue = InputValue;
        }

        public string GetInputValue()
        {
            return InputValue;
        }

        /// <summary>
        /// Text like the rest, with no flag type, so a reader must compare the string itself.
        /// </summary>
        public string ScriptErrors = "";

        public void SetScriptErrors(string ScriptErrors)
        {
            this.ScriptErrors = ScriptErrors;
        }

        public string GetScriptErrors()
        {
            return ScriptErrors;
        }

        /// <summary>
        /// CheckBoxName and CheckBoxItemNumber pair by meaning only; the class does not keep them
        /// in step.
        /// </summary>
        public string CheckBoxName = "";

        public void SetCheckBoxName(string CheckBoxName)
        {
            this.CheckBoxName = CheckBoxName;
        }

        public string GetCheckBoxName()
        {
            return CheckBoxName;
        }

        public string CheckBoxItemNumber = "";

        public void SetCheckBoxItemNumber(string CheckBoxItemNumber)
        {
            this.CheckBoxItemNumber = CheckBoxItemNumber;
        }

        public string GetCheckBoxItemNumber()
        {
            return CheckBoxItemNumber;
        }

        /// <summary>
        /// Same pattern as the check box pair: a name and an item number stored as separate
        /// strings.
        /// </summary>
        public string RadioButtonName = "";

        public void SetRadioButtonName(string RadioButtonName)
        {
            this.RadioButtonName = RadioButtonName;
        }

        public string GetRadioButtonName()
        {
            return RadioButtonName;
        }

        public string RadioButtonItemNumber = "";

        public void SetRadioButtonItemNumber(string RadioButtonItemNumber)
        {
            this.RadioButtonItemNumber = RadioButtonItemNumber;
        }

        public string GetRadioButtonItemNumber()
        {
            return RadioButtonItemNumber;
        }

        /// <summary>
        /// Three select fields follow, a name, a number and an item number, each set and read on
        /// its own.
        /// </summary>
        public string SelectName = "";

        public void SetSelectName(string SelectName)
        {
            this.SelectName = SelectName;
        }

        public string GetSelectName()
        {
            return SelectName;
        }

        public string SelectNumber = "";

        public void SetSelectNumber(string SelectNumber)
        {
            this.SelectNumber = SelectNumber;
        }

        public string GetSelectNumber()
        {
            return SelectNumber;
        }

        public string SelectItemNumber = "";

        public void SetSelectItemNumber(string SelectItemNumber)
        {
            this.SelectItemNumber = SelectItemNumber;
        }

        public string GetSelectItemNumber()
        {
            return SelectItemNumber;
        }

        public string ButtonName = "";

        public void SetButtonName(string ButtonName)
        {
            this.ButtonName = ButtonName;
        }

        public string GetButtonName()
        {
            return ButtonName;
        }

        /// <summary>
        /// May hold any text; the class adds no escaping of its own before the value is written.
        /// </summary>
        public string Msg = "";

        public void SetMsg(string Msg)
        {
            this.Msg = Msg;
        }

        public string GetMsg()
        {
            return Msg;
        }

        /// <summary>
        /// Held as text, so a reader parses it; SleepTimeMode beside it is a separate string set on
        /// its own.
        /// </summary>
        public string SleepTime = "";

        public void SetSleepTime(string SleepTime)
        {
            this.SleepTime = SleepTime;
        }

        public string GetSleepTime()
        {
            return SleepTime;
        }

        public string SleepTimeMode = "";

        public void SetSleepTimeMode(string SleepTimeMode)
        {
            this.SleepTimeMode = SleepTimeMode;
        }

        public string GetSleepTimeMode()
        {
            return SleepTimeMode;
        }

        public string Tuika = "";

        public void SetTuika(string Tuika)
        {
            this.Tuika = Tuika;
        }

        public string GetTuika()
        {
            return Tuika;
        }

        /// <summary>
        /// StartString and EndString are independent, and an unset one stays "" rather than null.
        /// </summary>
        public string StartString = "";

        public void SetStartString(string StartString)
        {
            this.StartString = StartString;
        }

        public string GetStartString()
        {
            return StartString;
        }

        public string EndString = "";

        public void SetEndString(string EndString)
        {
            this.EndString = EndString;
        }

        public string GetEndString()
        {
            return EndString;
        }

        /// <summary>
        /// CutMode, BRMode and LinkMode are three mode strings with no default beyond "", so a
        /// reader sees "" for a step that never set them.
        /// </summary>
        public string CutMode = "";

        public void SetCutMode(string CutMode)
        {
            this.CutMode = CutMode;
        }

        public string GetCutMode()
        {
            return CutMode;
        }

        public string BRMode = "";

        public void SetBRMode(string BRMode)
        {
            this.BRMode = BRMode;
        }

        public string GetBRMode()
        {
            return BRMode;
        }

        public string LinkMode = "";

        public void SetLinkMode(string LinkMode)
        {
            this.LinkMode = LinkMode;
        }

        public string GetLinkMode()
        {
            return LinkMode;
        }

        /// <summary>
        /// The name and its parameter are stored apart; nothing here splits or joins them.
        /// </summary>
        public string JavaScriptMothod = "";

        public void SetJavaScriptMothod(string JavaScriptMothod)
        {
            this.JavaScriptMothod = JavaScriptMothod;
        }

        public string GetJavaScriptMothod()
        {
            return JavaScriptMothod;
        }

        public string JavaScriptParam = "";

        public void SetJavaScriptParam(string JavaScriptParam)
        {
            this.JavaScriptParam = JavaScriptParam;
        }

        public string GetJavaScriptParam()
        {
            return JavaScriptParam;
        }

        /// <summary>
        /// Held as text; nothing here checks it against the other fields.
        /// </summary>
        public string IncludeString = "";

        public void SetIncludeString(string IncludeString)
        {
            this.IncludeString = IncludeString;
        }

        public string GetIncludeString()
        {
            return IncludeString;
        }

        /// <summary>
        /// A length held as text, so "" and "0" are distinct values until a reader parses them.
        /// </summary>
        public string MaxLength = "";

        public void SetMaxLength(string MaxLength)
        {
            this.MaxLength = MaxLength;
        }

        public string GetMaxLength()
        {
            return MaxLength;
        }

        /// <summary>
        /// Add1String and Add2String are two separate strings, each "" until set.
        /// </summary>
        public string Add1String = "";

        public void SetAdd1String(string Add1String)
        {
            this.Add1String = Add1String;
        }

        public string GetAdd1String()
        {
            return Add1String;
        }

        public string Add2String = "";

        public void SetAdd2String(string Add2String)
        {
            this.Add2String = Add2String;
        }

        public string GetAdd2String()
        {
            return Add2String;
        }

        /// <summary>
        /// A name stored as given; nothing here checks that the file exists or that the path is
        /// valid.
        /// </summary>
        public string FileName = "";

        public void SetFileName(string FileName)
        {
            this.FileName = FileName;
        }

        public string GetFileName()
        {
            return FileName;
        }

        /// <summary>
        /// NO1 and NO2 are two more strings with setters and getters like the rest.
        /// </summary>
        public string NO1 = "";

        public void SetNO1(string NO1)
        {
            this.NO1 = NO1;
        }

        public string GetNO1()
        {
            return NO1;
        }

        public string NO2 = "";

        public void SetNO2(string NO2)
        {
            this.NO2 = NO2;
        }

        public string GetNO2()
        {
            return NO2;
        }

        /// <summary>
        /// Read by StoryDataManager but set by nothing, so these stay "".
        /// </summary>
        public string MethodName = "";

        /// <summary>
        /// Unlike every other field, MethodName and Param have getters but no setters, so only
        /// direct assignment to the public field changes them.
        /// </summary>
        public string GetMethodName()
        {
            return MethodName;
        }

        public string Param = "";

        public string GetParam()
        {
            return Param;
        }

    }
}
