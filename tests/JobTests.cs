/*
 * Plays each job end to end through the title and game scenes: the title's walk-in, the guide,
 * shooting, matches, levels, gifts, the shop, pausing and game over. Each test starts with Load,
 * which writes prefs by their preflist index and runs two frames, then drives play with Click,
 * Host.Run for seconds of play, or direct calls on GC.gc, GC.sc and GC.gic. Prefs are read back by
 * the same index. The assertions show index 0 as the record, 1 as gold, 2 as the level less one, 3
 * as the guide being done, 4 as the shop being open, 5 as the reward video being used and 6 as a
 * count of losses.
 */
using System.Linq;
using Together;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One test a job of shared/PROJECT.md's list, played through the scenes as the player builds them.
public class JobTests : Play
{
    /// <summary>
    /// Pref 2 holds 2 and shows as Level 3. Before the walk-in, every part sits on targetpos[20];
    /// after one second about half of the 21 parts are shown, and two and a half seconds later each
    /// stands on its own target and Start appears.
    /// </summary>
    [Fact]
    public void TitleShowsSavedPrefsThenLogoWalksInAndStartShows()
    {
        Load("MainScene", (0, 120), (1, 7), (2, 2));
        MainUIGC ui = MainUIGC.mgc;
        Assert.Equal(("120", "7", "Level 3"), (ui.archieveword.text, ui.TBword.text, ui.levelword.text));
        Assert.All(ui.snakeparts, part => Assert.Equal(ui.targetpos[20], part.transform.position));
        Host.Run(1);
        Assert.InRange(ui.snakeparts.Count(part => part.activeSelf), 9, 11);
        Assert.False(ui.startbutton.activeSelf);
        Host.Run(2.5f);
        Assert.All(Enumerable.Range(0, 21), i => Assert.Equal(ui.targetpos[i], ui.snakeparts[i].transform.position));
        Assert.True(ui.startbutton.activeSelf);
    }

    /// <summary>
    /// Gold of 5 plus the video's 50 makes 55, and pref 5 becomes 1; a second press finds no
    /// button, so the button has left the scene.
    /// </summary>
    [Fact]
    public void RewardVideoOnTitlePaysFiftyGoldAndRemovesItsButton()
    {
        Load("MainScene", (1, 5));
        Click("RewardVedio");
        Assert.Equal("55", MainUIGC.mgc.TBword.text);
        Assert.Equal((55, 1), (Pref(1), Pref(5)));
        Assert.Equal("no RewardVedio", Host.Press("RewardVedio"));
    }

    /// <summary>
    /// Waits out the walk-in first, because Start is hidden while it runs and Click asserts that
    /// the press lands.
    /// </summary>
    [Fact]
    public void StartLoadsTheGameScene()
    {
        Load("MainScene");
        Host.Run(2.5f);
        Click("Start");
        Assert.Equal("Scene001", SceneManager.current);
        Assert.Equal(GC.State.Ready, GC.gc.currentstate);
    }

    /// <summary>
    /// With pref 3 unset, the guide fades in and holds the game in Ready; the third Next starts the
    /// run and sets pref 3 to 1. The second load keeps that pref, so the guide stays hidden and
    /// play starts at once. Stored level 3 shows as Level 4 and gives four colours at rate 10, and
    /// pref 4 shows the shop button.
    /// </summary>
    [Fact]
    public void FirstGameStepsThroughTheGuideLaterGamesStartAtOnce()
    {
        Load("Scene001");
        var tips = GC.gc.guideui.GetComponent<TipsControl>();
        Assert.Equal("PauseFadeIn", GC.gc.guideui.GetComponent<Animator>().current);
        Click("Next");
        Click("Next");
        Assert.Equal(("tip2", GC.State.Ready), (tips.mysprite.sprite.name, GC.gc.currentstate));
        Click("Next");
        Assert.Equal((GC.State.Runing, 1), (GC.gc.currentstate, Pref(3)));
        Assert.Equal("PauseFadeOut", GC.gc.guideui.GetComponent<Animator>().current);

        Load("Scene001", (1, 9), (2, 3), (4, 1));
        Assert.Equal(GC.State.Runing, GC.gc.currentstate);
        Assert.False(GC.gc.guideui.activeSelf);
        Assert.Equal(("Level 4", "9"), (GC.gc.levelword.text, GC.gc.gaingoldword.text));
        Assert.Equal((4, 10), (GC.gc.colornum, GC.gc.colorrate));
        Assert.True(GC.gc.shopbutton.activeSelf);
    }

