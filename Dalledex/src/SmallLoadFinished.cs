using UnityEngine;
using Dalledex;
using Dalledex.Model;
using Dalledex.Network;

public class SmallLoadFinished : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {	
	}

	//アニメーションの終了を教えてくれる
	public void AnimationFinished()
	{
		//小ローディングの回転をターゲットに
		GameObject turnningUI = GameObject.Find("LoadingShade").gameObject;

		//フェードアウトが終了したので消去
		turnningUI.SetActive(false);
	}
}
