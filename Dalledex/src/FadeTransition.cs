/*
 * Covers the screen with a tinted colour, loads a new scene, then uncovers it again. A stretched
 * white texture is drawn in OnGUI, tinted by the base colour. LoadLevel and LoadLevelWithCallback
 * start CoroutineFade_, which first ramps _alpha from 0 to 1 over the transition time. It then
 * runs any callback, loads the scene, waits for WakeUpFlag and ramps _alpha back to 0. OnGUI reads
 * the shared _alpha every frame and draws only while it is busy. The texture is built in Awake and
 * the rectangle sized in Start, so both must run before a fade draws.
 */
using System;
using System.Collections;
using UnityEngine;


// ----------------------------------------------------------------------------
// FadeTransition
// ----------------------------------------------------------------------------
public class FadeTransition : TransitionBase
{
    // ------------------------------------------------------------------------
    // Public Member Properties
    // ------------------------------------------------------------------------
    public Color BaseColor
    {
        get
        {
            return _baseColor;
        }
        set
        {
            _baseColor = value;
            // The current fade alpha is kept so that setting a new colour does not change the
            // cover's opacity mid-fade.
            _baseColor.a = _alpha;
        }
    }

    // ------------------------------------------------------------------------
    // Public Member Functions 
    // ------------------------------------------------------------------------
    public bool IsBusy()
    {
        // This returns true from the first non-zero fade frame until the fade-in lands back on
        // exactly 0.
        return _alpha >= float.Epsilon;
    }

    public override void LoadLevel(string nextScene, float transTime = 0.5f, float alphaRatio = 1.0f, bool wakeUpFlag = true)
    {
        base.LoadLevel(nextScene, transTime, alphaRatio, wakeUpFlag);
        _alphaRatio = alphaRatio;
        WakeUpFlag = wakeUpFlag;

        // A time no longer than one 60 fps frame, about 0.0167 s, skips the fade and loads at
        // once.
        if (transTime > 1.0f / 60.0f)
        {
            StartCoroutine(CoroutineFade_(nextScene, transTime));
        }
        else
        {
            Application.LoadLevel(nextScene);
        }
    }
    
    public override void LoadLevelWithCallback(string nextScene, float transTime = 0.5f, float alphaRatio = 1.0f, Action callback = null)
    {
        // The callback is kept out of the base call and run here, just before the scene load.
        base.LoadLevelWithCallback(nextScene, transTime, alphaRatio, null);
        _alphaRatio = alphaRatio;
        // The flag is forced true so the fade-in starts right after the load without waiting.
        WakeUpFlag = true;

        if (transTime > 1.0f / 60.0f)
        {
            StartCoroutine(CoroutineFade_(nextScene, transTime, callback));
        }
        else
        {
            if (callback != null)
            {
                callback();
            }
            Application.LoadLevel(nextScene);
        }
    }
    
    // ------------------------------------------------------------------------
    // Protected Member Functions 
    // ------------------------------------------------------------------------
    protected override void Awake()
    {
        // Only an owner instance runs the single-instance check and persists across loads. If the
        // check fails, Awake returns before creating the texture.
        if (_isOwner)
        {
            // インスタンスのチェック
            if (!base.CheckInstance())
            {
                return;
            }
            DontDestroyOnLoad(gameObject);
        }
        
        // テクスチャの生成と描画
        _texture = new Texture2D(8, 8, TextureFormat.RGB24, false);
        for (int y = 0; y < _texture.height; ++y)
        {
            for (int x = 0; x < _texture.width; ++x)
            {
                _texture.SetPixel(x, y, Color.white);
            }
        }
        _texture.Apply();
    }

    // ------------------------------------------------------------------------
    // Private Member Functions 
    // ------------------------------------------------------------------------
    private void Start()
    {
        UpdateRect_();
    }

    // Update is called once per frame
    private void Update()
    {
    }
    
    private void OnGUI()
    {
        if (!IsBusy())
        {
            return;
        }
        
        // For example, an _alpha of 0.5 with a ratio of 0.6 draws the cover at 0.3 opacity.
        _baseColor.a = _alpha * _alphaRatio;
        GUI.color = _baseColor;
        GUI.DrawTexture(_rect, _texture);
    }

    private void UpdateRect_()
    {
        _rect.Set(0.0f, 0.0f, Screen.width, Screen.height);
    }

    private IEnumerator CoroutineFade_(string nextScene, float transTime, Action callback = null)
    {
        // fadeout
        if (_alphaRatio > float.Epsilon)
        {
            float startTime = Time.time;
            float deltaTime = 0.0f;
            do
            {
                deltaTime = Time.time - startTime;
                // Lerp clamps t to the range 0 to 1, so the last pass sets exactly 1. For example,
                // with transTime 0.5, after 0.25 s _alpha is 0.5.
                _alpha = Mathf.Lerp(0.0f, 1.0f, deltaTime / transTime);
                yield return null;
            } while (deltaTime < transTime);
        }

        if (callback != null)
        {
            callback();
        }

        // The coroutine continues past this line only while this component's GameObject survives
        // the load.
        Application.LoadLevel(nextScene);
        Resources.UnloadUnusedAssets();
        
        // fadein
        if (_alphaRatio > float.Epsilon)
        {
            // The screen stays fully covered until WakeUpFlag becomes true.
            while (!WakeUpFlag)
            {
                yield return null;
            }

            float startTime = Time.time;
            float deltaTime = 0.0f;
            do
            {
                deltaTime = Time.time - startTime;
                _alpha = Mathf.Lerp(1.0f, 0.0f, deltaTime / transTime);
                yield return null;
            } while (deltaTime < transTime);
        }
    }

    // ------------------------------------------------------------------------
    // Private Member Fields
    // ------------------------------------------------------------------------
    [SerializeField]
    private bool _isOwner = false;      // シーンを跨いでも生き残るインスタンスフラグ
    
    /// <summary>
    /// This holds fade progress from 0 to 1. OnGUI scales it by _alphaRatio when drawing.
    /// </summary>
    private float _alpha = 0.0f;
    private Color _baseColor = new Color(0, 0, 0, 0);
    private Texture2D _texture = null;
    private Rect _rect = new Rect();
    private float _alphaRatio = 1.0f;
}
