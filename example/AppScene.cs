// Does the engine's part that a scene does on the phone: builds in code the objects that the scripts
// in src/ look up and wire, and turns typed commands into the clicks, picks and key presses that the
// app's screen takes.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

public class AppScene
{
    private readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
    private readonly List<GameObject> order = new List<GameObject>();
    // The object that each command word reaches: a button, whose click is in clicks, or a popup.
    private readonly Dictionary<string, GameObject> targets = new Dictionary<string, GameObject>();
    private readonly Dictionary<string, Action> clicks = new Dictionary<string, Action>();

    public AppScene()
    {
        Engine.Clear();
        GameObject logic = Make("Logic", null);
        EditLang editLang = logic.AddComponent<EditLang>();
        logic.AddComponent<Globals>();
        WorkTest workTest = logic.AddComponent<WorkTest>();
        Exit exit = logic.AddComponent<Exit>();

        GameObject setting = Make("Setting", null);
        Label("SettingL", setting, "Настройки");
        Label("SizeFileL", setting, "Выберите размер записываемого файла");
        GameObject listFiles = Make("ListFiles", setting);
        UIPopupList sizes = listFiles.AddComponent<UIPopupList>();
        sizes.items.AddRange(new string[] { "16 мб", "32 мб", "64 мб", "128 мб", "256 мб" });
        GameObject listFilesL = Label("ListFilesL", listFiles, "");
        EditList editList = listFilesL.AddComponent<EditList>();
        editList.List = listFiles;
        sizes.onChange.Add(editList.EditLabel);
        sizes.value = "64 мб";
        GameObject buferSize = Make("BuferSize", setting);
        Bufer bufer = buferSize.AddComponent<Bufer>();
        buferSize.AddComponent<UIPopupList>().onChange.Add(bufer.EditLabel);
        Label("BuferL", buferSize, "");
        Label("SettingSelectLabel", setting, "Выберите накопитель:");
        GameObject path = Make("Path", setting);
        // GetPath comes before the popup, so that its Start fills the drives before the popup shows
        // the first one.
        GetPath getPath = path.AddComponent<GetPath>();
        path.AddComponent<UIPopupList>().onChange.Add(getPath.GetPathThis);
        path.AddComponent<BoxCollider>();
        Label("PathL", path, "");
        targets["size"] = listFiles;
        targets["buffer"] = buferSize;
        targets["drive"] = path;

        GameObject work = Make("Work", null);
        Label("WorkL", work, "Тестирование:");
        Label("WorkMode", work, "");
        Label("Write", work, "Запись: ");
        Label("Read", work, "Чтение: ");
        GameObject bar = Make("ProgressBar", work);
        workTest.Progress = bar.AddComponent<UIProgressBar>();
        workTest.ProgressLabel = Label("Progress", bar, "0").GetComponent<UILabel>();
        work.SetActive(false);

        GameObject startBut = Make("StartBut", null);
        workTest.StartButCol = startBut.AddComponent<BoxCollider>();
        Label("StartButL", startBut, "Старт");
        Button("start", startBut, workTest.StartWork);

        GameObject restartBut = Make("RestartBut", null);
        RestartTest restartTest = restartBut.AddComponent<RestartTest>();
        Label("RestartButL", restartBut, "Заного");
        Button("restart", restartBut, restartTest.Restart);
        restartBut.SetActive(false);

        GameObject langEdit = Make("LangEdit", null);
        langEdit.AddComponent<BoxCollider>();
        Make("LangEditS", langEdit).AddComponent<UISprite>().spriteName = "russia";
        Label("LangSelect", langEdit, "Language:");
        Button("lang", langEdit, () => { editLang.EditThisLang(); bufer.EditThisLang(); });

        GameObject exitMenu = Make("ExitMenu", null);
        Label("ExitMenuL", exitMenu, "Выйти из приложения?");
        Button("yes", Label("Yes", exitMenu, "Да"), exit.QuitApplicate);
        Button("no", Label("No", exitMenu, "Нет"), exit.CancelQuit);
        exitMenu.SetActive(false);

        Wire(editLang);
        Wire(workTest);
        Wire(restartTest);
        Wire(exit);
        workTest.SizeObj = listFilesL;
        workTest.WorkObj = work;
        workTest.SettingObj = setting;
        workTest.ModeObj = this["WorkMode"];
        workTest.PathObj = path;
        workTest.List = path;
    }

