/*
 * Fills its popup list with buffer sizes from 2 to 64 kilobytes and keeps BuferSize, in bytes, in
 * step with the selected entry. Start preselects an entry and computes the first size, EditLabel
 * recomputes it after each new choice, and EditThisLang swaps the Russian and English item sets
 * while keeping the selection by position. WorkTest reads BuferSize as its chunk length at the
 * moment a test starts.
 */
using UnityEngine;

public class Bufer : MonoBehaviour {

    /// <summary>
    /// Position of the selected entry, kept across calls to EditThisLang; both item sets list the
    /// sizes in the same order, so one index picks the same size in either language.
    /// </summary>
    private int selectedIndex;

    [HideInInspector]
    public int BuferSize;

	// Use this for initialization
	void Start () {
	    
        GetComponent<UIPopupList>().items.AddRange(rus);
        // Index 2 is "8 Кб", so a fresh start selects 8 KB.
        GetComponent<UIPopupList>().value = rus[2];
        GetComponentInChildren<UILabel>().text = GetComponent<UIPopupList>().value;

        string NumEdit = GetComponent<UIPopupList>().value;
        // Cutting the last three characters drops the space and the two-letter unit, so "8 Кб"
        // gives 8 and BuferSize becomes 8192; entries in either language parse the same way.
        BuferSize = int.Parse(NumEdit.Substring(0, NumEdit.Length - 3)) * 1024;
	   
	}	
    /// <summary>
    /// Follows a change of selection: copies the chosen value to the child label and recomputes
    /// BuferSize as Start does, e.g. "64 Kb" gives 65536.
    /// </summary>
    public void EditLabel()
    {
        GetComponentInChildren<UILabel>().text = GetComponent<UIPopupList>().value;

        string NumEdit = GetComponent<UIPopupList>().value;
        BuferSize = int.Parse(NumEdit.Substring(0, NumEdit.Length - 3)) * 1024;
    }

    private string lang = "rus";
    private string[] oldItems = new string[6];
    private string[] rus = new string[] { "2 Кб", "4 Кб", "8 Кб", "16 Кб", "32 Кб", "64 Кб" };
    private string[] eng = new string[] { "2 Kb", "4 Kb", "8 Kb", "16 Kb", "32 Kb", "64 Kb" };
   
    public void EditThisLang()
    {
        // lang starts as "rus" and flips on every call, so successive calls alternate between the
        // two item sets.
        switch (lang)
        { 
            case "rus":
                {
                    lang = "eng";
                    for (int i = 0; i < GetComponent<UIPopupList>().items.Count; i++)
                    {
                        oldItems[i] = GetComponent<UIPopupList>().items[i];
                        // If no item matches the current value, selectedIndex keeps its previous
                        // index.
                        if (GetComponent<UIPopupList>().items[i] == GetComponent<UIPopupList>().value)
                        {
                            selectedIndex = i;
                        }
                    }
                    GetComponent<UIPopupList>().items.Clear();
                    GetComponent<UIPopupList>().items.AddRange(eng);
                    // Reselecting by the saved index keeps the same size, e.g. "16 Кб" at index 3
                    // becomes "16 Kb".
                    GetComponent<UIPopupList>().value = eng[selectedIndex];
                    break;
                }
            case "eng":
                {
                    lang = "rus";
                    for (int i = 0; i < GetComponent<UIPopupList>().items.Count; i++)
                    {
                        oldItems[i] = GetComponent<UIPopupList>().items[i];
                        if (GetComponent<UIPopupList>().items[i] == GetComponent<UIPopupList>().value)
                        {
                            selectedIndex = i;
                        }
                    }
                    GetComponent<UIPopupList>().items.Clear();
                    GetComponent<UIPopupList>().items.AddRange(rus);
                    GetComponent<UIPopupList>().value = rus[selectedIndex];
                    break;
                }
        }
    }

    // Update is called once per frame
	void Update () {
	
	}
}
