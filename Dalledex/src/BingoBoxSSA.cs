using UnityEngine;
using Dalledex.BingoGet;

/// <summary>
/// ビンゴ指定素材SSA対応　BINGO獲得時に宝箱エフェクト演出
/// </summary>
public class BingoBoxSSA : MonoBehaviour {
	/// <summary>
	/// One shot SSA
	/// </summary>
	private OneShotSSA _bingoboxSSA = null;
	/// <summary>
	/// SS Parts root + part
	/// </summary>
	private Script_SpriteStudio_PartsRoot _bingoboxSSPR = null;
	/// <summary>
	/// SS draw manager view
	/// </summary>
	private Script_SpriteStudio_DrawManagerView _bingoboxDMV = null;
	/// <summary>
	/// BINGO演出用　ビンゴ盤演出用
	/// </summary>
	private Dalledex.BingoGet.BingoGetAnimController  _bingoController;
	/// <summary>
	/// BINGO演出用　アイテム情報用
	/// </summary>
	private Dalledex.BingoGet.BingoGetDetailControl _bingoGetController;
	/// <summary>
	/// BINGO演出用　宝箱演出ループ回数
	/// </summary>
	private int    _loopCheck = 0;
	/// <summary>
	/// データ
	/// </summary>
	private BingoGetData _bingoGetData = null;
	/// <summary>
	/// 再生するSE名
	/// </summary>
	[SerializeField]
	private string 		_seName;


	/// <summary>
	/// 初期処理
	/// </summary>
	void  Awake() {
		this._bingoController = GameObject.Find ("BingoPlate").GetComponent<Dalledex.BingoGet.BingoGetAnimController> ();
		this._bingoGetController = GameObject.Find ("BingoPlate").GetComponent<Dalledex.BingoGet.BingoGetDetailControl>();
		this._bingoGetData = GameObject.Find("BingoGetData").GetComponent<BingoGetData>();
	}

	/// <summary>
	/// 毎フレームごと更新
	/// </summary>
	void Update () {
		//loop endの通知ため
		if (this._bingoboxSSA != null && 70 <= this._bingoboxSSPR.FrameNoNow && this._loopCheck == 0) {
			this._bingoboxSSA.PlayWithLabel ("loop", "end");
		} else if (this._bingoboxSSA != null && 29 <= this._bingoboxSSPR.FrameNoNow && this._loopCheck == 1){
			this._bingoboxSSA.PlayWithLabel ("end", "_end");
			this._loopCheck = 2;
		}
	}
	/// <summary>
	/// SSA用宝箱演出開始位置、計測
	/// </summary>
	public void SetBingoBoxSSAStart(ResourceCache cache, Vector3 pos, int drawOfs) {
		// The effect is created once. Later calls only move it and change its draw order.
		if(this._bingoboxSSA == null) {
			//リソースより取得
			GameObject bingoboxSSPref = cache.GetResource ("SEF_bingo_box", typeof(GameObject)) as GameObject;
			//prefabオブジェクトが読み込みできているか
			if(bingoboxSSPref != null) {
				//OneShotSSAのインスタンス作成
				this._bingoboxSSA = OneShotSSA.Factory (bingoboxSSPref,null,true);
				if(this._bingoboxSSA != null) {
					this._bingoGetData.SePlay(_seName);

					this._loopCheck = 0;
					//フラグテスト（ブライトボタン）用
					this._bingoGetData.BingoStageEffectsFlg = true;

					this._bingoboxSSA.transform.parent = this.transform;
					//uiレイヤに割り当てる
					this._bingoboxSSA.gameObject.layer = LayerMask.NameToLayer ("UI");
					//パーティクルの現在位置設定
					this._bingoboxSSA.transform.localPosition = pos;
					// Copying this object's scale makes the effect size match its parent.
					this._bingoboxSSA.transform.localScale = this.gameObject.transform.localScale;

					//エフェクト再生ルートを取得
					this._bingoboxSSPR = this._bingoboxSSA.SSRoot;
					//描画マネージャを取得
					this._bingoboxDMV = this._bingoboxSSA.SSView;
					//表示順設定
					this._bingoboxDMV.OffsetDrawQueue = drawOfs;
					//再生終了時のコールバックイベントに、終了時メソッドをセットする
					this._bingoboxSSA.ExitCallback = () => {
						SetBingoBoxSSAEnd();
						// Returning false from the exit callback is the value expected by
						// OneShotSSA.
						return false;
					};
				}
			}

		} else {
			//表示位置を動的に再セット
			//パーティクルの現在位置設定
			this._bingoboxSSA.transform.localPosition = pos;
			//表示順設定
			this._bingoboxDMV.OffsetDrawQueue = drawOfs;
		}
	}

	/// <summary>
	/// SSA用宝箱演出ループカウント切り替え合図
	/// </summary>
	public void FinishAnimation(){
		this._loopCheck = 1;
	}

	/// <summary>
	/// SSA用宝箱演出終了位置、計測
	/// </summary>
	public void SetBingoBoxSSAEnd(){
		// The end of the effect re-enables the bingo buttons that gate OnSelectBtnAnim.
		this._bingoGetData.BingoBtnActiveFlag = true;
		this._bingoGetData.ShowOKBtn();
		//アイコン表示を非表示にする
		this._bingoGetController.HideCompRewardIcon ();
		//獲得テキスト表示を非表示にする
		this._bingoGetController.HideRewardText ();
	}

}