    [Fact]
    public void SnakeIsBornAtZeroposWalksTheRowsAndGrowsAfterEachShot()
    {
        Load("Scene001", (3, 1));
        Assert.Equal((Vector3)GC.sc.zeropos, GC.sc.myparts[0].transform.position);
        // A bullet up an empty column joins at the top row, and a part is born.
        Click("TouchBar3", 1.5f);
        // Three parts: the first, the bullet that joined it and the part born after the shot.
        Assert.Equal(3, GC.sc.myparts.Count);
        // Five more births and moves make eight parts.
        for (int i = 0; i < 5; i++)
        {
            GC.sc.CreatePart();
            GC.sc.PartsMove();
        }
        Host.Run(1);
        // Eight parts: the head has run along the first row and turned back on the second.
        Assert.Equal(new Vector2(4, 1), GC.sc.myparts[0].RC);
        Assert.Equal(new Vector2(5, 1), GC.sc.myparts[1].RC);
        Assert.Equal(new Vector2(0, 0), GC.sc.myparts[7].RC);
        Assert.All(GC.sc.myparts, part => Assert.Equal(GC.sc.PosMath(part.RC), (Vector2)part.transform.position));
        // With every part set to colour 4, the shot on column 2 breaks nothing, and the count goes
        // from eight to ten: the bullet joins and one part is born.
        GC.sc.myparts.ForEach(part => part.colorid = 4);
        Click("TouchBar2", 1.5f);
        Assert.Equal(10, GC.sc.myparts.Count);
    }

    /// <summary>
    /// Holding a bar shows its aim in the bar's colour. Releasing fires one bullet of that colour
    /// and turns the board black until it recharges.
    /// </summary>
    [Fact]
    public void TouchBarAimsFiresAndRecharges()
    {
        Load("Scene001", (3, 1));
        for (int i = 0; i < 6; i++)
        {
            GC.sc.CreatePart();
            GC.sc.PartsMove();
        }
        Host.Run(1);
        TouchBar bar = Bar(5);
        int colour = ColorOf(bar);
        Assert.Null(Host.Press("TouchBar5"));
        Assert.True(bar.tagstart.activeSelf);
        Assert.Equal(GC.gc.colorlist[colour], bar.tagstart.GetComponent<SpriteRenderer>().color);
        // The aim line ends at the first part above: the head, turned down into the second row.
        Assert.Equal(GC.sc.PosMath(new Vector2(5, 1)).y, bar.tagstart.GetComponent<LineRenderer>().points[1].y);
        Host.Release();
        Assert.False(bar.tagstart.activeSelf);
        SnakePart bullet = Assert.Single(GC.sc.bullets);
        Assert.Equal((colour, SnakePart.SpriteType.Bullet), (bullet.colorid, bullet.defaulttype));
        Assert.Equal(Color.black, bar.colorboard.color);
        Host.Run(0.2f);
        // 0.2 seconds after firing, the bullet's row is between 5 and 6, not yet at the snake.
        Assert.InRange(bullet.RC.y, 5, 6);
        // A press while the board is black fires nothing, so the first bullet stays the only one.
        Click("TouchBar5", 0);
        Assert.Same(bullet, Assert.Single(GC.sc.bullets));
        Host.Run(1.5f);
        Assert.NotEqual(Color.black, bar.colorboard.color);
    }

