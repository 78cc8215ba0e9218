/*
 * Switches the visible interface between Russian and English, one direction per call, with lang
 * recording which one is current. Labels that only ever hold fixed text are overwritten whole,
 * while labels that may carry a runtime value, such as measured speeds, the chosen drive, the
 * chosen size or the test status, are edited by substring replacement so the value survives. The
 * drive and file-size popups are rebuilt in the new language with their selection carried over.
 * Other components read lang to pick their own strings, so it is the shared record of the current
 * language.
 */
using UnityEngine;

public class EditLang : MonoBehaviour {

    public GameObject StartButL;
    public GameObject RestartButL;
    public GameObject SizeFileL;
    public GameObject ListFiles;
    public GameObject ListFilesL;
    public GameObject Read;
    public GameObject Write;
    public GameObject SettingL;
    public GameObject SettingSelectLabel;
    public GameObject Path;
    public GameObject PathL;
    public GameObject WorkL;
    public GameObject WorkMode;
    public GameObject LangSelect;
    public GameObject LangEditS;
    public GameObject Yes;
    public GameObject No;
    public GameObject ExitMenuL;

    private UILabel myText;

    /// <summary>
    /// Value of the file-size popup saved just before its items are rebuilt, so the selection can
    /// be restored afterwards.
    /// </summary>
    private string selectedSize;

    /// <summary>
    /// Index of the selected drive, kept between calls; if the current popup value matches no item,
    /// the index from an earlier call is reused.
    /// </summary>
    private int selectedDrive;

	void Start () {
	
	}
    /// <summary>
    /// Current interface language, "rus" or "eng"; GetPath, RestartTest and WorkTest read it to
    /// choose their strings, so changing it anywhere but EditThisLang would leave it out of step
    /// with the labels.
    /// </summary>
    public string lang = "rus";

