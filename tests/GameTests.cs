/*
 * Drives whole game scenes through Program.Do commands, as the console would, and checks the scene
 * objects and PlayerPrefs after each step. Each test starts from cleared prefs and a random
 * generator seeded with 7, so bot moves repeat from run to run. Engine, Time, the static bot flags
 * and the ad counter are statics shared by every test. For that reason tests run one at a time,
 * read the ad count as a difference, and open a fresh game scene through Game.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test opens a scene that the example builds and plays it through the example's commands.
public class GameTests
{
    public GameTests()
    {
        // Clears prefs only in memory; nothing reaches the file unless Save runs, and no test here
        // calls it.
        PlayerPrefs.DeleteAll();
        Random.InitState(7);
    }

    /// <summary>
    /// Fails on the first command that Do rejects, naming that command in the message.
    /// </summary>
    internal static void Play(params string[] commands)
    {
        foreach (var command in commands)
            Assert.True(Program.Do(command), command);
    }

    /// <summary>
    /// Open builds the scene and runs its first frames, so the returned ControlCam has already had
    /// Awake and Start.
    /// </summary>
    static ControlCam Game(params string[] commands)
    {
        Program.Open("game");
        Play(commands);
        return Object.FindObjectOfType<ControlCam>();
    }

    static int Ads => GBNHZshow.Instance.shown;

    static botcontroller Bot(ControlCam cc, int index) => cc.enemy[index].GetComponent<botcontroller>();

    [Fact]
    public void NightStartsFrozenAndStartGameUnfreezesWithFullPower()
    {
        var cc = Game();
        Assert.Equal(0, Time.timeScale);
        Assert.True(cc.nextBtn.activeSelf);

        Play("start");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, cc.gameMode);
        Assert.Equal(1f, cc.energy.fillAmount);
        Assert.True(cc.cam[2].activeSelf);
        Assert.False(cc.nextBtn.activeSelf);
    }

    [Fact]
    public void CamShowsOneViewForPowerIsRefusedWithoutAndAsksAnAdAtFortyTaps()
    {
        var cc = Game("start", "cam 0");
        Assert.Equal(0, cc.activCam);
        Assert.Equal(new[] { true, false, false, false }, System.Array.ConvertAll(cc.cam, view => view.activeSelf));
        // One tap costs half of deltaEnergy: 1 - 0.005 / 2 = 0.9975, compared to five decimals.
        Assert.Equal(1 - cc.deltaEnergy / 2, cc.energy.fillAmount, 5);

        int ads = Ads;
        // Taps 2 to 40 are the 39 after the first, so the fortieth tap raises the ad count by
        // exactly one.
        for (int tap = 2; tap <= 40; tap++)
            Play("cam 1");
        Assert.Equal(ads + 1, Ads);

        // With no power the tap is refused and view 1 stays the active one.
        cc.energy.fillAmount = 0;
        Play("cam 0");
        Assert.Equal(1, cc.activCam);
    }

    [Fact]
    public void LightTogglesTheShownSpotWhichDrainsEveryHundredFrames()
    {
        var cc = Game("start", "cam 0", "light");
        Assert.True(cc.spot[0].activeSelf);
        float power = cc.energy.fillAmount;
        Play("run 100");
        // A lit spot drains deltaEnergy once per 100 frames: 0.005 below the level read after
        // lighting.
        Assert.Equal(power - cc.deltaEnergy, cc.energy.fillAmount, 5);

        Play("light");
        Assert.False(cc.spot[0].activeSelf);
    }

    [Fact]
    public void DoorsToggleTakeTheirPlaceDrainAndShowInTheOfficeOnly()
    {
        var cc = Game("start", "door R");
        Assert.True(cc.closeR);
        Assert.True(cc.doorRight.IsPlaying("closedoor"));
        Assert.True(cc.DoorRPlace.place);
        Assert.True(cc.doorR.activeSelf);
        float power = cc.energy.fillAmount;
        Play("run 100");
        // A shut door drains twice as fast, 0.01 per 100 frames.
        Assert.Equal(power - cc.deltaEnergy * 2, cc.energy.fillAmount, 5);

        Play("door R", "door L", "cam 0");
        Assert.False(cc.closeR);
        Assert.True(cc.doorRight.IsPlaying("opendoor"));
        Assert.False(cc.DoorRPlace.place);
        Assert.True(cc.DoorLPlace.place);
        Assert.False(cc.doorL.activeSelf);
    }

    [Fact]
    public void ClockEndsTheNightAtMorningAndNightSevenWins()
    {
        // The start click's frame plus 1249 make 1250 frames, 25 s on the 0.02 s clock, which the
        // clock shows as 1 am.
        var cc = Game("start", "run 1249");
        Assert.Equal("1 am", cc.time.text);

        Play("run 7750", "door R", "light");
        var ghost = Bot(cc, 0);
        // Puts the ghost on zone 1's hidden point (8, -3) just before morning, to check that
        // morning sends it back to its spawn point and zone 0.
        ghost.CurZone = 1;
        ghost.transform.position = new Vector3(8, 0, -3);
        Play("run 1000");
        Assert.Equal("8 am", cc.time.text);
        Assert.Equal(0, Time.timeScale);
        Assert.False(cc.closeR);
        Assert.False(cc.spot[2].activeSelf);
        Assert.True(cc.nextBtn.activeSelf);
        Assert.Equal(cc.enemyPos[0], cc.enemy[0].transform.position);
        Assert.Equal(0, ghost.CurZone);
        Assert.False(cc.Win.activeSelf);

        // With gameMode set to 6 before start and a timer far past the night's length, the next
        // frame ends the night with the Win screen shown.
        cc.gameMode = 6;
        Play("start");
        cc.timer = 10000;
        Play("run 1");
        Assert.True(cc.Win.activeSelf);
    }

    [Fact]
    public void PowerOutShowsLoseEnergyThenReviveGivesSomePowerAndTheNextOutLoses()
    {
        var cc = Game("start", "cam 0", "light", "run 1001", "cam 1", "light", "cam 2");
        // Lights spot 0, lets both bots spawn (1001 frames pass both spawn counts, 500 and 1000)
        // and leaves spot 1 lit; then empty power and 300 frames bring the screamer view with the
        // power-out screen rather than Lose.
        cc.energy.fillAmount = 0;
        Play("run 300");
        Assert.True(cc.cam[3].activeSelf);
        Assert.True(cc.LoseEnergy.activeSelf);
        Assert.False(cc.Lose.activeSelf);

        Play("revive");
        Assert.Equal(new[] { false, false, false, false }, System.Array.ConvertAll(cc.spot, spot => spot.activeSelf));
        Assert.Equal(0.15f, cc.energy.fillAmount);
        Assert.Equal(2, cc.activCam);
        Assert.True(cc.cam[2].activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(cc.enemyPos[1], cc.enemy[1].transform.position);
        Assert.Equal(0, Bot(cc, 1).CurZone);

        // A second power-out after a revive ends in Lose and asks one ad.
        int ads = Ads;
        cc.energy.fillAmount = 0;
        Play("run 300");
        Assert.True(cc.Lose.activeSelf);
        Assert.Equal(ads + 1, Ads);
    }

    [Fact]
    public void SpawnerTurnsItsBotOn()
    {
        // 501 frames pass the ghost spawner's count of 500 set in Scenes; the knight's is 1000.
        var cc = Game("start", "run 501");
        Assert.True(cc.enemy[0].activeSelf);
        Assert.False(cc.botspawn[0].activeSelf);
    }

    [Fact]
    public void UnseenBotMovesSeenBotStaysAndGhostKeepsOffAClosedDoor()
    {
        var cc = Game("start", "run 1001", "cam 0", "cam 1", "run 1000");
        Assert.Equal(cc.enemyPos[0], cc.enemy[0].transform.position);
        Assert.False(Bot(cc, 0).isActive);

        var knightAt = cc.enemy[1].transform.position;
        // Back in the office for 401 frames, the knight, no longer watched through view 1, leaves
        // where it stood.
        Play("cam 2", "run 401");
        Assert.NotEqual(knightAt, cc.enemy[1].transform.position);

        // The ghost next to the right door, in its last zone, free to move.
        cc = Game("start", "run 501");
        var ghost = Bot(cc, 0);
        // GetComponentsInChildren<Transform> lists the zone's own Transform first, so [2] is zone
        // 1's second point, (8, -3) for the ghost.
        ghost.transform.position = ghost.WPzone[1].GetComponentsInChildren<Transform>()[2].position;
        ghost.CurZone = 2;
        // WP likewise starts with the last zone's root, followed by its one point, (2, 0) for the
        // ghost.
        ghost.WP = ghost.WPzone[2].GetComponentsInChildren<Transform>();
        ghost.isActive = true;
        // With the right door shut for 1000 frames the ghost never stands on the door's place;
        // once the door reopens it gets there within 450.
        Play("door R", "run 1000");
        Assert.NotEqual(cc.DoorRPlace.transform.position, ghost.transform.position);

        Play("door R", "run 450");
        Assert.Equal(cc.DoorRPlace.transform.position, ghost.transform.position);
    }

    [Fact]
    public void LitSpotSendsABotBackAZone()
    {
        var cc = Game("start", "run 501");
        var ghost = Bot(cc, 0);
        ghost.CurZone = 1;
        ghost.transform.position = new Vector3(8, 0, 3);
        // Spot 0 sits at (14, 3) with radius 7 and the ghost at (8, 3) with radius 0.5: they are 6
        // apart, under 7.5, so lighting the spot touches the ghost, which drops a zone and clears
        // the flag set here by hand.
        Activebot.ghost = true;
        Play("cam 0", "light");
        Assert.Equal(0, ghost.CurZone);
        Assert.False(Activebot.ghost);
    }

    [Fact]
    public void BotReachingAnOpenDoorShowsItsHeadThenLose()
    {
        // Watching view 1 and then returning to the office leaves the knight unwatched for 1500
        // frames, enough to reach the left door's place while that door is open.
        var cc = Game("start", "run 1001", "cam 1", "cam 2");
        int ads = Ads;
        Play("run 1500");
        Assert.Equal(cc.DoorLPlace.transform.position, cc.enemy[1].transform.position);
        Assert.True(cc.cam[3].GetComponent<screamer>().scremhead[1].activeSelf);
        Assert.True(cc.Lose.activeSelf);
        Assert.True(ads < Ads);
    }

    [Fact]
    public void ThirdPauseThirtySecondsAfterTheLastAdAsksAnAd()
    {
        // Two pause cycles, then 1600 frames (32 s on the clock), so the third pause asks one ad.
        var cc = Game("start", "pause", "play", "pause", "play", "run 1600");
        int ads = Ads;
        Play("pause");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(ads + 1, Ads);

        // Three more pauses soon after that ad ask none.
        Play("play", "pause", "play", "pause", "play", "pause");
        Assert.Equal(ads + 1, Ads);
    }

    [Fact]
    public void RestartAndMenuLoadTheirScenesWithProgressSaved()
    {
        // The current level is 1, so winning records level 1 as ended before restart reloads the
        // game scene.
        PlayerPrefs.SetInt("LevelCurrent", 1);
        var cc = Game("start", "win");
        Play("restart");
        Assert.Equal("game", Engine.scene);
        Assert.NotSame(cc, Object.FindObjectOfType<ControlCam>());
        Assert.Equal(1, PlayerPrefs.GetInt("LevelEnded"));

        Play("menu");
        Assert.Equal("menu", Engine.scene);
        Assert.Equal(1, Object.FindObjectOfType<MenuManager>().playerInfo.LevelEnded);
    }

    [Fact]
    public void WinKeepsTheHigherRatingAndLoseShowsItsScreen()
    {
        PlayerPrefs.SetInt("LevelCurrent", 1);
        var cc = Game();
        var manager = Object.FindObjectOfType<GameManager>();
        // Winning with rating 2 and then 1 keeps 2 under lvl1, while the win screen shows the
        // latest rating's sprite: star1 of the four built as star0 to star3.
        manager.playerInfo.Star = 2;
        Play("win");
        manager.playerInfo.Star = 1;
        Play("win");
        Assert.Equal(2, PlayerPrefs.GetInt("lvl1"));
        Assert.Equal(1, manager.playerInfo.LevelEnded);
        Assert.Equal("star1", manager.screenWin.transform.Find("Image").GetComponent<Image>().sprite.name);
        Assert.False(manager.screenGame.activeSelf);

        Play("lose");
        Assert.True(manager.screenLose.activeSelf);
    }

    [Fact]
    public void AmbienceFlashesAButtonFlickersALightAndKeepsOneSoundOn()
    {
        Game("start");
        var flicker = Object.FindObjectOfType<lightsOnOff>().GetComponent<Light>();
        bool lit = false;
        // Checks each of 2500 frames, since the flicker light may be on only briefly.
        for (int frame = 0; frame < 2500; frame++)
        {
            Play("run 1");
            lit |= flicker.enabled;
        }
        Assert.True(lit);
        // At least one camera button's normal color has red at 1, and exactly one sound object
        // stays active.
        Assert.Contains(Object.FindObjectOfType<colorchange>().cam, button => button.colors.normalColor.r == 1);
        Assert.Single(Object.FindObjectOfType<rndsound>().sound, sound => sound.activeSelf);
    }
}