    /// <summary>
    /// Both parts take bar 0's colour, so its bullet makes three in a row. All three break for 30
    /// points and a break total of 3, the colour's star reads 1/3, and only the part born after the
    /// shot is left.
    /// </summary>
    [Fact]
    public void BulletJoinsTheSnakeAndThreeInARowBreak()
    {
        Load("Scene001", (3, 1));
        GC.sc.CreatePart();
        GC.sc.PartsMove();
        Host.Run(0.5f);
        int colour = ColorOf(Bar(0));
        SnakePart[] parts = GC.sc.myparts.ToArray();
        foreach (SnakePart part in parts)
            part.colorid = colour;
        Click("TouchBar0", 2.5f);
        Assert.DoesNotContain(GC.sc.myparts, part => parts.Contains(part));
        Assert.Equal(("30", 30, 3), (GC.gc.gainarchieveword.text, Pref(0), GC.gc.totalbreak));
        Assert.Equal("1/3", GC.gic.stars[colour].GetComponentInChildren<TextMesh>().text);
        Assert.Single(GC.sc.myparts);
    }

    /// <summary>
    /// From stored level 1, with four colours at rate 0, 15 breaks raise the level to 2 (shown as
    /// Level 3) and the rate to 5, and they open the shop by setting pref 4.
    /// </summary>
    [Fact]
    public void BreaksRaiseTheLevelChangeTheColoursAndOpenTheShop()
    {
        Load("Scene001", (3, 1), (2, 1));
        Assert.Equal((4, 0), (GC.gc.colornum, GC.gc.colorrate));
        Assert.False(GC.gc.shopbutton.activeSelf);
        GC.gc.TotalBreakMath(15);
        Assert.Equal(("Level 3", 2), (GC.gc.levelword.text, Pref(2)));
        Assert.Equal((4, 5), (GC.gc.colornum, GC.gc.colorrate));
        Assert.True(GC.gc.shopbutton.activeSelf);
        Assert.Equal(1, Pref(4));
    }

    /// <summary>
    /// Three red matches fill red's star. The gift item cannot be touched while it appears; after
    /// 1.5 seconds the star is reset and the item pays 1 gold when taken, and a Gold coin then pays
    /// 1 more, both counted in gaingold.
    /// </summary>
    [Fact]
    public void ThirdMatchOfAColourGivesAGiftAndGiftAndCoinPayGold()
    {
        Load("Scene001", (3, 1));
        for (int i = 0; i < 3; i++)
            GC.gic.GiftMath(red);
        Assert.Equal("3/3", GC.gic.stars[red].GetComponentInChildren<TextMesh>().text);
        Assert.Equal("Item(Clone) cannot be touched", Host.Press("Item(Clone)"));
        Host.Run(1.5f);
        Assert.Equal("0/3", GC.gic.stars[red].GetComponentInChildren<TextMesh>().text);
        Click("Item(Clone)", 1);
        Assert.Equal(("1", 1), (GC.gc.gaingoldword.text, Pref(1)));
        Assert.Equal("no Item(Clone)", Host.Press("Item(Clone)"));
        Click("Gold", 1);
        Assert.Equal((2, 2), (Pref(1), GC.gc.gaingold));
    }

    /// <summary>
    /// Holding Col shows its title and releasing buys it: 20 gold less 5 leaves 15, and the game
    /// waits while the first part breaks. A second Shop press swaps the bars back.
    /// </summary>
    [Fact]
    public void ShopSwapsTheBarsShowsTitlesAndBuys()
    {
        Load("Scene001", (3, 1), (4, 1), (1, 20));
        Click("Shop");
        Assert.Equal((false, true), (GC.gc.touchbar.activeSelf, GC.gc.shopbar.activeSelf));
        GameObject title = GC.gc.shopbar.GetComponentInChildren<ShopBar>().mytitle;
        Assert.Null(Host.Press("Col"));
        Assert.True(title.activeSelf);
        Assert.Equal("Break a column", title.GetComponent<TextMesh>().text);
        Host.Release();
        Assert.False(title.activeSelf);
        Host.Run(0.3f);
        Assert.Equal((15, GC.State.Wait), (Pref(1), GC.gc.currentstate));
        Assert.Equal(SnakePart.State.PartBreak, GC.sc.myparts[0].currentstate);
        Host.Run(1.5f);
        Click("Shop");
        Assert.Equal((true, false), (GC.gc.touchbar.activeSelf, GC.gc.shopbar.activeSelf));
    }

