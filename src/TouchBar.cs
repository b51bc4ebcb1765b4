/*
 * Works as a clickable launcher that holds a random colour. Pressing it shows a coloured aiming
 * line up to the first snake part above it. Releasing it over itself spawns a Bullet part with
 * that colour and adds it to GC.sc.bullets. State 0 means ready and 1 means fired; WaitForColor
 * puts it back to 0 with a new colour after 1.5 real seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//触碰条类
public class TouchBar : MonoBehaviour {
    public GameObject snakeprefab;//蛇头预制体
    public GameObject colorfresh;//显示颜色组件
    public GameObject tagstart;//射线物体
    public SpriteRenderer colorboard;//颜色提示板
    public Vector2 RC;//触碰条的行列坐标
    [HideInInspector]
    private AudioSource myaudio;//本身SE播放器
    [HideInInspector]
    private LineRenderer myline;//射线自身
    [HideInInspector]
    private int colorid;//颜色组
    [HideInInspector]
    private int state;//状态

    void Awake() {
        myaudio = GetComponent<AudioSource>();//获取SE播放器
        // Read from tagstart's children, so tagstart must be assigned in the Inspector.
        myline = tagstart.GetComponentInChildren<LineRenderer>();//获取射线
    }

    void Start() {
        RandomColor();//获取随机颜色
    }

    //方法组
    //随机颜色（只在本物体初始化、发射部件时执行）
    void RandomColor() {
        state = 0;//重置为等待状态（只在本物体初始化、发射部件时重置）
        colorid = Random.Range(0, GC.gc.colornum);//随机获取颜色组（只在本物体初始化、发射部件时获取）
        colorboard.color = GC.gc.colorlist[colorid];//应用到颜色板块
    }

    //应用颜色到射线（调用时执行）
    void TagColorSet() {
        //射线始末颜色分别为半透明与全透明的触碰条显示颜色
        Color startcolor = GC.gc.colorlist[colorid];
        Color endcolor = GC.gc.colorlist[colorid];
        // The line fades from half to full transparency along its length, in the bar's colour.
        startcolor.a = 0.5f;
        endcolor.a = 0;

        myline.startColor = startcolor;//应用
        myline.endColor = endcolor;//应用

        tagstart.GetComponent<SpriteRenderer>().color = GC.gc.colorlist[colorid];//应用到射线起点贴图
    }

    //应用射线位置（调用时执行）
    void TagPosSet() {
        Vector3 startpos = transform.position;//射线起点应与本身同步
        Vector3 endpos = transform.position;//临时终点
        startpos.y += 0.44f;//起点需加0.44偏移

        //射线发射检测部件情况
        RaycastHit hit;
        // Casts 100 units straight up from the bar and sees only the SnakePart layer. The line
        // ends at the y of the first part hit, or at 5.34 if nothing is hit; its x stays the
        // bar's.
        if (Physics.Raycast(transform.position, Vector3.up, out hit, 100f, LayerMask.GetMask("SnakePart"))) {
            endpos.y = hit.collider.transform.position.y;//检测命中该部件
        } else {
            endpos.y = 5.34f;//未发现上方部件，终点为顶端
        }

        myline.SetPosition(0, startpos);//应用起始坐标
        myline.SetPosition(1, endpos);//应用终止坐标
    }

    //单击鼠标开启颜色射线
    private void OnMouseDown() {
        // Pressing only shows the aim line while the bar is ready and the game is running.
        if (state == 0 && GC.gc.currentstate == GC.State.Runing) {//状态监视
            TagPosSet();//应用位置
            TagColorSet();//应用颜色
            tagstart.SetActive(true);//开启射线
        }
    }

    //鼠标离开关闭颜色射线
    private void OnMouseExit() {
        // Unity raises OnMouseUpAsButton only when the release is over the same collider as the
        // press. Dragging off hides the line and no bullet is fired.
        tagstart.SetActive(false);//关闭射线
    }

    //发射部件
    private void OnMouseUpAsButton() {
        tagstart.SetActive(false);//关闭射线
        //状态监视
        if (state == 0 && GC.gc.currentstate == GC.State.Runing) {
            myaudio.Play();//SE播放
            state = 1;//改变状态
            SnakePart newpart = Instantiate(snakeprefab, transform.position, Quaternion.identity).GetComponent<SnakePart>();//生成部件并提取组件
            newpart.RC = RC;//应用行列坐标
            newpart.colorid = colorid;//应用顶面颜色
            newpart.subcolorid = 9;//全黑侧面
            newpart.defaulttype = SnakePart.SpriteType.Bullet;//类型为子弹
            // From here SnakeController's bullet coroutine moves this part.
            GC.sc.bullets.Add(newpart);//存入子弹列表中
            colorboard.color = Color.black;//颜色显示板变黑
            StartCoroutine(WaitForColor());//计时器启动
        }
    }

    //计时器
    IEnumerator WaitForColor() {
        // Colour board stays black and further shots are blocked until this wait ends.
        yield return new WaitForSecondsRealtime(1.5f);//限时
        RandomColor();//调用随机颜色
    }
}
