/*
 * One shop button whose type picks an effect on the snake's parts. Its title shows on hover while
 * the game is Runing. ButtonEvent checks state and gold, applies the effect, then charges the cost
 * through GC.gc.GainGoldMath. Most effects break parts and then enter GC's Wait state with a 1.3
 * second delay before the next part spawns; Refresh only recolors and stays in Runing.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopBar : MonoBehaviour
{
    public enum ShopBarType
    {
        Three,
        Row,
        Col,
        Color,
        Refresh,
        DownLevel
    }

    public ShopBarType type;
    public int cost;
    public GameObject mytitle;
    public string titleword;
    public AudioClip refreshclip;
    AudioSource myaudio;
    Animator myanim;
    // Start is called before the first frame update
    void Awake()
    {
        myaudio = GetComponent<AudioSource>();
        myanim = GetComponent<Animator>();
    }
    
    private void ButtonEvent()
    {

        if (CanUseWatch())
        {
            // The charge follows the effect. Since GainGoldMath zeroes gaingold for any
            // non-positive amount, every purchase also clears the run's gold bonus.
            ShopBarWork();
            GC.gc.GainGoldMath(-cost);
        }

    }

    private bool CanUseWatch()
    {
        if (GC.gc.currentstate == GC.State.Runing)
        {
            // GC.gc.gold reflects stored gold as of the last GainGoldMath call, and a shortfall
            // shows a red message instead of buying.
            if (cost <= GC.gc.gold)
            {
                return true;
            }
            else
            {
                mytitle.SetActive(true);
                mytitle.GetComponentInChildren<TextMesh>().color = Color.red;
                mytitle.GetComponentInChildren<TextMesh>().text = "No enough gold";
                return false;
            }
        }
        else
        {
            return false;
        }
    }


    private void ShopBarWork()
    {
        int num = 0;
        switch (type)
        {
            case ShopBarType.Three:
                List<SnakePart> templist = new List<SnakePart>();
                SnakePart tempsp = null;
                // Picks from a copy and removes each choice, so no part is picked twice; with
                // fewer than three parts, all of them break.
                templist.AddRange(GC.sc.myparts);
                num = GC.sc.myparts.Count >= 3 ? 3 : GC.sc.myparts.Count;
                for (int i = 0; i < num; i++)
                {
                    tempsp = templist[Random.Range(0, templist.Count)];
                    templist.Remove(tempsp);
                    tempsp.StateSwitch(SnakePart.State.PartBreak);
                }

                GC.gc.delaytimeforelim = 1.3f;
                GC.gc.SwitchState(GC.State.Wait);
                break;

            case ShopBarType.Row:
                // Rows range from 0 to the first part's row, and Random.Range on ints excludes its
                // max, hence the +1. If that part's RC.y is 3, a row from 0 to 3 is cleared.
                num = (int)GC.sc.myparts[0].RC.y;
                num = Random.Range(0, num + 1);
                for (int i = 0; i < GC.sc.myparts.Count; i++)
                {
                    if (num == (int)GC.sc.myparts[i].RC.y)
                    {
                        GC.sc.myparts[i].StateSwitch(SnakePart.State.PartBreak);
                    }
                }
                GC.gc.delaytimeforelim = 1.3f;
                GC.gc.SwitchState(GC.State.Wait);
                break;

            case ShopBarType.Col:
                // With six or more parts, a random column from 0 to 5 is cleared; with fewer, the
                // first part's column is used.
                num = GC.sc.myparts.Count >= 6 ? Random.Range(0, 6) : (int)GC.sc.myparts[0].RC.x;
                for (int i = 0; i < GC.sc.myparts.Count; i++)
                {
                    if (GC.sc.myparts[i].RC.x == num)
                    {
                        GC.sc.myparts[i].StateSwitch(SnakePart.State.PartBreak);
                    }
                }
                GC.gc.delaytimeforelim = 1.3f;
                GC.gc.SwitchState(GC.State.Wait);
                break;
            case ShopBarType.Color:
                List<int> colorids = new List<int>();

                // Collects distinct color ids in list order, stopping at six, then picks one at
                // random and breaks every part of that color.
                for (int i = 0; i < GC.sc.myparts.Count; i++)
                {
                    if (colorids.Count == 6)
                    {
                        break;
                    }
                    else if (!colorids.Contains(GC.sc.myparts[i].colorid))
                    {
                        colorids.Add(GC.sc.myparts[i].colorid);
                    }
                }
                num = Random.Range(0, colorids.Count);
                for (int i = 0; i < GC.sc.myparts.Count; i++)
                {
                    if (GC.sc.myparts[i].colorid == colorids[num])
                    {
                        GC.sc.myparts[i].StateSwitch(SnakePart.State.PartBreak);
                    }
                }
                GC.gc.delaytimeforelim = 1.3f;
                GC.gc.SwitchState(GC.State.Wait);
                break;

            case ShopBarType.Refresh:
                // Each part gets the sound, a copy of its effect prefab at index 9, and a new
                // color. No Wait is entered, so play continues in Runing.
                for (int i = 0; i < GC.sc.myparts.Count; i++)
                {
                    myaudio.PlayOneShot(refreshclip, 0.1f);
                    Instantiate(GC.sc.myparts[i].destroyeffect[9],GC.sc.myparts[i].transform.position,Quaternion.identity); 
                    GC.sc.myparts[i].RefreshColor();
                }
                break;
            case ShopBarType.DownLevel:
                // Demotion breaks parts whose colors no longer exist at the lower level, so the
                // usual Wait follows.
                GC.gc.GameLevelDown();
                GC.gc.delaytimeforelim = 1.3f;
                GC.gc.SwitchState(GC.State.Wait);
                break;
        }
    }

    private void OnMouseEnter()
    {
        if (GC.gc.currentstate == GC.State.Runing)
        {
            mytitle.GetComponentInChildren<TextMesh>().color = Color.white;
            mytitle.GetComponentInChildren<TextMesh>().text = titleword;
            mytitle.SetActive(true);
        }
    }
    private void OnMouseExit()
    {
        mytitle.SetActive(false);
    }
    private void OnMouseUpAsButton()
    {
        // Hides the title and plays the click sound and animation; no gold or state changes here.
        mytitle.SetActive(false);
        myaudio.Play();
        myanim.Play("Click");
    }

}
