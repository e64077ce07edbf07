/*
 * Runs the intro: Start closes the loading screen and caches the animation. SkipCutScene acts only
 * while that animation plays; it cancels any pending invoke of LoadFirstScene and runs it at once.
 * OnLoadLevel runs it too.
 */
using UnityEngine;

public class IntroClipManager : CoAnimController
{
    public string _IntroGameObjectName = "PfIntroSceneControl";
    public string _IntroAnimName = string.Empty;
    public float _Delay = 1.5f;
    public static bool pIsIntroPlayed = false;
    private Animation mIntroAnim;

    public override void Start()
    {
        base.Start();

        // Destroy Splash Screen
        RsResourceManager.DestroyLoadScreen();

        // Play Client Intro Cinematic
        mIntroAnim = animation;
    }

    public void SkipCutScene()
    {
        if (mIntroAnim.isPlaying)
        {
            // Cancelling first keeps a pending invoke from running LoadFirstScene a second time
            // after the skip.
            CancelInvoke("LoadFirstScene");
            LoadFirstScene();
        }
    }

    public override void Update()
    {
        base.Update();
    }

    void LoadFirstScene()
    {
        pIsIntroPlayed = true;
        mIntroAnim.Stop();
        GameSettings.pInstance.OnIntroClipEnd();
    }

    public override void OnLoadLevel(string level)
    {
        LoadFirstScene();

    }
}
