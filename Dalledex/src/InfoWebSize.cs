using UnityEngine;

public class InfoWebSize : MonoBehaviour
{
	private UILabel lab;
	
	// Use this for initialization
	void Start ()
	{
		lab = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Rewrites the label every frame so it follows any change in screen width.
		lab.text = "W:"+Director.ScreenWidth;
	}
}
