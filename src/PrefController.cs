/*
 * Makes sure every key in preflist exists in PlayerPrefs before other scripts read it, writing 0
 * for any missing key so first-run reads see 0.
 */
using UnityEngine;

public class PrefController : MonoBehaviour
{

    public bool needclear;
    public string[] preflist;

    private void Awake()
    {
        ClearWatch();
        for (int i = 0; i < preflist.Length; i++)
        {
            if (!PlayerPrefs.HasKey(preflist[i]))
            {
                PlayerPrefs.SetInt(preflist[i],0);
            }
        }
    }

    private void ClearWatch()
    {
        needclear = false;
        if (needclear)
        {
            PlayerPrefs.DeleteAll();
        }
    }


}
