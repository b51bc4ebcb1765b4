/*
 * Shows one sprite from tipslist on its own SpriteRenderer. Each time the object is enabled it
 * starts at a random or the first index; UI's Next button raises tipsindex and calls TipsSet.
 */
using UnityEngine;

//图片切换类（新手指导）
public class TipsControl : MonoBehaviour {
    public Sprite[] tipslist;//预备的纯图列表
    public bool needrandom;//需要随机标记
    public int guidemax;//图片切换上限
    [HideInInspector]
    public int tipsindex;//初期下标
    [HideInInspector]
    public SpriteRenderer mysprite;//本身贴图组件

    void Awake() {
        mysprite = GetComponent<SpriteRenderer>();//获取组件
    }

    void OnEnable() {
        tipsindex = needrandom ? Random.Range(0, tipslist.Length) : 0;//下标随机或指定
        TipsSet();//应用
    }

    void Update() {

    }

    //应用图片
    public void TipsSet() {
        mysprite.sprite = tipslist[tipsindex];
    }
}
