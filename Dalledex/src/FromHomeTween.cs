/*
 * Plays this object's UITweener forward on Awake, but only when entering from the "HomeMenu"
 * scene.
 */
using UnityEngine;

public class FromHomeTween : MonoBehaviour
{
    void Awake()
    {
        if (Director.PrevScene == "HomeMenu")
        {
            UITweener uiTw = transform.GetComponent<UITweener>();
            uiTw.enabled = true;
            uiTw.PlayForward();
        }
    }

    void Update()
    {

    }
}
