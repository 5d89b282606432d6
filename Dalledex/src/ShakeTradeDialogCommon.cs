/*
 * Shows a modal dialog with a title and message. It grows the window from the text length and line
 * breaks and clamps it to 80% of the UI size. It blocks touches behind it with oversized colliders
 * and animates open and close with TweenScale groups 0 and 1. Setters mark the dialog for redraw,
 * and Update applies the layout once through DialogUpdate. OnYesBtnClick plays a sound, runs
 * Callback and starts the close tween. The tween-finished handlers re-enable the button after
 * opening and destroy DestroyObj after closing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShakeTradeDialogCommon : MonoBehaviour {
	
	/// <summary>
	/// ベースオブジェクト.
	/// </summary>
	[SerializeField]
	private GameObject _goBase;
	/// <summary>
	/// ベースタイトルオブジェクト.
	/// </summary>
	[SerializeField]
	private GameObject _goTitle;
	/// <summary>
	/// タイトル表示ラベル.
	/// </summary>
	[SerializeField]
	private UILabel _titleLabel;
	/// <summary>
	/// メッセージ表示ラベル.
	/// </summary>
	[SerializeField]
	private UILabel _message;
	/// <summary>
	/// 背景遮断用コライダー.
	/// </summary>
	[SerializeField]
	private GameObject _collider;
	
	/// <summary>
	/// 背景遮断用カラー.
	/// </summary>
	[SerializeField]
	private Color _maskColor = new Color(00.0f, 00.0f, 00.0f, 0.7f);
	
	/// <summary>
	/// 背景遮断用カラーアクセサ.
	/// </summary>
	public Color MaskColor {
		// Setting the colour also pushes it to the MonsterFadeBg on the collider, when both exist.
		get { return this._maskColor; }
		set {
			this._maskColor = value;
			if(null != this._collider) {
				MonsterFadeBg fadeBg = this._collider.GetComponent<MonsterFadeBg>();
				if(null != fadeBg) { fadeBg.BaseColor = value; }
			}
		}
	}
	
	/// <summary>
	/// 横幅.
	/// </summary>
	[SerializeField]
	[Range(256.0f, 8192.0f)]
	private int _width = 512;
	/// <summary>
	/// 縦幅.
	/// </summary>
	[SerializeField]
	[Range(256.0f, 8192.0f)]
	private int _height = 320;
	
	/// <summary>
	/// 横幅アクセサ.
	/// </summary>
	public int Width { get { return _width; } set { _invalidate = (this._width != value); this._width = value; } }
	/// <summary>
	/// 縦幅アクセサ.
	/// </summary>
	public int Height { get { return _height; } set { _invalidate = (this._height != value); this._height = value; } }

	/// <summary>
	/// 表示タイトルメッセージ.
	/// </summary>
	private string _title = string.Empty;
	/// <summary>
	/// 表示テキストメッセージ.
	/// </summary>
	private string _text = string.Empty;
	
	/// <summary>
	/// タイトルメッセージアクセサ.
	/// </summary>
	public string Title { get { return _title; } set { _invalidate = (this._title != value); this._title = value; } }
	/// <summary>
	/// テキストメッセージアクセサ.
	/// </summary>
	public string Text { get { return _text; } set { _invalidate = (this._text != value); this._text = value; } }
	
	/// <summary>
	/// 見た目を整えるコンポーネントのキャッシュ.
	/// </summary>
	private List<TweenScale> _tweens = new List<TweenScale>();
	/// <summary>
	/// 見た目を整えるコンポーネント・アクセサ（キャッシュ済みのものは取得）.
	/// </summary>
	private List<TweenScale> Tweens { get { if(0 < _tweens.Count) { return this._tweens; } this._tweens.AddRange(this._goBase.GetComponents<TweenScale>()); return this._tweens; } }
	
	/// <summary>
	/// 破棄用オブジェクト.
	/// </summary>
	private GameObject _destroyObj;
	/// <summary>
	/// 破棄用オブジェクトアクセサ.
	/// </summary>
	public GameObject DestroyObj { get { return this._destroyObj; } set { this._destroyObj = value; } }

	/// <summary>
	/// コールバックアクセサ（決定時に呼ばれる）.
	/// </summary>
	public Action Callback;

	/// <summary>
	/// 効果音再生メッセージ.
	/// </summary>
	private string	_seButtonSelect = "se_button_select";

	/// <summary>
	/// 再描画フラグ.
	/// </summary>
	private bool _invalidate = true;
	/// <summary>
	/// 再描画アクセサ.
	/// </summary>
	public void Invalidate() { this._invalidate = true; }

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start() {
		// Both colliders are made 1.5 times the screen width and UI height, so touches anywhere
		// around the dialog are caught.
		if(null != this._collider) {
			BoxCollider bc = this._collider.GetComponent<BoxCollider>();
			bc.size = new Vector3((float)Director.ScreenWidth * 1.5f, (float)Director.UIHeight * 1.5f, 1.0f);
		}
		if(null != this._goBase) {
			BoxCollider bc = this._goBase.GetComponent<BoxCollider>();
			bc.size = new Vector3((float)Director.ScreenWidth * 1.5f, (float)Director.UIHeight * 1.5f, 1.0f);
		}
		
		// Assigning the field to its own property sends the inspector colour through the setter to
		// the fade background.
		this.MaskColor = this._maskColor;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update() {
		this.DialogUpdate();
	}

	/// <summary>
	/// ダイアログ更新.
	/// </summary>
	public void DialogUpdate() {
		// The layout is recomputed only after a setter or Invalidate has flagged a change.
		if(!this._invalidate) { return; }
		
		// ダイアログベースキャッシュ.
		string title = this._title;
		string text = this._text;
		GameObject go = this._goBase;
		
		// ダイアログベース情報
		UISprite ui_sp = go.GetComponent<UISprite>();
		UIWidget ui_wi = ui_sp.GetComponent<UIWidget>();
		
		// テキスト検査.
		if(!string.IsNullOrEmpty(this._text)) {
			// Sizing runs only for non-empty text. An empty message keeps the current width and
			// height.
			int idx = this._text.IndexOf("\n");
			// ~idx is 0 only when idx is -1, that is, when the text has no newline.
			if(0 == ~idx) {
				// 改行が見つからないので、一行分のサイズで表示.
				idx = (this._text.Length * 24) + 80; // サイズ24フォントの文字が横並び.
				// One line of text is sized as 24 per character plus 80. Five characters give 200,
				// so the default 512 stays; twenty give 560, which replaces it. Width only ever
				// grows here.
				if(this._width <= idx) { this._width = idx; }
			} else {
				// 改行が見つかったので、行数と幅から表示サイズを計算.
				int unit = 0, line = 0;
				while(idx >= 0) {
					int next = idx + "\n".Length;
					if(unit < next) { unit = next; }
					if(next < this._text.Length) {
						idx = this._text.IndexOf("\n", next);
						line++;
					} else {
						break;
					}
				}
				
				idx = (unit * 24) + 80; // サイズ24フォントの文字が横並び.
				if(this._width <= idx) { this._width = idx; }
				idx = (line * 24) + 128;
				if(this._height <= idx) { this._height = idx; }
			}
			
			// 画面からはみ出さないように調整.
			int max_width = (int)((float)Director.UIWidth * 0.8f);
			// Both sizes are capped at 80% of the UI size; a UI width of 640 caps the width at
			// 512.
			int max_height = (int)((float)Director.UIHeight * 0.8f);
			if(this._width >= max_width) { this._width = max_width; }
			if(this._height >= max_height) { this._height = max_height; }
		}
		
		// ウィンドウに設定サイズを反映.
		ui_wi.width = this._width;
		ui_wi.height = this._height;
		
		// タイトルの表示位置を変更（一番上に表示.
		Vector3 pos = Vector3.zero;
		go = this._goTitle;
		pos = go.transform.localPosition;
		// Puts the title bar 20 below the top edge; a height of 320 places it at y 140.
		pos.y = (float)this._height * 0.5f - 20.0f;
		go.transform.localPosition = pos;
		ui_sp = go.GetComponent<UISprite>();
		ui_wi = ui_sp.GetComponent<UIWidget>();
		ui_wi.width = this._width;
		
		// タイトルの反映.
		this._titleLabel.text = title;
		// メッセージの反映.
		this._message.text = text;
		
		// メッセージの表示範囲指定.
		ui_wi = this._message.GetComponent<UIWidget>();
		// The message area is the window minus the same 80 and 128 added during sizing.
		ui_wi.width = this._width - 80;
		ui_wi.height = this._height - 128;
		
		// 再描画終了.
		this._invalidate = false;
	}

	/// <summary>
	/// ダイアログをオープンする.
	/// </summary>
	public void Open() {
		// 再描画
		this.Invalidate();
		// The layout is forced before the dialog becomes visible, so it opens at its final size.
		this.DialogUpdate();
		
		// The button stays disabled while opening; OnTweenOpenFinished enables it when the tween
		// ends.
		this._goBase.transform.localScale = Vector3.one;
		this._goBase.GetComponent<UIButton>().enabled = false;
		
		// 自身を表示する.
		gameObject.SetActive(true);
		// The tweens on the base are cached on first use; group 0 is the opening animation.
		TweenScale tween = this.Tweens.Find(item =>{ return item.tweenGroup == 0; });
		tween.enabled = true;
		tween.ResetToBeginning();
	}

	/// <summary>
	/// ダイアログをクローズする.
	/// </summary>
	public void Close() {
		// UIを閉じる.
		this._goBase.GetComponent<UIButton>().enabled = false;
		// Group 1 is the closing animation; when it ends, OnTweenCloseFinished destroys
		// DestroyObj.
		TweenScale tween = this.Tweens.Find(item =>{ return item.tweenGroup == 1; });
		tween.enabled = true;
		tween.ResetToBeginning();
	}

	/// <summary>
	/// Raises the yes button click event.
	/// </summary>
	public void OnYesBtnClick() {
		// 効果音を再生する.
		Director.SoundManager.Play(this._seButtonSelect, 1.0f);
		
		// コールバックを呼ぶ.
		this.Callback();
		
		// ダイアログを閉じる.
		this.Close();
	}

	/// <summary>
	/// TweenScaleFinished (OPEN) -> this.
	/// </summary>
	public void OnTweenOpenFinished() {
		// ボタンを有効化する.
		this._goBase.GetComponent<UIButton>().enabled = true;
	}
		
	/// <summary>
	/// TweenScalerFinished (CLOSE) -> this.
	/// </summary>
	public void OnTweenCloseFinished() {
		// 破棄用オブジェクトを破棄する.
		if(null != this._destroyObj) {
			// DestroyImmediate with true may also destroy assets, and the field is cleared so a
			// later close does not destroy again.
			DestroyImmediate(this._destroyObj, true);
			this._destroyObj = null;
		}
	}
}