    /// <summary>
    /// Each branch sets lang first, then relabels every referenced object; any other value of lang
    /// changes nothing.
    /// </summary>
    public void EditThisLang()
    {
        switch (lang)
        {
            case "rus":
                {
                    lang = "eng";
                    TextUI(Yes, "Yes");
                    TextUI(No, "No");
                    TextUI(ExitMenuL, "Exit the application?");
                    TextUI(StartButL, "Start");
                    TextUI(RestartButL, "Restart");
                    TextUI(SizeFileL, "Select recording file size");
                    // Read and Write may already show a measured speed after the word, so only the
                    // word and the unit are swapped and the number is kept.
                    Read.GetComponent<UILabel>().text = Read.GetComponent<UILabel>().text.Replace("Чтение", "Read").Replace("мб/с", "mb/s");
                    Write.GetComponent<UILabel>().text = Write.GetComponent<UILabel>().text.Replace("Запись", "Write").Replace("мб/с", "mb/s");
                    TextUI(SettingL, "Settings");
                    TextUI(SettingSelectLabel, "Select the drive:");
                    TextUI(WorkL, "Testing:");
                    // LangSelect is set to the word for "Language" in the opposite language from
                    // the rest of the interface.
                    TextUI(LangSelect, "Язык:");

                    // Copies the drive names before the list is cleared and records the index of
                    // the one currently selected.
                    string[] driveNames = new string[Path.GetComponent<UIPopupList>().items.Count];

                    for (int i = 0; i < Path.GetComponent<UIPopupList>().items.Count; i++)
                    {
                        driveNames[i] = Path.GetComponent<UIPopupList>().items[i];
                        if (Path.GetComponent<UIPopupList>().items[i] == Path.GetComponent<UIPopupList>().value)
                        {
                            selectedDrive = i;
                        }
                    }

                    Path.GetComponent<UIPopupList>().items.Clear();

                    // Only the two known drive names are translated; any other entry is re-added
                    // unchanged and in the same order, so selectedDrive still points at the same
                    // drive.
                    for (int i = 0; i < driveNames.Length; i++)
                    {
                        // These strings have to match the ones GetPath adds exactly, otherwise the
                        // entry is carried over untranslated.
                        if (driveNames[i] == "Внутреняя память")
                        {
                            driveNames[i] = "Memory phone";
                        }
                        else if (driveNames[i] == "Карта памяти")
                        {
                            driveNames[i] = "Flash card";
                        }
                  
                        Path.GetComponent<UIPopupList>().items.Add(driveNames[i]);
                    }
                    
                    // When the drive list is empty, items[selectedDrive] throws. The empty catch
                    // then leaves the popup value as it was.
                    try
                    {
                        Path.GetComponent<UIPopupList>().value = Path.GetComponent<UIPopupList>().items[selectedDrive];
                    }
                    catch { }
                    // PathL shows the chosen drive name or the not-found notice, so each known
                    // phrase is replaced in place and any other text is left alone.
                    PathL.GetComponent<UILabel>().text = PathL.GetComponent<UILabel>().text.Replace("Внутреняя память",
                    "Memory phone");
                    PathL.GetComponent<UILabel>().text = PathL.GetComponent<UILabel>().text.Replace("Карта памяти",
                    "Flash card");
                    PathL.GetComponent<UILabel>().text = PathL.GetComponent<UILabel>().text.Replace("Память не найдена...",
                    "Memory not found...");


                    // The size list is rebuilt from fixed entries, and the saved value is carried
                    // over by swapping only its unit, e.g. "32 мб" becomes "32 mb".
                    selectedSize = ListFiles.GetComponent<UIPopupList>().value;

                    ListFiles.GetComponent<UIPopupList>().items.Clear();
                    ListFiles.GetComponent<UIPopupList>().items.Add("16 mb");
                    ListFiles.GetComponent<UIPopupList>().items.Add("32 mb");
                    ListFiles.GetComponent<UIPopupList>().items.Add("64 mb");
                    ListFiles.GetComponent<UIPopupList>().items.Add("128 mb");
                    ListFiles.GetComponent<UIPopupList>().items.Add("256 mb");


                    ListFiles.GetComponent<UIPopupList>().value = selectedSize.Replace("мб", "mb");

                    // WorkTest parses this label by dropping its last three characters; "мб" and
                    // "mb" are both two characters, so the swap keeps the number readable.
                    ListFilesL.GetComponent<UILabel>().text = ListFilesL.GetComponent<UILabel>().text.Replace("мб", "mb");

                    // The sprite shows the language now in use.
                    LangEditS.GetComponent<UISprite>().spriteName = "eng";
                    // Translates the status left on screen after a finished or failed test.
                    WorkMode.GetComponent<UILabel>().text = WorkMode.GetComponent<UILabel>().text.Replace("Завершено.", "Complete.").Replace("Ошибка.", "Error.");



                    break;
                }
            case "eng":
                {
                   
                    // Mirror of the branch above, turning each English string back into its
                    // Russian form with the same selection and replacement steps.
                    lang = "rus";
                    TextUI(Yes, "Да");
                    TextUI(No, "Нет");
                    TextUI(ExitMenuL, "Выйти из приложения?");
                    TextUI(StartButL, "Старт");
                    TextUI(RestartButL, "Заного");
                    TextUI(SizeFileL, "Выберите размер записываемого файла");
                    Read.GetComponent<UILabel>().text = Read.GetComponent<UILabel>().text.Replace("Read", "Чтение").Replace("mb/s", "мб/с");
                    Write.GetComponent<UILabel>().text = Write.GetComponent<UILabel>().text.Replace("Write", "Запись").Replace("mb/s", "мб/с");
                    TextUI(SettingL, "Настройки");
                    TextUI(SettingSelectLabel, "Выберите накопитель:");
                    TextUI(WorkL, "Тестирование:");
                    TextUI(LangSelect, "Language:");

                    string[] driveNames = new string[Path.GetComponent<UIPopupList>().items.Count];

                    for (int i = 0; i < Path.GetComponent<UIPopupList>().items.Count; i++)
                    {
                        driveNames[i] = Path.GetComponent<UIPopupList>().items[i];
                        if (Path.GetComponent<UIPopupList>().items[i] == Path.GetComponent<UIPopupList>().value)
                        {
                            selectedDrive = i;
                        }
                    }

                    Path.GetComponent<UIPopupList>().items.Clear();

                    for (int i = 0; i < driveNames.Length; i++)
                    {
                        if (driveNames[i] == "Memory phone")
                        {
                            driveNames[i] = "Внутреняя память";
                        }
                        else if (driveNames[i] == "Flash card")
                        {
                            driveNames[i] = "Карта памяти";
                        }

                        Path.GetComponent<UIPopupList>().items.Add(driveNames[i]);
                    }

                    try
                    {
                        Path.GetComponent<UIPopupList>().value = Path.GetComponent<UIPopupList>().items[selectedDrive];
                    }
                    catch { }
                    PathL.GetComponent<UILabel>().text = PathL.GetComponent<UILabel>().text.Replace("Memory phone",
                    "Внутреняя память");
                    PathL.GetComponent<UILabel>().text = PathL.GetComponent<UILabel>().text.Replace("Flash card",
                    "Карта памяти");
                    PathL.GetComponent<UILabel>().text = PathL.GetComponent<UILabel>().text.Replace("Memory not found...",
                    "Память не найдена...");

                    selectedSize = ListFiles.GetComponent<UIPopupList>().value;

                    ListFiles.GetComponent<UIPopupList>().items.Clear();
                 
                    ListFiles.GetComponent<UIPopupList>().items.Add("16 мб");
                    ListFiles.GetComponent<UIPopupList>().items.Add("32 мб");
                    ListFiles.GetComponent<UIPopupList>().items.Add("64 мб");
                    ListFiles.GetComponent<UIPopupList>().items.Add("128 мб");
                    ListFiles.GetComponent<UIPopupList>().items.Add("256 мб");


                    ListFiles.GetComponent<UIPopupList>().value = selectedSize.Replace("mb", "мб");

                    ListFilesL.GetComponent<UILabel>().text = ListFilesL.GetComponent<UILabel>().text.Replace("mb", "мб");
                    LangEditS.GetComponent<UISprite>().spriteName = "russia";
                    WorkMode.GetComponent<UILabel>().text = WorkMode.GetComponent<UILabel>().text.Replace("Complete.", "Завершено.").Replace("Error.", "Ошибка.");
                    break;
                }
        }

    }
    /// <summary>
    /// Replaces the whole text of the UILabel on go; used for labels that never hold a runtime
    /// value.
    /// </summary>
    private void TextUI(GameObject go, string text)
    {
        go.GetComponent<UILabel>().text = text;
    }



	// Update is called once per frame
	void Update () {
	
	}


}
