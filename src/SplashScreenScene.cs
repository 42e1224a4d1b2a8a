/*
 * Runs the splash screen as a state machine that Update polls each frame. Start begins a
 * FadeScreen fade-out, and Update waits for it to finish. It then holds for screenTime seconds,
 * starts a fade-in, and loads nextScene once that finishes. Awake first marks the application as
 * in the splash screen and pins landscape orientation. Start then relaxes this to auto-rotation.
 */
using UnityEngine;

public class SplashScreenScene : MonoBehaviour
{
    public	FadeScreen 			fadeScreen;
    			SplashScreenStates 	currentState;
    			float 				logoStartTime;
    public	string				nextScene = "main";
    public	float				screenTime = 2.0f;

    void Awake()
    {
        GameGlobals.applicationState = ApplicationStates.SPLASH_SCREEN;

        Screen.autorotateToLandscapeLeft 		= true;
        Screen.autorotateToLandscapeRight 		= true;
        Screen.autorotateToPortrait 			= false;
        Screen.autorotateToPortraitUpsideDown	= false;
        // The autorotate flags above limit the AutoRotation set in Start to the two landscape
        // orientations.
        Screen.orientation						= ScreenOrientation.LandscapeLeft;
    }

    // Use this for initialization
    void Start()
    {
        Screen.orientation						= ScreenOrientation.AutoRotation;

        fadeScreen.FadeOut();
        ShaderGlobals.ApplyAll();

        // Disable the screen saver.
        GameGlobals.SetSleepTimeout(0.0f);
    }

    public void LoadNextScene()
    {
        Application.LoadLevel(nextScene);
    }

    // Update is called once per frame
    void Update()
    {
        switch(currentState)
        {
            case SplashScreenStates.FADE_IN:
                if(fadeScreen.FadeState == FadeStates.FADE_OUT_FINISHED)
                {
                    // The hold is timed from the end of the fade, not from level load. For
                    // example, a fade ending at 0.8 s with screenTime 2 starts the fade-in at 2.8
                    // s.
                    logoStartTime 	= Time.timeSinceLevelLoad;
                    currentState 	= SplashScreenStates.IDLE;
                }
                break;
            case SplashScreenStates.IDLE:
                if(Time.timeSinceLevelLoad - logoStartTime >= screenTime)
                {
                    fadeScreen.FadeIn();
                    currentState = SplashScreenStates.FADE_OUT;
                }
                break;
            case SplashScreenStates.FADE_OUT:
                // The level loads only after the fade-in completes, so the switch happens behind
                // the fade.
                if(fadeScreen.FadeState == FadeStates.FADE_IN_FINISHED)
                {
                    LoadNextScene();
                }
                break;
        }
    }
}
