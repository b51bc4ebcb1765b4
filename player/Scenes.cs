/*
 * Builds in code the two scenes the player loads: MainScene, with its menu and logo snake, and
 * Scene001, with the game board, shop, panels and prefabs. Register records them with
 * SceneManager, together with the layer, colour names and reward video id they rely on. Register
 * has to run before any scene loads, since SceneManager.Build looks scenes up by name and
 * SnakePartPrefab reads the SnakePart layer index. Small helpers stack components: Make places an
 * object, and Clips gives it an Animator whose first clip plays on enable. Word, Button and Panel
 * add the text, colliders and clips that the scripts call. Prefabs go through Host.Prefab so that
 * they run only once they are copied.
 */
using System;
using System.Linq;
using Together;
using UnityEngine;
using UnityEngine.SceneManagement;

// The scenes and prefabs that the Unity editor would hold, built in code as the engine would load them.
// Art and sound are blank placeholders with names.
public static class Scenes
{
    /// <summary>
    /// Keys that PrefController gets and that the player's show command prints; a key never set
    /// reads 0.
    /// </summary>
    public static readonly string[] preflist = { "archieve", "gold", "level", "guide", "shop", "reward", "losses" };
    /// <summary>
    /// This position id is added to TGSDK.rewardVideos, so showing it calls AdRewardSuccessCallback
    /// one frame later.
    /// </summary>
    public const string rewardVideo = "YOUR_REWARD_AD_POSITION_ID";
    /// <summary>
    /// The y of the row where the touch bars and the shop wares sit.
    /// </summary>
    public const float bary = -3.48f;
    /// <summary>
    /// Passed to SnakeController; its x is also where the first touch bar and the first ware start,
    /// with the rest 1.26 apart, the width of a snake part's collider.
    /// </summary>
    static readonly Vector2 zeropos = new Vector2(-3.15f, 5.34f);
    /// <summary>
    /// Where gold flies to: the end of the Item and Gold paths and the place of gaingoldword.
    /// </summary>
    static readonly Vector3 goldpos = new Vector3(2.2f, 8, 0);

    /// <summary>
    /// Order matters, because GC.colorlist takes these colours by index, so white fills three of
    /// the ten slots; in the text view the repeats only set the same name again.
    /// </summary>
    static readonly (string name, Color color)[] palette =
    {
        ("blue", new Color(0, 0, 1)), ("green", new Color(0, 1, 0)), ("red", new Color(1, 0, 0)),
        ("orange", new Color(1, 0.5f, 0)), ("yellow", new Color(1, 1, 0)), ("white", Color.white),
        ("white", Color.white), ("white", Color.white), ("purple", new Color(0.5f, 0, 1)), ("black", Color.black),
    };

    // Registers the build's scenes, its layer, the colour names of the text view and the reward video.
    public static void Register()
    {
        // The checks make Register harmless to call twice; with "Default" listed first, SnakePart
        // becomes layer 1 the first time.
        if (!LayerMask.names.Contains("SnakePart"))
            LayerMask.names.Add("SnakePart");
        foreach (var (name, color) in palette)
            Host.colorNames[color] = name;
        if (!TGSDK.rewardVideos.Contains(rewardVideo))
            TGSDK.rewardVideos.Add(rewardVideo);
        // Names match ignoring case when a scene is loaded.
        SceneManager.Register("MainScene", MainScene);
        SceneManager.Register("Scene001", Scene001);
    }

    static GameObject Make(string name, GameObject parent, float x, float y, string sprite = null)
    {
        var go = new GameObject(name);
        // A null parent leaves the object at the scene root; the position is set after the parent,
        // as a world position.
        go.transform.parent = parent?.transform;
        go.transform.position = new Vector3(x, y, 0);
        if (sprite != null)
            go.AddComponent<SpriteRenderer>().sprite = Art(sprite);
        return go;
    }

    static Sprite Art(string name) => new Sprite { name = name };

    static Animator Clips(GameObject go, params (string, float, string)[] clips)
    {
        // Restart plays the first clip in the list when the object is enabled, so the first clip
        // passed here is the one it starts with.
        var animator = go.AddComponent<Animator>();
        animator.clips.AddRange(clips);
        return animator;
    }

