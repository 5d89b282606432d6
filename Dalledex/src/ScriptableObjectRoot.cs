/*
 * ScriptableObject asset holding one string and one integer. Unity serializes each through a
 * private field, and each is exposed through a read-write property; they default to an empty
 * string and zero.
 */
using UnityEngine;

public class ScriptableObjectRoot : ScriptableObject
{
    [SerializeField]
    private string _stringData = string.Empty;


    [SerializeField]
    private int _integerData = 0;


    public int IntegerData
    {
        get
        {
            return this._integerData;
        }
        set
        {
            this._integerData = value;
        }
    }
    public string StringData
    {
        get
        {
            return this._stringData;
        }
        set
        {
            this._stringData = value;
        }
    }
}
