using UnityEngine;

/// <summary>
/// Has no behaviour of its own; it exists only as the object that ShakeFriend and ShakeGacha
/// enable.
/// </summary>
public class ShakeFriendSearchList : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