    public GameObject this[string name]
    {
        get { return objects[name]; }
    }

    /// <summary>
    /// The texts that change by themselves during a test.
    /// </summary>
    public string Status
    {
        get { return Text("WorkMode") + Text("Write") + Text("Read"); }
    }

    /// <summary>
    /// Takes one typed command: start, restart, lang, back, yes, no, or size, buffer or drive with the
    /// number of an item. False for a command it does not know.
    /// </summary>
    public bool Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int number;
        if (words.Length == 1 && words[0] == "back")
            Engine.PressKey(KeyCode.Escape);
        else if (words.Length == 1 && clicks.ContainsKey(words[0]))
        {
            if (Reaches(targets[words[0]]))
                clicks[words[0]]();
        }
        else if (words.Length == 2 && targets.ContainsKey(words[0]) && !clicks.ContainsKey(words[0]) && int.TryParse(words[1], out number))
        {
            UIPopupList list = targets[words[0]].GetComponent<UIPopupList>();
            if (Reaches(targets[words[0]]) && number >= 1 && number <= list.items.Count)
                list.value = list.items[number - 1];
        }
        else
            return false;
        return true;
    }

    /// <summary>
    /// Every shown label's text, buttons with their command, and each shown popup's items numbered.
    /// </summary>
    public string Screen()
    {
        StringBuilder screen = new StringBuilder();
        foreach (GameObject o in order)
        {
            if (!o.activeInHierarchy)
                continue;
            UILabel label = o.GetComponent<UILabel>();
            if (label != null && label.text != "")
            {
                string command = CommandOf(o) ?? CommandOf(o.transform.parent == null ? null : o.transform.parent.gameObject);
                screen.AppendLine(command == null ? label.text : "[" + label.text + "]  " + command);
            }
            UIPopupList list = o.GetComponent<UIPopupList>();
            if (list != null)
            {
                screen.Append("  " + CommandOf(o) + ":");
                for (int i = 0; i < list.items.Count; i++)
                    screen.Append("  " + (i + 1) + ") " + list.items[i]);
                screen.AppendLine();
            }
        }
        return screen.ToString();
    }

    private string CommandOf(GameObject o)
    {
        foreach (KeyValuePair<string, GameObject> entry in targets)
        {
            if (entry.Value == o)
                return entry.Key;
        }
        return null;
    }

    /// <summary>
    /// A click or pick reaches an object only while it is shown and its collider, where it has one,
    /// is enabled.
    /// </summary>
    private static bool Reaches(GameObject o)
    {
        return o.activeInHierarchy && (o.collider == null || o.collider.enabled);
    }

    private string Text(string name)
    {
        return objects[name].GetComponent<UILabel>().text;
    }

    private GameObject Make(string name, GameObject parent)
    {
        GameObject o = new GameObject(name, parent);
        objects[name] = o;
        order.Add(o);
        return o;
    }

    private GameObject Label(string name, GameObject parent, string text)
    {
        GameObject o = Make(name, parent);
        o.AddComponent<UILabel>().text = text;
        return o;
    }

    private void Button(string command, GameObject o, Action click)
    {
        targets[command] = o;
        clicks[command] = click;
    }

    /// <summary>
    /// Points each object field of a script at the object of the same name.
    /// </summary>
    private void Wire(MonoBehaviour script)
    {
        foreach (FieldInfo field in script.GetType().GetFields())
        {
            if (field.FieldType == typeof(GameObject) && objects.ContainsKey(field.Name))
                field.SetValue(script, objects[field.Name]);
        }
    }
}
