/*
 * Plays music from a playlist of clip indexes. It starts at a random track once the loader hides,
 * or at once if no loader is visible, and moves to the next track one second after each clip's
 * length, wrapping to the first. Volume is the source's starting volume times the music option,
 * and FadeOut enables Update to ramp it to zero over fadeTime.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
    public AudioClip[] musicClips;
    public AudioSource source;

	public float fadeTime = 2f;
	float baseVolume;

	/// <summary>
	/// Each entry indexes musicClips, so a value outside that array throws when the track is
	/// played.
	/// </summary>
	public int[] playlist;
    int currentPlaylistTrack = 0;

    void Start()
    {
        if (Loader.IsVisible) Loader.LoaderWillHide += LoaderWillHide;
        else PlayRandom();

        // Update runs only while a fade is in progress.
        enabled = false;

		baseVolume = source.volume;
		source.volume = baseVolume * Options.MusicVolume;
		
        Options.MusicVolumeChangedEvent += VolumeChanged;
    }

    void OnDestroy()
    {
        Loader.LoaderWillHide -= LoaderWillHide;
        Options.MusicVolumeChangedEvent -= VolumeChanged;
	}
    
	void VolumeChanged()
	{
        source.volume = baseVolume * Options.MusicVolume;
	}

	void LoaderWillHide()
    {
        Loader.LoaderWillHide -= LoaderWillHide;
        PlayRandom();
    }

    public void PlayRandom()
    {
        currentPlaylistTrack = Random.Range(0, playlist.Length);
        PlayCurrent();
    }

    void PlayCurrent()
    {
        source.clip = musicClips[playlist[currentPlaylistTrack]];
        source.Play();

        this.Reinvoke(PlayNext, source.clip.length + 1);
    }

    public void PlayNext()
    {
        currentPlaylistTrack++;
        if (currentPlaylistTrack >= playlist.Length)
        {
            currentPlaylistTrack = 0;
        }
        
        PlayCurrent();
    }

    float currentFadeTime;
    public void FadeOut()
    {
        enabled = true;

        currentFadeTime = fadeTime;
    }

    void Update()
    {
        if (currentFadeTime < 0)
        {
            currentFadeTime = 0;
            enabled = false;
        }

        currentFadeTime -= Time.deltaTime;
        // The fade is linear. With fadeTime 2, the volume is at 75% of its normal level 0.5 s
        // after FadeOut.
        source.volume = baseVolume * Options.MusicVolume * (currentFadeTime / fadeTime);
    }
}
