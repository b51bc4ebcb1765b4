/*
 * Tracks how many pieces of each color have been collected toward a gift, shown as n/3 on five
 * star icons whose tint follows GC.gc.colornum. GiftMath counts a piece and refreshes the stars.
 * At three, it plays that color's effect, spawns an Item from the star toward poslist, and later
 * takes three off the count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GiftController : MonoBehaviour
{
    public GameObject itemprefab;
    public SpriteRenderer[] stars;
    public GameObject[] effects;
    public Vector3[] poslist;
    [HideInInspector] public int[] colornums = new int[5];
    private void Awake()
    {
    }

    private void Start()
    {
        GiftStarColorSet();
        StarWordsSet();
    }


    public void GiftMath(int colorid)
    {
        colornums[colorid]++;
        GiftStarColorSet();
        StarWordsSet();
        // The check is == 3, so the gift fires once; the coroutine takes those three off one
        // second later, keeping any piece collected meanwhile.
        if (colornums[colorid]==3)
        {
            effects[colorid].SetActive(true);
            RewardGift(colorid);
            StartCoroutine(RevertGiftIcon(colorid));
        }
    }
    public void GiftStarColorSet()
    {
        // Stars beyond the current color count get colorlist[9], and StarWordsSet gives them empty
        // text, so colorlist needs at least ten entries and stars needs five.
        for (int i = 0; i < 5; i++)
        {

            if (i < GC.gc.colornum)
            {
                stars[i].color = GC.gc.colorlist[i];
            }
            else
            {
                stars[i].color = GC.gc.colorlist[9];
            }
       
        }
    }
    public void StarWordsSet()
    {
        for (int i = 0; i < 5; i++)
        {

            if (i < GC.gc.colornum)
            {
                stars[i].GetComponentInChildren<TextMesh>().text = string.Format("{0}/3",colornums[i]);
            }
            else
            {
                stars[i].GetComponentInChildren<TextMesh>().text = string.Empty;
            }

        }
    }

    //获取礼物组件
    public void RewardGift(int posindex)
    {
        GameObject go = Instantiate(itemprefab, stars[posindex].transform.position, Quaternion.identity);
        // targetpos is set right after Instantiate, before the Item's Start runs, so the icon's
        // first flight heads for this slot.
        go.GetComponent<Item>().targetpos=poslist[posindex];
    }

    IEnumerator RevertGiftIcon(int colorid)
    {
        yield return new WaitForSeconds(1.0f);
        colornums[colorid] -= 3;
        StarWordsSet();
    }

}
