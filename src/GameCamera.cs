/*
 * Each LateUpdate, takes the pose CameraBehaviour wants and either snaps to it or eases toward it.
 * It then adds any running shake on top.
 */
using UnityEngine;

/// <summary>
/// Moves the main camera to the pose that CameraBehaviour's current state asks for, and shakes it.
/// </summary>
public class GameCamera : MonoBehaviour
{
    public static GameCamera Instance;
    public Camera MainCamera;
    public Transform CameraTransform;
    public CameraBehaviour CameraBehaviour;
    private float shakeTime;

    void Awake()
    {
        Instance = this;
        MainCamera = GetComponentInChildren<Camera>(true);
        CameraTransform = MainCamera.transform;
        CameraBehaviour = GetComponent<CameraBehaviour>();
    }

    void LateUpdate()
    {
        Transform ts = CameraBehaviour.GetDesiredCameraTransform();
        // With no target the camera is left untouched, and even a running shake is not applied or
        // counted down.
        if (ts == null)
        {
            return;
        }
        // A forced change snaps to the pose. A slow change closes part of the gap each frame,
        // about a sixth at 30 fps, where t is roughly 0.167. With neither flag set, the camera
        // stays where it is.
        if (CameraBehaviour.isForceChange)
        {
            CameraTransform.position = ts.position;
            CameraTransform.rotation = ts.rotation;
        }
        else if (CameraBehaviour.isSlowChange)
        {
            // Unscaled, so the move keeps its pace in slow motion.
            float t = Time.unscaledDeltaTime * 5;
            CameraTransform.position = Vector3.Lerp(CameraTransform.position, ts.position, t);
            CameraTransform.rotation = Quaternion.Slerp(CameraTransform.rotation, ts.rotation, t);
        }
        if (shakeTime > 0)
        {
            shakeTime -= Time.unscaledDeltaTime;
            // For 0.3 s of real time the camera is offset up to ±0.5 in x and y each frame, after
            // the pose is set.
            CameraTransform.position += new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * 0.5f;
        }
    }

    public void Shake()
    {
        shakeTime = 0.3f;
    }

    public void StopShake()
    {
        shakeTime = 0;
    }
}