    // A word that pulses when it changes.
    static TextMesh Word(string name, GameObject parent, float x, float y, string text = "")
    {
        var go = Make(name, parent, x, y);
        Clips(go, ("ArchieveScale", 0.3f, null));
        var word = go.AddComponent<TextMesh>();
        word.text = text;
        return word;
    }

    // A button: its clip "Click" calls ButtonEvent at its end, as the editor's animation event would.
    static T Button<T>(string name, GameObject parent, float x, float y, params (string, float, string)[] more) where T : MonoBehaviour, new()
    {
        // The sprite takes the button's name. The BoxCollider is what lets Host.Press reach the
        // button by name, and Idle is listed first so that it plays on enable.
        var go = Make(name, parent, x, y, name);
        go.AddComponent<AudioSource>();
        go.AddComponent<BoxCollider>();
        Clips(go, ("Idle", 0.1f, null), ("Click", 0.2f, "ButtonEvent")).clips.AddRange(more);
        // The script is added after the Animator; Host.Send calls every script on the object, so
        // the Click clip's ButtonEvent reaches it.
        return go.AddComponent<T>();
    }

    static UI Button(string name, GameObject parent, float x, float y, UI.ButtonType type, params string[] sprites)
    {
        var button = Button<UI>(name, parent, x, y);
        button.buttontype = type;
        // With no sprite names the list is empty.
        button.spritelist = sprites.Select(Art).ToArray();
        return button;
    }

    static GameObject Panel(string name)
    {
        var panel = Make(name, null, 0, 0, name);
        // PauseFadeOut comes first, so it is the clip that plays whenever the panel is enabled.
        Clips(panel, ("PauseFadeOut", 0.3f, null), ("PauseFadeIn", 0.3f, null));
        return panel;
    }

    static void MainScene()
    {
        var main = Make("MainUI", null, 0, 0);
        var pc = main.AddComponent<PrefController>();
        pc.preflist = preflist;
        var ac = main.AddComponent<AdsController>();
        var ui = main.AddComponent<MainUIGC>();
        ui.pc = pc;
        ui.ac = ac;
        ui.archieveword = Word("archieveword", null, -2.2f, 6);
        ui.levelword = Word("levelword", null, 0, 6);
        ui.TBword = Word("TBword", null, 2.2f, 6);
        ui.rvbutton = Button("RewardVedio", null, 2, -4, UI.ButtonType.RewardVedio).gameObject;
        ui.startbutton = Button("Start", null, 0, -4, UI.ButtonType.Start).gameObject;
        ui.startbutton.SetActive(false);
        // The logo snake: three rows of seven, each part next to the one before, the head first;
        // MainUIGC records the waypoints from the parts.
        ui.snakeparts = new GameObject[21];
        ui.targetpos = new Vector3[21];
        for (int i = 0; i < 21; i++)
        {
            int row = i / 7, col = i % 7;
            // Rows run in turn right to left and left to right, so each row's last part sits above
            // the next row's first: i = 6 is at (-3, 3) and i = 7 at (-3, 2); i = 9 is row 1,
            // column 2, at (-1, 2).
            var part = Make("Logo" + i, null, row % 2 == 0 ? 3 - col : col - 3, 3 - row, i == 0 ? "logohead" : "logobody");
            part.AddComponent<LogoMove>().ishead = i == 0;
            ui.snakeparts[i] = part;
        }
    }

