/*
 * Builds the scrollable item list. SetData instantiates one ItemData prefab per Item under this
 * grid object, updates the count label, enables scrolling only for more than three items and
 * resets the scroll position. DataDeleate destroys the listed rows and zeroes the panel's clip
 * offset.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using Dalledex.Model;
using UnityEngine;

public class ItemSort : MonoBehaviour
{
    //データプレハブ
    public GameObject prefab_ItemData;

    //現在の所持数
    public UILabel m_label_NowNumber;

    //3個までのスクロールみた目を固定する試み
    private const int OVER_FREAME_COUNT = 3;    //スクロールリストの大きさを切り替えるばダイビーとなる数
    public GameObject _ItemScrollView;
    private Vector3 Reset_ItemScrollViewPos;

    //データ
    private List<ItemData> m_itemData = new List<ItemData>();

    private void Start()
    {
        // The position is cached once so each SetData can return the scroll view to it.
        Reset_ItemScrollViewPos = _ItemScrollView.transform.localPosition;
    }

    private void Update()
    {
    }

    //データをセット
    public void SetData(List<Item> _data)
    {
        m_itemData = new List<ItemData>();

        m_label_NowNumber.text = _data.Count().ToString();

        foreach (Item iData in _data)
        {
            //インスタンス
            GameObject obj = Instantiate(prefab_ItemData) as GameObject;

            //親をつける
            obj.transform.parent = this.transform;

            //名前を付ける
            obj.name = iData.Name;

            //大きさをセット
            obj.transform.localScale = new Vector3(1, 1, 1);

            //生成したアイテムデータの中身アクセス。中身をセットする
            ItemData iDat = obj.GetComponent<ItemData>();
            iDat.SetData(iData);

            m_itemData.Add(iDat);
        }

        //_3体以上の場合は移住可能
        if (_data.Count() > OVER_FREAME_COUNT)
        {
            _ItemScrollView.GetComponent<UIScrollView>().enabled = true;
        }
        else
        {
            _ItemScrollView.GetComponent<UIScrollView>().enabled = false;
        }

        _ItemScrollView.transform.localPosition = Reset_ItemScrollViewPos;

        // repositionNow asks the UIGrid to lay out the newly added children.
        transform.GetComponent<UIGrid>().repositionNow = true;
    }

    //データの終了
    public void DataDeleate()
    {
        //リストに登録してあるデータをすべて削除
        foreach (ItemData iData in m_itemData)
        {
            //削除
            Destroy(iData.gameObject);
        }

        // The clip offset is zeroed so the next list starts unscrolled.
        this._ItemScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
    }
}
