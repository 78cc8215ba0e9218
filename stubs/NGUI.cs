// Stand-in for the NGUI widget kit, which can't be had here: the widgets and members that the scripts
// in src/ use. A popup calls the handlers that the scene attached to it when its value changes, as a
// pick on the phone does.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISprite : MonoBehaviour
{
    public string spriteName = "";
}

public class UIProgressBar : MonoBehaviour
{
    public float value;
}

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();

    public List<Action> onChange = new List<Action>();

    private string selected;

    public string value
    {
        get { return selected; }
        set
        {
            if (value == selected)
                return;
            selected = value;
            foreach (Action handler in onChange)
                handler();
        }
    }

    /// <summary>
    /// A popup with items and no choice shows its first item.
    /// </summary>
    void Start()
    {
        if (string.IsNullOrEmpty(selected) && items.Count > 0)
            value = items[0];
    }
}
