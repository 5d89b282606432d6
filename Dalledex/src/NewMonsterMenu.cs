/*
 * Plays the reveal of newly obtained monsters on a state stack. Setting NewMonster keeps one
 * monster per model id and queues their models for loading. ApplyAction activates the object and
 * pushes StateInit, which leads to StateShadeIn to load the bundle and models and fade in the
 * background. StateMonsterPopCheck then runs pop-in, wait-for-touch and pop-out states for each
 * monster, and StateShadeOut tears down and invokes the end callback. Tween completion reaches the
 * states only through isTweenEnd, which PlayTweenWithTagId clears and TweenEnd sets.
 */
using Dalledex.Model;
using System.Collections.Generic;
using System;
using Dalledex.Engine;
using Dalledex.Network;
using UnityEngine;
using DB = Dalledex.Network.DB;
using static Dalledex.Renrarex.RenrarexUtils;

public class NewMonsterMenu : SceneDalledexBase
{
    [SerializeField]
    private List<string> wordPrefab = new List<string>();

    [SerializeField]
    private List<string> lightPrefab = new List<string>();

    [SerializeField]
    private UITexture backGround;

    [SerializeField]
    private Texture backTexture;

    [SerializeField]
    private GameObject mobRoot;

    [SerializeField]
    private UILabel monsterName;

	//ShadePlaySteteの仕組みが固すぎるので新規に追加
	private UITweener[] shadeTween;

    [SerializeField]
    private List<UIPanel> panelList = new List<UIPanel>();

    [SerializeField]
    private int depthNorm;

    private OneShotSSA wordOne;
    private GameObject lightObj;
    private Action endCallBack;
    private Action<ActionBack> fadeCallBack;
    private int renderQueue = 3060;
    private List<Monster> newMonster = new List<Monster>();
    /// <summary>
    /// soundString, wordPrefab and lightPrefab are all indexed by the rarity-derived soundId (0 to
    /// 3), so each list needs an entry at every index in use.
    /// </summary>
    private string[] soundString = new string[] { 
        "JINGLE_newmonster01",
        "JINGLE_newmonster02",
        "JINGLE_newmonster03",
        "JINGLE_newmonster04"
    };
    private bool isTweenEnd = false;
    private int monsterCnt;
    private GameObject monsterObj;
    private bool touchFlg = false;

    private QuestBundleLoad loadBundles;
    AssetsController assetPool;
    
    private bool loadModelFlg = false;

    //利用モンスターのセット
    public List<Monster> NewMonster
    {
        set
        {
            // Only the first monster for each MonsterModelId is kept; e.g. ids A, B, A keep the
            // first A and B and queue two load requests.
            newMonster = new List<Monster>();
            //プレハブ名の配列を作る
            List<string> prefabsList = new List<string>();
            foreach (Monster mob in value)
            {
                bool exist = false;
                //リスト内を検索
                foreach (var monName in prefabsList)
                {
                    if (monName == mob.MonsterModelId)
                    {
                        exist = true;
                    }
                }
                if (exist == false)
                {
                    prefabsList.Add(mob.MonsterModelId);
                    newMonster.Add(mob);
                }
            }

            // Old requests are cleared so only this set is loaded; loadModelFlg makes the next
            // StateShadeIn push the monster loader.
            _requestUnits.Clear();

			foreach(var prefabName in prefabsList)
            {
                AddRequestUnit(prefabName);
            }
            loadModelFlg = true;
		}
    }
	
	public string[] SoundString
    {
        get { return soundString; }
    }

    //フェードのコールバック
    public Action<ActionBack> FadeCallBack
    {
        set { fadeCallBack = value; }
    }

    //コールバック用の仕組み
    public enum ActionBack
    {
        START,
        END,
    };

    protected override void Awake()
    {
        assetPool = SingletonBase<AssetsController>.Instance;
        loadBundles = transform.GetComponent<QuestBundleLoad>();

		shadeTween = gameObject.GetComponentsInChildren<UITweener>();

        //背景画像を設定
        backGround.mainTexture = backTexture;

        //コールバックを代入しておく
        fadeCallBack = delegate(ActionBack ret) { };

        //プレハブの深度を調整する
        foreach (UIPanel panel in panelList)
        {
            panel.depth = panel.depth + depthNorm;
        }

        // StateWait becomes the bottom of the stack, and the Update call below runs it at once, so
        // the object starts hidden. fadeCallBack starts as an empty delegate, so Invoke has a
        // target even if FadeCallBack is never set.
        State.Push(StateWait);
        //ステートを初期化する
        Update();
	}

