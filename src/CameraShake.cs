/*
 * Shakes the camera with an iTween position shake and puts it back at the position cached in Start
 * when the shake finishes.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    private Vector3 cameraPosCache;
    // Start is called before the first frame update
    void Start()
    {
        cameraPosCache = gameObject.transform.position;
    }


    public void Shake(Vector3 amplitude, float duration)
    {
        // Stopping a running shake and snapping back first keeps a new shake from starting at an
        // already shaken offset.
        iTween.StopByName("CameraShake");
        ResetCameraPos();

        iTween.ShakePosition(gameObject, iTween.Hash(
            "name", "CameraShake",
            "amount", amplitude,
            "time", duration,
            "oncomplete", "ResetCameraPos",
            "oncompletetarget", gameObject
        ));
    }

    void ResetCameraPos()
    {
        gameObject.transform.position = cameraPosCache;
    }
}
