/*
 * The UI manager of a scene: the UI camera sits on its object, and its ortho size limits are read
 * by the menus that scale to the screen. pInstance is set in Awake; the object is kept across a
 * level load until the start screen destroys it (GameSettings.pKAUIManagerObject).
 */
using UnityEngine;

public class KAUIManager : MMOMonoBehaviour
{
    public float _MinimumOrthoSize;
    public float _MaximumOrthoSize;

    private static KAUIManager mInstance = null;
    public static KAUIManager pInstance
    {
        get { return mInstance; }
    }

    void Awake()
    {
        mInstance = this;
        DontDestroyOnLoad(gameObject);
    }
}
