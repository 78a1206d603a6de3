/*
 * Persistent sound player spawned from a prefab and reached through a lazily created singleton.
 * Start records each source's inspector volume as its base and scales it by Options.SoundVolume,
 * scaling it again whenever that option changes.
 */
using UnityEngine;

public class SFXManager : MonoBehaviour {
	const string prefabPath = "Prefabs/SFXManager";

	private static SFXManager instance;

    public AudioSource buttonSound;
    public float buttonVolume;
    public AudioSource bonusSound;
    public float bonusVolume;

    public static SFXManager Instance {
        get {
            if (instance == null) {
                Create();
            }
            return instance; 
        }
    }

    /// <summary>
    /// Spawns a new copy on every call and points the singleton at it; Global.LateInit calls it
    /// once.
    /// </summary>
    public static void Create() {
        instance = CreationHelper.SpawnLocal<SFXManager>(prefabPath, PersistentAnchor.Get(),new Vector3());
    }
	
	void Start() {
        buttonVolume = buttonSound.volume;
        bonusVolume = bonusSound.volume;

		RefreshVolumes();

        Options.SoundVolumeChangedEvent += RefreshVolumes;
	}
	
	void OnDestroy() {
        Options.SoundVolumeChangedEvent -= RefreshVolumes;
	}

    public void PlayButtonSound() {
        buttonSound.Play();
    }

    public void PlayLevelSound() {
    }

    public void PlayBonusSound() {
        bonusSound.Play();
    }

    void RefreshVolumes() {
        // For example, a base of 0.8 with a sound volume of 0.5 plays at 0.4.
        buttonSound.volume = buttonVolume * Options.SoundVolume;
        bonusSound.volume = bonusVolume * Options.SoundVolume;
    }
}