    static void Scene001()
    {
        // Built first, because SnakeController and every touch bar share this one prefab.
        var part = SnakePartPrefab();
        var gcgo = Make("GC", null, 0, 0);
        // GameIn plays on enable and, after 0.5 s, sends RemoveAnim to the GC object's scripts.
        Clips(gcgo, ("GameIn", 0.5f, "RemoveAnim"));
        var gc = gcgo.AddComponent<GC>();
        gc.levelneedbreak = new[] { 10, 15, 20, 25, 30 };
        gc.colorlist = palette.Select(entry => entry.color).ToArray();

        var sc = Make("SnakeController", gcgo, 0, 0).AddComponent<SnakeController>();
        sc.gameObject.AddComponent<AudioSource>();
        sc.snakeprefab = part;
        sc.zeropos = zeropos;
        sc.totalrow = 6;
        sc.totalcol = 7;
        sc.delaytimeforpart = 0.1f;
        sc.delaytimeforbullet = 0.1f;
        sc.audiolist = new[] { new AudioClip { name = "point" }, new AudioClip { name = "hit" } };
        Make("AdsController", gcgo, 0, 0).AddComponent<AdsController>();
        var gic = Make("GiftController", gcgo, 0, 0).AddComponent<GiftController>();
        // Prefab takes Item out of the scene before its components are added; they still go on the
        // prefab and are copied with it.
        gic.itemprefab = Host.Prefab(Make("Item", null, 0, 0, "gift"));
        gic.itemprefab.AddComponent<AudioSource>();
        // Disabled, so Press and Raycast skip copies until a script enables the collider.
        gic.itemprefab.AddComponent<BoxCollider>().enabled = false;
        gic.itemprefab.AddComponent<Item>().pos = new[] { Vector3.zero, goldpos };
        gic.stars = new SpriteRenderer[5];
        gic.effects = new GameObject[5];
        gic.poslist = new Vector3[5];
        for (int i = 0; i < 5; i++)
        {
            // Five slots 1.25 apart: x is -2.5, -1.25, 0, 1.25 and 2.5.
            float x = -2.5f + 1.25f * i;
            gic.stars[i] = Make("Star" + i, gcgo, x, 6.6f, "star").GetComponent<SpriteRenderer>();
            Make("count", gic.stars[i].gameObject, x, 6.6f).AddComponent<TextMesh>();
            gic.effects[i] = Make("GiftEffect" + i, gcgo, x, 6.6f, "gifteffect");
            var hide = gic.effects[i].AddComponent<SelfDestroy>();
            hide.mydelaytime = 1;
            gic.effects[i].SetActive(false);
            gic.poslist[i] = new Vector3(x, 7.4f, 0);
        }
        Make("PrefController", gcgo, 0, 0).AddComponent<PrefController>().preflist = preflist;

        gc.levelword = Word("levelword", null, 0, 8);
        gc.gainarchieveword = Word("gainarchieveword", null, -2.2f, 8);
        gc.gaingoldword = Word("gaingoldword", null, goldpos.x, goldpos.y);
        Button("Pause", null, 3.2f, 8, UI.ButtonType.Pause);
        gc.alarm = Make("alarm", null, 0, 0, "alarm");
        gc.alarm.GetComponent<SpriteRenderer>().color = Color.red;

        gc.touchbar = Make("touchbar", null, 0, bary);
        for (int col = 0; col < 6; col++)
        {
            // Column 0 is at -3.15 and column 5 at 3.15.
            float x = zeropos.x + col * 1.26f;
            var bar = Make("TouchBar" + col, gc.touchbar, x, bary, "touchbar");
            bar.AddComponent<AudioSource>();
            bar.AddComponent<BoxCollider>();
            var tagstart = Make("tagstart", bar, x, bary + 0.44f, "tagstart");
            tagstart.AddComponent<LineRenderer>();
            tagstart.SetActive(false);
            var touch = bar.AddComponent<TouchBar>();
            touch.snakeprefab = part;
            touch.tagstart = tagstart;
            touch.colorboard = Make("colorboard", bar, x, bary, "colorboard").GetComponent<SpriteRenderer>();
            // RC holds this bar's column and the board's column count.
            touch.RC = new Vector2(col, sc.totalcol);
        }

        gc.shopbar = Make("shopbar", null, 0, bary);
        var title = Make("shoptitle", gc.shopbar, 0, bary - 1.1f);
        title.AddComponent<TextMesh>();
        title.SetActive(false);
        var wares = new (int cost, string titleword)[]
        {
            (3, "Break three parts"), (5, "Break a row"), (5, "Break a column"),
            (8, "Break a colour"), (2, "Refresh the colours"), (10, "Level down"),
        };
        for (int i = 0; i < wares.Length; i++)
        {
            // The index is cast to ShopBarType, so the wares must keep the enum's order; each
            // ware's button is named after its type, and that is the name to press.
            var type = (ShopBar.ShopBarType)i;
            var ware = Button<ShopBar>(type.ToString(), gc.shopbar, zeropos.x + i * 1.26f, bary);
            ware.type = type;
            (ware.cost, ware.titleword) = wares[i];
            // All six wares share this one title object.
            ware.mytitle = title;
            ware.refreshclip = new AudioClip { name = "refresh" };
        }
        gc.shopbutton = Button("Shop", null, -3.2f, bary - 1.6f, UI.ButtonType.Shop, "shop", "touchbar").gameObject;
        gc.shopbutton.GetComponent<Animator>().clips.Add(("Open", 0.3f, null));

        gc.guideui = Panel("guideui");
        var tips = gc.guideui.AddComponent<TipsControl>();
        tips.tipslist = new[] { Art("tip0"), Art("tip1"), Art("tip2") };
        // The index of the third and last tip.
        tips.guidemax = 2;
        Button("Next", gc.guideui, 0, -2, UI.ButtonType.Next).linktips = tips;

        gc.pauseui = Panel("pauseui");
        Button("Revert", gc.pauseui, 0, 1, UI.ButtonType.Revert);
        Button("Home", gc.pauseui, -1.5f, -1, UI.ButtonType.Home);
        Button("Retry", gc.pauseui, 1.5f, -1, UI.ButtonType.Retry);
        Button("Vedio", gc.pauseui, 0, -2.5f, UI.ButtonType.Vedio, "vedio", "vediogrey");

        gc.overui = Panel("overui");
        gc.overuiarchieve = Word("overuiarchieve", gc.overui, 0, 2);
        gc.overuigold = Word("overuigold", gc.overui, 0, 1);
        Button("OverHome", gc.overui, -1.5f, -1, UI.ButtonType.Home);
        Button("OverRetry", gc.overui, 1.5f, -1, UI.ButtonType.Retry);
        Button("OverVedio", gc.overui, 0, -2.5f, UI.ButtonType.Vedio, "vedio", "vediogrey");

        var coin = Make("Gold", null, 2.5f, -7, "coin");
        coin.AddComponent<AudioSource>();
        coin.AddComponent<BoxCollider>().enabled = false;
        // The path starts below the board and ends at goldpos; the collider starts disabled, like
        // the Item's.
        coin.AddComponent<Gold>().pos = new[] { new Vector3(0, -5.6f, 0), goldpos };
    }

