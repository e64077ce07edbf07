/*
 * Drives the close-up camera for the equationator. SwitchToEquationatorCam swaps between this
 * camera and the main one, mutes or unmutes sounds, and starts a zoom. ZoomToEquationator picks a
 * marker and sets mMove. Update then moves the camera toward that marker and tells the UI when it
 * has arrived.
 */
using UnityEngine;

public class EqCamera : MMOMonoBehaviour
{
    public Transform _ZoomInMarker;
    public Transform _ZoomOutMarker;

    public int _CamSpeed;

    private Transform _Target;
    bool mMove = false;

    public float _ZoomInFOV = 60;
    public float _ZoomOutFOV = 60;

    void Start()
    {
        // Keeps the parent, not just this object, across scene loads, because the camera sits
        // under that parent.
        DontDestroyOnLoad(transform.parent.gameObject);
        GameSettings.pInstance.AddToInGameDontDestroyObjects(transform.parent.gameObject);
    }


    // Update is called once per frame
    void Update()
    {
        if (mMove == true)
        {
            Vector3 newDir = (_Target.position - transform.position).normalized;

            float dis = Vector3.Distance(_Target.position, transform.position);
            // Within 0.1 units the zoom counts as finished, and the UI callback runs once before
            // mMove stops further updates.
            if (dis < 0.1f)
            {
                if (_Target == _ZoomInMarker)
                {
                    EquationatorManager.pInstance._UiEquationator.OnZoomIn();
                }
                else
                {
                    EquationatorManager.pInstance._UiEquationator.OnZoomOut();
                }
                mMove = false;
            }
            else
            {
                // The speed is in world units per second; for example, _CamSpeed 5 moves 0.1 units
                // in a 0.02 s frame.
                transform.Translate(newDir * _CamSpeed * Time.deltaTime, Space.World);
            }
        }
    }


    public void ZoomToEquationator(bool near)
    {
        if (near == true)
        {
            _Target = _ZoomInMarker;
            // Zooming in snaps straight to the marker, so the next Update finds a distance under
            // 0.1 and calls OnZoomIn at once.
            transform.position = _Target.position;
            transform.rotation = _Target.rotation;

        }
        else
        {
            // Zooming out moves gradually toward this marker in Update.
            _Target = _ZoomOutMarker;
            BeaversSoundManager.pInstance.PlaySndEqZoomOut();
            EquationatorManager.pInstance.PlayRandomAnim();
        }
        mMove = true;
    }


    public void SwitchToEquationatorCam(bool shown)
    {
        Camera eqCamera = GetComponent<Camera>();
        eqCamera.enabled = shown;

        // Exactly one of the two cameras stays enabled, and
        // EquationatorManager.IsEquationatorShown reads this camera's state.
        BeaversManager.pInstance._MainCamera.enabled = !shown;


        if (shown)
        {
            BeaversSoundManager.pInstance.MuteExceptEquationatorSnds();
            ZoomToEquationator(shown);
        }
        else
        {
            BeaversSoundManager.pInstance.UnMuteAll();
            BeaversManager.pInstance.OnEquationatorClose();
        }

    }

}
