/*
 * Shows a banner ad at start, opens the exit menu when Escape is pressed, and on confirmation
 * removes the test file from both storage paths before quitting.
 */
using UnityEngine;
using System.IO;
using StartApp;


public class Exit : MonoBehaviour {
    public GameObject ExitMenu;
    // Use this for initialization
    void Start()
    {
        StartAppWrapper.addBanner(StartAppWrapper.BannerType.AUTOMATIC, StartAppWrapper.BannerPosition.BOTTOM);
        StartAppWrapper.loadAd();
    }

	void Update () {
	
        // The menu opens only if it is not already showing, so repeated presses do not show extra
        // ads; each opening shows one ad and loads the next.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(!ExitMenu.activeInHierarchy)
            {
                ExitMenu.SetActive(true);
                StartAppWrapper.showAd();
                StartAppWrapper.loadAd();
            }
        }
	}
    public void CancelQuit()
    {
        ExitMenu.SetActive(false);
    }
    public void QuitApplicate()
    {
        try
        {
            // Each delete has its own empty catch, so a missing file or directory on one path
            // neither blocks the other nor stops the quit.
            File.Delete("/storage/sdcard0/TestSpeed.Test");
        }
        catch { }
        try
        {
            File.Delete("/storage/sdcard1/TestSpeed.Test");
        }
        catch { }

        Application.Quit();
    }
}