    // The snake part, kept out of the scene: born, idle and break clips, its effects and a sprite for each SpriteType.
    static GameObject SnakePartPrefab()
    {
        var go = Make("SnakePart", null, 0, 0, "Common");
        // Needs Register to have run; before that, IndexOf returns -1.
        go.layer = LayerMask.names.IndexOf("SnakePart");
        go.AddComponent<AudioSource>();
        // 1.26 wide, the same as the spacing of the board's columns.
        go.AddComponent<BoxCollider>().size = new Vector3(1.26f, 1.26f, 1);
        // Born plays when a copy is enabled and ends by sending BornAutoIdle; Break ends by
        // sending DestroySet.
        Clips(go, ("Born", 0.3f, "BornAutoIdle"), ("Idle", 1, null), ("Break", 0.5f, "DestroySet"));
        var part = go.AddComponent<SnakePart>();
        part.eyes = Make("eyes", go, 0, 0, "eyes");
        part.subobj = Make("subobj", go, 0, 0, "subobj");
        part.speeffect = Make("speeffect", go, 0, 0, "speeffect");
        part.speeffect.SetActive(false);
        // One sprite per SpriteType, named after it and in declaration order, so an enum value
        // cast to int indexes its sprite.
        part.spritelist = Enum.GetNames(typeof(SnakePart.SpriteType)).Select(Art).ToArray();
        part.destroyeffect = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            var effect = Make("Effect" + i, null, 0, 0);
            var destroy = effect.AddComponent<SelfDestroy>();
            destroy.needdestroy = true;
            destroy.mydelaytime = 1;
            Make("word", effect, 0, 0).AddComponent<TextMesh>();
            // Each effect is a root of its own, not a child of the part, so Instantiate leaves
            // these entries pointing at the effect prefabs instead of copying them with the part;
            // the word child goes into the prefab with its effect.
            part.destroyeffect[i] = Host.Prefab(effect);
        }
        // This also takes out eyes, subobj and speeffect, which Instantiate copies along with the
        // part, pointing the part's fields at those copies.
        return Host.Prefab(go);
    }
}
