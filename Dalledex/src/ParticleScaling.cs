/*
 * Before each camera draws the object, sends its world position, world scale and that camera's
 * view matrices to its particle material.
 */
using UnityEngine;

public class ParticleScaling : MonoBehaviour
{
    public void OnWillRenderObject()
    {
        Material mat = (Material)GetComponent<ParticleSystem>().renderer.material;
        mat.SetVector("_Center", transform.position);
        mat.SetVector("_Scaling", transform.lossyScale);
        // Camera.current is the camera rendering now, so each camera gets its own matrix.
        mat.SetMatrix("_Camera", Camera.current.worldToCameraMatrix);
        mat.SetMatrix("_CameraInv", Camera.current.worldToCameraMatrix.inverse);
    }
}
