/*
 * Checks level play end to end. Each test loads Level1 through the menu, then sends text commands
 * (clicks, waits, pushes, hits, touches) to a Host and asserts on the printed state lines and on
 * the live objects it finds. Helpers build the common command runs, such as launching a bomb and
 * then throwing it, and parse the printed output, where the last line is the current state.
 * Assertions also read GameManager fields and engine objects directly, so they check both what is
 * shown and what is kept.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Level play, driven through the example's scenes, taps and collisions on Level1, whose
/// stock is one bomb of each type against two stickmen.
/// </summary>
public class LevelTests
{
    /// <summary>
    /// xUnit makes a new instance of the class for each test, so each test gets its own Host and
    /// its own setup run.
    /// </summary>
    readonly Host host = new Host();
    /// <summary>
    /// Looked up on every use rather than stored, so after a restart or a new scene it returns the
    /// manager that is live then. FindObjectOfType skips disabled behaviours and inactive objects.
    /// </summary>
    GameManager manager => Object.FindObjectOfType<GameManager>();

    /// <summary>
    /// Runs before each test. It opens the level list, picks Level1 and waits, so tests start with
    /// Level1 showing its HUD, all bombs in stock and the camera at x 0.
    /// </summary>
    public LevelTests()
    {
        Do("click Play", "click Level1", "wait 0.1");
    }

    /// <summary>
    /// Follows the commands; returns all that they printed.
    /// </summary>
    string Do(params string[] commands) => string.Concat(commands.Select(host.Do));

    /// <summary>
    /// Trailing newlines are trimmed first, so for output "a\nb\n" the result is "b", the state
    /// printed after the last command.
    /// </summary>
    static string Last(string output) => output.TrimEnd().Split('\n')[^1];
    /// <summary>
    /// Counts only whole lines equal to the text, so a line that merely contains it does not count.
    /// </summary>
    static int Count(string output, string line) => output.Split('\n').Count(l => l == line);
    /// <summary>
    /// GameObject.Find skips inactive objects, and a destroyed object compares equal to null, so
    /// both a removed object and a deactivated one count as gone.
    /// </summary>
    static bool Gone(string name) => GameObject.Find(name) == null;

    /// <summary>
    /// Picks bomb type 1, 2 or 3, moves the camera left and launches from the left holder. The bomb
    /// then hangs kinematic until Hang.
    /// </summary>
    string Launch(int type) => Do("click Bomb" + type, "click MoveLeft", "click LaunchLeft", "wait 0.1");
    /// <summary>
    /// Adds the swing and the let-go, so the bomb is in flight when this returns.
    /// </summary>
    string Throw(int type) => Launch(type) + Do("click Hang", "click Release");

    [Fact]
    public void CameraEasesToEachPositionAndHidesItsOwnButton()
    {
        // Each camera position drops its own move button from the shown list. The positions are x
        // -10, 10 and 0, checked within 0.1 after a second of easing.
        Assert.Contains("MoveButtons MoveCenter MoveRight BombButtons", Last(Do("click MoveLeft", "wait 1")));
        Assert.Equal(-10, manager.thisCamera.position.x, 0.1);
        Assert.Contains("MoveButtons MoveLeft MoveCenter BombButtons", Last(Do("click MoveRight", "wait 1")));
        Assert.Equal(10, manager.thisCamera.position.x, 0.1);
        Assert.Contains("MoveButtons MoveLeft MoveRight BombButtons", Last(Do("click MoveCenter", "wait 1")));
        Assert.Equal(0, manager.thisCamera.position.x, 0.1);
    }

    [Fact]
    public void LaunchingSpendsOneBombOfTheChosenTypeAtTheHolder()
    {
        Assert.Contains("Bomb1 Select1 Bomb2 Bomb3 LaunchLeft LaunchRight", Last(Do("click Bomb1")));
        Assert.Contains("Hang Pause", Last(Do("click MoveLeft", "click LaunchLeft", "wait 0.1")));
        var bomb = host.Find("Bomb(Clone)");
        Assert.Equal(BombType.SimpleBomb, bomb.GetComponent<Bomb>().bombType);
        // With the camera left the bomb sits at x -20. Moving the camera right carries it to x 20,
        // tied by its joint to the right holder at (10, 3.5).
        Assert.Equal(new Vector3(-20, 3.5f, 0), bomb.transform.position);
        Assert.Contains("bombs 0 1 1", Last(Do("click MoveRight")));
        Assert.Equal(new Vector3(20, 3.5f, 0), bomb.transform.position);
        Assert.Equal(new Vector2(10, 3.5f), bomb.GetComponent<DistanceJoint2D>().connectedAnchor);
        // A second launch call while a bomb hangs must make no second bomb and spend nothing more,
        // so the type-1 count stays at 0.
        Object.FindObjectOfType<OnMouse>().RightLaunchButton();
        Assert.Single(Engine.Objects(), g => g.name == "Bomb(Clone)");
        Assert.Equal(0, manager.currentFirstBombs);

        // Once the thrown bomb has ended, type 1 has none left. Its button is disabled, and a tap
        // on it does not select that type.
        Do("click Hang", "click Release", "wait 4.1");
        Assert.False(Object.FindObjectOfType<OnMouse>().Bomb1.GetComponent<UnityEngine.UI.Button>().enabled);
        Do("click Bomb1");
        Assert.False(manager.FirstBomb);
    }

    [Fact]
    public void HangSwingsAndReleaseThrowsAlongTheSwing()
    {
        Launch(1);
        var bomb = host.Find("Bomb(Clone)");
        var body = bomb.GetComponent<Rigidbody2D>();
        // A launched bomb hangs kinematic, and Hang turns it dynamic so it can swing. Its rope
        // starts at the left holder.
        Assert.Equal(RigidbodyType2D.Kinematic, body.bodyType);
        Assert.Contains("Release Pause", Last(Do("click Hang")));
        Assert.Equal(RigidbodyType2D.Dynamic, body.bodyType);
        var rope = bomb.GetComponent<LineRenderer>();
        Assert.Equal(new Vector3(-10, 3.5f, 0), rope.GetPosition(0));
        // A push of 3 along x shows, after 0.1 s, as a first aim-path segment 3 units long in x,
        // checked to 3 decimals.
        Do("push Bomb(Clone) 3 0", "wait 0.1");
        var path = bomb.transform.GetChild(0).GetComponent<LineRenderer>();
        Assert.Equal(3, path.GetPosition(1).x - path.GetPosition(0).x, 3);

        var output = Do("click Release");
        Assert.Contains("sound Throw plays", output);
        Assert.Contains("Waiting", Last(output));
        // Traced: 400 / 60 is about 6.667, so 3 × 7.667 gives an x velocity of about 23.0, checked
        // to 3 decimals.
        Assert.Equal(3 * (1 + 400 / 60f), body.velocity.x, 3);
        // After release the rope and the aim path are hidden, and 0.1 s later the camera's x
        // matches the bomb's x exactly.
        Assert.False(rope.enabled);
        Assert.False(path.gameObject.activeInHierarchy);
        Do("wait 0.1");
        Assert.Equal(bomb.transform.position.x, manager.thisCamera.position.x);
    }

    [Fact]
    public void SimpleBombKillsThePartItHitsAndBreaksGlass()
    {
        Throw(1);
        // Hitting each part of Stickman1 removes both parts, and the enemy count drops from 2 to
        // 1.
        Do("hit Bomb(Clone) Stickman1Head", "hit Bomb(Clone) Stickman1Body");
        Assert.Contains("enemies 1", Last(Do("wait 0.1")));
        Assert.True(Gone("Stickman1Head") && Gone("Stickman1Body"));
        // Glass hit by a simple bomb plays the shatter sound and is removed.
        Assert.Contains("sound Shatter plays", Do("hit Bomb(Clone) Glass", "wait 0.1"));
        Assert.True(Gone("Glass"));
    }

    [Fact]
    public void ExplosiveBombArmsOnAnyHitBlastsStickmenAndBreaksOnAWall()
    {
        Throw(2);
        // A touch before the bomb has hit anything leaves the head in place. After the hit on
        // Wood, the same touches kill Stickman1.
        Do("touch Bomb(Clone) Stickman1Head", "hit Bomb(Clone) Wood");
        Assert.False(Gone("Stickman1Head"));
        Do("touch Bomb(Clone) Stickman1Head", "touch Bomb(Clone) Stickman1Body");
        Assert.Contains("enemies 1", Last(Do("wait 0.1")));
        // Striking the wall spawns a brick effect of 10 particles, and the bomb is removed 0.1 s
        // later.
        Do("hit Bomb(Clone) Wall");
        Assert.Equal(10, host.Find("Brickeffects(Clone)").GetComponent<ParticleSystem>().particleCount);
        Do("wait 0.1");
        Assert.True(Gone("Bomb(Clone)"));
    }

    [Fact]
    public void FireBombLightsTheFirstWoodOnceLandedAndTheWoodBurnsAway()
    {
        Throw(3);
        // Before the bomb has hit anything, touching Wood lights nothing. After the hit on Crate,
        // the same touch does.
        Do("touch Bomb(Clone) Wood");
        Assert.Null(host.Find("Wood").GetComponent<BurnEffect>());
        Do("hit Bomb(Clone) Crate", "touch Bomb(Clone) Wood");
        var fire = host.Find("Fire(Clone)");
        // The fire is parented to the wood it lit, with a shape radius of 2.
        Assert.Equal("Wood", fire.transform.parent.name);
        Assert.Equal(2, fire.GetComponent<ParticleSystem>().shape.radius);
        // The bomb goes at once, but the wood burns on and is removed along with its fire within 3
        // more seconds.
        Do("wait 0.1");
        Assert.True(Gone("Bomb(Clone)"));
        Assert.False(Gone("Wood"));
        Do("wait 3");
        Assert.True(Gone("Wood") && Gone("Fire(Clone)"));
    }

    [Fact]
    public void CrateAndBladeKillStickmenAndBreakGlassOnlyWhenFastEnough()
    {
        // The two crate pushes have lengths of about 2.42 and 2.92. After the first, neither the
        // head nor the glass goes; after the second, the head does.
        Do("push Crate 1.5 1.9", "wait 0.1", "hit Crate Stickman1Head", "hit Crate Glass");
        Assert.False(Gone("Stickman1Head") || Gone("Glass"));
        Do("push Crate 1.5 -2.5", "wait 0.1", "hit Crate Stickman1Head", "wait 0.1");
        Assert.True(Gone("Stickman1Head"));

        // The blade breaks glass only after a push of 10 in its third component, and a push of -10
        // after a restart breaks the restored glass too. Stickman2's head goes on a hit with no
        // push at all.
        Do("hit Blade Glass", "wait 0.1");
        Assert.False(Gone("Glass"));
        Do("hit Blade Stickman2Head", "push Blade 0 0 10", "hit Blade Glass", "wait 0.1");
        Assert.True(Gone("Stickman2Head") && Gone("Glass"));
        Do("click Pause", "click Restart", "wait 0.1", "push Blade 0 0 -10", "hit Blade Glass", "wait 0.1");
        Assert.True(Gone("Glass"));
    }

    [Fact]
    public void GlassBreaksWhenFastAndTheBorderRemovesWhatReachesIt()
    {
        // A push of (4, 0) into the wall leaves the glass, while the longer (0, -6) breaks it.
        Do("push Glass 4 0", "wait 0.1", "hit Glass Wall", "wait 0.1");
        Assert.False(Gone("Glass"));
        Do("push Glass 0 -6", "wait 0.1", "hit Glass Wall", "wait 0.1");
        Assert.True(Gone("Glass"));

        Throw(1);
        // The border removes whatever hits it. A bomb reaching it also sets bombUsed, and losing
        // Stickman1's parts drops the count to 1.
        Assert.Contains("enemies 1", Last(Do("hit Border Wood", "hit Border Stickman1Head", "hit Border Stickman1Body", "hit Border Bomb(Clone)", "wait 0.1")));
        Assert.True(Gone("Wood") && Gone("Stickman1Head") && Gone("Bomb(Clone)"));
        Assert.True(manager.bombUsed);
    }

    [Fact]
    public void ABombEndsByItselfAndTheNextOneCanBeLaunched()
    {
        Throw(1);
        Do("wait 0.1");
        // A bomb in flight is tracked. About 4 s later it ends by itself, the wait state clears,
        // and neither TrackBomb nor FirstBomb stays set.
        Assert.True(manager.TrackBomb);
        Assert.DoesNotContain("Waiting", Last(Do("wait 4")));
        Assert.True(Gone("Bomb(Clone)"));
        Assert.False(manager.TrackBomb || manager.FirstBomb);

        Throw(2);
        // An explosive bomb left alone turns its point effector on 4.05 s after release. It is
        // removed within the next 0.1 s, while its explosion effect stays.
        Do("wait 4.05");
        Assert.True(host.Find("Bomb(Clone)").GetComponent<PointEffector2D>().enabled);
        Do("wait 0.1");
        Assert.True(Gone("Bomb(Clone)"));
        Assert.False(Gone("ExplosionEffect(Clone)"));
    }

    [Fact]
    public void WinningShowsTheWinOnceAndOpensTheNextLevel()
    {
        Throw(2);
        // The explosive bomb, armed by the wood hit, kills both stickmen by touch. The HUD is gone
        // 0.1 s later, and over the next 3 s the win panel appears with exactly one win sound, one
        // interstitial and one music stop.
        Do("hit Bomb(Clone) Wood", "touch Bomb(Clone) Stickman1Head");
        Assert.DoesNotContain("HUD", Last(Do("touch Bomb(Clone) Stickman2Head", "wait 0.1")));
        var output = Do("wait 1", "wait 2");
        Assert.Contains("WinPanel", Last(output));
        Assert.Equal(1, Count(output, "sound Win plays"));
        Assert.Equal(1, Count(output, "ad: interstitial shows"));
        Assert.Equal(1, Count(output, "sound Music stops"));

        // Next level opens Level2. Back in the menu, the list's second page shows Level2 without
        // its lock.
        Assert.StartsWith("[Level2]", Last(Do("click NextLevel", "wait 0.1")));
        Do("click Pause", "click Home", "wait 0.1", "click Play");
        Assert.EndsWith("Page2 Level2", Last(Do("click Next")));
    }

    [Fact]
    public void LosingWaitsForTheLastBombAndShowsOneInterstitial()
    {
        // The third and last bomb first hangs, then flies. The lose panel waits until that bomb
        // ends, about 4 s after release, and then shows with a single interstitial.
        Throw(1);
        Do("wait 4.1");
        Throw(2);
        Do("hit Bomb(Clone) Wall", "wait 0.1");
        Launch(3);
        Do("click Hang");
        Assert.DoesNotContain("LosePanel", Last(Do("wait 1")));
        Do("click Release");
        Assert.DoesNotContain("LosePanel", Last(Do("wait 1")));
        var output = Do("wait 3.1", "wait 1");
        Assert.Contains("LosePanel Restart Home", Last(output));
        Assert.Equal(1, Count(output, "ad: interstitial shows"));
    }

    [Fact]
    public void PauseStopsTimeAndResumeRestartsIt()
    {
        // Pausing sets the time scale to 0, and resuming sets it back to 1.
        Assert.StartsWith("[Level1] showing: PauseUI Resume Restart Home |", Last(Do("click Pause")));
        Assert.Equal(0, Time.timeScale);
        Assert.StartsWith("[Level1] showing: HUD", Last(Do("click Resume")));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RestartShowsAnAdEveryFourthTimeAndHomeKeepsTheSharedPlayers()
    {
        // Kept before the restarts, to check that the same instances survive every scene load.
        var sounds = SoundControl._soundControl;
        var ads = AdMobManager._AdMobInstance;
        for (int i = 1; i <= 4; i++)
        {
            var output = Do("click Pause", "click Restart", "wait 0.1");
            Assert.StartsWith("[Level1] showing: HUD", Last(output));
            // Only the fourth restart shows an interstitial.
            Assert.Equal(i == 4 ? 1 : 0, Count(output, "ad: interstitial shows"));
        }
        // A fifth restart, then Home: the menu shows, the shared players are the same objects as
        // before, and ReSetcount reads 1.
        Do("click Pause", "click Restart", "wait 0.1", "click Pause", "click Home", "wait 0.1");
        Assert.Equal("[Menu] showing: MenuPanel Play Exit", host.State());
        Assert.Same(sounds, SoundControl._soundControl);
        Assert.Same(ads, AdMobManager._AdMobInstance);
        Assert.Equal(1, ads.ReSetcount);
    }
}
