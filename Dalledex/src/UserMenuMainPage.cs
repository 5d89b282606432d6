using UnityEngine;
using Dalledex;

/// <summary>
/// ユーザーページのメインページ
/// </summary>
public class UserMenuMainPage : MonoBehaviour 
{
	#region 変数定義

    /// <summary>
    /// フレーム演出
    /// </summary>
    public QuestAnimationController m_frameController;

    /// <summary>
    /// ボタン演出
    /// </summary>
    public QuestAnimationController m_buttonController;

    /// <summary>
    /// リーダーモンスターレベル
    /// </summary>
    public NumberSprite m_monsterLv;

    /// <summary>
    /// 名前
    /// </summary>
    public UILabel m_userName;

    /// <summary>
    /// ランク
    /// </summary>
    public UILabel m_userRank;

    /// <summary>
    /// 次のランクまで
    /// </summary>
    public UILabel m_nextExp;

    /// <summary>
    /// 管理番号
    /// </summary>
    public UILabel m_playerId;

    /// <summary>
    /// 所持モンスター数
    /// </summary>
    public UILabel m_monsterCount;

    /// <summary>
    /// ユーザーコメント
    /// </summary>
    public UILabel m_comment;

    /// <summary>
    /// リーダーモスターアイコン
    /// </summary>
    public GameObject m_leagerIcon;

	#endregion 変数定義

	#region メソッド
	// Use this for initialization
	void Start () 
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

    #region ページアニメーション

    /// <summary>
    /// ページ開始メソッド
    /// </summary>
    public void PageIn() 
    {
        // ページを表示
        gameObject.SetActive(true);
        
        // フレーム開始
        m_frameController.StartMainContent();

        // ボタン開始
        m_buttonController.StartMainContent();

        // リーダーモンスターレベル
        m_monsterLv.text = "L" + ((int)UniqueComponent<gv>.Instance.My.LeaderMonsterLevel).ToString();

        // ユーザ情報からのデータ代入
        m_userName.text = UniqueComponent<gv>.Instance.My.Name;
        // The remaining experience is NextExperience minus Experience, shown as is.
        m_userRank.text  = (UniqueComponent<gv>.Instance.My.Level).ToString();
        m_nextExp.text = (UniqueComponent<gv>.Instance.My.NextExperience - UniqueComponent<gv>.Instance.My.Experience).ToString();
        // UserId must parse as an int, or int.Parse throws. It is zero-padded to nine digits, so
        // "1234" shows as "000001234".
        m_playerId.text = string.Format("{0:D9}", int.Parse(UniqueComponent<gv>.Instance.My.UserId));

        m_monsterCount.text = ((int)(UniqueComponent<gv>.Instance.My.MonsterBoxCount)).ToString();
        m_comment.text = (UniqueComponent<gv>.Instance.My.Message);

        MonsterIconSetSprite(m_leagerIcon,UniqueComponent<gv>.Instance.My.LeaderMonsterModelId );
    }

    /// <summary>
    /// ページ終了メソッド
    /// </summary>
    public void PageOut() 
    {
        // フレーム終了
        m_frameController.EndMainContent();

        // ボタン終了
        m_buttonController.EndMainContent();
    }

    /// <summary>
    /// 動作停止フラグチェック
    /// </summary>
    /// <returns></returns>
    public bool TweenMoveFlg()
    {
        if (!m_frameController.IteenMoveFlag &&
            !m_buttonController.IteenMoveFlag)
        {
            // 動作不可
            return true;
        }
        // 動作可能
        return false;
    }

    #endregion ページアニメーション

    /// <summary>
    /// モンスターのアイコンにアトラス情報と名称を与えてアイコンとして呼び出す物
    /// </summary>
    void MonsterIconSetSprite(GameObject icon, string monster)
    {
        UISprite sprite = icon.GetComponent<UISprite>();
        // The local named gameObject shadows this component's own gameObject property.
        GameObject gameObject = GameHelper.GetMonsetrIconAtlas(monster);
        // The atlas is replaced only when a lookup result exists. The sprite name is set whenever
        // the sprite has any atlas, including one assigned earlier.
        if (gameObject != null)
        {
            sprite.atlas = gameObject.GetComponent<UIAtlas>();
        }
        if(sprite.atlas != null )
        {
            sprite.spriteName = GameHelper.GenerateMonsterIconName(monster);
        }
    }

	#endregion メソッド
}
