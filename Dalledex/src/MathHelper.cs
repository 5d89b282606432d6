/*
 * Static wrappers over Random.Range: the float form can return max, the int form never does, e.g.
 * GenRand(0, 3) gives 0, 1 or 2.
 */
using UnityEngine;

public class MathHelper : MonoBehaviour
{
    public static float GenRand(float min = 0.0f, float max = 1.0f)
    {
        return Random.Range(min, max);
    }

    public static int GenRand(int min, int max)
    {
        return Random.Range(min, max);
    }
}
