/*
 * Each instance is one cell-sized piece of a snake game. Its grid coordinate RC, color ids and
 * sprite type drive a small state machine that Update advances every frame. Snake parts in
 * GC.sc.myparts take their coordinate from their list index through PartsMoveAhead. Bullets step
 * down through BulletsMoveAhead until they touch a part or reach the bottom row, and are then
 * inserted into that list. When a part marked as the point part settles into PartIdle, it runs
 * GetAllCanDestroy, which marks matched neighbours PartBreak. DestroySet scores the part, removes
 * it and may clear a whole row, column or color.
 */
using System.Collections.Generic;
using UnityEngine;

public class SnakePart : MonoBehaviour {
	[HideInInspector]
	public enum State{
		Default, PartIdle, PartMove, PartBreak
	}
	[HideInInspector]
	public enum MoveDir{
		Left, Up, Right, Down
	}
	[HideInInspector]
	public enum ColorType{
		Blue, Green, Red, Orange, Yellow, None = 9
	}
	[HideInInspector]
	public enum SpriteType{
		/// <summary>
		/// The numeric order matters: the value indexes spritelist, and EffectWordSet scores every
		/// type before Row lower than Row, Col and Ever.
		/// </summary>
		Common, Eat, Bullet, CommonHead, EatHead, Row, Col, Ever
	}
	[HideInInspector]
	public enum DestroyType{
		Default, Point, Link
	}

	public GameObject eyes;
	public GameObject subobj;
	public GameObject speeffect;
	public GameObject[] destroyeffect;
	/// <summary>
	/// x runs from 0 to totalrow - 1 along a row, and y is the row number, with 0 as the bottom row
	/// (BulletsMoveAhead treats y - 1 &lt; 0 as the bottom).
	/// </summary>
	public Vector2 RC;
	public Sprite[] spritelist;
	[HideInInspector]
	public SpriteRenderer mysprite;
	[HideInInspector]
	public Animator myanim;
	[HideInInspector]
	public AudioSource myaudio;
	[HideInInspector]
	public State currentstate, enterstate, exitstate;
	[HideInInspector]
	public ColorType colortype;
	[HideInInspector]
	public ColorType subtype;
	[HideInInspector]
	public SpriteType spritetype, defaulttype;
	[HideInInspector]
	public MoveDir movedir;
	[HideInInspector]
	public DestroyType destroytype;
	[HideInInspector]
	public Vector3 targetpos;
	[HideInInspector]
	public int partnum;
	[HideInInspector]
	public int colorid;
	[HideInInspector]
	public int subcolorid;

	void Awake(){
		mysprite = GetComponent<SpriteRenderer> ();
		myanim = GetComponent<Animator> ();
		myaudio = GetComponent<AudioSource> ();
	}

	/// <summary>
	/// SpriteTypeSet must run before ColorTypeSet, because ColorTypeSet reads spritetype to decide
	/// whether the second color is used.
	/// </summary>
	void Start(){
		movedir = MoveDir.Right;
		SpriteTypeSet (defaulttype);
		ColorTypeSet (colorid, subcolorid);
	}

	void Update(){
		OnStateStay ();
	}

	/// <summary>
	/// num[0] is always read, and num[1] only for Eat and EatHead parts. Each id is turned into a
	/// ColorType by parsing its decimal text and then used as an index into GC.gc.colorlist, so
	/// that list must be long enough for every id passed in.
	/// </summary>
	public void ColorTypeSet(params int[] num){
		colortype = (ColorType)System.Enum.Parse (typeof(ColorType), num[0] + "");
		mysprite.color = GC.gc.colorlist [(int)colortype];
		if(spritetype == SpriteType.Eat || spritetype == SpriteType.EatHead){
			subobj.SetActive (true);
			subtype = (ColorType)System.Enum.Parse (typeof(ColorType), num[1] + "");
			subobj.GetComponent<SpriteRenderer> ().color = GC.gc.colorlist [(int)subtype];
		}
		else
			subobj.SetActive (false);
	}

