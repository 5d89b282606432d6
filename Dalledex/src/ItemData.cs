/*
 * Fills one item row. SetData shows the item's localized description across two labels and sets
 * the name localization key, the count and the icon atlas and sprite. SetDeadLine turns a deadline
 * string into a count of remaining days.
 */
using UnityEngine;
using Dalledex.Model;
using System;

public class ItemData : MonoBehaviour
{
    private const float MASSAGE_MAX_WIDTH1 = 490;
    private const float MASSAGE_MAX_WIDTH2 = 450;
    private const string NEXT_LINE_CODE = "\n";
    //--外部から
    //アイテム説明
    public UILabel[] label_description;
    //期限　もういらない
    public UILabel label_timeLeft;
    //アイテム名称
    public UILocalize label_itemName;
    public UILabel m_label_DeadLineIndex;

    public UILabel label_itemCnt;
    //アイテムセットをここで使う
    public UISprite icon_item;
    private void Awake()
    {
    }

    private void Update()
    {
    }

    //表示するメッセージ群を取得
    public void SetData(Item _data)
    {
        //メッセージ
        string description = GameData.GetLocalizedText(_data.Description, string.Empty);
        SetMessage(description);
        //アイテム名称のセット
        label_itemName.key = _data.Name.ToString();

        label_itemCnt.text = _data.Count.ToString();

        icon_item.atlas = GameHelper.GetItemIconAtlas(_data.ItemModel).GetComponent<UIAtlas>();
        icon_item.spriteName = GameHelper.GenerateItemIconName(_data.ItemModel, true);
    }

    /// <summary>
    /// Characters are appended one at a time. The first label takes text until its
    /// drawingDimensions.z passes 490 or a newline is read. The second label then takes text until
    /// it passes 450, when "..." is added and the rest is dropped. Newlines are never appended, and
    /// any after the first are simply skipped.
    /// </summary>
    private void SetMessage(string _message)
    {
        //初期化
        label_description[0].text = string.Empty;
        label_description[1].text = string.Empty;

        //１行目
        int messageIndex = 0;

        //ラベルのサイズを調整していく
        foreach (char m in _message)
        {
            //もし１行目が調整ラインを超えたら
            if (messageIndex == 0)
            {
                // The width is checked before the character is added, so a label can end one
                // character past its limit.
                if (label_description[messageIndex].drawingDimensions.z > MASSAGE_MAX_WIDTH1 || m == NEXT_LINE_CODE[0])
                {
                    //文を変えよう
                    messageIndex = 1;
                }
            }

            //２行目
            if (messageIndex == 1)
            {
                //ラベルのサイズを調整していく
                if (label_description[messageIndex].drawingDimensions.z > MASSAGE_MAX_WIDTH2)
                {
                    //ラベルの最後を...で終わらす
                    label_description[messageIndex].text += "...";
                    break;
                }
            }

            //２行目の最初の文字
            if (m != NEXT_LINE_CODE[0])
                label_description[messageIndex].text += m;
        }
    }

    //有効期限テキストを作る
    public string SetDeadLine(string _deadline)
    {
        string deadLineText = string.Empty;

        //所持期限　今-終了の差分
        DateTime editNowTime = System.DateTime.UtcNow;
        editNowTime = editNowTime.AddHours(9);
        DateTime deadLineTime = System.DateTime.Parse(_deadline);

        // TimeSpan.Days truncates toward zero, so 2 days 5 hours left gives "3", and a deadline 5
        // hours past gives "1".
        TimeSpan diff = deadLineTime - editNowTime;

        //残り日数
        deadLineText = (diff.Days + 1).ToString();
        return deadLineText;
    }
}
