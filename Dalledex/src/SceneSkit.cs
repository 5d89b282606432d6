/*
 * Skit scene that places monsters at stage markers and runs a timed camera script. Start pushes
 * the states onto _stateStack, so the last one pushed is on top; Update advances the stack.
 * StateSetting_ finds the stage's Objects root. It spawns one monster per E## marker, drops each
 * onto the field layer and removes the marker. It then collects the C## markers sorted by number
 * and starts five coroutines that change the camera size at 1, 3, 5, 7 and 9 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Dalledex.Model;
using Dalledex.Engine;
using Dalledex.Battle;

public class SceneSkit : SceneDalledexBase
{
	public BattleController m_controller;

	public AssetsController m_assetsPool;

	private	GameObject	_goUnits;

	private	enum ScriptType
	{
		CAMERA_MOVE,
		CAMERA_SIZE,
		MONSTER,
		OTHER,
		CLOSE,
	}
	/// <summary>
	/// One timed step: runTime is the delay from the start and useTime is the step's duration. id
	/// is a camera marker index or an enemy number.
	/// </summary>
	private struct ScriptData
	{
		public ScriptType	type;
		public int			id;
		public float		runTime;
		public float		useTime;
		public string		aliasName;
		public int			easingType;
	}


	/// <summary>
	/// Camera markers sorted by their two-digit number. SetCameraMove and SetCameraSize index into
	/// this list.
	/// </summary>
	private	List<GameObject>	CameraPos;
	public SceneSkitCamera m_SkitCamera;


	protected override void Start()
	{

		_goUnits = new GameObject("Units");


		_stateStack.Push(StateIdle_);
		_stateStack.Push(StateSetting_);
		_stateStack.Push(StateStageLoader);
		_stateStack.Push(StateAssetsLoader);
		_stateStack.Push(StateDebugInitializer);

	}

	protected override void Update()
	{
		_stateStack.Update();
	}

	private StateStack.Result StateIdle_()
	{
		// Returns Yield every frame and never pulls itself, so it stays on the stack.
		StateStack.Result ret = StateStack.Result.Yield;
		return ret;
	}

	private StateStack.Result StateSetting_()
	{
		StateStack.Result result = StateStack.Result.Yield;

		RegexOptions regopt = RegexOptions.None;

		Regex BattleObjects = new Regex("^Objects", regopt);
		// Takes the first stage object whose name starts with "Objects".
		GameObject objects = StageObjects.Find(x => (BattleObjects.IsMatch(x.name) == true));

		GameObjects goList = GameHelper.CollectGameObjects(objects);

		//モンスターのポップ位置
		Regex monsterPos = new Regex(@"^E\d{2}$", regopt);
		List<GameObject> enemyPopObjs = 
			goList.FindAll(x => (monsterPos.IsMatch(x.name) == true));


		foreach (GameObject obj in enemyPopObjs)
		{

			//名前で位置を判断
			string name = obj.name;
			// Example: "E03" gives "03", which parses to 3, and the monster is named Enemy3.
			int id = int.Parse(name.Substring(1,2));


			//assetsからmonster生成 : 今はデフォルトです
			GameObject asMonsterObj = 
				m_assetsPool.GetMonsterPrefab("M0001_1_r4");
			//インスタンスを生成する
			GameObject monsterInstance = 
				(GameObject)(Object.Instantiate(asMonsterObj)) as GameObject;
			//敵Rootの子として登録する
			monsterInstance.transform.parent = _goUnits.transform;

			//命名規約に則った名前を入れる
			PLBtlUnit _monster = monsterInstance.GetComponent<PLBtlUnit>();

			//モンスター名の登録
			monsterInstance.name = "Enemy" + id.ToString();//よしなに


			//表示のための設定
			monsterInstance.transform.position = obj.transform.position;

			//設定関連で必須の要素を指定
			_monster.UnitType = PLObject.UnitTypes.Monster;
			_monster.UnitGroup = PLObject.UnitGroups.Enemy;
			_monster.IsStandalone = false;
			_monster.UnitIndex = 0;

			//裏表
			//fie10_102_2　表裏反転のため埋め込み
			_monster.IsFlipped = true;

			//トラフィック設定
			_monster.IsActive = true;
			_monster.IsAlive = true;
			_monster.IsSpawned = true;

			//パラメータ設定
			_monster.SetupParam(null);//fie10_102_2　表裏反転のため埋め込みより下へ移動

			//連鎖設定
			_monster.CanChain = false;

			//着地処理
			//!!!!DANGER!!!!
			//BattleControllerが生成する着陸数値
			RaycastHit2D hitInfo = Physics2D.Raycast(
					monsterInstance.transform.position
					, -Vector2.up
					, float.PositiveInfinity
					, GameHelper.FieldLayerMask
				);

			// Snaps the monster to the ground below it; if the ray hits nothing, the marker's
			// position is kept.
			if (hitInfo.collider != null)
			{
				monsterInstance.transform.position = hitInfo.point;
			}
			//!!!!DANGER!!!!



			//再生する
			_monster.ApplyAttachSequence("Enter");

			// The marker is removed once its monster is placed.
			Destroy(obj);
		}
		enemyPopObjs.Clear();//メモリ上のクリア

		
		Regex CameraPoint = new Regex(@"^C\d{2}$", regopt);
		CameraPos = goList.FindAll(x => (CameraPoint.IsMatch(x.name) == true));

		//ソートしてしまう
		CameraPos.Sort(delegate(GameObject a, GameObject b) {
			// Numeric order, so C02 sorts before C10.
			return int.Parse(a.name.Substring(1, 2)) 
				- int.Parse(b.name.Substring(1, 2));
		});

		//カメラスクリプトを設定する
		ScriptData[] scriptArray = new ScriptData[5];

		for (int i = 0; i < 5; i++)
		{
			scriptArray[i].type		= ScriptType.CAMERA_SIZE;
			scriptArray[i].easingType = 1;
			scriptArray[i].id		= i;
			// Delays of 1, 3, 5, 7 and 9 seconds, each step lasting 1 second with easing 1
			// (Cubic_In). Ids 0 to 4 require at least five C markers.
			scriptArray[i].runTime	= 1 + 2 * (i);
			scriptArray[i].useTime	= 1f;
		}

		foreach (ScriptData data in scriptArray)
		{
			// Every coroutine starts now and waits on its own, so the steps overlap only if one
			// runs longer than two seconds.
			StartCoroutine("SettingScript", data);
		}



		// Removes this state so the setup runs once.
		_stateStack.Pull();
		
		return result;
	}


	/// <summary>
	///     スクリプトを実行する
	/// </summary>
	IEnumerator SettingScript(ScriptData _data)
	{
		yield return  new WaitForSeconds(_data.runTime);


		switch (_data.type)
		{
			case ScriptType.MONSTER:
				SetAlias(_data.id, _data.aliasName);
				break;
			case ScriptType.CAMERA_MOVE:
				SetCameraMove(_data.id, _data.useTime , _data.easingType);
				break;
			
			case ScriptType.CAMERA_SIZE:
				SetCameraSize(_data.id, _data.useTime, _data.easingType);			
				break;

			case ScriptType.CLOSE:
				break;

		}

		yield return null;
	}


	/// <summary>
	///     カメラモーション
	/// </summary>
	private void SetCameraMove(int _cameraId , float _useTime ,int _easingType)
	{
		GameObject[] posArray = CameraPos.ToArray();

		m_SkitCamera.SetCameraMove(posArray[_cameraId].transform.position , _useTime ,
			(SceneSkitCamera.EasingType)_easingType);
	}

	/// <summary>
	///     カメラズーム
	/// </summary>
	private void SetCameraSize(int _cameraId, float _useTime, int _easingType)
	{
		GameObject[] posArray = CameraPos.ToArray();


		// The marker's localScale is passed on, and the camera uses its x value as the
		// orthographic size.
		GameHelper.Log(posArray[_cameraId].transform.localScale.x);

		m_SkitCamera.SetCameraSize(posArray[_cameraId].transform.localScale, _useTime , 
			 (SceneSkitCamera.EasingType)_easingType);
	}


	/// <summary>
	///     モンスターアクションをセットする
	/// </summary>
	private void SetAlias(int _popId, string aliasName)
	{
		string tmpName = "Enemy" + _popId;
		// Looks the monster up by the name given at spawn, so _popId must match an E marker's
		// number.
		Transform trans = _goUnits.transform.FindChild(tmpName);
		trans.GetComponent<PLBtlUnit>().ApplyAttachSequence(aliasName);

		GameHelper.Log("RunAilias " + aliasName);
	}



}
