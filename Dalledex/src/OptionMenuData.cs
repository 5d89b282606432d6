/*
 * Holds the option screen's values (BGM and SE volume, the stamina flag and three notification
 * flags) for the option components that find it by the object name OptionMenuData. Awake seeds or
 * loads only the three PlayerPrefs flags; the volumes and the stamina flag keep their defaults
 * until a component sets them. It also supplies the shared button sound, the bounce tween and the
 * input mask.
 */
using UnityEngine;

public class OptionMenuData : SceneBase
{
    private float _bgmvalue;
	private float _sevalue;
    private bool _stamina;
    //Key
    private bool _noffer;
    private bool _aoffer;
    private bool _event;
	public GameObject _maskLayer;

    //UIオブジェクトの入力情報が、通信状態によって変化したくない場合に使用
	private bool _serverLoaded = true;
	public bool ServerLoaded { get{ return _serverLoaded; } set{ _serverLoaded = value; } }

    public float BGMVolume
	{
		get { return _bgmvalue; }
		set { _bgmvalue = value; }
	}
	public float SEVolume
	{
		get { return _sevalue; }
		set { _sevalue = value; }
	}
	public bool StaminaFlag
	{
		get { return _stamina; }
		set { _stamina = value; }
	}
	public bool NOfferFlag
	{
		get { return _noffer; }
		set { _noffer = value; }
	}
	public bool AOfferFlag
	{
		get { return _aoffer; }
		set { _aoffer = value; }
	}
	public bool EventFlag
	{
		get { return _event; }
		set { _event = value; }
	}
	
	protected override void Awake()
	{
		_serverLoaded = true;
		//Prefs持ってない場合、最初にPrefを作るだけ
		if(!PlayerPrefs.HasKey("Init")){
			SetKey();
		}else{
			_noffer = (PlayerPrefs.GetInt("noffer") == 1);
			_aoffer = (PlayerPrefs.GetInt("aoffer") == 1);
			_event = (PlayerPrefs.GetInt("event") == 1);
		}
	}
	private void SetKey()
	{
		PlayerPrefs.SetInt("Init",1);
		PlayerPrefs.SetInt("noffer",1);
		PlayerPrefs.SetInt("aoffer",1);
		PlayerPrefs.SetInt("event",1);
		_noffer = true;
		_aoffer = true;
		_event = true;
		GameHelper.Log("Pref保存");		
	}
	
	protected override void Start ()
	{
	}

    public void SePlay(string se)
    {
        // A null name is skipped; any other sound plays with 1.0 as the volume argument.
        if (se == null) { return; }
        Director.SoundManager.Play(se, 1.0f);
    }

	public TweenScale SetBtnClickAnime(GameObject obj)
	{
		TweenScale tweenScale;
		// Scales from 0.9 to 1 over 0.3 seconds with a bounce and shows the mask; callers hide the
		// mask in the tween's finish handler.
		tweenScale = TweenScale.Begin(obj, 0.3f, Vector3.one);
		tweenScale.from = new Vector3(0.9f, 0.9f, 1.0f);
		tweenScale.method = UITweener.Method.BounceIn;
		SetMaskDisp(true);
		return tweenScale;
	}
	public void SetMaskDisp(bool flag)
	{
		_maskLayer.SetActive(flag);
	}

	public enum OPTION_SCENE_MODE
	{
		ToMain,   // メインメニューへ移行
		Main,     // メインメニュー
		AfterMain // メインメニュー後続
	};
}
