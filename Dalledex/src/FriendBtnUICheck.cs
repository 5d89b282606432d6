/*
 * Each frame, shows the SortButton child under MainDispSortBtn when FriendMenuData's friend list
 * has entries and hides it when the list is empty.
 */
using UnityEngine;

/// <summary>
/// フレンド数に応じてソートボタンの表示を切り替える
/// </summary>
public class FriendBtnUICheck : MonoBehaviour
{
    private FriendMenuData _friendmenuData;
    private long member_num;

    GameObject SortButton;
    GameObject SortBtn;
    // Use this for initialization

    private void Awake()
    {
        // Found in Awake, so the data is available before Start and Update run.
        _friendmenuData = GameObject.Find("FriendMenuData").GetComponent<FriendMenuData>();
    }

    void Start()
    {
        GameObject parent = this.gameObject;
        SortButton = parent.transform.Find("MainDispSortBtn").gameObject;
        // The button path is MainDispSortBtn/SortButton under this object.
        SortBtn = SortButton.transform.Find("SortButton").gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        member_num = _friendmenuData.FriendList.Count;

        // A count of 0 hides the button; any other count shows it.
        if (member_num == 0)
        {
            SortBtn.SetActive(false);
        }
        else
        {
            SortBtn.SetActive(true);
        }
    }
}
