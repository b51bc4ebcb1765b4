/*
 * Keeps the list of snake parts and the list of fired bullets, and maps grid row and column
 * coordinates to world positions. Start spawns one part at zeropos, renumbers the parts and moves
 * them, then starts a coroutine that advances every bullet on a fixed real-time interval. Other
 * scripts add bullets to the list; TouchBar does this when it fires. MatchRow and MatchCol turn a
 * row or column into a string of 0s and 1s and search it for runs of a colour. The part count is
 * capped at totalrow*totalcol: CreatePart stops adding at the cap and GameOverWatch switches to
 * the Over state there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//蛇体控制器类
public class SnakeController : MonoBehaviour {
    public GameObject snakeprefab;//蛇头预制体
    public Vector2 zeropos;//零刻度位置
    public int totalrow;//总行数
    public int totalcol;//总列数
    public float delaytimeforpart;//部件移动间隔
    public float delaytimeforbullet;//子弹发射间隔
    public AudioClip[] audiolist;//场景用音效
    [HideInInspector]
    public AudioSource myaudio;//场景用音效播放器
    [HideInInspector]
    public SnakePart pointpart;//指针部件
    [HideInInspector]
    public List<SnakePart> myparts = new List<SnakePart>();//蛇体部件列表
    [HideInInspector]
    public List<SnakePart> bullets = new List<SnakePart>();//子弹列表

    /// <summary>
    /// Runs before Start, so both lists are empty before the first part is created; PlaySound needs
    /// an AudioSource on this same object.
    /// </summary>
    void Awake() {
        myparts.Clear();//清空蛇体部件列表
        bullets.Clear();//清空子弹列表

        myaudio = GetComponent<AudioSource>();//获取SE播放器
    }

    void Start() {
        CreatePart();//生成部件
        PartsMove();//部件移动
        StartCoroutine(WaitForBulletsMove(0f));//子弹移动
    }

    //生成部件
    public void CreatePart() {
        // With 5 rows and 6 columns the cap is 30; once it is reached the method returns before
        // playing any sound.
        if (myparts.Count >= totalrow * totalcol) {//蛇体部件数量达到场景内部件上限值时
            return;//跳出
        }

        SnakePart newpart = Instantiate(snakeprefab, zeropos, Quaternion.identity).GetComponent<SnakePart>();//生成部件并提取组件
        // Integer Random.Range excludes its maximum, so both colour ids fall in 0..colornum-1 and
        // are drawn independently. The type below is Eat when a 0..99 roll is under colorrate, so
        // a colorrate of 30 gives 30 of 100 outcomes.
        newpart.colorid = Random.Range(0, GC.gc.colornum);//随机获取顶面颜色组
        newpart.subcolorid = Random.Range(0, GC.gc.colornum);//随机获取侧面颜色组

        //以colorrate概率随机获得不同的部件类型
        newpart.defaulttype = Random.Range(0, 100) < GC.gc.colorrate ? SnakePart.SpriteType.Eat : SnakePart.SpriteType.Common;
        // New parts go to the end of the list, so after PartNumReserial the newest part gets
        // partnum 0.
        myparts.Add(newpart);//在蛇体部件列表中存入部件
        newpart.transform.parent = transform;//放置部件在合理的父物体下

        PlaySound(0);//播放指向SE
    }

    //重新为部件排号
    public void PartNumReserial() {
        for (int i = 0; i < myparts.Count; i++) {//遍历蛇体部件列表
            // Numbers run backwards. With 4 parts, index 0 (the head, per IsHeadWatch) gets 3 and
            // index 3 gets 0.
            myparts[i].partnum = (myparts.Count - i) - 1;//分配序号
        }
    }

    //坐标计算用方法
    public Vector2 PosMath(Vector2 rc) {
        Vector2 newRC = Vector2.zero;//生成坐标容器
        // X grows with the column and y falls with the row, in steps of 1.26. With zeropos (0,0),
        // rc (2,3) maps to (2.52,-3.78).
        newRC.x = zeropos.x + rc.x * 1.26f;//计算单轴坐标
        newRC.y = zeropos.y - rc.y * 1.26f;//计算单轴坐标
        return newRC;//返回
    }

    //子弹移动计时器
    IEnumerator WaitForBulletsMove(float time) {
        // Real-time waiting, so changes to Time.timeScale don't stretch the interval.
        yield return new WaitForSecondsRealtime(time);//限制时间
        BulletsMoveAhead();//子弹向前移动
        // Each step starts a fresh coroutine instead of looping. The chain runs until this object
        // is deactivated or destroyed.
        StartCoroutine(WaitForBulletsMove(delaytimeforbullet));//循环
    }

    //部件移动
    public void PartsMove() {
        // Renumbering comes first, so partnum matches the current list order when each part moves.
        PartNumReserial();//重新排序
        PartsMoveAhead();//转换坐标位置
    }

    //结束监视器
    public void GameOverWatch() {
        if (myparts.Count >= totalrow * totalcol) {//蛇体部件数量达到场景内部件上限值时
            GC.gc.SwitchState(GC.State.Over);//切换场景状态为结束
        }
    }

    //部件向前
    public void PartsMoveAhead() {
        for (int i = 0; i < myparts.Count; i++) {//循环枚举
            myparts[i].PartsMoveAhead();//移动每个单位
        }
    }

    //子弹向前
    public void BulletsMoveAhead() {
        // A landing bullet removes itself from bullets, so the pass runs over a copy.
        foreach (SnakePart bullet in bullets.ToArray()) {//循环枚举
            bullet.BulletsMoveAhead();//移动每个单位
        }
    }

    //头部监听
    public bool IsHeadWatch(SnakePart part) {
        // IndexOf gives -1 for a part not in myparts, such as a bullet, so only the first list
        // entry counts as the head.
        if (myparts.IndexOf(part) == 0) {//查看指定部件的列表下标
            return true;//判定部件是否为头部
        }
        return false;
    }

    //取得数列中的指定内部件（坐标匹配用于部件合成）
    public SnakePart GetPartByRC(Vector2 rc, List<SnakePart> matchlist) {
        // Returns null when nothing matches. If two parts share a coordinate, the one with the
        // lower list index wins.
        SnakePart part = null;//生成返回部件容器
        for (int i = 0; i < matchlist.Count; i++) {//遍历数列
            if (rc == matchlist[i].RC) {//查看数列部件的行列坐标是否到达指定值
                part = matchlist[i];//取得指定部件
                break;
            }
        }
        return part;//返回指定部件
    }

    //行匹配：在rc所在行中查找含rc.x且含pattern的连续同色段，src取其起止列
    public bool MatchRow(Vector2 rc, int colorid, string pattern, ref Vector2 src) {
        // On success src.x and src.y hold the first and last column of the run. On failure src is
        // left unchanged.
        return MatchLine(rc, colorid, pattern, ref src, true);
    }

    //列匹配：在rc所在列中查找含rc.y且含pattern的连续同色段，src取其起止行
    public bool MatchCol(Vector2 rc, int colorid, string pattern, ref Vector2 src) {
        return MatchLine(rc, colorid, pattern, ref src, false);
    }

    //逐格标记该行（列）的匹配情况，取得包含rc的连续"1"段，含pattern时写入起止下标
    bool MatchLine(Vector2 rc, int colorid, string pattern, ref Vector2 src, bool isrow) {
        // One character per cell, '1' where a part sits at that cell and passes ColorMatch,
        // otherwise '0'.
        string cells = string.Empty;//每格的匹配标记
        Vector2 cellrc = rc;
        for (int i = 0; i < (isrow ? totalrow : totalcol); i++) {//遍历该行（列）
            if (isrow) {
                cellrc.x = i;
            } else {
                cellrc.y = i;
            }
            SnakePart part = GetPartByRC(cellrc, myparts);
            cells += (part != null && part.ColorMatch(colorid)) ? "1" : "0";
        }
        int index = (int)(isrow ? rc.x : rc.y);
        if (cells[index] != '1') {//该格不匹配，不存在包含它的连续段
            return false;
        }
        // Trace with cells "0110111" and index 5: LastIndexOf finds the '0' at 3, so first=4.
        // IndexOf finds none (-1), so last=7-1=6. The run is "111", and if pattern is "111" then
        // src becomes (4,6).
        int first = cells.LastIndexOf('0', index) + 1;//段首
        int last = cells.IndexOf('0', index);//段尾之后
        last = (last < 0 ? cells.Length : last) - 1;
        // Only '1's are in the run, so a pattern holding a '0' never matches, and a pattern of n
        // '1's needs a run of at least n cells.
        if (!cells.Substring(first, last - first + 1).Contains(pattern)) {
            return false;
        }
        src.x = first;
        src.y = last;
        return true;
    }

    //播放指定音效
    public void PlaySound(int clipnum) {
        // Assigning a new clip and calling Play replaces whatever this source was playing; clipnum
        // must be a valid index into audiolist.
        myaudio.clip = audiolist[clipnum];
        myaudio.Play();
    }
}
