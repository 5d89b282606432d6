/*
 * Fills two labels under its own object with the takeover ID and password from TransferMenuData.
 * It copies them every frame, so values changed later by onTakeover show up.
 */
using UnityEngine;
using Dalledex;

// IDとパスワードをセット
public class TransferMenuShowID : MonoBehaviour 
{
    GameObject obj;
    private UILabel pw1;
    private UILabel pw2;
    private TransferMenuData _transfermenuData;

    void ShowID()
    {
        pw1.text = _transfermenuData.TakeOverID;
        pw2.text = _transfermenuData.TakeOverPass;
    }

    // Use this for initialization
    void Start ()
    {
        obj = this.gameObject;
        // The labels are found by child name under this object, and TransferMenuData by its scene
        // object name.
        pw1 = obj.transform.Find("TransConfirmIDFont").GetComponent<UILabel>();
        pw2 = obj.transform.Find("TransConfirmPWFont").GetComponent<UILabel>();

        _transfermenuData = GameObject.Find("TransferMenuData").GetComponent<TransferMenuData>();
    }

    // Update is called once per frame
    void Update ()
    {
        ShowID();
    }
}
