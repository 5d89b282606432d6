/*
 * Cleans up a UIInput's text when it loses focus and tells the owning page and navigation object
 * when editing starts and ends. On deselect, name inputs are cut to 10 characters and comment
 * inputs to 40 width units, then line breaks are removed and square brackets are swapped for
 * full-width ones. On Android, Update watches the Escape key each frame.
 */
using UnityEngine;
using System;
using System.Text;
using Dalledex;

/// <summary>
/// ユーザーページインプット処理
/// </summary>
public class UserMenuInput : MonoBehaviour
{
    /// <summary>
    /// ネーム表示オブジェクト
    /// </summary>
    public GameObject m_PageObject = null;

    /// <summary>
    /// ナビゲーション表示オブジェクト
    /// </summary>
    public GameObject m_naviMessage = null;

    /// <summary>
    /// ネームインプットフラグ
    /// </summary>
    public bool IsNameInput = false;

    // インプットデータ
    private UIInput m_Input;

    // エンコード情報
    private Encoding enc = Encoding.GetEncoding("utf-8");

    // Use this for initialization
    void Start()
    {
        // The UIInput must sit on the same GameObject; the other methods use m_Input without a
        // null check.
        m_Input = transform.GetComponent<UIInput>();
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame, so the Escape check responds whenever the key is held.
        OnExitInputAndroid();
    }

    #region 選択処理

    /// <summary>
    /// ラベル選択メソッド
    /// </summary>
    /// <param name="isSelected"></param>
    void OnSelect(bool isSelected)
    {
        // The page is told AnimationInputIn and the navigation object onInputStart, then the
        // select sound plays; a null target is skipped.
        if (isSelected)
        {
            // 表示オブジェクトがnullでなければ
            if (m_PageObject != null)
            {
                // 開始メッセージ送信
                m_PageObject.SendMessage("AnimationInputIn");
            }

            // ナビオブジェクトがnullでなければ
            if (m_naviMessage != null)
            {
                // 開始メッセージ送信
                m_naviMessage.SendMessage("onInputStart");
            }
            Director.SoundManager.Play("se_button_select");
        }
        // On deselect the length cut runs before AnimationInputOut, so the page sees the shortened
        // text; with a navigation object set, a 10-character cut is also applied, even to comment
        // input. Line breaks and brackets are changed last, after the page has already decided on
        // the decision button.
        if (!isSelected)
        {
            // 表示オブジェクトがnullでなければ
            if (m_PageObject != null)
            {
                // ネーム変更の場合
                if (IsNameInput)
                {
                    // 文字数制限
                    NameLockTenWord();
                }
                else
                {
                    // コメント変更
                    CommentChangeDelegate();
                }
                // 終了メッセージ送信
                m_PageObject.SendMessage("AnimationInputOut");
            }

            // ナビオブジェクトがnullでなければ
            if (m_naviMessage != null)
            {
                // 文字数制限
                NameLockTenWord();

                // 終了メッセージ送信
                m_naviMessage.SendMessage("onInputEnd");
            }

            // 改行文字の削除
            DeleateLineBreak();

            // s_emの括弧を置換
            ChangeEmParentheses();
        }
    }

    #endregion 選択処理

    /// <summary>
    /// 文字数制限チェック
    /// </summary>
    public void CommentChangeDelegate()
    {
        //日本語の数をint型で宣言
        int s = 0;
        //format済文字列を宣言
        string returnM = string.Empty;

        /* s_emで使用している文字が英数字記号 + UTF-8日本語である前提。
           JIS情報になるとs_emが正常に動作しないのでこの処理は削除しない。*/

        int m_MaxLength = 40;
        // Width rule: a character that takes 1 byte in UTF-8 counts 1, anything else counts 2,
        // against a budget of 40.
        char c;
        string m = m_Input.value;
        // Example: 3 ASCII letters and 19 Japanese characters: after 18 Japanese the count is 3 +
        // 36 = 39, the next makes 41 > 40, so 21 characters are kept.
        for (int i = 0; i < m.Length; i++)
        {
            c = m[i];

            //改行コードの場合は処理を終了させる
            //文字列に改行コードがある場合、改行によって文字列入力
            bool isBreak = false;
            // The first line feed ends the scan, so anything after it is dropped as well as the
            // break itself.
            if (c == '\n')
            {
                isBreak = true;
            }
            else
            {
                //タグによって入力された文字の数は、制限を受けないとする。
                // 数が増えた場合、次の一文字が入力できない事象が発生した為
                //現在日本語の数を取得
                if (enc.GetByteCount(c.ToString()) == 1)
                {
                    s++;
                }
                else
                {
                    s += 2;
                }

                // Exactly 40 still fits, so 20 Japanese characters are all kept; the loop stops at
                // the first character that would overflow, even if later single-byte ones would
                // still fit.
                if (s > m_MaxLength)
                {
                    isBreak = true;
                }
                else
                {
                    returnM += c;
                }
            }

            if (isBreak)
            {
                break;
            }
        }

        // The field is replaced by the kept prefix; empty input gives an empty string.
        m_Input.value = returnM;
    }

    /// <summary>
    /// 改行文字の削除
    /// </summary>
    public void DeleateLineBreak()
    {
        // Removes line feeds anywhere in the text; CommentChangeDelegate only cuts at the first
        // one.
        m_Input.value = m_Input.value.Replace("\n",string.Empty);
    }

    /// <summary>
    /// 括弧を小さいほうに変換
    /// </summary>
    public void ChangeEmParentheses()
    {
        // Half-width square brackets become full-width ones, so bracket-based markup typed by the
        // user no longer matches.
        m_Input.value = m_Input.value.Replace("[", "［");
        m_Input.value = m_Input.value.Replace("]", "］");
    }

    /// <summary>
    /// 文字数制限チェック
    /// </summary>
    public void NameLockTenWord()
    {
        // 制限文字数
        int m_MaxLength = 10;
        // 文字数が制限より短ければ
        if (m_Input.value.Length < 10)
        {
            // 文字数を格納
            m_MaxLength = m_Input.value.Length;
        }
        // 文字数制限
        m_Input.value = m_Input.value.Substring(0, m_MaxLength);
    }

    /// <summary>
    /// androidの場合シンジュレーターで戻る処理に被る為、１度キーの入力受け付けを切る
    /// </summary>
    public void OnExitInputAndroid()
    {
        // android behavior:close virtual keyboard when pressing down back button，Mac can't use it.   
        if (Application.platform == RuntimePlatform.Android)
        {
            // GetKey is true on every frame the key is held, and this class never sets hideInput
            // back to false.
            if (Input.GetKey(KeyCode.Escape) == true)
            {
                TouchScreenKeyboard.hideInput = true;
            }
        }
    }


}
