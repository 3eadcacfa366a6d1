/*
 * xUnit tests that drive the menu scene through saved PlayerPrefs values and scripted play
 * commands. They check which levels may start, what sprites the level buttons show, which panel is
 * in view after returning to the menu, and when the menu ad counter rises.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with empty saved values.
    /// </summary>
    public MenuTests() => PlayerPrefs.DeleteAll();

    static MenuManager Menu()
    {
        Program.Open("menu");
        return Object.FindObjectOfType<MenuManager>();
    }

    [Fact]
    public void LevelOpensOnlyUpToOnePastTheLastEndedAndLevelMax()
    {
        PlayerPrefs.SetInt("LevelEnded", 4);
        var loading = Menu().textLoading.GetComponent<Text>();
        // With LevelEnded at 4, level 5 is refused and the scene stays on menu, while level 3
        // loads the game scene.
        GameTests.Play("level 5");
        Assert.Equal("menu", Engine.scene);

        GameTests.Play("level 3");
        Assert.True(loading.enabled);
        Assert.Equal(3, PlayerPrefs.GetInt("LevelCurrent"));
        Assert.Equal("game", Engine.scene);

        // After LevelEnded drops to 0 and the menu reopens, level 2 is refused.
        PlayerPrefs.SetInt("LevelEnded", 0);
        Menu();
        GameTests.Play("level 2");
        Assert.Equal("menu", Engine.scene);
    }

    [Fact]
    public void ButtonsShowLockNextMarkAndSavedRatings()
    {
        PlayerPrefs.SetInt("LevelEnded", 2);
        PlayerPrefs.SetInt("lvl1", 3);
        PlayerPrefs.SetInt("lvl2", 1);
        var menu = Menu();
        string Mark(int button) => menu.lvlButton[button].transform.Find("Image").GetComponent<Image>().sprite.name;
        // Buttons 0 and 1 show the saved ratings 3 and 1, button 2 shows star0, and buttons 3 and
        // 4 show star4.
        Assert.Equal(new[] { "star3", "star1", "star0", "star4", "star4" }, new[] { Mark(0), Mark(1), Mark(2), Mark(3), Mark(4) });
        Assert.Equal("blocked", menu.lvlButton[3].GetComponent<Image>().sprite.name);
        Assert.False(menu.lvlButton[3].transform.Find("Text").GetComponent<Text>().enabled);
    }

    [Fact]
    public void LoadMenulLevelOpensOnTheLevelListAndLoadMenuOnTheMain()
    {
        Program.Open("game");
        GameTests.Play("menulevel");
        var menu = Object.FindObjectOfType<MenuManager>();
        // The panel in view sits at x 0, and the other is parked at x 10000.
        Assert.Equal(0, menu.LevelMenu.anchoredPosition.x);
        Assert.Equal(10000, menu.MainMenu.anchoredPosition.x);

        GameTests.Play("level 1", "menu");
        menu = Object.FindObjectOfType<MenuManager>();
        Assert.Equal(0, menu.MainMenu.anchoredPosition.x);
        Assert.Equal(10000, menu.LevelMenu.anchoredPosition.x);
    }

    [Fact]
    public void MenuAdShowsOnceOnTheThirdVisit()
    {
        PlayerPrefs.SetInt("ADSMENU", 1);
        Program.Open("game");
        GameTests.Play("run 1600", "menu", "level 1");
        // The counter is read after earlier visits, so the next return to the menu must add
        // exactly one.
        int ads = GBNHZshow.Instance.shown;
        GameTests.Play("run 1600", "menu");
        Assert.Equal(ads + 1, GBNHZshow.Instance.shown);

        // A later return to the menu leaves the count unchanged.
        GameTests.Play("level 1", "run 1600", "menu");
        Assert.Equal(ads + 1, GBNHZshow.Instance.shown);
    }
}
