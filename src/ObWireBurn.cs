/*
 * Burns a chain of wire segments one at a time after Ignite, then sends _Message to each object in
 * _MsgObject and removes the fire effect. Update hides one segment per _TimeInterval and keeps the
 * structure marked unstable while burning.
 */
using UnityEngine;
#pragma warning disable 219 // disable warning: variable is assigned but never used



/*
 * -- ObWireBurn --
 * This script will control the burning of the wires in sequence and then burning of blimp
 * 
 */ 

public class ObWireBurn : MonoBehaviour
{
    public string _Message = "DestroyObj";
    public GameObject[] _Segments;
    public float _TimeInterval;
    public GameObject[] _MsgObject;
    public GameObject _FireParticle;
    public SplineControl _FireSpline;
    
    private bool mIsIgnited = false;
    private float mInterval = 0.5f;
    private int mCurrentSegment = 0;
    private GameObject mFireObject;

    public void Ignite()
    {
        mIsIgnited = true;
        // Starting the counter full makes the first Update ignite segment 0 at once.
        mInterval = _TimeInterval;
        if (_Segments != null && _Segments.Length > 0)
        {
            mFireObject = (GameObject)Instantiate(_FireParticle, _Segments[0].transform.position, _Segments[0].transform.rotation);
            mFireObject.transform.parent = BeaversManager.pInstance.pLevelObject.transform;
        }

        BeaversSoundManager.pInstance.PlayBlimpFuse();
    }

    void Update()
    {
        if (mIsIgnited)
        {
            // Forced false every frame while burning, overriding the stability the other objects
            // report.
            BeaversManager.pInstance.pIsStructureStable = false;
            mInterval += Time.deltaTime;
            if (mInterval >= _TimeInterval)
            {
                mInterval = 0;
                IgniteSegment(mCurrentSegment);
                mCurrentSegment++;
            }
            // The counter must pass the array length, so the message goes out one interval after
            // the last segment: with 3 segments and a 1 s interval, segments burn at about 0, 1
            // and 2 s and the message is sent at about 3 s.
            if (mCurrentSegment > _Segments.Length)
            {
                foreach (GameObject objSend in _MsgObject)
                {
                    objSend.SendMessage(_Message);
                }
                mIsIgnited = false;
                Object.Destroy(mFireObject);
            }
        }
    }

    void IgniteSegment(int i)
    {
        if (i < _Segments.Length)
        {
            _Segments[i].SetActive(false);
            ParticleEmitter particles = _Segments[i].GetComponentInChildren<ParticleEmitter>();
            if (particles != null)
            {
                particles.emit = true;
            }
        }
    }
}
