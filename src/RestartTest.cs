/*
 * Returns the screen from a finished test to the settings view, blanking the speed labels to just
 * their word in the current language.
 */
using UnityEngine;

public class RestartTest : MonoBehaviour {

    public GameObject Setting;
    public GameObject Work;
    public GameObject Read;
    public GameObject Write;
    public GameObject StartBut;

    private string Lang = "rus";


    public void Restart()
    {

        // The language is read at call time; a value other than the two known ones leaves the
        // speed labels untouched.
        Lang = GameObject.Find("Logic").GetComponent<EditLang>().lang;
        switch (Lang)
        {
            case "rus":
                {
                    Read.GetComponent<UILabel>().text = "Чтение: ";
                    Write.GetComponent<UILabel>().text = "Запись: ";
                    break;
                }
            case "eng":
                {
                    Read.GetComponent<UILabel>().text = "Read: ";
                    Write.GetComponent<UILabel>().text = "Write: ";
                    break;
                }
        }
        // Hides the work view, shows settings and the start button again, and then hides the
        // object this component sits on.
        Work.SetActive(false);
        Setting.SetActive(true);
        StartBut.SetActive(true);
        gameObject.SetActive(false);
       

    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