	/// <summary>
	/// Common/CommonHead and Eat/EatHead are treated as pairs: the head variant and the eyes appear
	/// only when GC.sc.IsHeadWatch accepts this part. Bullet, Row, Col and Ever keep the requested
	/// type. The final sprite is spritelist indexed by the resulting enum value.
	/// </summary>
	public void SpriteTypeSet(SpriteType newtype){
		switch (newtype) {
		case SpriteType.Common:
			if (GC.sc.IsHeadWatch (this)) {
				spritetype = SpriteType.CommonHead;
				eyes.SetActive (true);
			}
			else {
				spritetype = SpriteType.Common;
				eyes.SetActive (false);
			}
			break;
		case SpriteType.Eat:
			if (GC.sc.IsHeadWatch (this)) {
				spritetype = SpriteType.EatHead;
				eyes.SetActive (true);
			}
			else {
				spritetype = SpriteType.Eat;
				eyes.SetActive (false);
			}
			break;
		case SpriteType.Bullet:
			spritetype = newtype;
			eyes.SetActive (false);
			break;
		case SpriteType.CommonHead:
			if (GC.sc.IsHeadWatch (this)) {
				spritetype = SpriteType.CommonHead;
				eyes.SetActive (true);
			}
			else {
				spritetype = SpriteType.Common;
				eyes.SetActive (false);
			}
			break;
		case SpriteType.EatHead:
			if (GC.sc.IsHeadWatch (this)) {
				spritetype = SpriteType.EatHead;
				eyes.SetActive (true);
			}
			else {
				spritetype = SpriteType.Eat;
				eyes.SetActive (false);
			}
			break;
		case SpriteType.Row:
			spritetype = newtype;
			speeffect.SetActive (true);
			if (GC.sc.IsHeadWatch (this))
				eyes.SetActive (true);
			else
				eyes.SetActive (false);
			break;
		case SpriteType.Col:
			spritetype = newtype;
			eyes.SetActive (false);
			speeffect.SetActive (true);
			if (GC.sc.IsHeadWatch (this))
				eyes.SetActive (true);
			else
				eyes.SetActive (false);
			break;
		case SpriteType.Ever:
			spritetype = newtype;
			eyes.SetActive (false);
			speeffect.SetActive (true);
			if (GC.sc.IsHeadWatch (this))
				eyes.SetActive (true);
			else
				eyes.SetActive (false);
			break;
		default:
			break;
		}
		mysprite.sprite = spritelist [(int)spritetype];
	}

	public bool IsEven(float num){
		if(num % 2 == 0){
			return true;
		}
		return false;
	}

	public void FaceChange(){
		// Facing follows the column parity used in PartsMoveAhead: even columns face Right, odd
		// columns face Left. Up and Down are never picked here.
		movedir = IsEven(RC.y) ? MoveDir.Right : MoveDir.Left;
		switch (movedir) {
		case MoveDir.Left:
			transform.rotation = Quaternion.Euler (new Vector3 (180, 0, 180));
			break;
		case MoveDir.Right:
			transform.rotation = Quaternion.Euler (Vector3.zero);
			break;
		case MoveDir.Up:
			transform.rotation = Quaternion.Euler (new Vector3 (0, 0, -90));
			break;
		case MoveDir.Down:
			transform.rotation = Quaternion.Euler (new Vector3 (0, 0, 90));
			break;
		default:
			break;
		}
	}

	public void RefreshColor(){
		// Random.Range with int bounds excludes the upper bound, so both ids fall in 0 to colornum
		// - 1.
		colorid = Random.Range (0, GC.gc.colornum);
		subcolorid = Random.Range (0, GC.gc.colornum);
		ColorTypeSet (colorid, subcolorid);
	}