    /// <summary>
    /// Each pause adds one entry to TGSDK.shown. After Retry, GC.gc is a different object and play
    /// starts Runing, since pref 3 is kept; Home goes back to the title.
    /// </summary>
    [Fact]
    public void PauseShowsAnAdAndThePanelRevertHomeAndRetry()
    {
        Load("Scene001", (3, 1));
        int ads = TGSDK.shown.Count;
        Click("Pause");
        Assert.Equal((GC.State.Pause, ads + 1), (GC.gc.currentstate, TGSDK.shown.Count));
        Assert.Equal("PauseFadeIn", GC.gc.pauseui.GetComponent<Animator>().current);
        Click("Revert");
        Assert.Equal(GC.State.Runing, GC.gc.currentstate);
        Assert.Equal("PauseFadeOut", GC.gc.pauseui.GetComponent<Animator>().current);
        GC old = GC.gc;
        Click("Pause");
        Click("Retry");
        Assert.NotSame(old, GC.gc);
        Assert.Equal(("Scene001", GC.State.Runing), (SceneManager.current, GC.gc.currentstate));
        Click("Pause");
        Click("Home");
        Assert.Equal("MainScene", SceneManager.current);
    }

    /// <summary>
    /// The Gold click makes the gain 1. Then 42 parts in colour 4 and two shots end the game with
    /// the alarm shown. The over panel shows 0 points and 1 gold; the stored level falls from 2 to
    /// 1, and prefs 4 and 6 are 1. The video pays the 1 gold gain again, so the panel reads gain 2,
    /// and its button turns grey and unusable.
    /// </summary>
    [Fact]
    public void FullGridEndsTheGameAndTheOverVideoPaysTheGainAgain()
    {
        Load("Scene001", (3, 1), (2, 2));
        Host.Run(0.5f);
        Click("Gold", 1);
        while (GC.sc.myparts.Count < 42)
            GC.sc.CreatePart();
        GC.sc.PartsMove();
        GC.sc.myparts.ForEach(part => part.colorid = 4);
        Host.Run(1);
        Click("TouchBar0", 0);
        Click("TouchBar1", 1);
        Assert.Equal(GC.State.Over, GC.gc.currentstate);
        Assert.True(GC.gc.alarm.activeSelf);
        Host.Run(0.5f);
        Assert.Equal("PauseFadeIn", GC.gc.overui.GetComponent<Animator>().current);
        Assert.Equal(("gain 0", "gain 1"), (GC.gc.overuiarchieve.text, GC.gc.overuigold.text));
        Assert.Equal((1, 1, 1), (Pref(2), Pref(4), Pref(6)));
        Click("OverVedio");
        Assert.Equal(("gain 2", 2), (GC.gc.overuigold.text, Pref(1)));
        UI vedio = GC.ac.buttonui;
        Assert.Equal(("OverVedio", false, "vediogrey"), (vedio.gameObject.name, vedio.isable, vedio.mysprite.sprite.name));
        Click("OverHome");
        Assert.Equal("MainScene", SceneManager.current);
    }

    /// <summary>
    /// A lone red part, broken directly, shows +10 in red after 0.6 seconds and nothing a second
    /// later. Three blue matches show the blue gift effect, which is hidden again 1.1 seconds
    /// later.
    /// </summary>
    [Fact]
    public void BreakShowsItsPointsThenGoesAndGiftEffectsHide()
    {
        Board();
        SnakePart part = Part(red, 2, 3);
        Host.Frame();
        part.StateSwitch(SnakePart.State.PartBreak);
        Host.Run(0.6f);
        Assert.Contains("text=\"+10\" red", Host.Render());
        Host.Run(1);
        Assert.DoesNotContain("+10", Host.Render());
        for (int i = 0; i < 3; i++)
            GC.gic.GiftMath(blue);
        Assert.True(GC.gic.effects[blue].activeSelf);
        Host.Run(1.1f);
        Assert.False(GC.gic.effects[blue].activeSelf);
    }
}
