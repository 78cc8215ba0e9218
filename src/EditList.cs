using UnityEngine;

public class EditList : MonoBehaviour {

    public GameObject List;

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Copies the List popup's current selection onto this label.
    /// </summary>
    public void EditLabel()
    {
        GetComponent<UILabel>().text = List.GetComponent<UIPopupList>().value;
    }
}
