using UnityEngine;

namespace Dalledex.Raid
{
	public class RaidMenuResultGetCoin : MonoBehaviour
	{
		private GameObject obj;
		
		private UILabel CoinNumFont;
		
		// Use this for initialization
		void Awake()
		{
			obj = this.gameObject;
			// Needs a child named "CoinNumFont" that holds a UILabel.
			CoinNumFont = obj.transform.FindChild("CoinNumFont").gameObject.GetComponent<UILabel>();
		}
		
		// Use this for initialization
		void Start()
		{
			// A fixed value, not read from any result data.
			long num = 3246L;
			CoinNumFont.text = num.ToString();
		}
		
		// Update is called once per frame
		void Update()
		{
		}
	}
}