    protected override void Update()
    {
        base.Update();
    }

    //モンスター登場演出
    public void ApplyAction(Action callback)
    {
        // With no monsters to show, or while a reveal is already running and the object is active,
        // the callback runs at once and nothing is pushed.
        if (newMonster.Count == 0 || newMonster == null || gameObject.activeSelf == true)
        {
            callback.Invoke();
            return;
        }
        // Activation comes first because StateWait left the object inactive, and Unity does not
        // call Update on an inactive object.
        gameObject.SetActive(true);
        endCallBack = callback;
        State.Push(StateInit);
    }

    private StateStack.Result StateWait()
    {
        StateStack.Result result = StateStack.Result.Yield;

        backGround.gameObject.SetActive(false);

        gameObject.SetActive(false);

        return result;
    }

    //初期化、アセットの準備
    private StateStack.Result StateInit()
    {
        StateStack.Result result = StateStack.Result.Yield;

        if (State.Begin)
        {
            monsterCnt = 0;
        }

        // Swap replaces this state, so StateShadeIn sits directly above StateWait.
        State.Swap(StateShadeIn);
        return result;
    }

    //背景をフェードイン
    private StateStack.Result StateShadeIn()
    {
        StateStack.Result result = StateStack.Result.Yield;

        if (State.Begin)
        {
			//表示物はこうやって動かしてます
			PlayTweenWithTagId("ShadeIn", true);

			// Phase 1 is set before the loaders are pushed. They sit above this state, so phase 1
			// runs only after they have been pulled.
			++(State.Phase);

			if (loadBundles.GetLoadFlg() == 0)
			{
				State.Push(StateBundleLoad);//バンドルのロードステート
			}

			if(loadModelFlg == true)
			{
				_stateCache.ClearResources();
				State.Push(StateMonsterLoader);
			}
            return result;
		}

        //モンスターのリストを取得
        if (State.Phase == 1)
        {
            // The loaded units replace the pool's monster prefabs. Clearing loadModelFlg stops the
            // next StateShadeIn from reloading unless NewMonster is set again.
            this.loadModelFlg = false;
            assetPool.MonsterPrefabs.Clear();
            assetPool.MonsterPrefabs.AddRange(CachedUnits);
            // 召喚プレハブを持っているかチェック
            assetPool.Refresh(null);
            CachedUnits.Clear();
            State.Phase++;
        }
		//フェードが終わったらフェードアウトさせる
        else if (State.Phase == 2)
        {
            // ShadeIn has finished: START is reported, the background appears and the ShadeOut
            // tween starts.
            if (isTweenEnd)
            {
                fadeCallBack.Invoke(ActionBack.START);

                backGround.gameObject.SetActive(true);
                PlayTweenWithTagId("ShadeOut", true);
                State.Phase++;
            }
        }
        //フェードが終わったら次のステートへ
        else if (State.Phase == 3)
        {
            if (isTweenEnd)
            {
                State.Swap(StateMonsterPopCheck);
            }
        }
        return result;
    }

    //モンスターポップのチェックをするステート
    private StateStack.Result StateMonsterPopCheck()
    {
        StateStack.Result result = StateStack.Result.Yield;
        
        //表示すべき残りモンスターがいるかどうか
        if (monsterCnt < newMonster.Count)
        {
            // These are pushed in reverse so PopIn runs first, then PopWait, then PopOut, after
            // which this state is on top again; e.g. two monsters loop twice before StateShadeOut.
            State.Push(StateMonsterPopOut);
            State.Push(StateMonsterPopWait);
            State.Push(StateMonsterPopIn);
        }
        else
        {
            //ステートを進める
            State.Swap(StateShadeOut);
        }
        return result;
    }

