/*
 * Runs the gameplay scene as a state machine that shows or hides UI per state. It tracks gold,
 * score, level and cleared-piece counts, and persists them in PlayerPrefs under keys from
 * PrefController.preflist. Awake publishes static references to itself and its child controllers,
 * which other scripts reach as GC.gc, GC.sc and the like. Start enters Ready, whose setup may
 * switch straight on to Runing when the guide was already seen. Shop actions enter Wait, whose
 * coroutine adds and moves a part and returns to Runing, while Over demotes the saved level and
 * shows the end screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GC : MonoBehaviour
{
    [HideInInspector] public enum State
    {
        Default,
        Ready,
        Start,
        Runing,
        Pause,
        Over,
        Wait
    }

    /// <summary>
    /// These are set in Awake and read by other components, so they are only valid after this
    /// object's Awake has run.
    /// </summary>
    public static GC gc;
    public static SnakeController sc;
    public static AdsController ac;
    public static GiftController gic;
    public static PrefController pc;

    //Gamestate
    [HideInInspector] public State currentstate;
    [HideInInspector] public State enterstate;
    [HideInInspector] public State exitstate;

    //Animator
    [HideInInspector] public Animator myanim;

    /// <summary>
    /// Seconds that WaitForElim waits before spawning the next part; callers set it just before
    /// entering Wait, as ShopBar does with 1.3.
    /// </summary>
    [HideInInspector] public float delaytimeforelim;

    //goal数据
    [HideInInspector] public int colornum;
    [HideInInspector] public int colorrate;
    [HideInInspector] public int gamelevel;                //小关卡数字
    [HideInInspector] public int oncebreaknum;             //最多次消除数
    [HideInInspector] public int totalbreak;               //当前关卡消除数
    [HideInInspector] public int gaingold;                 //本次游戏获取的金币加成
    [HideInInspector] public int gainarchieve;             //本次游戏获得的分数
    [HideInInspector] public int gold;                     //当前持有金币  

    //ui及数据显示
    public GameObject guideui;
    public GameObject pauseui;
    public GameObject overui;
    public GameObject alarm;
    public GameObject touchbar;
    public GameObject shopbar;
    public GameObject shopbutton;
    public TextMesh levelword;
    public TextMesh gaingoldword;
    public TextMesh gainarchieveword;
    public TextMesh overuigold;
    public TextMesh overuiarchieve;

    /// <summary>
    /// Cleared pieces needed to leave each level, indexed by gamelevel; GameLevelUp only reads
    /// indexes 0 to 3.
    /// </summary>
    public int[] levelneedbreak;
    public Color[] colorlist;

    private void Awake()
    {
        Application.targetFrameRate = 60;
        // A sleepTimeout of -1 equals SleepTimeout.NeverSleep, which keeps the screen on during
        // play.
        Screen.sleepTimeout=-1;
        gc = GetComponent<GC>();
        sc = GetComponentInChildren<SnakeController>();
        ac = GetComponentInChildren<AdsController>();
        gic = GetComponentInChildren<GiftController>();
        pc = GetComponentInChildren<PrefController>();

        myanim = GetComponent<Animator>();
    }

    private void Start()
    {
        SwitchState(State.Ready);
    }

    public void DefaultSet()
    {       
        GameLevelWatch();
        ShowShopWatch();
        alarm.SetActive(false);
        TouchBarExchange(0);
        GainGoldMath(0);
        ShowGuideWatch();
    }
    public void GameLevelWatch()
    {
        // The level comes from the saved preference rather than the field, so a level demoted by
        // WaitForGameOver takes effect the next time Ready is entered.
        gamelevel = PlayerPrefs.GetInt(pc.preflist[2]);
        levelword.text = string.Format("Level {0}", gamelevel + 1);
        levelword.GetComponent<Animator>().Play("ArchieveScale");
        ColorNumSet();
        gic.GiftStarColorSet();
        gic.StarWordsSet();
    }
    public void ShowGuideWatch()
    {

        // A guide preference of 0 shows the guide and stays in Ready. Otherwise play starts at
        // once, which nests a switch to Runing inside Ready's enter step.
        if (PlayerPrefs.GetInt(pc.preflist[3])==0)
        {
            guideui.GetComponent<Animator>().Play("PauseFadeIn");
        }
        else
        {
            guideui.SetActive(false);
            SwitchState(State.Runing);
        }
    }
    public void ShowShopWatch()
    {
        if (PlayerPrefs.GetInt(pc.preflist[4]) == 0)
        {
            shopbutton.SetActive(false);
        }
        else
        {
            shopbutton.SetActive(true);
        }
    }

    //金币加成
    public void GainGoldMath(int num)
    {
        // Gold is reloaded from PlayerPrefs on each call, so the field mirrors the stored value.
        // Positive amounts add to this run's gaingold, while zero or negative amounts reset it to
        // 0. DefaultSet's call with 0 clears it, and a shop purchase costing 30 takes 30 from gold
        // and zeroes gaingold.
        gold = PlayerPrefs.GetInt(pc.preflist[1]);
        gaingold = num > 0 ? gaingold + num : 0;
        gold += num;
        gaingoldword.text = gold + string.Empty;
        gaingoldword.GetComponent<Animator>().Play("ArchieveScale");
        PlayerPrefs.SetInt(pc.preflist[1], gold);
    }

    //archieve加成
    public void GainArchieveMath(int num)
    {
        gainarchieve += num;
        gainarchieveword.text = gainarchieve + string.Empty;
        gainarchieveword.GetComponent<Animator>().Play("ArchieveScale");
        // preflist[0] holds the best score, and it is only overwritten when this run's total
        // exceeds it.
        if (gainarchieve > PlayerPrefs.GetInt(pc.preflist[0]))
        {
            PlayerPrefs.SetInt(pc.preflist[0], gainarchieve);
        }
    }

    public void OverUIWordSet()
    {
        overuiarchieve.text = string.Format("gain {0}", gainarchieve);
        overuigold.text = string.Format("gain {0}", gaingold);
    }

    public void TotalBreakMath(int num)
    {
        // Adds the pieces just cleared, then recomputes level, colors and unlocks in that order,
        // so ColorNumSet and the star UI see any promoted level.
        totalbreak += num;
        GameLevelUp();
        ColorNumSet();       
        FunctionOpen();
        gic.GiftStarColorSet();
        gic.StarWordsSet();
    }

    //GameLevelUp
    public void GameLevelUp()
    {
        // Levels stop rising at 4, and each call promotes at most once while carrying the surplus.
        // With levelneedbreak[0] of 10 and totalbreak 12, the level becomes 1 and totalbreak
        // becomes 2.
        if (gamelevel<4&&totalbreak >= levelneedbreak[gamelevel])
        {
            totalbreak = totalbreak - levelneedbreak[gamelevel];
            gamelevel++;
            levelword.text = string.Format("Level {0}", gamelevel + 1);
            levelword.GetComponent<Animator>().Play("ArchieveScale");
            PlayerPrefs.SetInt(pc.preflist[2], gamelevel);
        }
    }
    public void GameLevelDown()
    {
        // Floors the level at 0 and resets the cleared count, so the lower level starts its
        // threshold from zero.
        gamelevel = gamelevel > 0 ? gamelevel-1 : 0;
        PlayerPrefs.SetInt(pc.preflist[2], gamelevel);
        levelword.text = string.Format("Level {0}", gamelevel + 1);
        levelword.GetComponent<Animator>().Play("ArchieveScale");
        totalbreak = 0;
        ColorNumSet();

        gic.GiftStarColorSet();
        gic.StarWordsSet();
        // Fewer colors exist after demotion. Any part whose color is at or above the new colornum
        // is broken, and so is any Eat or EatHead part whose second color is.
        for (int i = 0; i < sc.myparts.Count; i++)
        {
            if (sc.myparts[i].colorid >= colornum)
            {
                sc.myparts[i].StateSwitch(SnakePart.State.PartBreak);
            }

            else if(sc.myparts[i].spritetype ==SnakePart.SpriteType.Eat||sc.myparts[i].spritetype==SnakePart.SpriteType.EatHead)
            {
                if (sc.myparts[i].subcolorid >= colornum)
                {
                    sc.myparts[i].StateSwitch(SnakePart.State.PartBreak);
                }
            }

        }

    }

    //颜色种类数设置
    public void ColorNumSet()
    {
        // Maps level to color count and colorrate; levels outside 0 to 5 leave both unchanged.
        switch (gamelevel)
        {
            case 0:
                colornum = 3;
                colorrate = 0;
                break;
            case 1:
                colornum = 4;
                colorrate = 0;
                break;
            case 2:
                colornum = 4;
                colorrate = 5;
                break;
            case 3:
                colornum = 4;
                colorrate = 10;
                break;
            case 4:
                colornum = 5;
                colorrate = 15;
                break;
            case 5:
                colornum = 5;
                colorrate = 20;
                break;
        }

    }

    //level些许功能开启
    public void FunctionOpen()
    {
        // Only level 2 does anything here. The first time it is reached, it saves the shop flag
        // and reveals the shop button with its Open animation, and the flag check keeps later
        // calls from replaying this.
        switch (gamelevel)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                if (PlayerPrefs.GetInt(pc.preflist[4])==0)
                {
                    PlayerPrefs.SetInt(pc.preflist[4],1);
                    shopbutton.SetActive(true);
                    shopbutton.GetComponent<Animator>().Play("Open");
                }
                break;
            case 3:
                break;
            case 4:
                break;
            case 5:
                break;
        }
            
    }

    //公共范用切换按钮
    public void TouchBarExchange(int newstate)
    {
        // A value of 0 shows the touch bar and 1 shows the shop bar; any other value changes
        // nothing.
        if (newstate==0)
        {
            touchbar.SetActive(true);
            shopbar.SetActive(false);
        }
        else if (newstate==1)
        {
            touchbar.SetActive(false);
            shopbar.SetActive(true);
        }

    }
    //Gamestate方法
    public void SwitchState(State newstate)
    {
        // The old state is captured before it is overwritten, so OnStateExit acts on the state
        // being left, and exit runs before enter.
        exitstate = currentstate;
        currentstate = enterstate = newstate;

        OnStateExit();
        OnStateEnter();
    }

    //根据状态执行不同方法
    private void OnStateEnter()
    {
        switch (enterstate)
        {
            case State.Default:
                break;
            case State.Ready:
                DefaultSet();
                break;
            case State.Start:
                break;
            case State.Runing:
                break;
            case State.Pause:
                pauseui.GetComponent<Animator>().Play("PauseFadeIn");
                break;
            case State.Over:
                alarm.SetActive(true);
                StartCoroutine(WaitForGameOver());
                break;
            case State.Wait:
                StartCoroutine(WaitForElim());
                break;

        }
    }

    //状态停留时做的事
    private void OnStateStay()
    {
        switch (currentstate)
        {
            case State.Default:
                break;
            case State.Ready:
                break;
            case State.Start:
                break;
            case State.Runing:
                break;
            case State.Pause:
                break;
            case State.Over:
                break;
        }
    }

    //状态退出时做的事
    private void OnStateExit()
    {
        switch (exitstate)
        {
            case State.Default:
                break;
            case State.Ready:
                if (guideui.activeSelf)
                {
                    guideui.GetComponent<Animator>().Play("PauseFadeOut");
                }                
                break;
            case State.Start:
                break;
            case State.Runing:
                break;
            case State.Pause:
                pauseui.GetComponent<Animator>().Play("PauseFadeOut");
                break;
            case State.Over:
                overui.GetComponent<Animator>().Play("PauseFadeOut");
                break;
        }
    }

    //等待消除动画
    IEnumerator WaitForElim()
    {
        
        yield return new WaitForSeconds(delaytimeforelim);
        // A second landing's wait may end after the first already ended the game.
        if (currentstate == State.Over) yield break;
        // Runing is restored before GameOverWatch, so that call sees Runing as the current state.
        sc.CreatePart();
        sc.PartsMove();
        SwitchState(State.Runing);
        sc.GameOverWatch();
    }

    //等待游戏结束
    IEnumerator WaitForGameOver()
    {
        // The end of any run sets the shop flag for later runs and saves the level one lower for
        // the next session, leaving the field unchanged. It also bumps the counter in preflist[6]
        // that MainUIGC.RvButtonSet compares with 5.
        if (PlayerPrefs.GetInt(pc.preflist[4]) == 0)
        {
            PlayerPrefs.SetInt(pc.preflist[4],1);
        }
        if (gamelevel>0)
        {
            PlayerPrefs.SetInt(pc.preflist[2],gamelevel-1);
        }
        PlayerPrefs.SetInt(pc.preflist[6],PlayerPrefs.GetInt(pc.preflist[6])+1);
        yield return new WaitForSeconds(1.0f);
        overui.GetComponent<Animator>().Play("PauseFadeIn");
        OverUIWordSet();
        // Random.Range on ints excludes its upper bound, so the values 0 to 4 out of 100 give a 5
        // percent chance of an interstitial.
        if (Random.Range(0,100)<5)
        {
            ac.ShowAd();
        }
    }

    //移除动画移动组件
    private void RemoveAnim()
    {
        myanim.enabled = false;
    }



}
