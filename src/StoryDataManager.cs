/*
 * Saves and loads a story, an ordered list of StoryData steps, as a CSV file named by the story ID
 * under config.configPath in data\st. Saving builds one line per step through CreateCSVStoryData,
 * writes the CSV, encrypts it with Encrypt and deletes the plain file. In each line the first
 * column is StoryCommand=<step kind> and the rest are Key=value columns. Loading decrypts the
 * .csv.enc copy when it exists, reads the lines with CSVUtil and rebuilds StoryData objects by
 * matching keys per step kind; it then deletes the plain copy if an encrypted one is present.
 * Writer and reader share the same command names, keys and target-precedence rules, so a change on
 * one side must be matched on the other.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace WebBrowser
{
	/// <summary>
	/// ストーリーデータファイル操作を行うマネージャ
	/// </summary>
	public class StoryDataManager
	{
		/// <summary>
		/// Created eagerly the first time the class is touched; with the private constructor below,
		/// this is the only instance, and GetInstance hands it out.
		/// </summary>
		private static StoryDataManager manager = new StoryDataManager();
		/// <summary>
		/// Shared HeadManager used only while writing テキスト steps: LoadHeadData is called once per
		/// save, then its lookups map each text step to a slot of dataArray and a length cap.
		/// </summary>
		private static HeadManager hManager = HeadManager.GetInstance();
		/// <summary>
		/// Supplies configPath, the root of every story path here; data\st is appended with no
		/// separator added, so configPath needs to end with one for the folder to sit inside it.
		/// </summary>
		private Config config = Config.GetInstance();
		/// <summary>
		/// Private, so GetInstance is the only way to reach a manager.
		/// </summary>
		private StoryDataManager(){}

		//--------------------------------------------------------
		//メソッド
		//--------------------------------------------------------

		/// <summary>
		///  StoryDataManagerのインスタンスを取得するStaticメソッド
		/// </summary>
		/// <returns>StoryDataManager</returns>
		public static StoryDataManager GetInstance()
		{
			// Always the same object, so every caller shares its config reference.
			return manager;
		}

		/// <summary>
		///  StoryDataの配列を、ファイルにセーブして保持
		/// </summary>
		public void SetStoryDataArray(string StoryName,string StoryID,StoryData[] stDataArray)
		{
			// Any failure while creating the folder, writing, encrypting or deleting is shown in a
			// message box and swallowed, so the caller gets no sign that the save failed.
			try
			{
                string dir = config.configPath + @"data\st";

                //ディレクトリがない時は作る
                if (!System.IO.Directory.Exists(dir))
                {
					// CreateDirectory also builds any missing parent folders, so a configPath with
					// no data folder yet still works.
					System.IO.Directory.CreateDirectory(dir);
                }

                // The name is StoryID plus .csv, the same name GetStoryDataArray rebuilds, so the
                // ID is the only link between a save and a later load.
                string path = config.configPath + @"data\st\" + StoryID + ".csv";
				// A null dataArray keeps each テキスト step's own InputValue, and -1 turns off the
				// step cutoff so every step is written; this overload also leaves masking off and
				// writes no Name or Memo line.
				CreateCSVStoryData(path, StoryName, StoryID, stDataArray, null, -1);
                // Encrypts the file just written; GetStoryDataArray later looks for this story at
                // the same path with .enc appended. The path is rebuilt here and equals path.
                Encrypt.EncryptFile(config.configPath + @"data\st\" + StoryID + ".csv",@"ENCRYPTION_PASSWORD");
				// Reached only if encryption returned without throwing, so a failed encryption
				// leaves the plain CSV on disk.
				System.IO.File.Delete(path);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		///  StoryDataの配列を、ファイルから取得
		/// </summary>
		public StoryData[] GetStoryDataArray(string StoryID)
		{
			// steps is filled step by step as rows are parsed. Rows parsed before an exception are
			// kept and returned.
			ArrayList steps = new ArrayList();
			// The outer try covers failures outside row parsing, such as decryption or the final
			// delete, and reports them as データ読込エラー2.
			try
			{
            string dirPath = config.configPath + @"data\st\";

            // If the data\st folder is missing, nothing is read and an empty array is returned.
            if (System.IO.Directory.Exists(dirPath))
            {
				// path names the plain CSV that CSVRead parses; the encrypted copy sits beside it
				// with .enc appended.
				string path = config.configPath + @"data\st\" + StoryID + ".csv";

                // When an encrypted copy exists it is decrypted first so the plain CSV at path can
                // be read; without one, a plain CSV already at path is read as it is.
                if(System.IO.File.Exists(config.configPath + @"data\st\" + StoryID + ".csv.enc")){
                    Encrypt.DecryptFile(config.configPath + @"data\st\" + StoryID + ".csv.enc", @"ENCRYPTION_PASSWORD");
                }

				// The inner try covers parsing; any exception stops the loop at that row, shows
				// データ読込エラー1, and still lets the plain copy be deleted below.
				try
				{
					// Each element of rows is one CSV line as a String[] of columns.
					ArrayList rows  = CSVUtil.CSVRead(path);

					for(int i=0;i<rows.Count;i++)
					{
						String[] cols = (String[])rows[i];
						// The first column holds the step kind as StoryCommand=<name>; a row with
						// no columns would throw here. Rows whose first key is anything else, such
						// as the Name= and Memo= lines the writer can add, match no branch and are
						// skipped.
						String[] s = cols[0].Split('=');
						GetValue(s);//バージョン情報の取得だけ

						// A new object per row, so no value carries over from the previous step.
						StoryData stDataObj = new StoryData();

						//初期化
						string Title = "";
						// Every local restarts empty for each row; a key missing from the row
						// leaves its local at "", and most checks below treat "" the same as 指定なし.
						string Method = "";
						string URL = "";
						string FrameCount = "";
						string TimeStamp = "";
						string FrameNumber = "";
						string FormNumber = "";
						string TextAreaNumber = "";
						string InputNumber = "";
						string InputName = "";
						string InputValue = "";
						string ScriptErrors = "";
						string CheckBoxName = "";
						string CheckBoxItemNumber = "";
						string RadioButtonName = "";
						string RadioButtonItemNumber = "";
						string SelectName = "";
						string SelectNumber = "";
						string SelectItemNumber = "";
						string ButtonName = "";
						string Msg = "";
						string MethodName = "";
						string Param = "";
						string SleepTime = "";
						string SleepTimeMode = "";
						string Tuika = "";
						string StartString = "";
						string EndString = "";
						string CutMode = "";
						string BRMode = "";
						string LinkMode = "";
						string JavaScriptMethod = "";
						string JavaScriptParam = "";
						string IncludeString = "";
						string MaxLength = "";
						string Add1String = "";
						string Add2String = "";
						string FileName = "";
						string NO1="";
						string NO2="";

						//コマンド部分の取得
						if(s.Length >= 2 && "StoryCommand".Equals(s[0]) && "ホムペ表示".Equals(s[1]))
						{
							// Each branch mirrors one in CreateCSVStoryData and compares the
							// command text exactly, so a kind spelled any other way is skipped
							// without a message.
							Method = "ホムペ表示";

							// Columns after the first are read as Key=value in any order; unknown
							// keys are ignored and a repeated key keeps its last value.
							if(cols.Length >= 2)
							{
								for(int j = 1;j<cols.Length;j++)
								{
									String[] pair = cols[j].Split('=');
									String value = GetValue(pair);

									// pair[0] always exists because Split returns at least one
									// element; a column with no '=' gives an empty value.
									if("URL".Equals(pair[0]))
									{
										URL = value;
									}
									else if("TimeStamp".Equals(pair[0]))
									{
										TimeStamp = value;
									}
									else if("FrameCount".Equals(pair[0]))
									{
										try
										{
											// Normalises the text through Int16, so 007 becomes 7;
											// text such as 指定なし, or a number outside
											// -32768..32767, throws, is ignored, and leaves
											// FrameCount empty so it is not set.
											FrameCount = "" + Convert.ToInt16(value);
										}
										catch(Exception){}
									}
									else if("Title".Equals(pair[0]))
									{
										Title = value;
									}
									else if("ScriptErrors".Equals(pair[0]))
									{
										ScriptErrors = value;
									}
								}
							}

							// Method, Title and URL are always set, even when empty; the optional
							// fields below are set only when they hold a real value.
							stDataObj.SetMethod(Method);
							stDataObj.SetTitle(Title);
							stDataObj.SetURL(URL);
							//データ入っていれば入れる
							if(!"指定なし".Equals(FrameCount) && !"".Equals(FrameCount))
							{
								stDataObj.SetFrameCount(FrameCount);
							}
							if(!"指定なし".Equals(TimeStamp) && !"".Equals(TimeStamp))
							{
								stDataObj.SetTimeStamp(TimeStamp);
							}
							if(!"指定なし".Equals(ScriptErrors) && !"".Equals(ScriptErrors))
							{
								stDataObj.SetScriptErrors(ScriptErrors);
							}

							// Only rows that reach a branch's Add become steps, so the result
							// keeps file order minus skipped rows.
							steps.Add(stDataObj);
						}
						else if(s.Length >= 2 && "StoryCommand".Equals(s[0]) && "テキスト".Equals(s[1]))
						{
							Method = "テキスト";

							if(cols.Length >= 2)
							{
								for(int j = 1;j<cols.Length;j++)
								{
									String[] pair = cols[j].Split('=');
									String value = GetValue(pair);

									if("FrameNumber".Equals(pair[0]))
									{
										FrameNumber = value;
									}
									else if("FormNumber".Equals(pair[0]))
									{
										FormNumber = value;
									}
									else if("InputNumber".Equals(pair[0]))
									{
										InputNumber = value;
									}
									else if("TextAreaNumber".Equals(pair[0]))
									{
										TextAreaNumber = value;
									}
									else if("InputName".Equals(pair[0]))
									{
										InputName = value;
									}
									else if("InputValue".Equals(pair[0]))
									{
										InputValue = value;
									}
									else if("ScriptErrors".Equals(pair[0]))
									{
										ScriptErrors = value;
									}
									else if("Title".Equals(pair[0]))
									{
										Title = value;
									}
									else if("Tuika".Equals(pair[0]))
									{
										Tuika = value;
									}
									else if("BRMode".Equals(pair[0]))
									{
										BRMode = value;
									}
									else if("MaxLength".Equals(pair[0]))
									{
										MaxLength = value;
									}
									else if("JavaScriptMethod".Equals(pair[0]))
									{
										JavaScriptMethod = value;
									}
								}
							}

							// Title, Tuika, BRMode and JavaScriptMethod are copied even when
							// empty.
							stDataObj.SetMethod(Method);
							stDataObj.SetTitle(Title);
							stDataObj.SetTuika(Tuika);
							stDataObj.SetBRMode(BRMode);
							stDataObj.SetJavaScriptMothod(JavaScriptMethod);
							//データ入っていれば入れる
							if(!"指定なし".Equals(FrameNumber) && !"".Equals(FrameNumber))
							{
								stDataObj.SetFrameNumber(FrameNumber);
							}
							// Target precedence matches the writer: form plus textarea number,
							// then form plus input number, then input name, and only one pair is
							// set. With FormNumber=0, TextAreaNumber=指定なし and InputNumber=2, the
							// second case applies.
							if(!"指定なし".Equals(FormNumber) && !"指定なし".Equals(TextAreaNumber) && !"".Equals(FormNumber) && !"".Equals(TextAreaNumber))
							{
								stDataObj.SetFormNumber(FormNumber);
								stDataObj.SetTextAreaNumber(TextAreaNumber);
							}
							else if(!"指定なし".Equals(FormNumber) && !"指定なし".Equals(InputNumber) && !"".Equals(FormNumber) && !"".Equals(InputNumber))
							{
								stDataObj.SetFormNumber(FormNumber);
								stDataObj.SetInputNumber(InputNumber);
							}
							else if(!"".Equals(InputName)){
								stDataObj.SetInputName(InputName);
							}

							// InputValue and MaxLength are set unconditionally, so an absent key
							// stores an empty string.
							stDataObj.SetInputValue(InputValue);
							stDataObj.SetMaxLength(MaxLength);

							steps.Add(stDataObj);
						}
						else if(s.Length >= 2 && "StoryCommand".Equals(s[0]) && "チェックボックス".Equals(s[1]))
						{
							Method = "チェックボックス";

							if(cols.Length >= 2)
							{
								for(int j = 1;j<cols.Length;j++)
								{
									String[] pair = cols[j].Split('=');
									String value = GetValue(pair);

									if("FrameNumber".Equals(pair[0]))
									{
										FrameNumber = value;
									}
									else if("FormNumber".Equals(pair[0]))
									{
										FormNumber = value;
									}
									else if("InputNumber".Equals(pair[0]))
									{
										InputNumber = value;
									}
									else if("CheckBoxName".Equals(pair[0]))
									{
										CheckBoxName = value;
									}
									else if("CheckBoxItemNumber".Equals(pair[0]))
									{
										CheckBoxItemNumber = value;
									}
									else if("ScriptErrors".Equals(pair[0]))
									{
										ScriptErrors = value;
									}
									else if("Title".Equals(pair[0]))
									{
										Title = value;
									}
									else if("JavaScriptMethod".Equals(pair[0]))
									{
										JavaScriptMethod = value;
									}
								}
							}

							stDataObj.SetMethod(Method);
							stDataObj.SetTitle(Title);
							stDataObj.SetJavaScriptMothod(JavaScriptMethod);
							//データ入っていれば入れる
							if(!"指定なし".Equals(FrameNumber))
							{
								// Only 指定なし is excluded here, so an empty FrameNumber is still
								// passed to SetFrameNumber.
								stDataObj.SetFrameNumber(FrameNumber);
							}
							// A named checkbox needs both a name and an item number; otherwise
							// form and input numbers are used if both are given, and if neither
							// holds, no target is set.
							if(!"".Equals(CheckBoxName) && !"指定なし".Equals(CheckBoxItemNumber) && !"".Equals(CheckBoxItemNumber))
							{
								stDataObj.SetCheckBoxName(CheckBoxName);
								stDataObj.SetCheckBoxItemNumber(CheckBoxItemNumber);
							}
							else if(!"指定なし".Equals(FormNumber) && !"指定なし".Equals(InputNumber) && !"".Equals(FormNumber) && !"".Equals(InputNumber))
							{
								stDataObj.SetFormNumber(FormNumber);
								stDataObj.SetInputNumber(InputNumber);
							}

							steps.Add(stDataObj);
						}
						else if(s.Length >= 2 && "StoryCommand".Equals(s[0]) && "ラジオボタン".Equals(s[1]))
						{
							Method = "ラジオボタン";

							if(cols.Length >= 2)
							{
								for(int j = 1;j<cols.Length;j++)
								{
									String[] pair = cols[j].Split('=');
									String value = GetValue(pair);

									if("FrameNumber".Equals(pair[0]))
									{
										FrameNumber = value;
									}
									else if("FormNumber".Equals(pair[0]))
									{
										FormNumber = value;
									}
									else if("InputNumber".Equals(pair[0]))
									{
										InputNumber = value;
									}
									else if("RadioButtonName".Equals(pair[0]))
									{
										RadioButtonName = value;
									}
									else if("RadioButtonItemNumber".Equals(pair[0]))
									{
										RadioButtonItemNumber = value;
									}
									else if("ScriptErrors".Equals(pair[0]))
									{
										ScriptErrors = value;
									}
									else if("Title".Equals(pair[0]))
									{
										Title = value;
									}
									else if("JavaScriptMethod".Equals(pair[0]))
									{
										JavaScriptMethod = value;
									}	
								}
							}
							// Same order as the checkbox branch: name plus item number first, then
							// form plus input number.
							stDataObj.SetMethod(Method);
							stDataObj.SetTitle(Title);
							stDataObj.SetJavaScriptMothod(JavaScriptMethod);
							//データ入っていれば入れる
							if(!"指定なし".Equals(FrameNumber) && !"".Equals(FrameNumber))
							{
								stDataObj.SetFrameNumber(FrameNumber);
							}
							if(!"".Equals(RadioButtonName) && !"指定なし".Equals(RadioButtonItemNumber) && !"".Equals(RadioButtonItemNumber))
							{
								stDataObj.SetRadioButtonName(RadioButtonName);
								stDataObj.SetRadioButtonItemNumber(RadioButtonItemNumber);
							}
							else if(!"指定なし".Equals(FormNumber) && !"指定なし".Equals(InputNumber) && !"".Equals(FormNumber) && !"".Equals(InputNumber))
							{
								stDataObj.SetFormNumber(FormNumber);
								stDataObj.SetInputNumber(InputNumber);
							}

							steps.Add(stDataObj);
						}
						else if(s.Length >= 2 && "StoryCommand".Equals(s[0]) && "セレクト".Equals(s[1]))
						{
							Method = "セレクト";

							if(cols.Length >= 2)
							{
								for(int j = 1;j<cols.Length;j++)
								{
									String[] pair = cols[j].Split('=');
									String value = GetValue(pair);

									if("FrameNumber".Equals(pair[0]))
									{
										FrameNumber = value;
									}
									else if("FormNumber".Equals(pair[0]))
									{
										FormNumber = value;
									}
									else if("SelectNumber".Equals(pair[0]))
									{
										SelectNumber = value;
									}
									else if("SelectName".Equals(pair[0]))
									{
										SelectName = value;
									}
									else if("SelectItemNumber".Equals(pair[0]))
									{
										SelectItemNumber = value;
									}
									else if("ScriptErrors".Equals(pair[0]))
									{
										ScriptErrors = value;
									}
									else if("Title".Equals(pair[0]))
									{
										Title = value;
									}
									else if("JavaScriptMethod".Equals(pair[0]))
									{
										JavaScriptMethod = value;
									}	
								}
							}

							stDataObj.SetMethod(Method);
							stDataObj.SetTitle(Title);
							stDataObj.SetJavaScriptMothod(JavaScriptMethod);
							//データ入っていれば入れる
							if(!"指定なし".Equals(FrameNumber) && !"".Equals(FrameNumber))
							{
								stDataObj.SetFrameNumber(FrameNumber);
							}
							// The name path only rejects 指定なし for SelectItemNumber, so an empty
							// item number still takes it; the fallback needs form, select number
							// and an item number other than 指定なし.
							if(!"".Equals(SelectName) && !"指定なし".Equals(SelectItemNumber))
							{
								stDataObj.SetSelectName(SelectName);
								stDataObj.SetSelectItemNumber(SelectItemNumber);
							}
							else if(!"指定なし".Equals(FormNumber) && !"指定なし".Equals(SelectNumber) && !"指定なし".Equals(SelectItemNumber) && !"".Equals(FormNumber) && !"".Equals(SelectNumber))
							{
								stDataObj.SetFormNumber(FormNumber);
								stDataObj.SetSelectNumber(SelectNumber);
								stDataObj.SetSelectItemNumber(SelectItemNumber);
							}

							steps.Add(stDataObj);
						}
						else if(s.Length >= 2 && "StoryCommand".Equals(s[0]) && "ボタン・送信".Equals(s[1]))
						{
							Method = "ボタン・送信";

							if(cols.Length >= 2)
							{
								for(int j = 1;j<cols.Length;j++)
								{
									String[] pair = cols[j].Split('=');
									String value = GetValue(pair);

									if("FrameNumber".Equals(pair[0]))
									{
										FrameNumber = value;
									}
									else if("FormNumber".Equals(pair[0]))
									{
										FormNumber = value;
									}
									else if("FrameCount".Equals(pair[0]))
									{
										// FrameCount is kept as raw text here, without the Int16
										// normalisation applied for ホムペ表示.
										FrameCount = value;
									}
									else if("InputNumber".Equals(pair[0]))
									{
										InputNumber = value;
									}
									else if("ButtonName".Equals(pair[0]))
									{
										ButtonName = value;
									}
									else if("ScriptErrors".Equals(pair[0]))
									{
										ScriptErrors = value;
									}
									else if("Title".Equals(pair[0]))
									{
										Title = value;
									}
								}
							}

							stDataObj.SetMethod(Method);
							stDataObj.SetTitle(Title);
							//データ入っていれば入れる
							if(!"指定なし".Equals(FrameNumber) && !"".Equals(FrameNumber))
							{
								stDataObj.SetFrameNumber(FrameNumber);
							}
							if(!"指定なし".Equals(FrameCount) && !"".Equals(FrameCount))
							{
								stDataObj.SetFrameCount(FrameCount);
							}
							// A button name wins over numbers; otherwise form plus input number,
							// or the form alone, so a bare form number still yields a target.
							if(!"".Equals(ButtonName))
							{
								stDataObj.SetButtonName(ButtonName);
							}
							else if(!"指定なし".Equals(FormNumber) && !"指定なし".Equals(InputNumber) && !"".Equals(FormNumber) && !"".Equals(InputNumber))
							{
								stDataObj.SetFormNumber(FormNumber);
								stDataObj.SetInputNumber(InputNumber);
							}
							else if(!"指定なし".Equals(FormNumber) && !"".Equals (FormNumber))
							{
								stDataObj.SetFormNumber(FormNumber);
							}

							steps.Add(stDataObj);
						}
						else if(s.Length >= 2 && "StoryCommand".Equals(s[0]) && "待ち時間".Equals(s[1]))
						{
							Method = "待ち時間";

							if(cols.Length >= 2)
							{
								for(int j = 1;j<cols.Length;j++)
								{
									String[] pair = cols[j].Split('=');
									String value = GetValue(pair);

									if("SleepTime".Equals(pair[0]))
									{
										SleepTime = value;
									}
									else if("SleepTimeMode".Equals(pair[0]))
									{
										SleepTimeMode = value;
									}
									else if("Title".Equals(pair[0]))
									{
										Title = value;
									}
								}
							}

							stDataObj.SetMethod(Method);
							// SleepTime and SleepTimeMode are stored as text; no number check
							// happens on load.
							stDataObj.SetSleepTime(SleepTime);
							stDataObj.SetSleepTimeMode(SleepTimeMode);
							stDataObj.SetTitle(Title);

							steps.Add(stDataObj);
						}
						else if(s.Length >= 2 && "StoryCommand".Equals(s[0]) && "手動ﾎﾞﾀﾝ・送信".Equals(s[1]))
						{
							// This name uses half-width katakana and must match the writer's text
							// character for character.
							Method = "手動ﾎﾞﾀﾝ・送信";

							if(cols.Length >= 2)
							{
								for(int j = 1;j<cols.Length;j++)
								{
									String[] pair = cols[j].Split('=');
									String value = GetValue(pair);

									if("Title".Equals(pair[0]))
									{
										Title = value;
									}
								}
							}

							// Only the title is carried for this step kind.
							stDataObj.SetMethod(Method);
							stDataObj.SetTitle(Title);

							steps.Add(stDataObj);
						}
						else if(s.Length >= 2 && "StoryCommand".Equals(s[0]) && "フォーカス".Equals(s[1]))
						{
							Method = "フォーカス";

							if(cols.Length >= 2)
							{
								for(int j = 1;j<cols.Length;j++)
								{
									String[] pair = cols[j].Split('=');
									String value = GetValue(pair);

									if("FrameNumber".Equals(pair[0]))
									{
										FrameNumber = value;
									}
									else if("FormNumber".Equals(pair[0]))
									{
										FormNumber = value;
									}
									else if("InputNumber".Equals(pair[0]))
									{
										InputNumber = value;
									}
									else if("InputName".Equals(pair[0]))
									{
										InputName = value;
									}
									else if("ScriptErrors".Equals(pair[0]))
									{
										ScriptErrors = value;
									}
									else if("Title".Equals(pair[0]))
									{
										Title = value;
									}
								}
							}
							stDataObj.SetMethod(Method);
							stDataObj.SetTitle(Title);
							//データ入っていれば入れる
							if(!"指定なし".Equals(FrameNumber) && !"".Equals(FrameNumber))
							{
								stDataObj.SetFrameNumber(FrameNumber);
							}
							// Prefers the input name, then form plus input number, then the form
							// alone, the same order as ボタン・送信 with InputName in place of
							// ButtonName.
							if(!"".Equals(InputName))
							{
								stDataObj.SetInputName(InputName);
							}
							else if(!"指定なし".Equals(FormNumber) && !"指定なし".Equals(InputNumber) && !"".Equals(FormNumber) && !"".Equals(InputNumber))
							{
								stDataObj.SetFormNumber(FormNumber);
								stDataObj.SetInputNumber(InputNumber);
							}
							else if(!"指定なし".Equals(FormNumber) && !"".Equals(FormNumber))
							{
								stDataObj.SetFormNumber(FormNumber);
							}

							steps.Add(stDataObj);
						}
						else if(s.Length >= 2 && "StoryCommand".Equals(s[0]) && "一時停止".Equals(s[1]))
						{
							Method = "一時停止";

							if(cols.Length >= 2)
							{
								for(int j = 1;j<cols.Length;j++)
								{
									String[] pair = cols[j].Split('=');
									String value = GetValue(pair);

									if("Title".Equals(pair[0]))
									{
										Title = value;
									}
								}
							}

							stDataObj.SetMethod(Method);
							stDataObj.SetTitle(Title);

							steps.Add(stDataObj);
						}
						else if(s.Length >= 2 && "StoryCommand".Equals(s[0]) && "メッセージ".Equals(s[1]))
						{
							Method = "メッセージ";

							if(cols.Length >= 2)
							{
								for(int j = 1;j<cols.Length;j++)
								{
									String[] pair = cols[j].Split('=');
									String value = GetValue(pair);

									if("Title".Equals(pair[0]))
									{
										Title = value;
									}
									else if("Msg".Equals(pair[0]))
									{
										Msg = value;
									}
								}
							}

							stDataObj.SetMethod(Method);
							stDataObj.SetTitle(Title);
							stDataObj.SetMsg(Msg);

							steps.Add(stDataObj);
						}
						else if(s.Length >= 2 && "StoryCommand".Equals(s[0]) && "文字切取".Equals(s[1]))
						{
							Method = "文字切取";

							if(cols.Length >= 2)
							{
								for(int j = 1;j<cols.Length;j++)
								{
									String[] pair = cols[j].Split('=');
									String value = GetValue(pair);

									if("Title".Equals(pair[0]))
									{
										Title = value;
									}
									else if("InputName".Equals(pair[0]))
									{
										InputName = value;
									}
									else if("StartString".Equals(pair[0]))
									{
										StartString = value;
									}
									else if("EndString".Equals(pair[0]))
									{
										EndString = value;
									}
									else if("CutMode".Equals(pair[0]))
									{
										CutMode = value;
									}
									else if("BRMode".Equals(pair[0]))
									{
										BRMode = value;
									}
									else if("LinkMode".Equals(pair[0]))
									{
										LinkMode = value;
									}
									else if("Add1String".Equals(pair[0]))
									{
										Add1String = value;
									}
									else if("Add2String".Equals(pair[0]))
									{
										Add2String = value;
									}
								}
							}

							// All cut settings are set unconditionally, so missing keys become
							// empty strings rather than 指定なし.
							stDataObj.SetMethod(Method);
							stDataObj.SetTitle(Title);
							stDataObj.SetInputName(InputName);
							stDataObj.SetStartString(StartString);
							stDataObj.SetEndString(EndString);
							stDataObj.SetAdd1String(Add1String);
							stDataObj.SetAdd2String(Add2String);
							stDataObj.SetCutMode(CutMode);
							stDataObj.SetBRMode(BRMode);
							stDataObj.SetLinkMode(LinkMode);

							steps.Add(stDataObj);
						}
						else if(s.Length >= 2 && "StoryCommand".Equals(s[0]) && "文字置換".Equals(s[1]))
						{
							Method = "文字置換";

							if(cols.Length >= 2)
							{
								for(int j = 1;j<cols.Length;j++)
								{
									String[] pair = cols[j].Split('=');
									String value = GetValue(pair);

									if("Title".Equals(pair[0]))
									{
										Title = value;
									}
									else if("InputValue".Equals(pair[0]))
									{
										InputValue = value;
									}
									else if("StartString".Equals(pair[0]))
									{
										StartString = value;
									}
									else if("EndString".Equals(pair[0]))
									{
										EndString = value;
									}
									else if("InputName".Equals(pair[0]))
									{
										InputName = value;
									}
								}
							}

							// InputValue comes straight from the file; the writer replaces values
							// from dataArray only for テキスト steps, so this is the step's own value.
							stDataObj.SetMethod(Method);
							stDataObj.SetTitle(Title);
							stDataObj.SetInputName(InputName);
							stDataObj.SetStartString(StartString);
							stDataObj.SetEndString(EndString);
							stDataObj.SetInputValue(InputValue);

							steps.Add(stDataObj);
						}
						else if(s.Length >= 2 && "StoryCommand".Equals(s[0]) && "文字結合".Equals(s[1]))
						{
							Method = "文字結合";

							if(cols.Length >= 2)
							{
								for(int j = 1;j<cols.Length;j++)
								{
									String[] pair = cols[j].Split('=');
									String value = GetValue(pair);

									if("Title".Equals(pair[0]))
									{
										Title = value;
									}
									else if("StartString".Equals(pair[0]))
									{
										StartString = value;
									}
									else if("EndString".Equals(pair[0]))
									{
										EndString = value;
									}
									else if("InputName".Equals(pair[0]))
									{
										InputName = value;
									}
								}
							}

							stDataObj.SetMethod(Method);
							stDataObj.SetTitle(Title);
							stDataObj.SetInputName(InputName);
							stDataObj.SetStartString(StartString);
							stDataObj.SetEndString(EndString);

							steps.Add(stDataObj);
						}
						else if(s.Length >= 2 && "StoryCommand".Equals(s[0]) && "ログ出力".Equals(s[1]))
						{
							Method = "ログ出力";

							if(cols.Length >= 2)
							{
								for(int j = 1;j<cols.Length;j++)
								{
									String[] pair = cols[j].Split('=');
									String value = GetValue(pair);

									if("Title".Equals(pair[0]))
									{
										Title = value;
									}
									else if("IncludeString".Equals(pair[0]))
									{
										IncludeString = value;
									}
									else if("StartString".Equals(pair[0]))
									{
										StartString = value;
									}
									else if("EndString".Equals(pair[0]))
									{
										EndString = value;
									}
									else if("InputName".Equals(pair[0]))
									{
										InputName = value;
									}
									else if("FileName".Equals(pair[0]))
									{
										FileName = value;
									}
								}
							}

							// IncludeString and FileName are matched only in this branch of the
							// reader.
							stDataObj.SetMethod(Method);
							stDataObj.SetTitle(Title);
							stDataObj.SetInputName(InputName);
							stDataObj.SetStartString(StartString);
							stDataObj.SetEndString(EndString);
							stDataObj.SetIncludeString(IncludeString);
							stDataObj.SetFileName(FileName);

							steps.Add(stDataObj);
						}
						else if(s.Length >= 2 && "StoryCommand".Equals(s[0]) && "JavaScript".Equals(s[1]))
						{
							Method = "JavaScript";

							if(cols.Length >= 2)
							{
								for(int j = 1;j<cols.Length;j++)
								{
									String[] pair = cols[j].Split('=');
									String value = GetValue(pair);

									if("Title".Equals(pair[0]))
									{
										Title = value;
									}
									else if("JavaScriptMethod".Equals(pair[0]))
									{
										JavaScriptMethod = value;
									}
									else if("JavaScriptParam".Equals(pair[0]))
									{
										JavaScriptParam = value;
									}
								}
							}
							stDataObj.SetMethod(Method);
							stDataObj.SetTitle(Title);
							stDataObj.SetJavaScriptMothod(JavaScriptMethod);
							stDataObj.SetJavaScriptParam(JavaScriptParam);

							steps.Add(stDataObj);
						}
						else if(s.Length >= 2 && "StoryCommand".Equals(s[0]) && "HTML属性".Equals(s[1]))
						{
							Method = "HTML属性";

							if(cols.Length >= 2)
							{
								for(int j = 1;j<cols.Length;j++)
								{
									String[] pair = cols[j].Split('=');
									String value = GetValue(pair);

									if("Title".Equals(pair[0]))
									{
										Title = value;
									}
									else if("InputName".Equals(pair[0]))
									{
										InputName = value;
									}
									else if("InputValue".Equals(pair[0]))
									{
										InputValue = value;
									}
									else if("FormNumber".Equals(pair[0]))
									{
										FormNumber = value;
									}
								}
							}

							stDataObj.SetMethod(Method);
							stDataObj.SetTitle(Title);
							stDataObj.SetInputName(InputName);
							stDataObj.SetInputValue(InputValue);
							//データ入っていれば入れる
							if(!"指定なし".Equals(FormNumber))
							{
								// Only 指定なし is excluded, so an empty FormNumber is still set; the
								// writer always writes FormNumber for this kind.
								stDataObj.SetFormNumber(FormNumber);
							}

							steps.Add(stDataObj);
						}
						else if(s.Length >= 2 && "StoryCommand".Equals(s[0]) && "特殊タグ".Equals(s[1]))
						{
							Method = "特殊タグ";

							if(cols.Length >= 2)
							{
								for(int j = 1;j<cols.Length;j++)
								{
									String[] pair = cols[j].Split('=');
									String value = GetValue(pair);

									if("Title".Equals(pair[0]))
									{
										Title = value;
									}
									else if("InputName".Equals(pair[0]))
									{
										InputName = value;
									}
									else if("InputValue".Equals(pair[0]))
									{
										InputValue = value;
									}
									else if("InputNumber".Equals(pair[0]))
									{
										InputNumber = value;
									}
									else if("FormNumber".Equals(pair[0]))
									{
										FormNumber = value;
									}
								}
							}

							stDataObj.SetMethod(Method);
							stDataObj.SetTitle(Title);
							stDataObj.SetInputName(InputName);
							stDataObj.SetInputValue(InputValue);
							//データ入っていれば入れる
							if(!"指定なし".Equals(InputNumber))
							{
								// InputNumber and FormNumber are each checked on their own, so
								// both may be set on the same step.
								stDataObj.SetInputNumber(InputNumber);
							}
							//データ入っていれば入れる
							if(!"指定なし".Equals(FormNumber))
							{
								stDataObj.SetFormNumber(FormNumber);
							}

							steps.Add(stDataObj);
						}
						else if(s.Length >= 2 && "StoryCommand".Equals(s[0]) && "条件分岐".Equals(s[1]))
						{
							Method = "条件分岐";

							if(cols.Length >= 2)
							{
								for(int j = 1;j<cols.Length;j++)
								{
									String[] pair = cols[j].Split('=');
									String value = GetValue(pair);

									if("Title".Equals(pair[0]))
									{
										Title = value;
									}
									else if("InputName".Equals(pair[0]))
									{
										InputName = value;
									}
									else if("InputValue".Equals(pair[0]))
									{
										InputValue = value;
									}
									else if("NO1".Equals(pair[0]))
									{
										NO1 = value;
									}
									else if("NO2".Equals(pair[0]))
									{
										NO2 = value;
									}
								}
							}

							stDataObj.SetMethod(Method);
							stDataObj.SetTitle(Title);
							stDataObj.SetInputName(InputName);
							stDataObj.SetInputValue(InputValue);
							// NO1 and NO2 are copied as text; nothing here checks that they are
							// numbers.
							stDataObj.SetNO1(NO1);
							stDataObj.SetNO2(NO2);

							steps.Add(stDataObj);
						}
					}
				}
				catch(Exception ex)
				{
					// The message carries only the exception text, not the row that failed.
					MessageBox.Show("データ読込エラー1:"+ex.Message);
				}

				// Removes the decrypted plain copy after reading, whether or not parsing
				// succeeded, since the inner catch does not rethrow. A plain file without its .enc
				// file is the only copy of the story, and it stays.
				if(System.IO.File.Exists(path + ".enc"))
				{
					System.IO.File.Delete(path);
				}
			}
			}
			catch(Exception ex)
			{
				// Steps collected before the failure are still returned below.
				MessageBox.Show("データ読込エラー2:"+ex.Message);
			}

			// ToArray with typeof(StoryData) yields a typed array; with no matching rows it is
			// empty, not null.
			StoryData[] stDataArray = (StoryData[])steps.ToArray(typeof(StoryData));
			return stDataArray;
		}

		/// <summary>
		/// Shorthand that turns off masking and adds no Name or Memo line; dataArray and max_length
		/// pass through unchanged.
		/// </summary>
		public void CreateCSVStoryData(string FilePath,string StoryName,string StoryID,StoryData[] stDataArray,string[] dataArray,int max_length)
		{
			CreateCSVStoryData(FilePath, StoryName, StoryID, stDataArray, dataArray, max_length, false, null, null);
		}

		/// <summary>
		/// ストーリーデータCSVファイル作成
		/// </summary>
		public void CreateCSVStoryData(string FilePath,string StoryName,string StoryID,StoryData[] stDataArray,string[] dataArray, int max_length, bool IsMask, string UserName, string Memo)
		{
			try
			{
				// ar collects one String[] per CSV line in write order; cols is the buffer for the
				// line being built and is cleared before each one.
				ArrayList ar = new ArrayList();
				ArrayList cols = new ArrayList();

				// Called before any line is built; the HeadManager lookups in the テキスト branch run
				// after it, on the data loaded for StoryID.
				hManager.LoadHeadData(StoryID);

				// s starts as an empty array and is replaced each time a line is finished.
				String[] s = (String[])cols.ToArray(typeof(string));

				// Index of the next テキスト step counted among text steps only, 0 for the first;
				// other step kinds do not shift it.
				int textCount = 0;

				//ID登録
				if(UserName != null){
					// Name and Memo lines, one column each, go before all steps when given; the
					// reader skips them because their first key is not StoryCommand.
					String bufStr1 = "Name=" + UserName;
					cols.Add(bufStr1);
					s = (String[])cols.ToArray(typeof(string));
					ar.Add(s);
					cols.Clear();
				}
				//メモ登録
				if(Memo != null){
					String bufStr2 = "Memo=" + Memo;
					cols.Add(bufStr2);
					s = (String[])cols.ToArray(typeof(string));
					ar.Add(s);
					cols.Clear();
				}

				// With a null step array, CSVWrite gets only the Name and Memo lines, if any.
				if(stDataArray != null)
				{
					for(int i = 0;i<stDataArray.Length;i++)
					{
						StoryData stDataObj = stDataArray[i];

						// Every field is read for each step whatever its kind; only the branch for
						// its Method uses them.
						String Title = stDataObj.GetTitle();
						String Method = stDataObj.GetMethod();
						String URL = stDataObj.GetURL();
						String FrameCount = stDataObj.GetFrameCount();
						String TimeStamp = stDataObj.GetTimeStamp();
						String FrameNumber = stDataObj.GetFrameNumber();
						String FormNumber = stDataObj.GetFormNumber();
						String TextAreaNumber = stDataObj.GetTextAreaNumber();
						String InputNumber = stDataObj.GetInputNumber();
						String InputName = stDataObj.GetInputName();
						String InputValue = stDataObj.GetInputValue();
						String ScriptErrors = stDataObj.GetScriptErrors();
						String CheckBoxName = stDataObj.GetCheckBoxName();
						String CheckBoxItemNumber = stDataObj.GetCheckBoxItemNumber();
						String RadioButtonName = stDataObj.GetRadioButtonName();
						String RadioButtonItemNumber = stDataObj.GetRadioButtonItemNumber();
						String SelectName = stDataObj.GetSelectName();
						String SelectNumber = stDataObj.GetSelectNumber();
						String SelectItemNumber = stDataObj.GetSelectItemNumber();
						String ButtonName = stDataObj.GetButtonName();
						String Msg = stDataObj.GetMsg();
						String MethodName = stDataObj.GetMethodName();
						String Param = stDataObj.GetParam();
						String SleepTime = stDataObj.GetSleepTime();
						String SleepTimeMode = stDataObj.GetSleepTimeMode();
						String Tuika = stDataObj.GetTuika();
						String StartString = stDataObj.GetStartString();
						String EndString = stDataObj.GetEndString();
						String CutMode = stDataObj.GetCutMode();
						String BRMode = stDataObj.GetBRMode();
						String LinkMode = stDataObj.GetLinkMode();
						String JavaScriptMethod = stDataObj.GetJavaScriptMothod();
						String JavaScriptParam = stDataObj.GetJavaScriptParam();
						String IncludeString = stDataObj.GetIncludeString();
						String MaxLength = stDataObj.GetMaxLength();
						String Add1String = stDataObj.GetAdd1String();
						String Add2String = stDataObj.GetAdd2String();
						String FileName = stDataObj.GetFileName();
						String NO1=stDataObj.GetNO1();
						String NO2=stDataObj.GetNO2();

						// Each branch puts StoryCommand=<kind> first because the reader takes the
						// step kind from column 0; the other columns may come in any order. A
						// Method matching no branch writes no line for that step.
						if("ホムペ表示".Equals(Method))
						{
							cols.Clear();
							String bufStr100 = "StoryCommand=ホムペ表示";
							cols.Add(bufStr100);
							// URL is always written, even when empty.
							bufStr100 = "URL=" + URL;
							cols.Add(bufStr100);

							//データ入っていれば入れる
							if(!"指定なし".Equals(FrameCount) && !"".Equals(FrameCount))
							{
								// Optional fields are left out when empty or 指定なし, so the reader
								// leaves them unset.
								bufStr100 = "FrameCount=" + FrameCount;
								cols.Add(bufStr100);
							}
							if(!"指定なし".Equals(TimeStamp) && !"".Equals(TimeStamp))
							{
								bufStr100 = "TimeStamp=" + TimeStamp;
								cols.Add(bufStr100);
							}
							// ScriptErrors is written only for this kind, and this is the only
							// reader branch that stores it.
							if(!"指定なし".Equals(ScriptErrors) && !"".Equals(ScriptErrors))
							{
								bufStr100 = "ScriptErrors=" + ScriptErrors;
								cols.Add(bufStr100);
							}

							bufStr100 = "Title=" + Title;
							cols.Add(bufStr100);

							s = (String[])cols.ToArray(typeof(string));
							ar.Add(s);
						}
						else if("テキスト".Equals(Method))
						{
							cols.Clear();
							String bufStr2 = "StoryCommand=テキスト";
							cols.Add(bufStr2);
							//データ入っていれば入れる
							if(!"指定なし".Equals(FrameNumber) && !"".Equals(FrameNumber))
							{
								bufStr2 = "FrameNumber=" + FrameNumber;
								cols.Add(bufStr2);
							}
							// Same precedence the reader applies: form plus textarea number, then
							// form plus input number, then input name.
							if(!"指定なし".Equals(FormNumber) && !"指定なし".Equals(TextAreaNumber) && !"".Equals(FormNumber) && !"".Equals(TextAreaNumber))
							{
								bufStr2 = "FormNumber=" + FormNumber;
								cols.Add(bufStr2);
								bufStr2 = "TextAreaNumber=" + TextAreaNumber;
								cols.Add(bufStr2);
							}
							else if(!"指定なし".Equals(FormNumber) && !"指定なし".Equals(InputNumber) && !"".Equals(FormNumber) && !"".Equals(InputNumber))
							{
								bufStr2 = "FormNumber=" + FormNumber;
								cols.Add(bufStr2);
								bufStr2 = "InputNumber=" + InputNumber;
								cols.Add(bufStr2);
							}
							else if(!"".Equals(InputName)){
								bufStr2 = "InputName=" + InputName;
								cols.Add(bufStr2);
							}
							// With dataArray given, the stored InputValue is replaced: by the
							// mapped entry if one exists, otherwise by an empty string.
							if(dataArray != null)
							{
								//テキストを入れる。
								InputValue = "";
								// hcode is HeadManager's index for this text step, and the value
								// lives at dataArray[hcode + 2], so the first two entries are
								// never used as text. If the lookup gives 1 and the cap is 5,
								// dataArray[3] = "abcdefgh" is written as "abcde".
								int hcode = hManager.GetStnum_Textnum(textCount);
								// A negative hcode or an index past the end of dataArray leaves
								// InputValue empty instead of throwing.
								if(hcode >= 0 && dataArray.Length > hcode + 2){
									int hlen = hManager.GetTextnum_Maxsize(hcode);
									InputValue = dataArray[hcode+2];
									// A cap of 0 or less means no truncation.
									if(hlen > 0 && InputValue.Length > hlen){
										InputValue = InputValue.Substring(0,hlen);
									}
								}

							}

							// When masked, the real text is not written; the file holds ●●●
							// instead, and a later load returns that literal as the value.
							if(IsMask)
							{
								bufStr2 = "InputValue=●●●";
								cols.Add(bufStr2);
							}
							else 
							{
								bufStr2 = "InputValue=" + InputValue;
								cols.Add(bufStr2);
							}

							// MaxLength, Tuika, BRMode, Title and JavaScriptMethod are written
							// even when empty.
							bufStr2 = "MaxLength=" + MaxLength;
							cols.Add(bufStr2);
							bufStr2 = "Tuika=" + Tuika;
							cols.Add(bufStr2);
							bufStr2 = "BRMode=" + BRMode;
							cols.Add(bufStr2);
							bufStr2 = "Title=" + Title;
							cols.Add(bufStr2);
							bufStr2 = "JavaScriptMethod=" + JavaScriptMethod;
							cols.Add(bufStr2);

							s = (String[])cols.ToArray(typeof(string));
							ar.Add(s);
							// Advanced after the line is added, so the next text step asks
							// HeadManager for the next index.
							textCount++;
						}
						else if("チェックボックス".Equals(Method))
						{
							cols.Clear();
							String bufStr3 = "StoryCommand=チェックボックス";
							cols.Add(bufStr3);
							//データ入っていれば入れる
							if(!"指定なし".Equals(FrameNumber) && !"".Equals(FrameNumber))
							{
								bufStr3 = "FrameNumber=" + FrameNumber;
								cols.Add(bufStr3);
							}
							// Name plus item number first, else form plus input number, matching
							// the reader.
							if(!"".Equals(CheckBoxName) && !"指定なし".Equals(CheckBoxItemNumber) && !"".Equals(CheckBoxItemNumber))
							{
								bufStr3 = "CheckBoxName=" + CheckBoxName;
								cols.Add(bufStr3);
								bufStr3 = "CheckBoxItemNumber=" + CheckBoxItemNumber;
								cols.Add(bufStr3);
							}
							else if(!"指定なし".Equals(FormNumber) && !"指定なし".Equals(InputNumber) && !"".Equals(FormNumber) && !"".Equals(InputNumber))
							{
								bufStr3 = "FormNumber=" + FormNumber;
								cols.Add(bufStr3);
								bufStr3 = "InputNumber=" + InputNumber;
								cols.Add(bufStr3);
							}
							bufStr3 = "Title=" + Title;

							cols.Add(bufStr3);
							bufStr3 = "JavaScriptMethod=" + JavaScriptMethod;
							cols.Add(bufStr3);

							s = (String[])cols.ToArray(typeof(string));
							ar.Add(s);
						}
						else if("ラジオボタン".Equals(Method))
						{
							cols.Clear();
							String bufStr4 = "StoryCommand=ラジオボタン";
							cols.Add(bufStr4);
							//データ入っていれば入れる
							if(!"指定なし".Equals(FrameNumber) && !"".Equals(FrameNumber))
							{
								bufStr4 = "FrameNumber=" + FrameNumber;
								cols.Add(bufStr4);
							}
							if(!"".Equals(RadioButtonName) && !"指定なし".Equals(RadioButtonItemNumber) && !"".Equals(RadioButtonItemNumber))
							{
								bufStr4 = "RadioButtonName=" + RadioButtonName;
								cols.Add(bufStr4);
								bufStr4 = "RadioButtonItemNumber=" + RadioButtonItemNumber;
								cols.Add(bufStr4);
							}
							else if(!"指定なし".Equals(FormNumber) && !"指定なし".Equals(InputNumber) && !"".Equals(FormNumber) && !"".Equals(InputNumber))
							{
								bufStr4 = "FormNumber=" + FormNumber;
								cols.Add(bufStr4);
								bufStr4 = "InputNumber=" + InputNumber;
								cols.Add(bufStr4);
							}
							bufStr4 = "Title=" + Title;
							cols.Add(bufStr4);
							bufStr4 = "JavaScriptMethod=" + JavaScriptMethod;
							cols.Add(bufStr4);

							s = (String[])cols.ToArray(typeof(string));
							ar.Add(s);
						}
						else if("セレクト".Equals(Method))
						{
							cols.Clear();
							String bufStr5 = "StoryCommand=セレクト";
							cols.Add(bufStr5);
							//データ入っていれば入れる
							if(!"指定なし".Equals(FrameNumber) && !"".Equals(FrameNumber))
							{
								bufStr5 = "FrameNumber=" + FrameNumber;
								cols.Add(bufStr5);
							}
							// Same condition as the reader: the name path allows an empty item
							// number but not 指定なし.
							if(!"".Equals(SelectName) && !"指定なし".Equals(SelectItemNumber))
							{
								bufStr5 = "SelectName=" + SelectName;
								cols.Add(bufStr5);
								bufStr5 = "SelectItemNumber=" + SelectItemNumber;
								cols.Add(bufStr5);
							}
							else if(!"指定なし".Equals(FormNumber) && !"指定なし".Equals(SelectNumber) && !"指定なし".Equals(SelectItemNumber) && !"".Equals(FormNumber) && !"".Equals(SelectNumber))
							{
								bufStr5 = "FormNumber=" + FormNumber;
								cols.Add(bufStr5);
								bufStr5 = "SelectNumber=" + SelectNumber;
								cols.Add(bufStr5);
								bufStr5 = "SelectItemNumber=" + SelectItemNumber;
								cols.Add(bufStr5);
							}
							bufStr5 = "Title=" + Title;
							cols.Add(bufStr5);
							bufStr5 = "JavaScriptMethod=" + JavaScriptMethod;
							cols.Add(bufStr5);

							s = (String[])cols.ToArray(typeof(string));
							ar.Add(s);
						}
						else if("ボタン・送信".Equals(Method))
						{
							cols.Clear();
							String bufStr6 = "StoryCommand=ボタン・送信";
							cols.Add(bufStr6);
							//データ入っていれば入れる
							if(!"指定なし".Equals(FrameNumber) && !"".Equals(FrameNumber))
							{
								bufStr6 = "FrameNumber=" + FrameNumber;
								cols.Add(bufStr6);
							}
							if(!"指定なし".Equals(FrameCount) && !"".Equals(FrameCount))
							{
								bufStr6 = "FrameCount=" + FrameCount;
								cols.Add(bufStr6);
							}
							// A non-empty button name leaves out form and input numbers
							// altogether.
							if(!"".Equals(ButtonName))
							{
								bufStr6 = "ButtonName=" + ButtonName;
								cols.Add(bufStr6);
							}
							else if(!"指定なし".Equals(FormNumber) && !"指定なし".Equals(InputNumber) && !"".Equals(FormNumber) && !"".Equals(InputNumber))
							{
								bufStr6 = "FormNumber=" + FormNumber;
								cols.Add(bufStr6);
								bufStr6 = "InputNumber=" + InputNumber;
								cols.Add(bufStr6);
							}
							else if(!"指定なし".Equals(FormNumber) && !"".Equals(FormNumber))
							{
								bufStr6 = "FormNumber=" + FormNumber;
								cols.Add(bufStr6);
							}
							bufStr6 = "Title=" + Title;
							cols.Add(bufStr6);

							s = (String[])cols.ToArray(typeof(string));
							ar.Add(s);
						}
						else if("待ち時間".Equals(Method))
						{
							cols.Clear();
							String bufStr7 = "StoryCommand=待ち時間";
							cols.Add(bufStr7);
							// Wait settings are always written, even when empty.
							bufStr7 = "SleepTime=" + SleepTime;
							cols.Add(bufStr7);
							bufStr7 = "SleepTimeMode=" + SleepTimeMode;
							cols.Add(bufStr7);
							bufStr7 = "Title=" + Title;
							cols.Add(bufStr7);

							s = (String[])cols.ToArray(typeof(string));
							ar.Add(s);
						}
						else if("手動ﾎﾞﾀﾝ・送信".Equals(Method))
						{
							cols.Clear();
							// Half-width katakana here must match the reader's branch text
							// exactly.
							String bufStr79 = "StoryCommand=手動ﾎﾞﾀﾝ・送信";
							cols.Add(bufStr79);
							bufStr79 = "Title=" + Title;
							cols.Add(bufStr79);

							s = (String[])cols.ToArray(typeof(string));
							ar.Add(s);
						}
						else if("フォーカス".Equals(Method))
						{
							cols.Clear();
							String bufStr8 = "StoryCommand=フォーカス";
							cols.Add(bufStr8);
							//データ入っていれば入れる
							if(!"指定なし".Equals(FrameNumber) && !"".Equals(FrameNumber))
							{
								bufStr8 = "FrameNumber=" + FrameNumber;
								cols.Add(bufStr8);
							}
							// Input name first, then form plus input number, then the form alone,
							// as the reader expects.
							if(!"".Equals(InputName))
							{
								bufStr8 = "InputName=" + InputName;
								cols.Add(bufStr8);
							}
							else if(!"指定なし".Equals(FormNumber) && !"指定なし".Equals(InputNumber) && !"".Equals(FormNumber) && !"".Equals(InputNumber))
							{
								bufStr8 = "FormNumber=" + FormNumber;
								cols.Add(bufStr8);
								bufStr8 = "InputNumber=" + InputNumber;
								cols.Add(bufStr8);
							}
							else if(!"指定なし".Equals(FormNumber) && !"".Equals(FormNumber))
							{
								bufStr8 = "FormNumber=" + FormNumber;
								cols.Add(bufStr8);
							}
							bufStr8 = "Title=" + Title;
							cols.Add(bufStr8);

							s = (String[])cols.ToArray(typeof(string));
							ar.Add(s);
						}
						else if("一時停止".Equals(Method))
						{
							cols.Clear();
							String bufStr10 = "StoryCommand=一時停止";
							cols.Add(bufStr10);

							bufStr10 = "Title=" + Title;
							cols.Add(bufStr10);

							s = (String[])cols.ToArray(typeof(string));
							ar.Add(s);
						}
						else if("メッセージ".Equals(Method))
						{
							cols.Clear();
							String bufStr11 = "StoryCommand=メッセージ";
							cols.Add(bufStr11);

							bufStr11 = "Title=" + Title;
							cols.Add(bufStr11);
							bufStr11 = "Msg=" + Msg;
							cols.Add(bufStr11);

							s = (String[])cols.ToArray(typeof(string));
							ar.Add(s);
						}
						else if("文字切取".Equals(Method))
						{
							cols.Clear();
							String bufStr12 = "StoryCommand=文字切取";
							cols.Add(bufStr12);

							// The text-handling kinds write every field unconditionally, so empty
							// values read back as empty strings.
							bufStr12 = "Title=" + Title;
							cols.Add(bufStr12);
							bufStr12 = "InputName=" + InputName;
							cols.Add(bufStr12);
							bufStr12 = "StartString=" + StartString;
							cols.Add(bufStr12);
							bufStr12 = "EndString=" + EndString;
							cols.Add(bufStr12);
							bufStr12 = "Add1String=" + Add1String;
							cols.Add(bufStr12);
							bufStr12 = "Add2String=" + Add2String;
							cols.Add(bufStr12);
							bufStr12 = "CutMode=" + CutMode;
							cols.Add(bufStr12);
							bufStr12 = "BRMode=" + BRMode;
							cols.Add(bufStr12);
							bufStr12 = "LinkMode=" + LinkMode;
							cols.Add(bufStr12);

							s = (String[])cols.ToArray(typeof(string));
							ar.Add(s);
						}
						else if("文字置換".Equals(Method))
						{
							cols.Clear();
							String bufStr13 = "StoryCommand=文字置換";
							cols.Add(bufStr13);

							bufStr13 = "Title=" + Title;
							cols.Add(bufStr13);
							bufStr13 = "InputName=" + InputName;
							cols.Add(bufStr13);
							// This is the step's own value; replacement from dataArray happens
							// only for テキスト steps.
							bufStr13 = "InputValue=" + InputValue;
							cols.Add(bufStr13);
							bufStr13 = "StartString=" + StartString;
							cols.Add(bufStr13);
							bufStr13 = "EndString=" + EndString;
							cols.Add(bufStr13);

							s = (String[])cols.ToArray(typeof(string));
							ar.Add(s);
						}
						else if("文字結合".Equals(Method))
						{
							cols.Clear();
							String bufStr14 = "StoryCommand=文字結合";
							cols.Add(bufStr14);

							bufStr14 = "Title=" + Title;
							cols.Add(bufStr14);
							bufStr14 = "InputName=" + InputName;
							cols.Add(bufStr14);
							bufStr14 = "StartString=" + StartString;
							cols.Add(bufStr14);
							bufStr14 = "EndString=" + EndString;
							cols.Add(bufStr14);

							s = (String[])cols.ToArray(typeof(string));
							ar.Add(s);
						}
						else if("ログ出力".Equals(Method))
						{
							cols.Clear();
							String bufStr15 = "StoryCommand=ログ出力";
							cols.Add(bufStr15);

							bufStr15 = "Title=" + Title;
							cols.Add(bufStr15);
							bufStr15 = "InputName=" + InputName;
							cols.Add(bufStr15);
							bufStr15 = "StartString=" + StartString;
							cols.Add(bufStr15);
							bufStr15 = "EndString=" + EndString;
							cols.Add(bufStr15);
							bufStr15 = "IncludeString=" + IncludeString;
							cols.Add(bufStr15);
							bufStr15 = "FileName=" + FileName;
							cols.Add(bufStr15);

							s = (String[])cols.ToArray(typeof(string));
							ar.Add(s);
						}
						else if("JavaScript".Equals(Method))
						{
							cols.Clear();
							String bufStr15 = "StoryCommand=JavaScript";
							cols.Add(bufStr15);

							bufStr15 = "Title=" + Title;
							cols.Add(bufStr15);
							// A method or parameter containing '=' still reads back whole through
							// GetValue.
							bufStr15 = "JavaScriptMethod=" + JavaScriptMethod;
							cols.Add(bufStr15);
							bufStr15 = "JavaScriptParam=" + JavaScriptParam;
							cols.Add(bufStr15);

							s = (String[])cols.ToArray(typeof(string));
							ar.Add(s);
						}
						else if("HTML属性".Equals(Method))
						{
							cols.Clear();
							String bufStr16 = "StoryCommand=HTML属性";
							cols.Add(bufStr16);

							bufStr16 = "Title=" + Title;
							cols.Add(bufStr16);
							bufStr16 = "InputName=" + InputName;
							cols.Add(bufStr16);
							bufStr16 = "InputValue=" + InputValue;
							cols.Add(bufStr16);
							// Written even when empty or 指定なし; the reader skips 指定なし but keeps an
							// empty value.
							bufStr16 = "FormNumber=" + FormNumber;
							cols.Add(bufStr16);

							s = (String[])cols.ToArray(typeof(string));
							ar.Add(s);
						}
						else if("特殊タグ".Equals(Method))
						{
							cols.Clear();
							String bufStr17 = "StoryCommand=特殊タグ";
							cols.Add(bufStr17);

							bufStr17 = "Title=" + Title;
							cols.Add(bufStr17);
							bufStr17 = "InputName=" + InputName;
							cols.Add(bufStr17);
							bufStr17 = "InputValue=" + InputValue;
							cols.Add(bufStr17);
							// Both numbers are written as they stand; the reader sets each unless
							// it is 指定なし.
							bufStr17 = "InputNumber=" + InputNumber;
							cols.Add(bufStr17);
							bufStr17 = "FormNumber=" + FormNumber;
							cols.Add(bufStr17);

							s = (String[])cols.ToArray(typeof(string));
							ar.Add(s);
						}
						else if("条件分岐".Equals(Method))
						{
							cols.Clear();
							String bufStr18 = "StoryCommand=条件分岐";
							cols.Add(bufStr18);

							bufStr18 = "Title=" + Title;
							cols.Add(bufStr18);
							bufStr18 = "InputName=" + InputName;
							cols.Add(bufStr18);
							bufStr18 = "InputValue=" + InputValue;
							cols.Add(bufStr18);
							bufStr18 = "NO1=" + NO1;
							cols.Add(bufStr18);
							bufStr18 = "NO2=" + NO2;
							cols.Add(bufStr18);

							s = (String[])cols.ToArray(typeof(string));
							ar.Add(s);
						}
						// Stops after the step at index max_length is handled, so max_length + 1
						// steps are considered: with 2, steps 0, 1 and 2 are written. -1, or a
						// value at or past the array length, lets every step through.
						if(max_length != -1 && i == max_length)
						{
							//途中で回したstep数ぶんセーブする対応
							break;
						}
					}
				}
				

				// The file is written only if building every row succeeded. Any error goes on to
				// the caller, so a save does not encrypt whatever file is at the path.
				CSVUtil.CSVWrite(FilePath,ar);
			}
			catch(Exception)
			{
				// throw; keeps the original stack trace; SetStoryDataArray then catches it and
				// skips encryption and deletion.
				throw;
			}
		}

		/// <summary>
		/// Rejoins the pieces after the key with '=', undoing the reader's Split on every '='.
		/// ["k","a","b"] gives "a=b"; a one-element array gives ""; "k=" splits into ["k",""] and
		/// also gives "".
		/// </summary>
		private string GetValue(String[] data)
		{
			string buf = "";

			for(int i=1;i<data.Length;i++){
				if(i > 1)
				{
					buf += "=";
				}

				buf += data[i];
			}
        
			return buf;
		}
	}
}
