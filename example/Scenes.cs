// The engine's part: builds the menu and game scenes from the game's own classes, with the fields
// that Unity's scene files would set. Art is blank placeholders.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        Engine.scenes["menu"] = BuildMenu;
        Engine.scenes["game"] = BuildGame;
    }

    static GameObject Make(string name, float x = 0, float z = 0, Transform parent = null, bool active = true)
    {
        var made = new GameObject(name);
        made.transform.position = new Vector3(x, 0, z);
        made.transform.parent = parent;
        made.SetActive(active);
        return made;
    }

    static void Sphere(GameObject owner, float radius, bool isTrigger)
    {
        var collider = owner.AddComponent<Collider>();
        collider.radius = radius;
        collider.isTrigger = isTrigger;
    }

    static Sprite[] Stars(int count) => Enumerable.Range(0, count).Select(i => new Sprite { name = "star" + i }).ToArray();

    static void BuildMenu()
    {
        var menu = Make("menu").AddComponent<MenuManager>();
        menu.MainMenu = Make("main").AddComponent<RectTransform>();
        menu.LevelMenu = Make("levels").AddComponent<RectTransform>();
        menu.LevelMenu.anchoredPosition = new Vector2(10000, 0);
        menu.blocked = new Sprite { name = "blocked" };
        menu.star = Stars(5);
        menu.lvlButton = Enumerable.Range(1, 5).Select(level =>
        {
            var button = Make("level " + level, parent: menu.LevelMenu.transform);
            button.AddComponent<Image>();
            Make("Image", parent: button.transform).AddComponent<Image>();
            Make("Text", parent: button.transform).AddComponent<Text>();
            return button;
        }).ToArray();
        menu.textLoading = Make("loading");
        menu.textLoading.AddComponent<Text>().enabled = false;
        menu.playerInfo.LevelMax = 4;
    }

    static void BuildGame()
    {
        // GameManager first, so that ControlCam.Start's freeze comes after its "Play".
        var manager = Make("game manager").AddComponent<GameManager>();
        var cc = Make("controlcam").AddComponent<ControlCam>();
        cc.gameObject.AddComponent<AudioSource>();
        cc.deltaEnergy = 0.005f;
        manager.screenGame = Make("game");
        manager.screenPause = Make("pause", active: false);
        manager.screenWin = cc.Win = Make("win", active: false);
        Make("Image", parent: cc.Win.transform).AddComponent<Image>();
        manager.screenLose = cc.Lose = Make("lose", active: false);
        manager.star = Stars(4);
        cc.LoseEnergy = Make("lose energy", active: false);
        cc.fon = Make("fon", active: false);
        cc.nextBtn = Make("next");
        cc.energy = Make("power").AddComponent<Image>();
        cc.time = Make("clock").AddComponent<Text>();
        cc.doorL = Make("door button L");
        cc.doorR = Make("door button R");
        cc.doorLeft = Make("door L").AddComponent<Animation>();
        cc.doorRight = Make("door R").AddComponent<Animation>();

        // Views: two remote ones, the office, the screamer. Each has a spot over what it shows:
        // x, z of the view, then x, z and radius of its spot. The office spot covers both doors.
        float[][] views = { new[] { 14f, 20, 14, 3, 7 }, new[] { -14f, 20, -14, 3, 7 }, new[] { 0f, 0, 0, 0, 3 }, new[] { 0f, -50, 0, -50, 1 } };
        cc.cam = views.Select((view, i) => Make("view " + i, view[0], view[1], active: i == 2)).ToArray();
        cc.spot = views.Select((view, i) =>
        {
            var spot = Make("spot " + i, view[2], view[3], active: false);
            spot.tag = "light";
            spot.AddComponent<Light>();
            Sphere(spot, view[4], true);
            return spot;
        }).ToArray();
        var scream = cc.cam[3].AddComponent<screamer>();
        scream.cc = cc;
        scream.scremhead = new[] { "ghost", "knight" }.Select(bot => Make(bot + " head", 0, -50, cc.cam[3].transform, false)).ToArray();

        // Each remote view sees the points at z = 3; a wall at z = 0 hides those at z = -3.
        foreach (float x in new[] { 20f, 8, -20, -8 })
            Sphere(Make("wall", x, 0), 2, false);
        var office = Make("office", 0, 0);
        office.AddComponent<lose>();
        Sphere(office, 2.5f, true);

        cc.enemy = new GameObject[2];
        cc.botspawn = new GameObject[2];
        cc.enemyPos = new Vector3[2];
        cc.DoorRPlace = Bot(cc, 0, "ghost", 2, 1, 500, new[] { 2f, 0 });
        cc.DoorLPlace = Bot(cc, 1, "knight", 1, -1, 1000, new[] { -2f, 0, -6, -6 });

        var buttons = Enumerable.Range(0, 3).Select(i => Make("cam button " + i).AddComponent<Button>()).ToArray();
        Make("flash").AddComponent<colorchange>().cam = buttons;
        var flicker = Make("flicker");
        flicker.AddComponent<Light>().enabled = false;
        flicker.AddComponent<AudioSource>();
        flicker.AddComponent<lightsOnOff>();
        Make("sounds").AddComponent<rndsound>().sound = Enumerable.Range(0, 3).Select(i => Make("sound " + i)).ToArray();
    }

    // A bot waiting on a hidden point of its first zone, its zones of waypoints (x, z pairs; roots
    // far away) and its spawner. Returns the first waypoint of its last zone, its door's place.
    static visiblepoint Bot(ControlCam cc, int index, string name, int type, float side, int cup, float[] lastZone)
    {
        var bot = Make(name, 20 * side, -3, active: false);
        bot.tag = "bot";
        Sphere(bot, 0.5f, false);
        var controller = bot.AddComponent<botcontroller>();
        controller.type = type;
        controller.screamertype = index;
        float[][] zones = { new[] { 20 * side, 3, 20 * side, -3 }, new[] { 8 * side, 3, 8 * side, -3 }, lastZone };
        controller.WPzone = zones.Select((points, z) =>
        {
            var zone = Make(name + " zone " + z, 0, -100);
            for (int p = 0; p < points.Length; p += 2)
            {
                var point = Make("WP", points[p], points[p + 1], zone.transform);
                point.AddComponent<visiblepoint>();
                Sphere(point, 0.5f, true);
            }
            return zone;
        }).ToArray();
        var spawner = Make(name + " spawner").AddComponent<spawnbot>();
        spawner.bot = bot;
        spawner.type = type;
        spawner.cup = cup;
        cc.enemy[index] = bot;
        cc.botspawn[index] = spawner.gameObject;
        return controller.WPzone[2].GetComponentsInChildren<visiblepoint>()[0];
    }
}
