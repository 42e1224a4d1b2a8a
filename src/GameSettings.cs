using UnityEngine;

public class GameSettings
{
    public static float musicVolume;
    public static float soundVolume = 0;

    public static float yAxis;

    public static bool autoConnect;
    public static bool touchControls;

    public static bool firstExecution;
    public static bool firstGameServicesConnection;
    public static bool rateButtonPressed;

    private static InputTypes preferredInput;

    public static InputTypes PreferredInput {
        get { return preferredInput; }
        set
        {
            // Any change sets firstExecution. Load sets the saved input through the field, so
            // loading counts as no change.
            if (value != preferredInput)
            {
                firstExecution = true;
            }

            preferredInput = value;
            // touchControls is derived here; only TOUCHPAD turns it on.
            switch (preferredInput)
            {
                case InputTypes.ACCELEROMETERS:
                    touchControls = false;
                    break;
                case InputTypes.TOUCHPAD:
                    touchControls = true;
                    break;
                case InputTypes.GAMEPAD:
                    touchControls = false;
                    break;
                case InputTypes.KEYBOARD:
                    touchControls = false;
                    break;
            }
        }
    }

    public static void ValidatePreferredInputForWindowsMetro()
    {
    }

    private static bool settingsLoaded;

    public static void SetDefault()
    {
        autoConnect = true;
        soundVolume = 1;
        // Check if the game is running on Windows Metro (Windows 8.1) platform. True if this game is running on a machine that was Xbox approved for music use.
        if (W8_Handler.GameHasMusicControl)
        {
            musicVolume = 1;
        }
        else
        {
            musicVolume = 0;
        }
        rateButtonPressed = false;
        PreferredInput = InputTypes.ACCELEROMETERS;
        touchControls = false;
        yAxis = 1;
    }

    public static void InvertAxis()
    {
        yAxis *= -1;
        // Mathf.Sign returns 1 for zero, so an unset 0 becomes 1 and yAxis stays at either 1 or
        // -1.
        yAxis = Mathf.Sign(yAxis);
    }

    public static bool InvertedAxis()
    {
        // Zero or any negative value counts as inverted.
        if (yAxis > 0) return false;
        return true;
    }

    public static void Load()
    {
        // Runs once per session; later calls keep the in-memory values, including unsaved changes.
        if (settingsLoaded) return;

        // Defaults must come first: InvertAxis below flips yAxis from the 1 set here, and the
        // input setter compares against ACCELEROMETERS.
        SetDefault();

        int saved = PlayerPrefs.GetInt("saved");
        // A missing key reads as 1, so a fresh install counts as the first connection until any
        // Save writes 0.
        int gsCon = PlayerPrefs.GetInt("gsCon", 1);

        if (gsCon > 0) {
            firstGameServicesConnection = true;
        } else {
            firstGameServicesConnection = false;
        }

        if (saved > 0)
        {
            firstExecution = false;
            int data = PlayerPrefs.GetInt("autoConnect");
            if (data == 1) autoConnect = true; else autoConnect = false;
            soundVolume = PlayerPrefs.GetFloat("soundVolume");

            // Check if the game is running on Windows Metro (Windows 8.1) platform. True if this game is running on a machine that was Xbox approved for music use.
            if (W8_Handler.GameHasMusicControl)
            {
                musicVolume = PlayerPrefs.GetFloat("musicVolume");
            }
            else
            {
                // if the game is not running on a machine that has Xbox Music, set music volume to 0
                musicVolume = 0;
            }

            data = PlayerPrefs.GetInt("invertY");
            if (data == 1) InvertAxis();
            int inputType = PlayerPrefs.GetInt("inputType");
            // Set through the field: a loaded input is no change of controls, so firstExecution
            // stays false.
            preferredInput = (InputTypes) inputType;

            // touchControls comes from its own stored value.
            data = PlayerPrefs.GetInt("touchCtrl");
            if (data == 1) touchControls = true; else touchControls = false;

            data = PlayerPrefs.GetInt("rateButton");
            if (data == 1) rateButtonPressed = true; else rateButtonPressed = false;
        }
        else
        {
            firstExecution = true;
            // Writes the defaults at once so the next launch finds "saved" set to 1.
            Save();
        }
        settingsLoaded = true;
    }

    public static void Save()
    {
        PlayerPrefs.SetFloat("soundVolume", soundVolume);
        PlayerPrefs.SetFloat("musicVolume", musicVolume);
        int setting = 0;
        if (InvertedAxis()) setting = 1; else setting = 0;
        PlayerPrefs.SetInt("invertY", setting);

        if (autoConnect) setting = 1; else setting = 0;
        PlayerPrefs.SetInt("autoConnect", setting);

        if (touchControls) setting = 1; else setting = 0;
        PlayerPrefs.SetInt("touchCtrl", setting);

        PlayerPrefs.SetInt("inputType", (int)PreferredInput);

        PlayerPrefs.SetInt("saved", 1);
        PlayerPrefs.SetInt("gsCon", 0);

        if (rateButtonPressed) setting = 1; else setting = 0;
        PlayerPrefs.SetInt("rateButton", setting);


        PlayerPrefs.Save();
    }

}