    //フェードが上がって要素が表示し始める
    private StateStack.Result StateMonsterPopIn()
    {
        StateStack.Result result = StateStack.Result.Yield;
        if (State.Begin)
        {
            //プレハブを取得
            GameObject mobObj = assetPool.GetMonsterPrefab(newMonster[monsterCnt].MonsterModelId);

            // If the prefab is missing, no monster is created, but the sound, word effect and
            // light still play.
            if(mobObj != null)
            {
                this.monsterObj = UnityEngine.Object.Instantiate(mobObj, mobRoot.transform.position, Quaternion.identity) as GameObject;

                //プレハブの設定
                PLBtlUnit btlUnit = monsterObj.GetComponent<PLBtlUnit>();
                btlUnit.rigidbody2D.isKinematic = true;
                btlUnit.IsStandalone = true;
                monsterName.text = GameData.GetLocalizedText(newMonster[monsterCnt].Name, string.Empty);
                btlUnit.ApplyAttachSequence(PLBtlUnit.SkillEnter, true);
                PlayTweenWithTagId("NameEnter", true);

                //プレハブの大きさを指定
                btlUnit.Scale = 2;

                SpriteRenderer[] renderer = monsterObj.GetComponentsInChildren<SpriteRenderer>();

				foreach(var t in renderer){

					t.renderer.material.renderQueue = renderQueue;//深度の値を3000以上にすれば余裕を持ってUIのモデルの上に描画できます。//renderQueue
				}
            }

            //音を読み出し・再生する
			int soundId = 0;

			// Rarities not listed keep soundId 0.
			switch (newMonster[monsterCnt].Rarity)
			{
			case MonsterRarity.N:
			case MonsterRarity.R:
			case MonsterRarity.SR:
				soundId = 0;
				break;	
			case MonsterRarity.SSR:
				soundId = 1;
				break;	
			case MonsterRarity.UR:
				soundId = 2;
				break;
			case MonsterRarity.LR:
			case MonsterRarity.Z:
				soundId = 3;
				break;

			}

            //音鳴らせ
            Director.SoundManager.Play(soundString[soundId], 1);

            //表示を取得
            ResourceCache cache = loadBundles.GetCache();

            GameObject word = cache.GetResource(wordPrefab[soundId], typeof(GameObject)) as GameObject;

            //生成したプレハブを動かす
            if (word != null)
            {
                wordOne = OneShotSSA.Factory(word, null, false);

                wordOne.transform.parent = transform;
                wordOne.transform.localScale = Vector3.one;
                wordOne.transform.localPosition = Vector3.zero;
                wordOne.Prefab = word;
				wordOne.SSView.OffsetDrawQueue = 201 + depthNorm;
                wordOne.StopFrame = 35;
                wordOne.PlayCallback = delegate
                {
                    //まじっく
                    GameHelper.SetLayerToAllGameObjects(wordOne.gameObject, GameHelper.UILayer);
                };
            }

            //光源を取得
            GameObject part = assetPool.GetParticlePrefab(lightPrefab[soundId]);

            //光源を生成
            if (part != null)
            {
                lightObj = UnityEngine.Object.Instantiate(part) as GameObject;

                //光源を加工
                lightObj.transform.parent = transform;
                lightObj.transform.localScale = new Vector3(312, 312, 312);
                lightObj.transform.localRotation = new Quaternion(0, 0, 0, 0);
                lightObj.SetActive(true);

                //モンスターよりも手前に持ってくる
                ParticleSystem[] particleList = lightObj.GetComponentsInChildren<ParticleSystem>();
                foreach (ParticleSystem particle in particleList)
                {
                    particle.renderer.material.renderQueue = renderQueue -1;
                }
            }
			// PopIn returns after pushing a 0.5 s wait. When that wait is pulled, the next call is
			// no longer Begin and pulls PopIn itself.
			PushStateWaitForSeconds(0.5f);
            return result;
        }
        State.Pull();

		return result;
    }

    //モンスター表示時にタッチしたのかどうか
    private StateStack.Result StateMonsterPopWait()
    {
        StateStack.Result result = StateStack.Result.Yield;
        if(State.Begin)
        {
            // This state never pulls itself; OnClickTouch does, once touchFlg is set and the last
            // tween has ended.
            touchFlg = true;
        }
        return result;
    }
    
