/*
 * Checks the rules under the jobs on boards laid out by hand: Board empties the snake, Part places
 * coloured parts at cells, and a Host.Frame runs their Start before a rule is called or a part is
 * broken. The cases cover matching runs, the Row, Col, Ever and Eat parts, levelling, gold,
 * buttons refused by state, a refused purchase and the reward button's return.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static SnakePart.SpriteType;

// The rules that the jobs rest on, related cases grouped.
public class RuleTests : Play
{
    /// <summary>
    /// MatchRow at (2,2) finds a red run and writes its first and last column to src, here 1 and 3.
    /// The blue part at column 4 keeps column 5 out of the run, and column 2 holds only one red
    /// part.
    /// </summary>
    [Fact]
    public void MatchFindsTheRunThroughThePointAndAGapEndsIt()
    {
        Board();
        Part(red, 1, 2);
        Part(red, 2, 2);
        Part(red, 3, 2);
        SnakePart gap = Part(blue, 4, 2);
        Part(red, 5, 2);
        Host.Frame();
        var src = new Vector2();
        Assert.True(GC.sc.MatchRow(new Vector2(2, 2), red, "111", ref src));
        Assert.Equal(new Vector2(1, 3), src);
        Assert.False(GC.sc.MatchRow(new Vector2(5, 2), red, "111", ref src));
        Assert.False(GC.sc.MatchCol(new Vector2(2, 2), red, "111", ref src));
        // Eat parts match on either colour, Ever on any.
        GC.sc.myparts.Remove(gap);
        Part(green, 0, 2, Ever);
        Part(blue, 4, 2, Eat, red);
        Part(green, 2, 1, Eat, red);
        Part(red, 2, 0);
        Host.Frame();
        // The row now runs from the Ever part at column 0 through the Eat part at 4 to column 5,
        // and the column runs from row 0 to row 2.
        Assert.True(GC.sc.MatchRow(new Vector2(2, 2), red, "111", ref src));
        Assert.Equal(new Vector2(0, 5), src);
        Assert.True(GC.sc.MatchCol(new Vector2(2, 2), red, "111", ref src));
        Assert.Equal(new Vector2(0, 2), src);
    }

    /// <summary>
    /// Five in a row turn the middle part into Row, and five in a column turn it into Col; the
    /// other eight parts break. Breaking Row and Col then takes the green parts placed in their
    /// lines, at (4,2) and (5,6), and brings the score to 200.
    /// </summary>
    [Fact]
    public void RunOfFiveMakesRowOrColAndBothAtOnceMakeEverWhichClearTheirLines()
    {
        Board();
        SnakePart[] row = Enumerable.Range(0, 5).Select(x => Part(red, x, 2)).ToArray();
        SnakePart[] col = Enumerable.Range(0, 5).Select(y => Part(blue, 5, y)).ToArray();
        Host.Frame();
        row[2].GetAllCanDestroy();
        col[3].GetAllCanDestroy();
        Assert.Equal((Row, Col), (row[2].spritetype, col[3].spritetype));
        Host.Run(0.6f);
        Assert.Equal(new[] { row[2], col[3] }, GC.sc.myparts);
        SnakePart inrow = Part(green, 4, 2), incol = Part(green, 5, 6);
        Host.Frame();
        row[2].StateSwitch(SnakePart.State.PartBreak);
        col[3].StateSwitch(SnakePart.State.PartBreak);
        Host.Run(1.2f);
        Assert.Empty(GC.sc.myparts);
        Assert.Equal(8 * 10 + 2 * 50 + 2 * 10, GC.gc.gainarchieve);

        // A row and a column at once: the point turns Ever, and breaking it clears the point part's colour.
        SnakePart[] cross = { Part(red, 1, 2), Part(red, 2, 2), Part(red, 3, 2), Part(red, 2, 0), Part(red, 2, 1) };
        SnakePart[] greens = { Part(green, 0, 5), Part(green, 4, 6) };
        SnakePart blues = Part(blue, 5, 5);
        Host.Frame();
        cross[1].GetAllCanDestroy();
        Assert.Equal((Ever, 8), (cross[1].spritetype, (int)cross[1].colortype));
        // With a green part as the point part, breaking the Ever part takes both greens along with
        // the reds, and only the blue part stays.
        GC.sc.pointpart = greens[0];
        Host.Run(0.6f);
        cross[1].StateSwitch(SnakePart.State.PartBreak);
        Host.Run(1.2f);
        Assert.Equal(new[] { blues }, GC.sc.myparts);
    }

    /// <summary>
    /// The point part is red, so the first break strips red from the blue-and-red Eat part and
    /// leaves a Common blue part; the second break removes it.
    /// </summary>
    [Fact]
    public void EatPartOfTwoColoursSurvivesOneHitKeepingTheOtherColour()
    {
        Board();
        GC.sc.pointpart = Part(red, 0, 0);
        SnakePart eat = Part(blue, 1, 0, Eat, red);
        Host.Frame();
        eat.StateSwitch(SnakePart.State.PartBreak);
        Host.Run(0.6f);
        Assert.Contains(eat, GC.sc.myparts);
        Assert.Equal((Common, blue), (eat.spritetype, eat.colorid));
        eat.StateSwitch(SnakePart.State.PartBreak);
        Host.Run(0.6f);
        Assert.DoesNotContain(eat, GC.sc.myparts);
    }

    /// <summary>
    /// From level 0, 13 breaks raise the level once and leave 3, so that step takes 10. From stored
    /// level 4, 100 breaks go no higher: the level shows as Level 5 with five colours at rate 15,
    /// and the total keeps all 100.
    /// </summary>
    [Fact]
    public void LevelUpCarriesTheSurplusOneLevelAtATimeAndStopsAtLevelFive()
    {
        Load("Scene001", (3, 1));
        GC.gc.TotalBreakMath(13);
        Assert.Equal((1, 3), (GC.gc.gamelevel, GC.gc.totalbreak));
        Load("Scene001", (3, 1), (2, 4));
        GC.gc.TotalBreakMath(100);
        Assert.Equal((4, 100, "Level 5"), (GC.gc.gamelevel, GC.gc.totalbreak, GC.gc.levelword.text));
        Assert.Equal((5, 15), (GC.gc.colornum, GC.gc.colorrate));
    }

    /// <summary>
    /// Gains add to both gaingold and the stored gold; a spend of 30 takes gold from 110 to 80 and
    /// sets gaingold back to 0.
    /// </summary>
    [Fact]
    public void GainGoldAddsToTheGainAndASpendResetsIt()
    {
        Load("Scene001", (3, 1), (1, 100));
        GC.gc.GainGoldMath(5);
        GC.gc.GainGoldMath(5);
        Assert.Equal((10, 110), (GC.gc.gaingold, Pref(1)));
        GC.gc.GainGoldMath(-30);
        Assert.Equal((0, 80, "80"), (GC.gc.gaingold, Pref(1), GC.gc.gaingoldword.text));
    }

    /// <summary>
    /// In Ready, Pause leaves the panel Idle and a touch bar fires nothing. While the game is
    /// Runing and unpaused, Home changes neither the scene nor the state.
    /// </summary>
    [Fact]
    public void ButtonsAreRefusedOutsideTheirState()
    {
        Load("Scene001");
        Click("Pause");
        Assert.Equal((GC.State.Ready, "Idle"), (GC.gc.currentstate, GC.gc.pauseui.GetComponentInChildren<UI>().GetComponent<Animator>().current));
        Click("Revert");
        Click("TouchBar0");
        Assert.Equal(GC.State.Ready, GC.gc.currentstate);
        Assert.Empty(GC.sc.bullets);
        Load("Scene001", (3, 1));
        Click("Home");
        Assert.Equal(("Scene001", GC.State.Runing), (UnityEngine.SceneManagement.SceneManager.current, GC.gc.currentstate));
    }

    /// <summary>
    /// Nine gold is too little for DownLevel: the title shows the refusal in red, and both gold and
    /// state stay as they were.
    /// </summary>
    [Fact]
    public void ShopSaysNoEnoughGoldAndTakesNothing()
    {
        Load("Scene001", (3, 1), (4, 1), (1, 9));
        Click("Shop");
        Click("DownLevel");
        GameObject title = GC.gc.shopbar.GetComponentInChildren<ShopBar>().mytitle;
        Assert.True(title.activeSelf);
        Assert.Equal(("No enough gold", Color.red), (title.GetComponent<TextMesh>().text, title.GetComponent<TextMesh>().color));
        Assert.Equal((9, GC.State.Runing), (Pref(1), GC.gc.currentstate));
    }

    /// <summary>
    /// With pref 5 at 1, the reward button stays hidden at four losses. At five, it shows again and
    /// prefs 5 and 6 go back to 0.
    /// </summary>
    [Fact]
    public void RewardButtonComesBackAfterFiveLosses()
    {
        Load("MainScene", (5, 1), (6, 4));
        Assert.False(MainUIGC.mgc.rvbutton.activeSelf);
        Load("MainScene", (6, 5));
        Assert.True(MainUIGC.mgc.rvbutton.activeSelf);
        Assert.Equal((0, 0), (Pref(5), Pref(6)));
    }
}
