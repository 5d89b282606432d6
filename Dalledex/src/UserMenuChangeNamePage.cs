using Dalledex;
using UnityEngine;

/// <summary>
/// ネーム変更ページ制御クラス
/// </summary>
public class UserMenuChangeNamePage : MonoBehaviour
{
    #region 定数

    /// <summary>
    /// インプット開始アニメーション名
    /// </summary>
    private const string INPUT_IN = "UserMenuFrameInputIn";

    /// <summary>
    /// インプットループアニメーション名
    /// </summary>
    private const string INPUT_LOOP = "UserMenuFrameInputLoop";

    /// <summary>
    /// インプット終了アニメーション名
    /// </summary>
    private const string INPUT_OUT = "UserMenuFrameInputOut";

    /// <summary>
    /// ネームフレームイン
    /// </summary>
    private const string FRAME_IN = "UserMenuChangeFrameIn";

    /// <summary>
    /// ネームフレームループ
    /// </summary>
    private const string FRAME_LOOP = "UserMenuChangeFrameLoop";

    #endregion 定数

    #region メンバー変数

    /// <summary>
    /// フレームコントローラー
    /// </summary>
    public QuestAnimationController m_frameController;

    /// <summary>
    /// ボタンコントローラー
    /// </summary>
    public QuestAnimationController m_buttonController;

    /// <summary>
    /// 決定ボタンオブジェクト
    /// </summary>
    public GameObject m_decisionButton = null;

    /// <summary>
    /// 入力フィールド
    /// </summary>
    public UIInput m_uiInput = null;

    #endregion メンバー変数

    #region プロパティ

    /// <summary>
    /// インプットフラグ
    /// </summary>
    private bool _InputFlg = false;
    public bool InputFlg
    {
        get { return _InputFlg; }
        set
        {
            _InputFlg = value;
        }
    }

    #endregion プロパティ

    #region 初期化

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    #endregion 初期化

    #region ページ開始・終了

    /// <summary>
    /// ページインメソッド
    /// </summary>
    public void PageIn()
    {
        // ページを表示
        gameObject.SetActive(true);

        // 決定ボタンを非表示
        m_decisionButton.SetActive(false);

        // フレーム開始
        m_frameController._startAnimation = FRAME_IN;
        // _startAnimation must be set before StartMainContent for FRAME_IN to play.
        m_frameController.StartMainContent();

        // ボタン開始
        m_buttonController.StartMainContent();

        // ユーザーネーム挿入
        m_uiInput.value = UniqueComponent<gv>.Instance.My.Name;
        m_uiInput.defaultText = UniqueComponent<gv>.Instance.My.Name;
    }

    /// <summary>
    /// ページアウトメソッド
    /// </summary>
    public void PageOut()
    {
        // フレーム終了
        m_frameController.EndMainContent();

        // ボタン終了
        m_buttonController.EndMainContent();
    }
    #endregion ページ開始・終了


    #region 入力制限

    /// <summary>
    /// インプットオンセレクトメソッド
    /// </summary>
    public void InputController()
    {
    }

    /// <summary>
    /// 変更後のネーム取得
    /// </summary>
    /// <returns></returns>
    public string GetChangeName()
    {
        return m_uiInput.value;
    }

    #endregion 入力制限

    #region その他

    /// <summary>
    /// 決定ボタン表示切り替え
    /// </summary>
    /// <returns></returns>
    public bool CheckNameChange()
    {
        // 入力情報なしなら非表示
        if(m_uiInput.value == string.Empty){ return true; }

        // 入力情報あり＆元と違えば表示 それ以外は非表示
        return (m_uiInput.value == m_uiInput.defaultText);
    }

    /// <summary>
    /// 動作停止フラグチェック
    /// </summary>
    /// <returns></returns>
    public bool TweenMoveFlg()
    {
        // Returns true only when neither controller reports IteenMoveFlag.
        if (!m_frameController.IteenMoveFlag &&
            !m_buttonController.IteenMoveFlag)
        {
            // 動作不可
            return true;
        }
        // 動作可能
        return false;
    }

    /// <summary>
    /// インプットフラグアニメーション制御
    /// </summary>
    public void AnimationInputIn()
    {
        // 操作フラグ開始
        InputFlg = true;

        // フレーム変更
        m_frameController._startAnimation = INPUT_IN;
        m_frameController._loopAnimation = INPUT_LOOP;
        m_frameController.StartMainContent();
    }

    /// <summary>
    /// インプットフラグアニメーション終了
    /// </summary>
    public void AnimationInputOut()
    {
        InputFlg = false;

        // Both animation names are swapped before the restart, so the frame plays the exit and
        // then returns to its idle loop.
        m_frameController._startAnimation = INPUT_OUT;
        m_frameController._loopAnimation = FRAME_LOOP;
        m_frameController.StartMainContent();

        // 決定ボタンの表示制御
        if(CheckNameChange())
        {
            m_decisionButton.SetActive(false);
        }
        else
        {
            m_decisionButton.SetActive(true);
        }
    }

    /// <summary>
    /// デフォルトテキストの再設定
    /// </summary>
    public void SettingDefaultText()
    {
        // Resets both fields so the stored name again counts as unchanged.
        m_uiInput.value = UniqueComponent<gv>.Instance.My.Name;
        m_uiInput.defaultText = UniqueComponent<gv>.Instance.My.Name;
    }

    #endregion その他
}
