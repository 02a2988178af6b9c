/*
 * Checks the menu scene. Each test builds its own Host, sends taps and waits, and compares the
 * printed state line, which names the scene and the panels and buttons shown. Tests cover panel
 * switching and quitting, paging and locks in the level list, purchases with the store paying or
 * not, loading a level, and a level's starting stock.
 */
using UnityEngine;
using Xunit;

// The engine stand-in is one host, shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The menu, driven through the example's scenes and taps.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// The last line of the trimmed output, which is the state after the last command.
    /// </summary>
    static string Last(string output) => output.TrimEnd().Split('\n')[^1];

    [Fact]
    public void MenuSwitchesPanels()
    {
        var host = new Host();
        Assert.Equal("[Menu] showing: MenuPanel Play Exit", host.State());
        Assert.StartsWith("[Menu] showing: LevelSelectionPanel Back", Last(host.Do("click Play")));
        Assert.Equal("[Menu] showing: MenuPanel Play Exit", Last(host.Do("click Back")));
        Assert.Equal("[Menu] showing: ExitPanel ExitYes ExitNo", Last(host.Do("click Exit")));
        Assert.Equal("[Menu] showing: MenuPanel Play Exit", Last(host.Do("click ExitNo")));
        // ExitYes is not among the shown buttons here, and this tap must not quit. Only after Exit
        // shows the panel again does ExitYes quit.
        host.Do("click ExitYes");
        Assert.False(Engine.HasQuit);
        host.Do("click Exit");
        host.Do("click ExitYes");
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void LevelSelectionWrapsPagesAndLocksUnwonLevels()
    {
        var host = new Host();
        // The list has three pages and wraps both ways: Previous from page 1 goes to page 3, and
        // Next from page 3 goes to page 1. Unwon levels show a lock.
        Assert.EndsWith("NoAds UnlockAll Page1 Level1", Last(host.Do("click Play")));
        Assert.EndsWith("Page3 Level3 Lock3", Last(host.Do("click Previous")));
        Assert.EndsWith("Page1 Level1", Last(host.Do("click Next")));
        Assert.EndsWith("Page2 Level2 Lock2", Last(host.Do("click Next")));
    }

    [Fact]
    public void PurchasesAnswerUnpaidUnlessTheStorePays()
    {
        var host = new Host();
        host.Do("click Play");
        Assert.Contains("store: NoAds not paid", host.Do("click NoAds"));
        Assert.Contains("store: UnlockAll not paid", host.Do("click UnlockAll"));
        host.Do("click Back");
        Assert.EndsWith("NoAds UnlockAll Page1 Level1", Last(host.Do("click Play")));
        Assert.EndsWith("Page2 Level2 Lock2", Last(host.Do("click Next")));

        // answerPaid is static, so the finally sets it back even if a tap throws, and later tests
        // get unpaid answers.
        Purchaser.answerPaid = true;
        try
        {
            host.Do("click NoAds");
            host.Do("click UnlockAll");
        }
        finally
        {
            Purchaser.answerPaid = false;
        }
        host.Do("click Back");
        // After paying, the purchase buttons are gone from the list and Level2 has no lock.
        // Choosing Level2 then prints no ad line.
        Assert.EndsWith("showing: LevelSelectionPanel Back Previous Next Page2 Level2", Last(host.Do("click Play")));
        Assert.DoesNotContain("ad:", host.Do("click Level2"));
        Assert.StartsWith("[Level2]", Last(host.Do("wait 0.1")));
    }

    [Fact]
    public void ChoosingAnOpenLevelLoadsItAndALockedOneDoesNothing()
    {
        var host = new Host();
        host.Do("click Play");
        host.Do("click Next");
        // Tapping a locked level prints only the unchanged state.
        Assert.Equal("[Menu] showing: LevelSelectionPanel Back Previous Next NoAds UnlockAll Page2 Level2 Lock2\n", host.Do("click Level2"));
        host.Do("click Previous");
        var output = host.Do("click Level1");
        // An open level shows an interstitial and the loading panel, and it is loaded after 0.1 s,
        // by which time the spinner's z angle reads 1.5.
        Assert.Contains("ad: interstitial shows", output);
        Assert.Equal("[Menu] showing: LoadingPanel Spinner", Last(output));
        // Taken while the loading panel is showing, before the scene changes.
        var spinner = host.Find("Spinner").transform;
        Assert.StartsWith("[Level1]", Last(host.Do("wait 0.1")));
        Assert.Equal(1.5f, spinner.rotation.eulerAngles.z, 3);
    }

    [Fact]
    public void ALevelStartsWithItsStockEnemiesAndPrompts()
    {
        var host = new Host();
        host.Do("click Play");
        host.Do("click Level1");
        var state = Last(host.Do("wait 0.1"));
        Assert.StartsWith("[Level1] showing: HUD ", state);
        // Level1 starts with one bomb of each type, two enemies and the camera at 0. Its holders
        // sit at x -10 and 10, and the second sound is playing.
        Assert.Contains("PressButton1 | bombs 1 1 1 | enemies 2 | camera x 0.00", state);
        Assert.NotNull(Object.FindObjectOfType<GameManager>().Bg.sprite);
        Assert.Equal(new Vector3(-10, 3.5f, 0), host.Find("LeftHolder").transform.position);
        Assert.Equal(new Vector3(10, 3.5f, 0), host.Find("RightHolder").transform.position);
        Assert.True(SoundControl._soundControl.sounds[1].isPlaying);

        // Loaded directly, Level3 starts with two of each bomb and three enemies.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Level3");
        state = Last(host.Do("wait 0.1"));
        Assert.EndsWith("Pause | bombs 2 2 2 | enemies 3 | camera x 0.00", state);
    }
}
