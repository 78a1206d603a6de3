/*
 * Holds the player's settings in static fields backed by PlayerPrefs. Each setter acts only on a
 * real change: the volume setters fire their event but do not save, the steering and camera
 * setters fire and save at once, and SpeedUnits only saves. Load must run before use, otherwise
 * the steering and camera modes sit at their enums' zero values; Reset restores the defaults
 * without saving or firing any event.
 */
using UnityEngine;
using EventExtensions;

public static class Options {
    const string musicVolumePrefsKey = "OptionsMusicVol";
    const string soundVolumePrefsKey = "OptionsSoundVol";
    const string steeringMethodPrefsKey = "SteeringMethod";
    const string cameraModePrefsKey = "CameraMode";
    const string speedUnitsPrefsKey = "SpeedDisplayUnits";

    const float defaultMusicVolume = 0.75f;
    const float defaultSoundVolume = 0.75f;
    const SteeringMethod defaultSteeringMethod = SteeringMethod.Tilt;
    const CameraFollowMode defaultCameraMode = CameraFollowMode.Normal;
    const SpeedDisplayUnits defaultSpeedUnits = SpeedDisplayUnits.KPH;

    public static event EventExtensions.EventDelegate SteeringMethodChangedEvent;
    public static event EventExtensions.EventDelegate MusicVolumeChangedEvent;
    public static event EventExtensions.EventDelegate SoundVolumeChangedEvent;
    public static event EventExtensions.EventDelegate CameraModeChangedEvent;

    /// <summary>
    /// Volumes start at 0.75 before Load, and Load keeps them between 0 and 1, though the setters
    /// themselves do not clamp.
    /// </summary>
    static float musicVolume = defaultMusicVolume;
    public static float MusicVolume {
        get {
            return musicVolume;
        }
        // A volume change leaves PlayerPrefs untouched until another setter or an explicit Save
        // writes every option.
        set {
            if (musicVolume != value) {
                musicVolume = value;
                MusicVolumeChangedEvent.Fire();
            }
        }
    }

    static float soundVolume = defaultSoundVolume;
    public static float SoundVolume {
        get {
            return soundVolume;
        }
        set {
            if (soundVolume != value) {
                soundVolume = value;
                SoundVolumeChangedEvent.Fire();
            }
        }
    }

    static SteeringMethod steeringMethod;
    public static SteeringMethod SteeringMethod {
        get {
            return steeringMethod;
        }
        set {
            if (steeringMethod != value) {
                steeringMethod = value;
                SteeringMethodChangedEvent.Fire();
                Save();
            }
        }
    }

    public static bool SteeringWithTilt {
        get { return steeringMethod == SteeringMethod.Tilt; }
    }

    static CameraFollowMode cameraMode;
    public static CameraFollowMode CameraMode {
        get {
            return cameraMode;
        }
        set {
            if (cameraMode != value) {
                cameraMode = value;
                CameraModeChangedEvent.Fire();
                Save();
            }
        }
    }

    static SpeedDisplayUnits speedUnits;
    public static SpeedDisplayUnits SpeedUnits {
        get {
            return speedUnits;
        }
        set {
            if (speedUnits != value) {
                speedUnits = value;
                Save();
            }
        }
    }

    /// <summary>
    /// Writes every option in one go, so a save from any setter also stores pending volume changes;
    /// PlayerPrefs.Save then flushes them to disk.
    /// </summary>
    public static void Save() {
        PlayerPrefs.SetFloat  (musicVolumePrefsKey,         musicVolume);
        PlayerPrefs.SetFloat  (soundVolumePrefsKey,         soundVolume);
        PlayerPrefs.SetInt    (steeringMethodPrefsKey, (int)steeringMethod);
        PlayerPrefs.SetInt    (cameraModePrefsKey,     (int)cameraMode);
        PlayerPrefs.SetInt    (speedUnitsPrefsKey,     (int)speedUnits);
        PlayerPrefs.Save();
    }

    public static void Reset() {
        Options.musicVolume = defaultMusicVolume;
        Options.soundVolume = defaultSoundVolume;
        Options.steeringMethod = defaultSteeringMethod;
        // Tilt is the default but is swapped for Buttons on devices that cannot tilt, the same
        // check that Load applies.
        if (steeringMethod == SteeringMethod.Tilt && !Device.CanTilt() ) {
            steeringMethod = SteeringMethod.Buttons;
        }
        Options.cameraMode = defaultCameraMode;
        Options.speedUnits = defaultSpeedUnits;
    }

    public static void Load() {
        try {
            // Missing keys fall back to the defaults, and stored volumes outside 0 to 1 are
            // clamped, so 1.4 reads back as 1.
            Options.musicVolume     = Mathf.Clamp01(PlayerPrefs.GetFloat(musicVolumePrefsKey, defaultMusicVolume));
            Options.soundVolume     = Mathf.Clamp01(PlayerPrefs.GetFloat(soundVolumePrefsKey, defaultSoundVolume));
            // A stored Tilt on a device without tilt is read as Buttons, so prefs saved on a
            // tilting device still give usable steering here.
            Options.steeringMethod  = (SteeringMethod)PlayerPrefs.GetInt(steeringMethodPrefsKey, (int)defaultSteeringMethod);
            if (steeringMethod == SteeringMethod.Tilt && !Device.CanTilt() ) {
                steeringMethod = SteeringMethod.Buttons;
            }
            Options.cameraMode      = (CameraFollowMode)PlayerPrefs.GetInt(cameraModePrefsKey, (int)defaultCameraMode);
            Options.speedUnits      = (SpeedDisplayUnits)PlayerPrefs.GetInt(speedUnitsPrefsKey, (int)defaultSpeedUnits);
        }
        catch (System.Exception)  {
            // Any exception while reading throws away what was partly loaded and falls back to the
            // full set of defaults.
            Reset();
        }
    }
}