	public void PartsMoveAhead(){
		//本质上通过rc、索引值给parts定位而不改变parts排序，排序只会改变索引值
		RC.y = Mathf.CeilToInt(partnum / GC.sc.totalrow);
		RC.x = IsEven(RC.y) ? partnum % GC.sc.totalrow
			: GC.sc.totalrow - 1 - partnum % GC.sc.totalrow;
		// A part already at its target goes idle, except that Default parts are left for
		// BornAutoIdle and breaking parts are not revived.
		if((targetpos = GC.sc.PosMath (RC)) != transform.position)
			StateSwitch (State.PartMove);	//先改变rc，再用rc重算pos，获取targetpos
		else if(currentstate != State.Default && currentstate != State.PartBreak)
			StateSwitch (State.PartIdle);
	}

	public void BulletsMoveAhead(){	//附带补充snake纵坐标不同的向左直列遍历
		SnakePart overturnpart = null;
		//优先级从高到低：向下检测，到达最底排时向左检测，否则继续下移
		if (SweepUp (ref overturnpart, Vector2.down)) {
			myaudio.clip = GC.sc.audiolist [1];
			myaudio.Play ();
			destroytype = DestroyType.Point;
			GC.sc.pointpart = this;
			GC.sc.bullets.Remove (this);
			//添加至myparts数组中命中零件索引值的后面
			GC.sc.myparts.Insert (GC.sc.myparts.IndexOf (overturnpart) + 1, this);
			SpriteTypeSet (SpriteType.Common);
			GC.sc.PartsMove ();
		} else if (RC.y - 1 < 0) {	//已到最底排，弹片并入蛇身
			myaudio.clip = GC.sc.audiolist [1];
			myaudio.Play ();
			GC.sc.bullets.Remove (this);
			//向左逐格查找最近的零件
			for(var i = 1; i <= RC.x; i++) {
				if (SweepUp (ref overturnpart, Vector2.left * i)) {
					GC.sc.myparts.Insert(GC.sc.myparts.IndexOf(overturnpart) - 1 > 0 ? 
						GC.sc.myparts.IndexOf(overturnpart) - 1 : 0, this);
					break;	//找到后立即跳出，避免重复插入
				}
			}
			// SweepUp overwrites overturnpart on every probe, so it is null here only if no cell
			// to the left held a part, including when RC.x is 0 and the loop never runs. In that
			// case the bullet is appended to the tail.
			if (overturnpart == null) {
				GC.sc.myparts.Insert(GC.sc.myparts.Count, this);
			}
			SpriteTypeSet (SpriteType.Common);
			GC.sc.CreatePart ();
			GC.sc.PartsMove ();
			GC.sc.GameOverWatch ();
		} else {
			// No landing yet, so the bullet drops one row and animates there through PartMove.
			RC += Vector2.down;
			targetpos = GC.sc.PosMath (RC);
			StateSwitch (State.PartMove);
		}
	}

