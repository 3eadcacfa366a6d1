// The start: opens the menu, then reads one command a line, turns it into the click that the scene's
// button would make (followed by a frame), and prints a status line.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Opens the menu scene, then runs each input line through Do and prints the status after it;
    /// Do's false return is the only way an unknown command is reported.
    /// </summary>
    public static void Main()
    {
        Open("menu");
        Console.WriteLine(Status());
        // Stops at end of input (ReadLine gives null) or at a line that is "quit" once surrounding
        // spaces are trimmed; "quit" itself never reaches Do.
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
        {
            if (!Do(line))
                Console.WriteLine("unknown command: " + line);
            Console.WriteLine(Status());
        }
        // Values set through PlayerPrefs during play are written out here, once, after the loop.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Register must come before the first Frame, because LoadLevel only records the scene name and
    /// the frame that ends by building it looks the builder up in Engine.scenes. The first Frame
    /// builds the scene; the second runs Awake and Start of its new behaviours, so the scene is
    /// live when Open returns.
    /// </summary>
    public static void Open(string scene)
    {
        Scenes.Register();
        Application.LoadLevel(scene);
        Engine.Frame();
        Engine.Frame();
    }

    public static bool Do(string line)
    {
        // Extra spaces are dropped, so "cam  1" splits into two words; words after the second are
        // ignored.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault(), argument = words.Skip(1).FirstOrDefault();
        // number is false with no argument (TryParse of null fails) or a negative one, so "cam -1"
        // matches no arm.
        bool number = int.TryParse(argument, out int n) && n >= 0;
        // Each of these is null when the current scene lacks it; a menu arm uses only menu, so a
        // menu command never dereferences cc or manager.
        var cc = Object.FindObjectOfType<ControlCam>();
        var manager = Object.FindObjectOfType<GameManager>();
        var menu = Object.FindObjectOfType<MenuManager>();
        // A "run" command only advances frames, in any scene, and makes no click.
        if (command == "run" && number)
        {
            for (int i = 0; i < n; i++)
                Engine.Frame();
            return true;
        }
        // Arms with a null argument accept only a bare command, so "start now" returns false. A
        // method group such as cc.StartGame is bound when its arm is chosen. The cam guard refuses
        // the last view: with the four views built, cam 0 to 2 pass and cam 3 does not.
        Action click = (Engine.scene, command, argument) switch
        {
            ("menu", "level", _) when number => () => menu.LoadLevel(n),
            ("menu", "show", "main") => () => menu.ShowPanel(menu.MainMenu),
            ("menu", "show", "levels") => () => menu.ShowPanel(menu.LevelMenu),
            ("menu", "hide", "main") => () => menu.HidePanel(menu.MainMenu),
            ("menu", "hide", "levels") => () => menu.HidePanel(menu.LevelMenu),
            ("game", "start", null) => cc.StartGame,
            ("game", "cam", _) when number && n < cc.cam.Length - 1 => () => cc.Cam(n),
            ("game", "light", null) => cc.light,
            ("game", "door", "L") => cc.openDoorL,
            ("game", "door", "R") => cc.openDoorR,
            ("game", "revive", null) => cc.Revive,
            ("game", "pause", null) => () => manager.ChangeState("Pause"),
            ("game", "play", null) => () => manager.ChangeState("Play"),
            ("game", "restart", null) => manager.LevelRestart,
            ("game", "menu", null) => manager.LoadMenu,
            ("game", "menulevel", null) => manager.LoadMenulLevel,
            ("game", "win", null) => manager.Win,
            ("game", "lose", null) => manager.Lose,
            _ => null
        };
        // A command with no matching arm is rejected without running a frame.
        if (click == null)
            return false;
        click();
        // One frame lets the click take effect; if that frame ended by building a scene, as
        // restart or menu do, a second frame awakes and starts the new scene, as Open does.
        if (Engine.Frame())
            Engine.Frame();
        return true;
    }

    /// <summary>
    /// Builds one line from fields read straight off the scene objects of Engine.scene; both
    /// branches end with the ad count.
    /// </summary>
    public static string Status()
    {
        string ads = " | ads " + GBNHZshow.Instance.shown;
        if (Engine.scene == "menu")
        {
            var menu = Object.FindObjectOfType<MenuManager>();
            // A panel counts as shown only at x exactly 0; the level panel is built at x 10000, so
            // it reads hidden until moved.
            string Panel(RectTransform panel) => panel.anchoredPosition.x == 0 ? "shown" : "hidden";
            // Numbers buttons from 1 and gives the sprite name on each button's child named
            // "Image", or "-" while it has none.
            var marks = menu.lvlButton.Select((button, i) => (i + 1) + ":" + (button.transform.Find("Image").GetComponent<Image>().sprite?.name ?? "-"));
            return "menu | ended " + menu.playerInfo.LevelEnded + " | main " + Panel(menu.MainMenu) + " | levels " + Panel(menu.LevelMenu)
                + " | buttons " + string.Join(" ", marks) + (menu.textLoading.GetComponent<Text>().enabled ? " | loading" : "") + ads;
        }
        var cc = Object.FindObjectOfType<ControlCam>();
        var manager = Object.FindObjectOfType<GameManager>();
        // Only screens that are themselves active are named, in this array's order.
        var screens = new[] { manager.screenGame, manager.screenPause, cc.Win, cc.Lose, cc.LoseEnergy, cc.fon, cc.nextBtn }.Where(s => s.activeSelf).Select(s => s.name);
        // Indices of lit spots, later joined as "0,2", or shown as "off" when none is active.
        var lit = Enumerable.Range(0, cc.spot.Length).Where(i => cc.spot[i].activeSelf).ToArray();
        var bots = cc.enemy.Select(bot =>
        {
            var controller = bot.GetComponent<botcontroller>();
            var at = bot.transform.position;
            // Type 2 is labelled ghost and any other type knight; " off" marks an inactive bot,
            // and x and z print with at most one decimal, e.g. (8,-3).
            return (controller.type == 2 ? "ghost" : "knight") + (bot.activeSelf ? "" : " off") + $" zone {controller.CurZone} ({at.x:0.#},{at.z:0.#})";
        });
        // A clock with no text yet prints "-"; power prints with three decimals, e.g. 0.75 as
        // 0.750.
        return $"game | night {cc.gameMode} | {cc.time.text ?? "-"} | power {cc.energy.fillAmount:0.000} | view {cc.activCam}"
            + $" | doors L {(cc.closeL ? "shut" : "open")} R {(cc.closeR ? "shut" : "open")} | light {(lit.Any() ? string.Join(",", lit) : "off")}"
            + $" | screens {string.Join(",", screens)} | {string.Join(" | ", bots)}" + ads;
    }
}
