/*
 * Drives the app as the example host does, through AppScene commands and one Engine.Step after
 * each, against real folders under /storage. Each test first deletes both storage roots, creates
 * the ones it needs, builds a scene and steps once so every Start has run before any command.
 * Finish then steps until the restart button shows or a minute passes. Since the AppScene
 * constructor calls Engine.Clear, each new scene drops the previous test's objects and resets
 * QuitRequested.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The tests share the engine's objects and the /storage folders, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the app's screen as the example does, with the storage roots it names, and uses it
/// through typed commands.
/// </summary>
public class AppTests : IDisposable
{
    private const string Card0 = "/storage/sdcard0/";
    private const string Card1 = "/storage/sdcard1/";

    public AppTests()
    {
        // Clearing here as well removes roots left by a test that failed before its own Dispose
        // ran, so each test starts with neither root present.
        Dispose();
    }

    public void Dispose()
    {
        if (Directory.Exists(Card0))
            Directory.Delete(Card0, true);
        if (Directory.Exists(Card1))
            Directory.Delete(Card1, true);
    }

    private static AppScene Open(params string[] roots)
    {
        foreach (string root in roots)
            Directory.CreateDirectory(root);
        AppScene scene = new AppScene();
        // This first step runs each behaviour's Start, so popups without a choice take their first
        // item before any command.
        Engine.Step();
        return scene;
    }

    private static string Text(AppScene scene, string name)
    {
        return scene[name].GetComponent<UILabel>().text;
    }

    private static void Enter(AppScene scene, params string[] commands)
    {
        foreach (string command in commands)
        {
            // Command returns false only for words it does not know; a known command whose target
            // is hidden or whose collider is disabled still returns true, so this does not prove
            // the click took effect.
            Assert.True(scene.Command(command));
            // The step also makes a pressed back key visible to GetKeyDown; keysDown is cleared at
            // the end of that same step.
            Engine.Step();
        }
    }

    /// <summary>
    /// Steps until the test that was started is over; returns the status texts seen on the way.
    /// </summary>
    private static string Finish(AppScene scene)
    {
        string seen = "";
        // If the deadline passes, RestartBut is still hidden, so the caller's asserts fail instead
        // of the loop hanging.
        DateTime end = DateTime.Now.AddMinutes(1);
        while (!scene["RestartBut"].activeInHierarchy && DateTime.Now < end)
        {
            Engine.Step();
            // Appends WorkMode only when it differs from the last entry, each followed by "|". If
            // the label is still empty on the first step, "" gives "|", then "Запись..." gives
            // "|Запись...|", which is why the caller trims a leading "|".
            if (!seen.EndsWith(Text(scene, "WorkMode") + "|"))
                seen += Text(scene, "WorkMode") + "|";
        }
        return seen;
    }

    [Fact]
    public void SpeedTestWritesReadsShowsSpeedsAndDeletesTheFile()
    {
        // 64 mb, the size chosen at start, in the smallest buffer, so that each phase lasts for
        // many steps.
        AppScene scene = Open(Card0, Card1);
        Enter(scene, "buffer 1");
        // No step runs between start, lang and drive 2, so the last two are tried while the test
        // is running; their return values are not checked because they are true either way.
        scene.Command("start");
        // The language button and the drive list stay locked during the test.
        scene.Command("lang");
        scene.Command("drive 2");
        Assert.Equal("rus", scene["Logic"].GetComponent<EditLang>().lang);
        Assert.Equal(Card0, scene["Path"].GetComponent<GetPath>().PathFiles);
        string seen = Finish(scene);

        Assert.Equal("Запись...|Чтение...|Завершено.|", seen.TrimStart('|'));
        Assert.Matches(@"^Запись: [\d.,]+ мб/с$", Text(scene, "Write"));
        Assert.Matches(@"^Чтение: [\d.,]+ мб/с$", Text(scene, "Read"));
        // The test expects the progress label to end at this value for the 64 мб size.
        Assert.Equal("64000000", Text(scene, "Progress"));
        Assert.False(File.Exists(Card0 + "TestSpeed.Test"));
        Assert.True(scene["RestartBut"].activeInHierarchy);

        // With the card removed, the test ends as failed and the controls come back.
        Enter(scene, "restart");
        // A plain Delete only succeeds on an empty folder; the test file was already asserted
        // gone, and Card0 stays the selected path.
        Directory.Delete(Card0);
        Enter(scene, "start");
        Finish(scene);
        Assert.Equal("Ошибка.", Text(scene, "WorkMode"));
        // A failed run leaves the write label without a speed.
        Assert.Equal("Запись: ", Text(scene, "Write"));
        Enter(scene, "lang");
        Assert.Equal("Error.", Text(scene, "WorkMode"));
    }

    [Fact]
    public void DriveListHoldsTheRootsPresent()
    {
        AppScene scene = Open(Card0, Card1);
        GetPath getPath = scene["Path"].GetComponent<GetPath>();
        Assert.Equal(new[] { "Внутреняя память", "Карта памяти" }, scene["Path"].GetComponent<UIPopupList>().items);
        Assert.Equal(Card0, getPath.PathFiles);
        Enter(scene, "drive 2");
        Assert.Equal(Card1, getPath.PathFiles);
        Assert.Equal("Карта памяти", Text(scene, "PathL"));

        // Card1 is still there, so the new scene lists only the card and selects it.
        Directory.Delete(Card0);
        scene = Open();
        Assert.Equal(new[] { "Карта памяти" }, scene["Path"].GetComponent<UIPopupList>().items);
        Assert.Equal(Card1, scene["Path"].GetComponent<GetPath>().PathFiles);
    }

    [Fact]
    public void NoDriveFoundLeavesStartDead()
    {
        // With no roots, the start button's collider stays disabled, so "start" is accepted but
        // nothing changes.
        AppScene scene = Open();
        Assert.Equal("Память не найдена...", Text(scene, "PathL"));
        Enter(scene, "start");
        Assert.True(scene["Setting"].activeInHierarchy);
        Assert.False(scene["Work"].activeInHierarchy);
    }

    [Fact]
    public void NoDriveFoundInEnglishListsTheMessage()
    {
        // Built without Open so that the language can be set before the first step runs Start.
        AppScene scene = new AppScene();
        scene["Logic"].GetComponent<EditLang>().lang = "eng";
        Engine.Step();
        Assert.Equal(new[] { "Memory not found..." }, scene["Path"].GetComponent<UIPopupList>().items);
        Enter(scene, "start");
        Assert.False(scene["Work"].activeInHierarchy);
    }

    [Fact]
    public void SizePickSetsTheLabelThatTheTestReads()
    {
        AppScene scene = Open(Card0);
        Enter(scene, "size 2");
        Assert.Equal("32 мб", Text(scene, "ListFilesL"));
    }

    [Fact]
    public void BufferPickSetsTheBufferSize()
    {
        AppScene scene = Open(Card0);
        Bufer bufer = scene["BuferSize"].GetComponent<Bufer>();
        Assert.Equal(8192, bufer.BuferSize);
        Enter(scene, "buffer 4");
        Assert.Equal(16384, bufer.BuferSize);
        Assert.Equal("16 Кб", Text(scene, "BuferL"));
    }

    [Fact]
    public void LanguageSwitchesBothWaysKeepingChoicesAndSpeeds()
    {
        AppScene scene = Open(Card0, Card1);
        Enter(scene, "drive 2", "size 1", "buffer 1", "start");
        Finish(scene);
        // Takes the number between "Запись:" and "мб/с" so it can be checked unchanged after each
        // switch.
        string speed = Text(scene, "Write").Split(' ')[1];

        Enter(scene, "lang");
        Assert.Equal("Start", Text(scene, "StartButL"));
        Assert.Equal("Settings", Text(scene, "SettingL"));
        Assert.Equal("Complete.", Text(scene, "WorkMode"));
        Assert.Equal("Write: " + speed + " mb/s", Text(scene, "Write"));
        Assert.Equal("16 mb", Text(scene, "ListFilesL"));
        Assert.Equal("2 Kb", Text(scene, "BuferL"));
        Assert.Equal("Flash card", Text(scene, "PathL"));
        Assert.Equal("eng", scene["LangEditS"].GetComponent<UISprite>().spriteName);

        Enter(scene, "lang");
        Assert.Equal("Старт", Text(scene, "StartButL"));
        Assert.Equal("Завершено.", Text(scene, "WorkMode"));
        Assert.Equal("Запись: " + speed + " мб/с", Text(scene, "Write"));
        Assert.Equal("16 мб", Text(scene, "ListFilesL"));
        Assert.Equal("2 Кб", Text(scene, "BuferL"));
        Assert.Equal("Карта памяти", Text(scene, "PathL"));
        Assert.Equal(Card1, scene["Path"].GetComponent<GetPath>().PathFiles);
    }

    [Fact]
    public void LanguageSwitchWithNoDriveTranslatesTheMessage()
    {
        AppScene scene = Open();
        Enter(scene, "lang");
        Assert.Equal("Memory not found...", Text(scene, "PathL"));
        Assert.Equal("Select the drive:", Text(scene, "SettingSelectLabel"));
        Enter(scene, "lang");
        Assert.Equal("Память не найдена...", Text(scene, "PathL"));
    }

    [Fact]
    public void RestartReturnsToTheSettings()
    {
        AppScene scene = Open(Card0);
        Enter(scene, "size 1", "start");
        Finish(scene);
        Enter(scene, "restart");
        Assert.True(scene["Setting"].activeInHierarchy);
        Assert.True(scene["StartBut"].activeInHierarchy);
        Assert.False(scene["Work"].activeInHierarchy);
        Assert.False(scene["RestartBut"].activeInHierarchy);
        Assert.Equal("Запись: ", Text(scene, "Write"));
    }

    [Fact]
    public void BackAsksBeforeQuitting()
    {
        AppScene scene = Open(Card0, Card1);
        // Files on both roots check that "yes" removes the test file from each drive, not only the
        // selected one.
        File.WriteAllText(Card0 + "TestSpeed.Test", "");
        File.WriteAllText(Card1 + "TestSpeed.Test", "");
        Enter(scene, "back");
        Assert.True(scene["ExitMenu"].activeInHierarchy);
        Enter(scene, "no");
        Assert.False(scene["ExitMenu"].activeInHierarchy);
        Assert.False(Engine.QuitRequested);

        Enter(scene, "back", "yes");
        // Application.Quit only sets this flag; the next test's AppScene resets it through
        // Engine.Clear.
        Assert.True(Engine.QuitRequested);
        Assert.False(File.Exists(Card0 + "TestSpeed.Test"));
        Assert.False(File.Exists(Card1 + "TestSpeed.Test"));
    }
}
