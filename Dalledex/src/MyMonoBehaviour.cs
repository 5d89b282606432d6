using UnityEngine;

/// <summary>
/// The game's own MonoBehaviour base of the developer screens (UI_RequestTest).
/// </summary>
public class MyMonoBehaviour : MonoBehaviour
{
}
