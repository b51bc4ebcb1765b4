/*
 * One script serves every button, with its behaviour picked by buttontype. OnMouseDown checks
 * CanTouchWatch, which combines a per-type rule on GC.gc.currentstate with the isable flag, and
 * then plays the sound and the "Click" animation. ButtonEvent holds each type's action: switching
 * state, loading a scene, showing ads, swapping Shop and TouchBar, or stepping through guide
 * images.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

//UI类
public class UI : MonoBehaviour {
    public enum ButtonType { Default, Pause, Shop, Revert, Home, Retry, Vedio, Next, TouchBar, RewardVedio, Start };//按钮类型枚举
    public ButtonType buttontype;//按钮类型实例
    /// <summary>
    /// Index 0 is shown while the button is of Shop type and index 1 while it is TouchBar.
    /// </summary>
    public Sprite[] spritelist;//商店-触碰条专用贴图列表
    public TipsControl linktips;//联接用指导图片列表
    [HideInInspector]
    public SpriteRenderer mysprite;//本身贴图组件
    [HideInInspector]
    private Animator myanim;//本身动画组件
    [HideInInspector]
    private AudioSource myaudio;//本身SE播放器
    [HideInInspector]
    public bool isable = true;//可操作标记

    void Awake() {
        myanim = GetComponent<Animator>();//获取动画组件
        myaudio = GetComponent<AudioSource>();//获取SE播放器
        mysprite = GetComponent<SpriteRenderer>();//获取贴图
    }

    //触碰判定
    bool CanTouchWatch() {
        bool istouch = false;//返回标记
        // Default, Pause, Shop and TouchBar need Runing. Revert, Home, Retry and Vedio need Pause
        // or Over, and Next needs Ready.
        switch (buttontype) {
            case ButtonType.Default: {//默认类型
                if (GC.gc.currentstate == GC.State.Runing) {
                    istouch = true;
                }
                break;
            }
            case ButtonType.Pause: {//暂停类型
                if (GC.gc.currentstate == GC.State.Runing) {//只有游戏进行中是能触碰
                    istouch = true;
                }
                break;
            }
            case ButtonType.Shop: {//点击触碰条按钮切换商店物体加载态
                if (GC.gc.currentstate == GC.State.Runing) {
                    istouch = true;
                }
                break;
            }
            case ButtonType.TouchBar: {//点击商店物体将会切换为触碰条按钮类型
                if (GC.gc.currentstate == GC.State.Runing) {
                    istouch = true;
                }
                break;
            }
            case ButtonType.Revert: {//暂停画面下的回到游戏
                if (GC.gc.currentstate == GC.State.Pause || GC.gc.currentstate == GC.State.Over) {
                    istouch = true;
                }
                break;
            }
            case ButtonType.Home: {//暂停画面下的回主页场景
                if (GC.gc.currentstate == GC.State.Pause || GC.gc.currentstate == GC.State.Over) {
                    istouch = true;
                }
                break;
            }
            case ButtonType.Retry: {//暂停画面下的回重新游戏
                if (GC.gc.currentstate == GC.State.Pause || GC.gc.currentstate == GC.State.Over) {
                    istouch = true;
                }
                break;
            }
            case ButtonType.Vedio: {//暂停画面下的视频广告触发
                if (GC.gc.currentstate == GC.State.Pause || GC.gc.currentstate == GC.State.Over) {
                    istouch = true;
                }
                break;
            }
            case ButtonType.Next: {//切换指导图片
                if (GC.gc.currentstate == GC.State.Ready) {
                    istouch = true;
                }
                break;
            }
            case ButtonType.RewardVedio: {//主场景的视频激励广告
                // RewardVedio and Start read no GC.gc state and depend only on isable.
                istouch = true;
                break;
            }
            case ButtonType.Start: {//主场景的开始游戏
                istouch = true;
                break;
            }
        }
        //可操作标记也需符合
        return istouch && isable;
    }

    //按钮功能
    private void ButtonEvent() {
        switch (buttontype) {
            case ButtonType.Default: {//待定
                break;
            }
            case ButtonType.Pause: {//使暂停画面启用
                // The full-screen ad is requested before the state changes to Pause.
                GC.ac.ShowAd();//全屏广告
                GC.gc.SwitchState(GC.State.Pause);//更换场景状态
                break;
            }
            case ButtonType.Shop: {//加载商店物体
                GC.gc.TouchBarExchange(1);//加载商店物体
                // Type and sprite swap together, so the next press does the opposite exchange.
                buttontype = ButtonType.TouchBar;//更换按钮类型
                mysprite.sprite = spritelist[1];//更换贴图
                break;
            }
            case ButtonType.TouchBar: {//加载触碰条物体
                GC.gc.TouchBarExchange(0);//加载触碰条物体
                buttontype = ButtonType.Shop;//更换按钮类型
                mysprite.sprite = spritelist[0];//更换贴图
                break;
            }
            case ButtonType.Revert: {//回到游戏
                GC.gc.SwitchState(GC.State.Runing);//更换场景状态
                break;
            }
            case ButtonType.Home: {//回主页场景
                SceneManager.LoadScene("MainScene");//加载场景
                break;
            }
            case ButtonType.Retry: {//回游戏场景
                SceneManager.LoadScene("scene001");//加载场景
                break;
            }
            case ButtonType.Vedio: {
                // For this button adtype is set to 0, and to 1 in RewardVedio; both set buttonui
                // to this button before ShowRewardAd is called.
                GC.ac.adtype = 0;
                GC.ac.buttonui = this;
                GC.ac.ShowRewardAd();//激励广告触发
                break;
            }
            case ButtonType.Next: {//切换指导图片
                // Trace with guidemax 2 and a start index of 0: presses show index 1, then 2. The
                // third press switches to Runing, stores 1 under preflist[3] and shows index 2
                // again. TipsSet runs in both branches, so tipsindex must stay inside tipslist.
                if (linktips.tipsindex >= linktips.guidemax) {
                    GC.gc.SwitchState(GC.State.Runing);//更换场景状态
                    PlayerPrefs.SetInt(GC.pc.preflist[3], 1);//保存场景中的指导物体不显示
                } else {
                    linktips.tipsindex++;//切换指导图
                }
                linktips.TipsSet();//显示指导图
                break;
            }
            case ButtonType.RewardVedio: {//主场景的激励广告
                MainUIGC.mgc.ac.adtype = 1;
                MainUIGC.mgc.ac.buttonui = this;
                MainUIGC.mgc.ac.ShowRewardAd();//激励广告触发
                break;
            }
            case ButtonType.Start: {//游戏主场景进入游戏场景
                SceneManager.LoadScene("Scene001");//加载场景
                break;
            }
        }
    }

    //鼠标单击事件-按下
    private void OnMouseDown() {
        // The sound and animation play only when both the state rule and isable allow it.
        if (CanTouchWatch()) {//触碰判定
            myaudio.Play();//播放SE
            // The Animator needs a state named "Click".
            myanim.Play("Click");//播放动画
        }
    }
}
