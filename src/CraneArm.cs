using UnityEngine;

/**
 * This script must be attached to the parent object of crane itself
 * It just applies references to all child objects
 */

public class CraneArm : MonoBehaviour
{
    Transform mArmTransform;

    void Start()
    {
        // its the parent of child objects, so apply refs to all
        mArmTransform = gameObject.transform;
        int childCount = mArmTransform.childCount;
        if (childCount > 0)
        {
            for (int i = 0; i < childCount; i++)
            {
                Transform childTrans = mArmTransform.GetChild(i);
                childTrans.gameObject.SendMessage("ApplyArmReference", this, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            enabled = false;
        }
    }

    void Update()
    {
        // if somehow all objects are destroyed, just disable ourselves
        // no more message sendins will occur
        if (mArmTransform.childCount == 0)
        {
            enabled = false;
        }
    }

    public void ReduceStrength()
    {
        BeaversSoundManager.pInstance.PlayDestructableSnd(ObjectType.METAL, DestructableState.StrengthReduce);
    }
}
