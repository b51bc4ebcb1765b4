/*
 * Runs the main menu: it shows the saved best score, gold and level, decides whether the reward
 * button appears, and plays the logo intro. SnakePartsSet records each logo segment's placed
 * position as its destination and stacks all segments at segment 20. WaitForSnakePartsAct then
 * enables one segment every 0.1 seconds so LogoMove walks them back, and the start button appears
 * after all 21 are shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class MainUIGC : MonoBehaviour
{
    public static MainUIGC mgc;
    public PrefController pc;
    public AdsController ac;

    public TextMesh TBword;
    public TextMesh levelword;
    public TextMesh archieveword;

    public GameObject rvbutton;
    public GameObject startbutton;

    public GameObject[] snakeparts;
    public Vector3[] targetpos;
    private int num;

    private void Awake()
    {
        // GetComponentInChildren includes the object itself, so this finds this component.
        mgc = GetComponentInChildren<MainUIGC>();
    }

    // Start is called before the first frame update
    void Start()
    {
        archieveword.text = PlayerPrefs.GetInt(pc.preflist[0]) + string.Empty;
        TBword.text = PlayerPrefs.GetInt(pc.preflist[1]) + string.Empty;
        levelword.text = string.Format("Level {0}",PlayerPrefs.GetInt(pc.preflist[2])+1);
        RvButtonSet();
        SnakePartsSet();
        StartCoroutine(WaitForSnakePartsAct());

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void GoldMath(int num)
    {
        int temp = PlayerPrefs.GetInt(pc.preflist[1]) + num;
        TBword.text = temp + string.Empty;
        TBword.GetComponent<Animator>().Play("ArchieveScale");
        PlayerPrefs.SetInt(pc.preflist[1],temp);
    }

    public void RvButtonSet()
    {
        // preflist[6] counts game overs, and after five the used flag in preflist[5] is cleared.
        // While the flag is 0 the button shows and the count resets, so the count only advances
        // while the button is hidden. For example, flag 1 with count 5 clears both values and
        // shows the button.
        if (PlayerPrefs.GetInt(pc.preflist[6]) >= 5)
        {
            PlayerPrefs.SetInt(pc.preflist[5], 0);
            PlayerPrefs.SetInt(pc.preflist[6], 0);
        }
        if (PlayerPrefs.GetInt(pc.preflist[5]) == 0)
        {
            rvbutton.SetActive(true);
            PlayerPrefs.SetInt(pc.preflist[6], 0);
        }
        else
        {
            rvbutton.SetActive(false);
        }
    }

    //initial snakeparts
    private void SnakePartsSet()
    {

        for (int i = 0; i < 21; i++)
        {
            // Each position is saved before anything moves, because part 20's spot becomes every
            // segment's start. The loop needs 21 entries in both arrays.
            snakeparts[i].GetComponent<LogoMove>().mytargetpos = targetpos[i] = snakeparts[i].transform.position; 
            snakeparts[i].transform.position = snakeparts[20].transform.position;
            snakeparts[i].SetActive(false);
        }
    }
    //part show
    IEnumerator WaitForSnakePartsAct() 
    {
        yield return new WaitForSeconds(0.1f);
        snakeparts[num].SetActive(true);
        num++;
        if (num < 21)
        {
            StartCoroutine(WaitForSnakePartsAct());
        }
        else
        {
            startbutton.SetActive(true);
        }
   
    }
}
