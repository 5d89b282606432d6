/*
 * Empty ScriptableObject subclass that adds no fields or behavior.
 */
using UnityEngine;

public class ScriptableObjectItem : ScriptableObject
{

}
