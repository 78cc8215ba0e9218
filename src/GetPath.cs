/*
 * Builds the drive popup from whichever of two storage directories exist and maps the user's
 * choice back to a directory path. Start lists the drives in the current language and clears
 * Globals.MemoryFound when neither exists; GetPathThis turns a selection into PathFiles, which
 * WorkTest reads when a test starts. FixedUpdate keeps Lang current, so names are compared in the
 * same language EditLang has put into the list.
 */
using UnityEngine;
using System.IO;

public class GetPath : MonoBehaviour {

    /// <summary>
    /// Directory where WorkTest writes its test file; changes only when GetPathThis matches a known
    /// drive name.
    /// </summary>
    public string PathFiles;

    /// <summary>
    /// Shared flags on the "Logic" object; MemoryFound here decides whether WorkTest enables the
    /// start button.
    /// </summary>
    public Globals Glob;

    private string Lang;

	void Start () {

        Glob = GameObject.Find("Logic").GetComponent<Globals>();
        Lang = GameObject.Find("Logic").GetComponent<EditLang>().lang;
        // The phone storage path is checked first, so when both exist it is listed before the
        // card.
        if (Directory.Exists("/storage/sdcard0/"))
        {
            switch (Lang)
            {
                case "rus":
                    {
                        gameObject.GetComponent<UIPopupList>().items.Add("Внутреняя память");
                        if (Directory.Exists("/storage/sdcard1/"))
                        {
                            gameObject.GetComponent<UIPopupList>().items.Add("Карта памяти");
                        }
                        break;
                    }

                case "eng":
                    {
                        gameObject.GetComponent<UIPopupList>().items.Add("Memory phone");
                        if (Directory.Exists("/storage/sdcard1/"))
                        {
                            gameObject.GetComponent<UIPopupList>().items.Add("Flash card");
                        }
                        break;
                    }
            }
        }
        else if (Directory.Exists("/storage/sdcard1/"))
        {
            switch (Lang)
            {
                case "rus":
                    {
                        gameObject.GetComponent<UIPopupList>().items.Add("Карта памяти");
                        break;
                    }
                case "eng":
                    {
                        gameObject.GetComponent<UIPopupList>().items.Add("Flash card");
                        break;
                    }
            }
        }
        else
        {
            // With neither directory present, MemoryFound is cleared, which makes WorkTest keep
            // the start button's collider disabled.
            switch (Lang)
            {
                case "rus":
                    {
                        Glob.MemoryFound = false;
                        // In Russian the notice goes straight into the label, while in English it
                        // is added as a list item instead.
                        gameObject.GetComponentInChildren<UILabel>().text = "Память не найдена...";
                        break;
                    }
                case "eng":
                    {
                        Glob.MemoryFound = false;
                        gameObject.GetComponent<UIPopupList>().items.Add("Memory not found...");
                        break;
                    }
            }
        }
	}

    /// <summary>
    /// Maps the selected display name to its directory and copies the name to the label; any other
    /// value, such as the not-found notice, leaves PathFiles and the label as they were.
    /// </summary>
    public void GetPathThis()
    {
        switch (Lang)
        {

            case "rus":
                {
                    if (gameObject.GetComponent<UIPopupList>().value == "Внутреняя память")
                    {
                        gameObject.GetComponentInChildren<UILabel>().text = "Внутреняя память";
                        PathFiles = "/storage/sdcard0/";
                    }
                    else if (gameObject.GetComponent<UIPopupList>().value == "Карта памяти")
                    {
                        gameObject.GetComponentInChildren<UILabel>().text = "Карта памяти";
                        PathFiles = "/storage/sdcard1/";
                    }
                    break;
                }
            case "eng":
                {
                    if (gameObject.GetComponent<UIPopupList>().value == "Memory phone")
                    {
                        gameObject.GetComponentInChildren<UILabel>().text = "Memory phone";
                        PathFiles = "/storage/sdcard0/";
                    }
                    else if (gameObject.GetComponent<UIPopupList>().value == "Flash card")
                    {
                        gameObject.GetComponentInChildren<UILabel>().text = "Flash card";
                        PathFiles = "/storage/sdcard1/";
                    }
                    
                    break;
                }
        }
    }

	/// <summary>
	/// Re-reads the language on every physics step, so GetPathThis compares against the names
	/// EditLang has just placed in the list.
	/// </summary>
	void FixedUpdate () {
        Lang = GameObject.Find("Logic").GetComponent<EditLang>().lang;
	}
}