    //花弁が散った時に広げてたものが戻っていく
    private StateStack.Result StateMonsterPopOut()
    {
        StateStack.Result result = StateStack.Result.Yield;
        if (State.Begin)
        {
			//エフェクトのループを集める
			//ループ中心のパーティクルを戻す
            if (wordOne != null)
            {
                wordOne.ApplyReplaySSA(1);
                wordOne.ExitCallback = delegate
                {
                    State.Phase++;
                    return false;
                };
            }
			else
			{
				State.Phase++;
			}
			//エフェクトを削除　但し最後の一体でなければ
			if(monsterCnt + 1 < newMonster.Count && monsterObj != null)
            {
                // The last monster stays on screen and is destroyed in StateShadeOut; e.g. with 2
                // monsters, monsterCnt 1 gives 2 < 2, so it is kept.
                UnityEngine.Object.Destroy(monsterObj);
                monsterObj = null;
            }
            if (lightObj != null)
            {
                UnityEngine.Object.Destroy(lightObj);
                lightObj = null;
            }
            PlayTweenWithTagId("NameLeave", true);
		}
        // Phase 1 comes from the word effect's exit callback, or at once when there is no word
        // effect; in that case this block runs in the same call as Begin.
        if (State.Phase == 1)
        {
            this.monsterCnt++;//一番上最後尾に持ってくる
            // After the pull, the 1 s wait is pushed above StateMonsterPopCheck, which then checks
            // the incremented count.
            State.Pull();
            PushStateWaitForSeconds(1f);
        }
        return result;
    }

	//モンスター表示演出が終わったのでフェードアウト
    private StateStack.Result StateShadeOut()
    {
        StateStack.Result result = StateStack.Result.Yield;

        if (State.Begin)
        {
			// The ShadeIn tween is replayed; the last monster and the background are removed only
			// once it ends.
			PlayTweenWithTagId("ShadeIn", true);
        }
        if (State.Phase == 0)
        {
			//フェードが終わったら終わったかどうか判断しているとこにかえる
			if (isTweenEnd)
            {
                if (monsterObj != null)
                {
                    UnityEngine.Object.Destroy(monsterObj);
                    monsterObj = null;
                }
                fadeCallBack.Invoke(ActionBack.END);

                backGround.gameObject.SetActive(false);

                PlayTweenWithTagId("ShadeOut", true);
                State.Phase++;
            }
        }
        //コールバックを返す
        else if (State.Phase == 1)
        {
			if (isTweenEnd)
			{
				// The list is emptied before the callback, so ApplyAction shows nothing again
				// until NewMonster is set anew. Pulling returns control to StateWait, which hides
				// the object.
				monsterCnt = 0;
				newMonster = new List<Monster>();

				endCallBack.Invoke();

				State.Pull();
			}
		}

        return result;
    }

    private StateStack.Result StateBundleLoad()
    {
        StateStack.Result result = StateStack.Result.Yield;

        if (State.Begin)
        {
			string[] bundleName =
			{
				"ui_decoration"
			};

			// A load flag of 0 is what makes StateShadeIn push this state; 1 pulls it and 2 is
			// handled as an error.
			loadBundles.StartBundleLoad(bundleName);
		}

		//ロード終了
		if (loadBundles.GetLoadFlg() == 1)
		{
            //ステートを戻す
            State.Pull();
		}
		//ロードエラー
		else if (loadBundles.GetLoadFlg() == 2)
		{
			// Swapping in a fresh StateBundleLoad below the error state restarts the load from
			// State.Begin once the error state is pulled.
			State.Swap(StateBundleLoad);
			SetServerError(ErrorCode.Error_AssetBundle_Load_Failed);
			State.Push(StateConnectionError);
		}

		return result;
	}

	private void PlayTweenWithTagId(string tagId, bool reset = false)
	{
		foreach (var tweener in shadeTween)
		{
			if (tweener.tweenTagId == tagId)
			{
				if (reset)
					tweener.ResetToBeginning();
				// Only matching tweeners clear isTweenEnd. If no tweener has the tag, the flag
				// keeps its previous value, and waiting states may proceed at once.
				isTweenEnd = false;
				tweener.enabled = true;
				tweener.PlayForward();
			}
		}
	}

    public void OnClickTouch()
    {
        // Requiring isTweenEnd means taps made while the NameEnter tween is still playing are
        // ignored.
        if (touchFlg && isTweenEnd)
        {
            State.Pull();
            touchFlg = false;
        }
    }
    
    public void TweenEnd()
	{
		isTweenEnd = true;
	}
}
