/*
 * Runs one storage speed test per press of the start button. StartWork reads the chosen size,
 * drive and buffer, locks the controls and starts a thread; the write phase, on success, starts a
 * second thread for the read phase, which ends by deleting the file. Results appear as megabytes
 * per second, where a megabyte here is 1,000,000 bytes.
 */
using UnityEngine;
using System.IO;


/// <summary>
/// Writes and then reads a test file on background threads. FixedUpdate on the main thread polls
/// mode (0 idle, 1 writing, 2 reading, 3 done, 4 failed) and Position to drive the UI, since UI
/// objects are touched only from there.
/// </summary>
public class WorkTest : MonoBehaviour {

    public GameObject SizeObj;
    public GameObject Write;
    public GameObject Read;

    public GameObject WorkObj;
    public GameObject SettingObj;
    public GameObject ModeObj;
    public GameObject PathObj;

    /// <summary>
    /// Chosen file size in units of 1,000,000 bytes, also used as the numerator of both speeds.
    /// </summary>
    private int SizeMb;

    /// <summary>
    /// Shared by both phases; each phase overwrites them before computing its own elapsed time.
    /// </summary>
    private System.DateTime DateBegin;
    private System.DateTime DateEnd;
    private double TimeWrite;
    private double TimeRead;


    private byte[] TestBytes;

    public GameObject StartBut;

    public BoxCollider StartButCol;
    public GameObject RestartBut;
    public GameObject List;

    private string Path;

    private int mode;
    private string Lang;
    public GameObject LangEdit;

    /// <summary>
    /// Set by a worker thread when a phase starts and cleared by FixedUpdate after it updates the
    /// phase label.
    /// </summary>
    private bool ModeChanged;

    public UIProgressBar Progress;

    public UILabel ProgressLabel;

    /// <summary>
    /// Current stream position in bytes, written by the worker thread and read by FixedUpdate for
    /// the progress bar.
    /// </summary>
    private int Position;
    /// <summary>
    /// Bytes per read or write call, taken from Bufer when the test starts.
    /// </summary>
    private int ChunkSize;

    public GameObject BuferSize;

    private Transform ProgressNum;

    /// <summary>
    /// Taken from this same object in Start; its MemoryFound flag gates the start button.
    /// </summary>
    private Globals Global;
	void Start () {
        ProgressNum = Progress.transform.FindChild("Progress");
        Global = GetComponent<Globals>();
	}

    public void StartWork()
    {
        // The language switch and the drive list stay disabled until mode 3 or 4, so Lang and Path
        // cannot change during a test.
        LangEdit.collider.enabled = false;
        Lang = GameObject.Find("Logic").GetComponent<EditLang>().lang;
        mode = 0;
        List.collider.enabled = false;
        StartBut.SetActive(false);
        SettingObj.SetActive(false);
        WorkObj.SetActive(true);
        // SizeObj's label holds the chosen size such as "64 mb"; dropping the last three
        // characters gives 64, so the array becomes 64,000,000 bytes.
        string NumEdit = SizeObj.GetComponent<UILabel>().text;
        SizeMb = int.Parse(NumEdit.Substring(0, NumEdit.Length - 3));
        
        // A new array is all zeros, and that is what the write phase puts on disk.
        TestBytes = new byte[SizeMb * 1000000];
        Path = PathObj.GetComponent<GetPath>().PathFiles;

        // Read once here, so changing the buffer during a test has no effect on it.
        ChunkSize = BuferSize.GetComponent<Bufer>().BuferSize;

        // Runs after TestBytes is replaced, so the previous test's array can be reclaimed before
        // the new test begins.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        // The write phase runs off the main thread, and FixedUpdate follows it through mode and
        // Position.
        System.Threading.Thread thread = new System.Threading.Thread(() => RunPhase(WriteTestFile));
        thread.Start();
    }

    private void WriteTestFile()
    {
     
        // ModeChanged tells FixedUpdate to set the phase label once.
        mode = 1;
        ModeChanged = true;
        // FileMode.Create truncates any earlier test file. ChunkSize also sets the stream's own
        // buffer size.
        using (FileStream stream = new FileStream(Path + "TestSpeed.Test", FileMode.Create, FileAccess.ReadWrite, FileShare.None, ChunkSize, true))
        {
            int i = 0;

            TimeWrite = 0;
            DateBegin = System.DateTime.Now;
            // Always writes a full ChunkSize bytes from the start of the array until the position
            // reaches the array length. For 16,000,000 bytes with an 8192-byte buffer that is 1954
            // writes, and the file ends at 16,007,168 bytes.
            do
            {
                stream.Write(TestBytes, 0, ChunkSize);
                Position = (int)stream.Position;
                i = (int)stream.Position;
      
            } while (i < TestBytes.Length);
            // DateEnd is taken before Flush, so the final flush falls outside the timed span.
            DateEnd = System.DateTime.Now;

            stream.Flush();
            stream.Dispose();
            stream.Close();
        }
        // TimeWrite is displayed only in mode 3, which the read phase sets later.
        TimeWrite = (DateEnd - DateBegin).TotalSeconds;        

        // The read thread starts only if writing finished; an exception leaves this method first,
        // and RunPhase sets mode 4 instead.
        System.Threading.Thread thread = new System.Threading.Thread(() => RunPhase(ReadTestFile));
        thread.Start();
    }

