using UnityEngine;

/// <summary>
/// Empty component attached to the trade tile on the top screen.
/// </summary>
public class ShakeTopTradeBase : MonoBehaviour 
{
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
