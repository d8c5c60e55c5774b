using UnityEngine;

public enum AudioType { Music, SoundFX }

public class MusicAndSoundHandler : MonoBehaviour {
    public AudioType audioType;

    private AudioSource _audioSource;
    private bool _isMuted;

    void Start ()
    {
        _audioSource = GetComponent<AudioSource>();
    }


    void Update ()
    {
        // _isMuted is true when the setting is off, which includes a missing key. Other AudioType
        // values keep the previous value.
        if (audioType == AudioType.Music)
        {
            _isMuted = PlayerPrefs.GetInt("Music") == 0;
        }
        else if (audioType == AudioType.SoundFX)
        {
            _isMuted = PlayerPrefs.GetInt("Sound") == 0;
        }

        // pause/play music/sound as selected by user in settings
        if (_audioSource.isPlaying)
        {
            if (_isMuted)
            {
                _audioSource.mute = true;
            }
            else
            {
                _audioSource.mute = false;
            }
        }
    }
}
