/*
 * Named list of GameObjects, filled by GameHelper's hierarchy collection helpers.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameObjects : List<GameObject>
{
    public GameObjects() { }
    public GameObjects(GameObjects other) : base(other) { }
}
