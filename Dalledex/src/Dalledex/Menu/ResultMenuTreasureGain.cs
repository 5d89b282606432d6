/*
 * Runs the treasure-box part of the result screen as a per-frame state machine. Update waits until
 * ResultMenuData holds an end-mission response, then steps through Mode and SubMode values, while
 * coroutines drive the SpriteStudio effects and report progress by changing sefMode. The board
 * effect starts first and launches the box-appear effect, which reveals three item icons and moves
 * sefMode to ChooseWait, letting Update enable the box colliders. A TreasurePush call records the
 * chosen box and starts the reveal coroutine. A later mouse press plays the closing frames, and
 * their exit callback sets isEnd.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Dalledex.Network;
using Dalledex.Model;
using Dalledex.Engine;

namespace Dalledex.Menu
{
/// <summary>
/// Start expects a parent carrying SceneResultMenu, a ResultMenu object holding ResultMenuData, and
/// children BackBelt/TreasureBox0..2 with BoxColliders.
/// </summary>
public class ResultMenuTreasureGain : MonoBehaviour
{
	[SerializeField]
  const int treasureBoxNum = 3;	//宝箱の数
	/// <summary>
	/// When set, the received Treasure array is replaced with fixed test items before any effect
	/// starts.
	/// </summary>
	[SerializeField]
	private bool isDummy;	//ダミーデータ利用
	/// <summary>
	/// Seconds Update spends in Mode.Interval between the response arriving and the board effect
	/// starting.
	/// </summary>
	[SerializeField]
	private float RMTG_INT_StartWindow;	//演出開始待ち時間
	[SerializeField]
	private float RMTG_WindowScaleTime;	//演出スキップウィンドウの表示時間
	[SerializeField]
	private float RMTG_TreasureDispWait;	//演出スキップウィンドウのタップを許可する待ち時間
	[SerializeField]
	private GameObject dummyItemObjPr;
	[SerializeField]
	private GameObject TreasureItemObjPr;
	[SerializeField]
	private GameObject SefBasePr;
	[SerializeField]
	private GameObject TreasureSelectTextPr;
	[SerializeField]
	private GameObject TreasureItemNameTextPr;
	/// <summary>
	/// Adds the " x count" label, used beside the chosen item's name and under non-chosen icons.
	/// </summary>
	[SerializeField]
	private GameObject TreasureItemNameNumPr;
	private ResultMenuData resultMenuData;
	private EndMissionResponse endMission;
	private AssetsController assetsController;
	private SojournSSA _brBoardSSA;
	/// <summary>
	/// Index 0..2 of the picked box, set by TreasurePush and used to index the reveal coroutine's
	/// per-box arrays.
	/// </summary>
	private int TreasureChooseNo;

	//状態管理
	private Mode mode;
	private SubMode subMode;
	/// <summary>
	/// sefMode is the handshake between Update and the coroutines: the coroutines advance it to
	/// ChooseWait and ChooseAnim, Update advances it to Choose and End, and each coroutine loop
	/// stops on one of these values.
	/// </summary>
	private SefMode sefMode;
	private IntervalTime intervalTime;
	private TwTime twTime;
	/// <summary>
	/// Created here because Mode.Interval calls SetStart and Check on it.
	/// </summary>
	private CheckTime checkTime = new CheckTime();

	private bool isDataLoad;

	/// <summary>
	/// Set true either when the response has no treasure or after the closing animation's exit
	/// callback.
	/// </summary>
	public bool isEnd { get; set; }

	//宝箱オブジェクト
	GameObject[] treasureObj = new GameObject[treasureBoxNum];

	//演出途中のです
	SojournSSA _beforeSef;
  /// <summary>
  /// The three reveal effects indexed by box, kept so SefBoxAfterEnd can restart them.
  /// </summary>
  SojournSSA[] _afterSef = new SojournSSA[treasureBoxNum];

  //演出つき
	SojournSSA _boardSef;
	/// <summary>
	/// Raised by SefBoxAfterFinish and read in EndAnimWait.
	/// </summary>
	bool _sefEndAnim;

	private void Awake()
	{
	}

	// Use this for initialization
	void Start ()
	{
		isEnd = false;
		twTime.windowScaleTime = RMTG_WindowScaleTime;
		twTime.treasureDispWait = RMTG_TreasureDispWait;
		resultMenuData = GameObject.Find("ResultMenu").transform.Find("ResultMenuData").GetComponent<ResultMenuData>();
		assetsController = gameObject.transform.parent.GetComponent<SceneResultMenu>().assetsController;

		for( int i=0; i<3; i++ ){
			// Boxes are looked up as BackBelt/TreasureBox0..2; if one is absent, Find returns null
			// and .gameObject throws.
			treasureObj[i] = gameObject.transform.Find("BackBelt/TreasureBox" + i).gameObject;
		}
	}

	/// <summary>
	/// Counts 100, 10 and 1 cover both label paths, since a " x " count is added only when Count is
	/// above 1.
	/// </summary>
	private void setDummyData()
	{
		Item[] item = new Item[treasureBoxNum];
		for( int i=0; i<item.Length; i++ ){
			item[i] = new Item();
		}
		item[0].Name = "これを取得";
		item[1].Name = "そのた１";
		item[2].Name = "そのた２";
		item[0].ItemModel = "TMB_evol01_1_r1";
		item[1].ItemModel = "TMB_evol01_1_r2";
		item[2].ItemModel = "TMB_evol01_1_r3";
		item[0].Count = 100;
		item[1].Count = 10;
		item[2].Count = 1;
		endMission.Treasure = item;
	}

	//．＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋
	//状態遷移

	/// <summary>
	/// Mode インターバル設定
	/// </summary>
	/// <param name='_nextMode'>
	/// _next mode.
	/// </param>
	/// <param name='_waitTime'>
	/// _wait time secondです
	/// </param>
	private void setInterval( Mode _nextMode, float _waitTime )
	{
		// Interval always begins at SubStart, so the timer is restarted on the following frame.
		mode = Mode.Interval;
		subMode = SubMode.SubStart;
		intervalTime.waitTime = _waitTime;
		intervalTime.nextMode = _nextMode;
	}

	// Update is called once per frame
	void Update ()
	{
		//レスポンスが返ってきているかチェック
		if( isDataLoad == false ){
			if( resultMenuData.endMissionResponse != null ){
				endMission = resultMenuData.endMissionResponse;

				if( isDummy ){
					setDummyData();
				}

				//宝箱生成
				if( endMission.Treasure == null ){
					//１つも無いならそのままパーティ演出に移行
					isEnd = true;
					// ModeNum has no case in the switch. Because this return comes before
					// isDataLoad is set, the branch runs again every frame and keeps isEnd true.
					mode = Mode.ModeNum;
					return;
				} else {
					//演出開始
					setInterval( Mode.StartAnim, RMTG_INT_StartWindow );
				}

				isDataLoad = true;
			}
			return;
		}

		switch( mode ){

		//＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋
		//処理の間を作ります

		case Mode.Interval:
			switch( subMode ){
				//開始！
			case SubMode.SubStart:
				// Each SubMode step takes its own frame, so an interval lasts its wait time plus
				// about two frames.
				checkTime.SetStart();
				subMode = SubMode.SubMain;
				break;

				//待ち中
			case SubMode.SubMain:
				// Check measures Time.realtimeSinceStartup, so the wait ignores Time.timeScale.
				if( checkTime.Check(intervalTime.waitTime) ){
					subMode = SubMode.SubEnd;
				}
				break;

				//終了
			case SubMode.SubEnd:
				mode = intervalTime.nextMode;
				subMode = SubMode.SubStart;
				break;
			}
			break;

		//＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋
		//宝箱演出開始
		
		case Mode.StartAnim:

			switch( subMode ){
			case SubMode.SubStart:
				sefMode = SefMode.Start;
				SefBoxBoardStart();

				subMode = SubMode.SubMain;
				break;
			case SubMode.SubMain:
				// StartAnim ends only once the box-appear coroutine reaches frame 94 and sets
				// sefMode to ChooseWait.
				if( sefMode == SefMode.ChooseWait ){	//今は３ｄでチョットはみ出てるので選択肢出てるかで判定（パーティクルで切れるはず）
					mode = Mode.ChooseWait;
					subMode = SubMode.SubStart;
				}
				break;
			}
		break;


		//＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋
		//宝箱選択待ち

		case Mode.ChooseWait:


			switch( subMode ){
			case SubMode.SubStart:
				//タップできるように
				for( int i=0; i<treasureBoxNum; i++ ){
					// Colliders are switched on here and off again at SubEnd, so boxes can be
					// tapped only while the appear effect is paused.
					treasureObj[i].GetComponent<BoxCollider>().enabled = true;
				}
				subMode = SubMode.SubMain;
				break;


			// Stays here until TreasurePush jumps directly to SubEnd.
			case SubMode.SubMain:
				//選択したら
				break;
			case SubMode.SubEnd:
				//タップできないように
				for( int i=0; i<treasureBoxNum; i++ ){
					treasureObj[i].GetComponent<BoxCollider>().enabled = false;
				}

				//宝箱演出
				sefMode = SefMode.Choose;
				// Setting Choose first ends SefBoxBeforeCoroutine_'s loop, which then hides the
				// selection text.
				SefBoxAfterStart();

				mode = Mode.ChooseAnim;
				subMode = SubMode.SubStart;
				break;
			}

		break;

		//＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋
		//宝箱演出中

		case Mode.ChooseAnim:
			// The reveal coroutine sets ChooseAnim once the chosen box reaches frame 68.
			if( sefMode == SefMode.ChooseAnim ){
				mode = Mode.PushWait;
				subMode = SubMode.SubStart;
			}
		break;

		//＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋
		//宝箱押下待ち

		case Mode.PushWait:
			// Any press anywhere on screen advances; it is not tied to a box.
			if( Input.GetMouseButtonDown(0) ){


				sefMode = SefMode.End;

				mode = Mode.EndAnimWait;
				subMode = SubMode.SubStart;

				// Cleared before the end animations start, so only their upcoming exit callback
				// can raise isEnd.
				_sefEndAnim = false;

				//宝箱演出終了
				SefBoxAfterEnd();

				//基盤終了
				SefBoxBoardEnd();

				Director.SoundManager.Play("SE_button_select",1.0f);
			}
		break;

		//＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋
		//終了待ち

		case Mode.EndAnimWait:
			if( _sefEndAnim ){
				isEnd = true;
				_sefEndAnim = false;
			}
		break;
		}
	}

	//＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋
	//ボタン
	private void setItemIcon( UISprite _iiSpr, string _mld )
	{
		// Finds the atlas from the item model name; when none exists it logs and leaves the
		// sprite's atlas and name unchanged.
		GameObject atlasObj = GameHelper.GetItemIconAtlas( _mld );
		if( atlasObj == null ){
			GameHelper.Error (_mld + "not found");
			return;
		}
		_iiSpr.atlas = atlasObj.GetComponent<UIAtlas>();
		_iiSpr.spriteName = GameHelper.GenerateItemIconName( _mld, true );
	}

	//宝箱１選択
	public void Treasure0Push()
	{
		TreasurePush(0);
	}

	//宝箱２選択
	public void Treasure1Push()
	{
		TreasurePush(1);
	}

	//宝箱３選択
	public void Treasure2Push()
	{
		TreasurePush(2);
	}

	/// <summary>
	/// Jumps straight to ChooseWait/SubEnd, where the next Update disables the colliders and starts
	/// the reveal.
	/// </summary>
	private void TreasurePush( int pno )
	{
		TreasureChooseNo = pno;
		mode = Mode.ChooseWait;
		subMode = SubMode.SubEnd;
		Director.SoundManager.Play("SE_treasureget",1.0f);
	}

	//＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋
	//宝箱演出処理
	//基礎部分
	private void SefBoxBoardStart()
	{
		StartCoroutine( SefBoxBoardCoroutine_() );
	}

	private IEnumerator SefBoxBoardCoroutine_()
	{

		string sefstr = "sef_br_boad";

		SojournSSA sef = SojournSSA.Factory( assetsController, sefstr, null, true );

    if (sef == null){
			GameHelper.Error (sefstr + " not found");
			yield break;
		}

		this._brBoardSSA = sef;

		sef.PlayTimes = 1;
		sef.Layer = GameHelper.UILayer;
		sef.transform.parent = gameObject.transform;
		sef.transform.localScale = Vector3.one;
		sef.transform.localPosition = Vector3.zero;

		//ちょっとレイヤー下に持ってきて、ボックスの下に表示する！
		_boardSef = sef;

		// BACKGROUND queue offset 10 draws the board behind the appear effect (11) and the reveal
		// effects (15 + i).
		sef.SSView.KindRenderQueueBase = Library_SpriteStudio.DrawManager.KindDrawQueue.BACKGROUND;
		sef.SSView.OffsetDrawQueue = 10;

		Script_SpriteStudio_PartsRoot ssa = sef.SSRoot;
		if (ssa == null){
			GameHelper.Error (sefstr + ".SSRoot not found");
			yield break;
		}


		//一回表示されるまで待つ
		while( ssa.FrameNoNow <= 5 ){
			yield return null;
		}

		SefBoxBeforeStart();

		// Runs until sefMode is End. From frame 43 it calls AnimationPlay with 22 each frame,
		// looping the board until SefBoxBoardEnd plays it with 47.
		while( sefMode != SefMode.End ){

			//無限ループ
			if( ssa.FrameNoNow >= 43 ){
				ssa.AnimationPlay( -1, 1, 22, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, String.Empty, int.MinValue, String.Empty, int.MaxValue );
			}

			yield return null;
		}
	}

	//＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋
	//宝箱演出処理
	//パーティクル演出部分
  private void SefBoxBeforeStart()
  {
    StartCoroutine(SefBoxBeforeCoroutine_());
  }

  private IEnumerator SefBoxBeforeCoroutine_()
  {

    GameObject bObj = gameObject.transform.Find("BackBelt").gameObject;

    string sefstr = "sef_br_box_before";
    SojournSSA sef = SojournSSA.Factory(assetsController, sefstr, null, true);

    if (sef == null)
    {
      GameHelper.Error(sefstr + " not found");
      yield break;
    }

		sef.PlayTimes = 1;
		sef.Layer = GameHelper.UILayer;
		sef.transform.parent = bObj.transform;
		sef.transform.localScale = Vector3.one;
		sef.transform.localPosition = Vector3.zero;

		//ちょっとレイヤー下に持ってきて、ボックスの下に表示する！
		_beforeSef = sef;

		sef.SSView.KindRenderQueueBase = Library_SpriteStudio.DrawManager.KindDrawQueue.BACKGROUND;
		sef.SSView.OffsetDrawQueue = 11;


		//拾ったアイテムオブジェクトを作成
		GameObject[] itemObj = new GameObject[treasureBoxNum];

		GameObject textPopObj = null;
		GameObject textObj = null;
		for( int i=0; i<treasureBoxNum; i++ ){

			GameObject popObj = null;
			// Pop points item_poppoint_01..03 are searched scene-wide, and icon i shows
			// Treasure[i].ItemModel.
			popObj = GameObject.Find ("item_poppoint_0" + ( i + 1 ) );

			if( popObj != null ){
				itemObj[i] = NGUITools.AddChild( popObj, dummyItemObjPr );

				//アイコン貼る
				setItemIcon( itemObj[i].GetComponent<UISprite>(), endMission.Treasure[i].ItemModel );

				if( itemObj[i] != null ){
					itemObj[i].transform.localPosition = Vector3.zero;
					// Depths 500, 501 and 502 keep the icons in box order.
					itemObj[i].GetComponent<UISprite>().depth = 500 + i;

					//最初は非表示
					itemObj[i].SetActive(false);
				}
			}
		}

		//テキスト
		textPopObj = GameObject.Find ("text_poppoint_02");
		if( textPopObj != null ){
			textObj = NGUITools.AddChild ( bObj, TreasureSelectTextPr );
			textObj.transform.position = textPopObj.transform.position;
			textObj.transform.localPosition += Vector3.left * 40;


			//テキストも最初は非表示
			textObj.SetActive(false);
		}

		Script_SpriteStudio_PartsRoot ssa = sef.SSRoot;

		// The icons stay hidden for one frame, then all three are shown together.
		yield return null;

		//アイテムを表示
		for( int i=0; i<treasureBoxNum; i++ ){
			itemObj[i].SetActive(true);
		}

		//演出処理

    bool isSelectSe = false;

		//演出処理
		while( sefMode != SefMode.Choose ){

			//テキスト位置更新
			if( textPopObj != null ){
				textObj.transform.position = textPopObj.transform.position;
			} else {
				// If text_poppoint_02 was not found, the coroutine stops here, so sefMode never
				// reaches ChooseWait and Update stays in StartAnim.
				yield break;
			}

			switch( sefMode ){
			case SefMode.Start:

          		// The select sound plays once, when the effect passes frame 50.
          		if (!isSelectSe && ssa.FrameNoNow >= 50)
          		{
					isSelectSe = true;
					//SE「宝箱セレクト」
					Director.SoundManager.Play("SE_treasureselect",1.0f);
          		}


				// At frame 94 the text appears, the animation pauses and sefMode moves to
				// ChooseWait, releasing Update.
				if( ssa.FrameNoNow >= 94 ){

					//終了
					textObj.SetActive(true);
					ssa.AnimationPause( true );

					sefMode = SefMode.ChooseWait;
				}
				break;
			case SefMode.ChooseWait:
				//選択待ち
				break;
			}

			yield return null;
		}

		// Reached after Update sets sefMode to Choose.
		textObj.SetActive(false);
	}

  //＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋
  //宝箱演出処理
  //選択部分
  private void SefBoxAfterStart()
  {
    StartCoroutine(SefBoxAfterCoroutine_());
  }

  private IEnumerator SefBoxAfterCoroutine_()
  {

    SojournSSA[] sef = new SojournSSA[treasureBoxNum];
    GameObject[] itemObj = new GameObject[treasureBoxNum];
    Script_SpriteStudio_PartsRoot[] ssa = new Script_SpriteStudio_PartsRoot[treasureBoxNum];

    GameObject textPopObj = null;
    GameObject textObj = null;
    Vector3 ItemNumDiffPos = Vector3.zero;

    GameObject[] notSelNumObj = new GameObject[treasureBoxNum];

    string[] sefstr = new string[treasureBoxNum];

    // Non-chosen boxes take Treasure[1] and then Treasure[2] in box order. For example, with
    // TreasureChooseNo 1, box 0 shows Treasure[1] and box 2 shows Treasure[2].
    int noGetNo = 1;	//選択してないアイテムの番号

    GameObject bObj = gameObject.transform.Find("BackBelt").gameObject;

    for (int i = 0; i < treasureBoxNum; i++)
    {

      //選択した先の処理
      if (i == TreasureChooseNo)
      {

        sefstr[i] = "sef_br_box_after_choose";
        sef[i] = SojournSSA.Factory(assetsController, sefstr[i], null, true);

        if (sef[i] == null)
        {
          GameHelper.Error(sefstr[i] + " not found");
          yield break;
        }

        sef[i].PlayTimes = 1;
        sef[i].Layer = GameHelper.UILayer;
        sef[i].transform.parent = bObj.transform;
        sef[i].transform.localScale = Vector3.one;
        // Boxes sit at x = -204, 0 and 204 for i = 0, 1 and 2.
        sef[i].transform.localPosition = new Vector3(-204 + i * 204, 0);
        ssa[i] = sef[i].SSRoot;

        GameObject popObj = null;
        popObj = GameObject.Find("item_poppoint_04");

        if (popObj != null)
        {
          itemObj[i] = NGUITools.AddChild(popObj, dummyItemObjPr);

          //アイコン貼る
          setItemIcon(itemObj[i].GetComponent<UISprite>(), endMission.Treasure[0].ItemModel);

          if (itemObj[i] != null)
          {
            itemObj[i].transform.localPosition = Vector3.zero;
            itemObj[i].GetComponent<UISprite>().depth = 500 + i;
						//最初は非表示
						itemObj[i].SetActive(false);
          }
        }

				//テキスト
				textPopObj = GameObject.Find ("text_poppoint_01");
				if( textPopObj != null ){

					textObj = NGUITools.AddChild ( textPopObj, TreasureItemNameTextPr );
					textObj.transform.localPosition = Vector3.zero;
					textObj.GetComponent<UILabel>().text = GameData.GetLocalizedText( endMission.Treasure[0].Name );

					if( endMission.Treasure[0].Count > 1 ){
						int textLength = textObj.GetComponent<UIWidget>().width;

						GameObject textNumObj = NGUITools.AddChild ( textObj, TreasureItemNameNumPr );
						textNumObj.GetComponent<UILabel>().text = " x " + endMission.Treasure[0].Count;
						textNumObj.transform.localPosition = new Vector3( textLength/2, 0, 0 );

						int numLength = textNumObj.GetComponent<UIWidget>().width;
						// The name-plus-count pair is recentred. For example, with a name 200 wide
						// and a count 61 wide, newpos = 261/2 - 100 = 30, so the name shifts 30
						// left.
						int newpos = ( textLength + numLength ) / 2 - textLength / 2;

						ItemNumDiffPos = Vector3.left * newpos;
						textObj.transform.localPosition += ItemNumDiffPos;

					}
					textObj.GetComponent<UILabel>().depth = 551;//アイテム再演のレイヤより手前にしないと表示されない

					//テキストも最初は非表示
					textObj.SetActive(false);
				}
      }
      else
      {

        sefstr[i] = "sef_br_box_after_dummy";
        sef[i] = SojournSSA.Factory(assetsController, sefstr[i], null, true);

        if (sef[i] == null)
        {
          GameHelper.Error(sefstr[i] + " not found");
          yield break;
        }

        sef[i].PlayTimes = 1;
        sef[i].Layer = GameHelper.UILayer;
        sef[i].transform.parent = bObj.transform;
        sef[i].transform.localScale = Vector3.one;
        sef[i].transform.localPosition = new Vector3(-204 + i * 204, 0);
        ssa[i] = sef[i].SSRoot;

        if (ssa[i])
        {
          // The icon is parented inside the dummy effect's hierarchy, so it moves with that box's
          // animation.
          var targetObj = ssa[i].transform.Find("[[ all ]]/[[ box ]]/[ tyousei ]/[ item ]/item_poppoint_05");
          if (targetObj)
          {
            var popObj = targetObj.gameObject;

            if (popObj != null)
            {
              itemObj[i] = NGUITools.AddChild(popObj, dummyItemObjPr);

              itemObj[i].transform.localPosition = Vector3.zero;

              //アイコン貼る
              setItemIcon(itemObj[i].GetComponent<UISprite>(), endMission.Treasure[noGetNo].ItemModel);

              if (itemObj[i] != null)
              {
                itemObj[i].GetComponent<UISprite>().depth = 500 + i;
                itemObj[i].GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1f);//灰色
                //最初は非表示
                itemObj[i].SetActive(false);
              }

              //非選択
              if (endMission.Treasure[noGetNo].Count > 1)
              {
                notSelNumObj[i] = NGUITools.AddChild(itemObj[i], TreasureItemNameNumPr);
                notSelNumObj[i].GetComponent<UILabel>().text = " x " + endMission.Treasure[noGetNo].Count;

                int itemLength = itemObj[i].GetComponent<UIWidget>().width;
                // The count label is placed half the icon's width to the right and tinted light
                // grey to match the greyed icon.
                notSelNumObj[i].transform.localPosition = new Vector3(itemLength / 2, 0, 0);
                notSelNumObj[i].GetComponent<UILabel>().color = new Color(0.7f, 0.7f, 0.7f, 1f);
              }
            }else{
							GameHelper.Log( "popObj???" );
						}
          }else{
						GameHelper.Log( "popObjBase???" );
					}
        }else{
					GameHelper.Error( "Treasure:" + i +" SSroot None"  );
				}

        noGetNo++;
      }




			//ちょっとレイヤー下に持ってきて、ボックスの下に表示する！
			sef[i].SSView.KindRenderQueueBase = Library_SpriteStudio.DrawManager.KindDrawQueue.BACKGROUND;
			// Offsets 15, 16 and 17 draw each reveal effect above the board (10) and the appear
			// effect (11).
			sef[i].SSView.OffsetDrawQueue = 15 + i;

			//演出の後始末
			_afterSef[i] = sef[i];
    }

    // Two frames pass before the appear effect is destroyed and the icons are shown.
    yield return null;
    yield return null;

    //開始直後
    //ここで破棄すると、全アイテムが最初から再生されます
    Destroy(_beforeSef.gameObject);

    //アイテムを表示
    for (int i = 0; i < treasureBoxNum; i++)
    {
      itemObj[i].SetActive(true);
    }

		bool isPause = false;
      
    //演出処理
    while (sefMode != SefMode.End)
    {

			//テキストを回るの
			if( textPopObj != null ){
				textObj.transform.position = textPopObj.transform.position;
				// Re-applies ItemNumDiffPos after copying the pop point position, keeping the
				// name-plus-count centred.
				textObj.transform.localPosition += ItemNumDiffPos;
				textObj.SetActive(true);
			}
      switch (sefMode)
      {

      case SefMode.Choose:
      case SefMode.ChooseAnim:
        //選んで出し終わった

        if (ssa[TreasureChooseNo].FrameNoNow >= 68)
        {
          //無限ループ
          ssa[TreasureChooseNo].AnimationPlay( -1, 1, 30, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, String.Empty, int.MinValue, String.Empty, int.MaxValue );
          // From frame 68 the chosen effect gets AnimationPlay with 30 each frame, looping it, and
          // ChooseAnim lets Update move to PushWait.
          sefMode = SefMode.ChooseAnim;
        }

	        //友だちの呼ぶ所が始まったら、実態化して、AnimationPauseでとめる
	        if (!isPause && ssa[0].FrameNoNow >= 30)
	        {
	          // Box 0's frame decides when the non-chosen effects pause; isPause makes this happen
	          // only once.
	          for (var s = 0; s < treasureBoxNum; s++)
	          {
	            if (s != TreasureChooseNo)
	            {
	              ssa[s].AnimationPause(true);
	              isPause = true;
	            }
	          }
	        }

        break;
      }

      yield return null;
    }
  }

  //＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋
  //宝箱演出処理
  //終了演出部分
	private void SefBoxAfterEnd()
	{

		// Every reveal effect is unpaused, including those paused above, and played with 70.
		for( int i=0; i<treasureBoxNum; i++ ){

			//ハコポップに動かしてから終わる
			_afterSef[i].SSRoot.AnimationPause( false );
			_afterSef[i].SSRoot.AnimationPlay( -1, 1, 70, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, String.Empty, int.MinValue, String.Empty, int.MaxValue );
		}

		// Only box 0's exit callback is set, so isEnd follows that effect finishing.
		_afterSef[0].ExitCallback = SefBoxAfterFinish;
	}

	private bool SefBoxAfterFinish()
	{
		_sefEndAnim = true;
		return true;
	}

	//＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋
  //宝箱演出処理
  //演出おしまいに移行します
  private void SefBoxBoardEnd()
  {
	  _boardSef.SSRoot.AnimationPause(false);
	  // Ends the board's loop by playing it with 47; its coroutine loop has already stopped
	  // because sefMode is End.
	  _boardSef.SSRoot.AnimationPlay( -1, 1, 47, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, String.Empty, int.MinValue, String.Empty, int.MaxValue );

  }

	//＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋
	//チェッククラス
	private class CheckTime
	{
		public CheckTime()
		{
		}

		private float StartTime { get; set; }

		public void SetStart()
		{
			StartTime = Time.realtimeSinceStartup;
		}

		//_ct:チェックの経過時間
		public bool Check ( float _ct )
		{
			//指定の時間まで来たらtrue
			if( Time.realtimeSinceStartup - StartTime >= _ct ){
				// Returns true once at least _ct seconds of real time have passed since SetStart.
				return true;
			} else {
				return false;
			}
		}
	}

  //＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋＋
	//モード事態
	//時間つき演出関連
	private struct IntervalTime
	{
		public float waitTime;
		public Mode nextMode;
	}

	private enum Mode
	{
		Interval,
		StartAnim,
		StartAnimWait,
		ChooseWait,
		ChooseAnim,
		PushWait,
		EndAnimWait,
		/// <summary>
		/// Acts as an idle state, because Update has no case for it.
		/// </summary>
		ModeNum,
	}

	private enum SubMode
	{
		SubStart,
		SubMain,
		SubEnd,
	}

	private enum SefMode	//演出処理用サブモード
	{
		Start,
		ChooseWait,
		Choose,
		ChooseAnim,
		End,
	}

	private struct TwTime	//演出のスキップやタップに関する事柄
	{
		public float windowScaleTime;
		public float treasureDispWait;
	}
}
}