	/// <summary>
	/// Looks up the part at RC + dir in myparts and stores it in hitpart, which is null when
	/// nothing is found.
	/// </summary>
	public bool SweepUp(ref SnakePart hitpart, Vector2 dir){
		if((hitpart = GC.sc.GetPartByRC(RC + dir, GC.sc.myparts)) != null) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Eat parts match on either of their two colors. For every other type, an Ever part matches
	/// any color.
	/// </summary>
	public bool ColorMatch(int matchcolorid){
		if(spritetype == SpriteType.Eat || spritetype == SpriteType.EatHead) {
			if (colorid == matchcolorid || subcolorid == matchcolorid)
				return true;
			return false;
		}
		else if(colorid == matchcolorid || spritetype == SpriteType.Ever)
			return true;
		return false;
	}

	/// <summary>
	/// Same as ColorMatch, except that Ever parts never match, so EverMath does not break other
	/// Ever parts.
	/// </summary>
	public bool ColorMatchWithoutEver(int matchcolorid){
		if (spritetype == SpriteType.Eat || spritetype == SpriteType.EatHead) {
			if (colorid == matchcolorid || subcolorid == matchcolorid)
				return true;
			return false;
		} else if (colorid == matchcolorid && spritetype != SpriteType.Ever)
			return true;
		return false;
	}

	public void GetAllCanDestroy(){
		Vector2 rowsrc = new Vector2 ();
		Vector2 colsrc = new Vector2 ();
		Vector2 part2rc = RC;
		int matchnum = 0;
		SnakePart matchpart = null;
		//RC不会发生变化，所以无需重新赋值
		if(GC.sc.MatchRow(RC, colorid, "111", ref rowsrc)) {
			matchnum++;
			part2rc = RC;
			for(int i = (int)rowsrc.x; i <= rowsrc.y; i++) {
				part2rc.x = i;
				matchpart = GC.sc.GetPartByRC(part2rc, GC.sc.myparts);
				if (matchpart != null && matchpart != this) {
					matchpart.StateSwitch (State.PartBreak);
				}
			}
		}
		if(GC.sc.MatchCol(RC, colorid, "111", ref colsrc)) {
			matchnum++;
			part2rc = RC;
			for (int j = (int)colsrc.x; j <= colsrc.y; j++) {
				part2rc.y = j;
				matchpart = GC.sc.GetPartByRC (part2rc, GC.sc.myparts);
				if (matchpart != null && matchpart != this) {
					matchpart.StateSwitch (State.PartBreak);
				}
			}
		}
		if (matchnum == 0) {
			destroytype = DestroyType.Default;
			GC.gc.delaytimeforelim = 0.1f;
		} else if (matchnum == 2) {
			GC.gic.GiftMath (colorid);
			destroytype = DestroyType.Default;
			ColorTypeSet (8, 8);
			SpriteTypeSet (SpriteType.Ever);
			GC.gc.delaytimeforelim = 1.3f;
		} else if (rowsrc.y - rowsrc.x >= 4) {
			GC.gic.GiftMath (colorid);
			destroytype = DestroyType.Default;
			SpriteTypeSet (SpriteType.Row);
			GC.gc.delaytimeforelim = 1.3f;
		} else if (colsrc.y - colsrc.x >= 4) {
			GC.gic.GiftMath (colorid);
			destroytype = DestroyType.Default;
			SpriteTypeSet (SpriteType.Col);
			GC.gc.delaytimeforelim = 1.3f;
		} else {
			GC.gic.GiftMath (colorid);
			GC.gc.delaytimeforelim = 1.3f;
			StateSwitch(State.PartBreak);
		}
	}

	public void DestroySet(){	//销毁前再切换颜色
		if (spritetype == SpriteType.Eat || spritetype == SpriteType.EatHead) {
			// An Eat part with two different colors loses the one that matched the point part and
			// becomes a Common part of the other color instead of being destroyed. Example: Red
			// over Blue, point part Blue, leaves a Red Common part.
			if (subtype != colortype) {
				colorid = (int)(subtype == GC.sc.pointpart.colortype ? colortype : subtype);
				SpriteTypeSet (SpriteType.Common);
				ColorTypeSet (colorid, subcolorid);
				return;
			}
		}
		//继续执行后面的销毁
		GC.gc.TotalBreakMath(1);
		//这里必须再移除本身
		GC.sc.myparts.Remove(this);
		GC.gc.GainArchieveMath(EffectWordSet(destroyeffect));
		if(spritetype == SpriteType.Row) {
			RowMath ();
			Vector2 effectpos = transform.position;
			effectpos.x = 0;	//左边起爆行分裂的在0位开始
			// destroyeffect is indexed by colorid for ordinary parts, with 5, 6 and 7 used for
			// Ever, row and column effects, so it needs at least eight entries.
			Instantiate (destroyeffect [6], effectpos, Quaternion.identity);
		}
		else if (spritetype == SpriteType.Col) {
			Vector2 effectpos = transform.position;
			effectpos.y = 0;	//下边起爆列分裂的在0位开始
			ColMath ();
			Instantiate (destroyeffect [7], effectpos, Quaternion.identity);
		}
		else if (spritetype == SpriteType.Ever) {
			// Clears every non-Ever part sharing the point part's color. The returned positions
			// are not used here.
			EverMath (GC.sc.pointpart.colorid);
		}
		Destroy (gameObject);
	}

	public void RowMath(){
		SnakePart matchpart = null;
		Vector2 part2rc = RC;
		for(int i = 0; i < GC.sc.totalrow; i++) {
			part2rc.x = i;
			matchpart = GC.sc.GetPartByRC (part2rc, GC.sc.myparts);
			if (matchpart != null) {
				matchpart.StateSwitch (State.PartBreak);
			}
		}
	}

	public void ColMath(){
		SnakePart matchpart = null;
		Vector2 part2rc = RC;
		for (int i = 0; i < GC.sc.totalcol; i++) {
			part2rc.y = i;
			matchpart = GC.sc.GetPartByRC (part2rc, GC.sc.myparts);
			if (matchpart != null) {
				matchpart.StateSwitch (State.PartBreak);
			}
		}
	}

	public List<Vector3> EverMath(int matchcolorid){
		List<Vector3> pospart = new List<Vector3> ();
		for(int i = 0; i < GC.sc.myparts.Count; i++) {
			if (GC.sc.myparts [i].ColorMatchWithoutEver (matchcolorid)) {
				pospart.Add (GC.sc.myparts [i].transform.position);
				GC.sc.myparts [i].StateSwitch (State.PartBreak);
			}
		}
		return pospart;
	}

	int EffectWordSet(GameObject[] deffects){
		int achievenum = 0;
		GameObject effects = deffects [5];
		// Types before Row (Common through EatHead) score 10. Row, Col and Ever score 50.
		achievenum = spritetype < SpriteType.Row ? 10 : 50;
		if (spritetype == SpriteType.Ever) {
			effects = Instantiate (deffects [5], transform.position, Quaternion.identity);
		}
		else {
			effects = Instantiate (deffects [colorid], transform.position, Quaternion.identity);
		}
		effects.GetComponentInChildren<TextMesh> ().text = "+" + achievenum;
		effects.GetComponentInChildren<TextMesh> ().color = GC.gc.colorlist [colorid];
		return achievenum;
	}

	/// <summary>
	/// currentstate is updated before either hook runs, so OnStateEnter code that reads
	/// currentstate already sees the new state.
	/// </summary>
	public void StateSwitch(State newstate){	//统一状态转换入口
		exitstate = currentstate;
		currentstate = enterstate = newstate;
		OnStateExit ();
		OnStateEnter ();
	}

	public void BornAutoIdle(){	//解决出生瞬间的回调，只有当前状态为默认状态时才切换为静止
		if (currentstate == State.Default) {
			StateSwitch (State.PartIdle);
		}
	}

	void OnStateEnter(){	//进入状态，只调用一次，切换状态不叠加
		switch (enterstate) {
		case State.PartIdle:
			myanim.Play ("Idle");
			FaceChange ();
			SpriteTypeSet (spritetype);
			if (destroytype == DestroyType.Point) {
				// Matching waits until the move has finished, so that RC and the on-screen
				// position agree.
				GetAllCanDestroy ();	//move结束才进行消除判断，否则错位和丢失，缓动还不能用transform.position
				GC.gc.SwitchState (GC.State.Wait);
			}
			break;
		case State.PartMove:
			break;
		case State.PartBreak:
			myanim.Play ("Break");
			break;
		default:
			break;
		}
	}

	void OnStateStay(){
		switch (currentstate) {
		case State.PartIdle:
			break;
		case State.PartMove:
			// The part moves at 20 units per second. MoveTowards returns the target exactly once
			// it is within one step, so the equality check below is reached.
			transform.position = Vector3.MoveTowards (transform.position, targetpos, 20 * Time.deltaTime);
			if (transform.position == targetpos) {	//理论上不存在误差造成的不同
				StateSwitch (State.PartIdle);
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// No state has exit work yet. The hook still runs before OnStateEnter on every switch.
	/// </summary>
	void OnStateExit(){
		switch (exitstate) {
		case State.PartIdle:
			break;
		case State.PartMove:
			break;
		default:
			break;
		}
	}

}
