/*
 * Holds one scene's camera focus positions and initial zoom-out percentage, and on Awake disables
 * itself and passes them to the CameraMovement singleton.
 */
using UnityEngine;

public class CamFocusPoint : MonoBehaviour
{
    public Vector3 _ZoomInBeaverFocusPos = new Vector3(-16.7f, 5.5f, -43.0f);
    public Vector3 _ZoomInStructurFocusPos;
    public Vector3 _ZoomOutPos = new Vector3(-2.5f, 14.5f, -102.0f);
    public float _InitialZoomOutPercentage = 10.0f;
    public bool _UseGlobalOffset = true;

    void Awake()
    {
        enabled = false;
        CameraMovement.pInstance.SetupFocusPositions(this);
    }
}
