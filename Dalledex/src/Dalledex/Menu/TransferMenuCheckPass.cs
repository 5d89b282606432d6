/*
 * Checks the two password fields every frame and shows either the OK button on TransferMenuGetID,
 * the InputWarning object, or neither.
 */
using UnityEngine;
namespace Dalledex.Menu
{
    public class TransferMenuCheckPass : MonoBehaviour
    {
        GameObject obj;
        UIInput pw1;
        UIInput pw2;
        GameObject btn;
        GameObject warningObj;

	    void Start () {
		    obj = this.gameObject;
		    pw1 = obj.transform.Find("InputPW1").GetComponent<UIInput>();
		    pw2 = obj.transform.Find("InputPW2").GetComponent<UIInput>();
		    GameObject pnl_content = GameObject.Find("TransferMenuGetID").gameObject;
		    btn = pnl_content.transform.Find("MainOKButton").gameObject;
		    // OK and warning start hidden; WordCheck sets both of them on every frame from then
		    // on.
		    btn.SetActive(false);
		    warningObj = GameObject.Find("InputWarning").gameObject;
		    warningObj.SetActive(false);
	    }
	
	    void Update () {
		    WordCheck();
	    }

	    /// <summary>
	    /// OK shows only when the first field has 4 or more characters and the second matches it.
	    /// An entry of 1 to 3 characters in either field, or a mismatch once the second is filled,
	    /// shows the warning. Examples: abcd/abcd shows OK, abcd/abc warns, abc/empty warns, and
	    /// abcd/empty or both empty show nothing.
	    /// </summary>
	    void WordCheck()
	    {
		    if (1 <= pw1.value.Length && pw1.value.Length <= 3 && pw2.value.Length == 0)
		    {
			    btn.SetActive(false);
			    warningObj.SetActive(true);
		    }
		    else if (4 <= pw1.value.Length && pw2.value.Length == 0)
		    {
			    btn.SetActive(false);
			    warningObj.SetActive(false);
		    }
		    else if (pw1.value != null && 4 <= pw1.value.Length)
		    {
			    if (pw1.value == pw2.value && pw1.value.Length == pw2.value.Length)
			    {
				    btn.SetActive(true);
				    warningObj.SetActive(false);

			    }
			    else
			    {
				    btn.SetActive(false);
				    warningObj.SetActive(true);
			    }
		    }
		    //文字数足りない
		    else if ((1 <= pw1.value.Length && pw1.value.Length <= 3) || (1 <= pw2.value.Length && pw2.value.Length <= 3))
		    {
			    btn.SetActive(false);
			    warningObj.SetActive(true);
		    }
		    else
		    {
			    btn.SetActive(false);
			    warningObj.SetActive(false);
		    }
	    }
    }
}
