/*
 * Builds the present list. SetData clones one row prefab per message under this grid, names each
 * clone after its message id, passes it the MessageBoxMain for click handling and shows the
 * message count. It enables scrolling only above three rows and restores the scroll view position
 * saved in Start. SetIsOpenFlag finds a row by that name to switch its opened icon, and Endproc
 * destroys every row.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Dalledex.Model;

/// <summary>
/// プレゼントボックスのデータ一覧の親
/// </summary>
public class MessageSort : MonoBehaviour {
    /// プレゼントデータのひな形
    public GameObject prefab_MessageData;
    public MessageBoxMain _messageBoxMain;
    
    const int OVER_FREAME_COUNT = 3;

    /// データ
    List<MessageData> m_messageData;
    
    public UILabel m_label_NowNumber;

    public GameObject _MessageScrollView;

    private Vector3 Reset_MessageScrollViewPos;

	void Awake()
	{
	}
	void Start()
	{
		// The starting position that SetData puts the scroll view back to after every rebuild.
		Reset_MessageScrollViewPos = _MessageScrollView.transform.localPosition;
	}
   
    void Update()
    {
    }


    // データを並び替えたり、プレハブを設置したり
    public void SetData(List<Dalledex.Model.MessageBox> _data)
    {
		m_messageData = null;
		m_messageData = new List<MessageData>();

        // 何個のプレゼントがあるか
        m_label_NowNumber.text = _data.Count().ToString();
        
        
		// プレハブを複製
		foreach(Dalledex.Model.MessageBox data in _data) {
			GameObject box = Instantiate(prefab_MessageData) as GameObject;
			box.transform.parent = transform;
			// Appends the id to Unity's clone name; SetIsOpenFlag looks rows up by this exact
			// name.
			box.name += data.MessageId;
			
			box.transform.localScale = new Vector3(1,1,1);
			
			MessageData _data_Class = box.GetComponent<MessageData>();
			
			_data_Class.SetData(_messageBoxMain,data);
			m_messageData.Add(_data_Class);
		}
		
            
        
        // スクロールバーの調整？遷移した時ごと
        if (_data.Count() > OVER_FREAME_COUNT)
        {
            _MessageScrollView.GetComponent<UIScrollView>().enabled = true;
        }
        else
        {
            _MessageScrollView.GetComponent<UIScrollView>().enabled = false;
        }

        // 変な位置にあったので位置調整
        GetComponent<UIGrid>().Reposition();
        _MessageScrollView.GetComponent<UIScrollView>().ResetPosition();
        _MessageScrollView.transform.localPosition = Reset_MessageScrollViewPos;
    }
    
    // プレゼントボックス初期化
    public void Endproc()
    {
		foreach(Transform child in transform) { 
			// Destroy takes effect at the end of the frame, so the rows are still children until
			// then.
			Destroy(child.gameObject); 
		}	 
	}
    
    // プレゼントボックス矛盾時データ破壊処理？
    public void ResetData()
    {
        Endproc();
    }

    public void SetIsOpenFlag(string _messageId, bool _flag)
    {
        string targetName = "MessageData(Clone)"+_messageId;
        var target = transform.Find(targetName);
        // A row that is not found is only logged, and its icon stays unchanged.
        if (target == null) {
            GameHelper.Error(string.Format("MessageSort {0} not found",targetName));
            return;
        }
        MessageData findObj = target.GetComponent<MessageData>();
        findObj.SetIsOpenIcon(_flag);
    }
}