    private void ReadTestFile()
    {
        mode = 2;
        ModeChanged = true;
        // Opened without the asynchronous flag that the write stream uses.
        using (FileStream stream = new FileStream(Path + "TestSpeed.Test", FileMode.Open, FileAccess.Read, FileShare.None, ChunkSize))
        {
            
            int i = 0;
          
            DateBegin = System.DateTime.Now;
            // Stops once the position reaches the array length; every chunk lands at the start of
            // TestBytes, overwriting the previous one.
            while (i < TestBytes.Length)
            {
                stream.Read(TestBytes, 0, ChunkSize);
                Position = (int)stream.Position;
                i = (int)stream.Position;    
            }
            DateEnd = System.DateTime.Now;

            stream.Flush();
            stream.Dispose();
            stream.Close();
        }
        TimeRead = (DateEnd - DateBegin).TotalSeconds;

        // The file is deleted before mode 3 is set, so it is already gone when the result appears;
        // a failed delete goes to RunPhase and ends in mode 4.
        File.Delete(Path + "TestSpeed.Test");
        mode = 3;
    }

    /// <summary>
    /// Runs one phase on its thread. If the drive fails, e.g. it is full or removed, the partial file
    /// is deleted where it still can be and mode 4 shows the failure.
    /// </summary>
    private void RunPhase(System.Action phase)
    {
        try
        {
            phase();
        }
        catch (System.Exception)
        {
            try
            {
                File.Delete(Path + "TestSpeed.Test");
            }
            catch { }
            mode = 4;
        }
    }

	void FixedUpdate () {
        // The start button's collider follows MemoryFound on every tick, so it stays off while
        // GetPath has found no storage.
        if(!Global.MemoryFound)
            StartButCol.enabled = false;
        else
            StartButCol.enabled = true;
        switch (mode)
        {
            case 1:
                {
                    // e.g. at position 8,000,000 of a 16,000,000-byte array the bar shows 0.5.
                    ProgressNum.GetComponent<UILabel>().text = Position.ToString();
                    Progress.value = (float)Position / TestBytes.Length;

                    if(ModeChanged)
                    {
                        ModeChanged = false;
                        switch (Lang)
                        {
                            case "rus":
                                {
                                    ModeObj.GetComponent<UILabel>().text = "Запись...";
                                    break;
                                }
                            case "eng":
                                {
                                    ModeObj.GetComponent<UILabel>().text = "Writing...";
                                    break;
                                }
                        }
                    }
                    break;
                }
            case 2:
                {

                    ProgressNum.GetComponent<UILabel>().text = Position.ToString();
                    Progress.value = (float)Position / TestBytes.Length; 
                    if (ModeChanged)
                    {
                        ModeChanged = false;
                    switch (Lang)
                    {
                        case "rus":
                            {
                                ModeObj.GetComponent<UILabel>().text = "Чтение...";
                                break;
                            }
                        case "eng":
                            {
                                ModeObj.GetComponent<UILabel>().text = "Reading...";
                                break;
                            }
                    }
                    }
                    break;
                }
            case 3:
                {

                   
                    // Resetting mode first makes this branch run once per finished test.
                    mode = 0;                 
                
                    Resources.UnloadUnusedAssets();
                    System.GC.Collect();
                    ProgressLabel.text = Position.ToString();
                    Progress.value = (float)Position / TestBytes.Length;
                    RestartBut.SetActive(true);
                    List.collider.enabled = true;
                    LangEdit.collider.enabled = true;
                    switch (Lang)
                    {
                        case "rus":
                            {
                                // SizeMb is an int and TimeWrite a double, so the division is
                                // floating point: 16 MB in 2.5 seconds gives 6.4, rounded to four
                                // decimals.
                                Write.GetComponent<UILabel>().text = "Запись: " + System.Math.Round(SizeMb / TimeWrite, 4).ToString() + " мб/с";
                                Read.GetComponent<UILabel>().text = "Чтение: " + System.Math.Round(SizeMb / TimeRead, 4).ToString() + " мб/с";
                                // EditLang translates this status by exact match, so the wording
                                // here and there has to stay the same.
                                ModeObj.GetComponent<UILabel>().text = "Завершено.";
                                break;
                            }
                        case "eng":
                            {
                                Write.GetComponent<UILabel>().text = "Write: " + System.Math.Round(SizeMb / TimeWrite, 4).ToString() + " mb/s";
                                Read.GetComponent<UILabel>().text = "Read: " + System.Math.Round(SizeMb / TimeRead, 4).ToString() + " mb/s";
                                ModeObj.GetComponent<UILabel>().text = "Complete.";
                                break;
                            }
                    }
                    break;
                }
            case 4:
                {
                    // Unlocks the same controls as case 3, but shows no speeds.
                    mode = 0;
                    RestartBut.SetActive(true);
                    List.collider.enabled = true;
                    LangEdit.collider.enabled = true;
                    switch (Lang)
                    {
                        case "rus":
                            {
                                ModeObj.GetComponent<UILabel>().text = "Ошибка.";
                                break;
                            }
                        case "eng":
                            {
                                ModeObj.GetComponent<UILabel>().text = "Error.";
                                break;
                            }
                    }
                    break;
                }
        }      
	}
}
