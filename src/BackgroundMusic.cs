/*
 * At Start, picks the background clip for the AudioSource on this object. It chooses among six
 * inspector-assigned clips based on ApplicationManager.instance.currentLevel.
 */
using UnityEngine;

public class BackgroundMusic : MonoBehaviour {
    public AudioClip greenHillsTheme;
    public AudioClip shipwreckTheme;
    public AudioClip iceAgeTheme;
    public AudioClip snowyPeaksTheme;
    public AudioClip landOfFireTheme;
    public AudioClip serpentBellyTheme;

    private AudioSource _backgroundMusicAudioSource;

    void Start ()
    {
        _backgroundMusicAudioSource = GetComponent<AudioSource>();
        LoadBackgroundMusic();
    }
	
	void LoadBackgroundMusic ()
    {
        // This uses Unity's object null check: with no ApplicationManager instance, the clip
        // already set on the AudioSource is kept.
        if (ApplicationManager.instance)
        {
            // Levels outside these six cases leave the clip unchanged. This method only assigns
            // the clip and never calls Play.
            switch (ApplicationManager.instance.currentLevel)
            {
                case Level.GreenHills:
                    _backgroundMusicAudioSource.clip = greenHillsTheme;
                    break;
                case Level.Shipwreck:
                    _backgroundMusicAudioSource.clip = shipwreckTheme;
                    break;
                case Level.IceAge:
                    _backgroundMusicAudioSource.clip = iceAgeTheme;
                    break;
                case Level.SnowyPeaks:
                    _backgroundMusicAudioSource.clip = snowyPeaksTheme;
                    break;
                case Level.LandOfFire:
                    _backgroundMusicAudioSource.clip = landOfFireTheme;
                    break;
                case Level.Serpent:
                    _backgroundMusicAudioSource.clip = serpentBellyTheme;
                    break;
            }
        }
    }
}
