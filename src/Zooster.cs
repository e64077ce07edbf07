/*
 * Parachutes a rescued character down to its end marker. OnEnable attaches a parachute to the
 * shoulder bone and starts the character 30 units above the marker. Update then lowers it every
 * frame until it drops below the marker's height. At that point it snaps onto the marker, hides
 * the parachute and runs PositionZooster to play the release effects. Once no enemies remain, it
 * plays Celebrate while it stands on the marker. _ZoosterEnd must be assigned before the object is
 * enabled.
 */
using UnityEngine;

public class Zooster : MMOMonoBehaviour
{

    public string _ShoulderBone = "MainRoot/Root_J/Shoulder_J";
    public ZoosterType _ZoosterType;
	/// <summary>
	/// The landing spot; it sets the start point, the stopping height and the final pose.
	/// </summary>
	public Transform _ZoosterEnd;
    private Animation mAnimation;
    private GameObject mParachute;
    private bool mReachedEndPos = false;
    public float _ParachuteSpeed = 10.0f;
    private bool mGloriaYawned = false;

    public bool pGloriaYawned
    {
        get {return mGloriaYawned;}
        set { mGloriaYawned = value; }
    }
	// Use this for initialization
	void OnEnable()
	{
        mAnimation = animation;

        PositionParachute();
        mAnimation.Play("Parachute");

        // The character takes the marker's rotation while it falls, so it lands already facing the
        // right way.
        transform.rotation = _ZoosterEnd.rotation;
        transform.position = _ZoosterEnd.position + new Vector3(0, 30, 0);
	}

    void PositionZooster()
    {
		PrParticleManager.pInstance.CreateParticle(BeaversManager.pInstance._ZoosterReleaseParticle,0,_ZoosterEnd.position );
        mAnimation.Play("IdleRescue");
        mAnimation.wrapMode = WrapMode.Loop;

        BeaversSoundManager.pInstance.PlayZoosterFreeSnd(_ZoosterType);
        

        transform.position = _ZoosterEnd.position;
        transform.rotation = _ZoosterEnd.rotation;

        // This multiplies the current scale rather than setting it, so the release scale combines
        // with any scale the object already has.
        transform.localScale = transform.localScale * BeaversManager.pInstance._ZoosterReleaseScale;
    }

	void Update(){
        // An exact position match works here because Update snaps the position onto the marker
        // when the descent ends.
        if (BeaversManager.pInstance.pEnemyCount == 0 && !mAnimation.IsPlaying("Celebrate") && transform.position == _ZoosterEnd.position)
        {
            mAnimation.Play("Celebrate");
        }

        if (!mReachedEndPos)
        {
            // The character keeps falling while at or above the marker's height. Because one step
            // can overshoot, the else branch snaps it back onto the marker.
            if (transform.position.y >= _ZoosterEnd.position.y)
            {
                transform.Translate(Vector3.down * Time.deltaTime * _ParachuteSpeed, Space.World);
            }
            else
            {
                transform.position = _ZoosterEnd.position;
                mParachute.SetActive(false);
                // This flag keeps PositionZooster from running more than once per landing.
                mReachedEndPos = true;
                PositionZooster();
            }
        }
	}

    public void PositionParachute()
    {
        Transform t = transform.Find(_ShoulderBone);
        // The parachute is parented to the bone so it follows the shoulder animation during the
        // fall.
        mParachute = Instantiate(BeaversManager.pInstance._ZoosterParachute, t.position, Quaternion.identity) as GameObject;
        mParachute.transform.parent = t;
        mParachute.transform.rotation = t.rotation;

        if (_ZoosterType == ZoosterType.GLORIA)
        {
            // The GLORIA type gets a fixed local rotation for its parachute; other types keep the
            // bone's rotation.
            mParachute.transform.localEulerAngles = new Vector3(-90, 90, 0);
        }
    }
}
