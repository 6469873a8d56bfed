/*
 * Plays sound effects and background music from one object that persists across scenes and is
 * found and cached by GetInstance. Clips sit in an array indexed by Soundlist value, with a
 * parallel serialized array of file names. A missing clip is loaded on demand from Resources or
 * the asset bundle manager. Effects play on the object's own AudioSource only while FXSound is on,
 * and music plays on the separate BGM source only while BGMusic is on. Delayed sounds are
 * coroutines stamped with their request time, and StopSoundDelay drops pending ones by moving a
 * cutoff time forward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioPlayer : MonoBehaviour
{
    public float defaultAudioVolume = 0.6f;

    [SerializeField]
    private string[] AudioFilenameList;
    [SerializeField]
    private AudioClip[] audios;
    [SerializeField]
    private AudioSource BGM;

    /// <summary>
    /// A delayed sound plays only if its request time is strictly later than this cutoff. Since
    /// Start sets it to the current time, requests made in that same frame are dropped.
    /// </summary>
    private float stopTimeForDelaySound = 0f;

    /// <summary>
    /// Index in audios of the current or last music track. It starts at 0 until PlayBGM picks one.
    /// </summary>
    private int playingBGM = 0;

    private static AudioPlayer instance;
    private AudioPlayer() { }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
    // Use this for initialization
    void Start()
    {
        stopTimeForDelaySound = Time.time;
    }

    void OnLevelWasLoaded(int level)
    {
        if (AudioPlayer.GetInstance() == null)
            return;

        // Every scene other than the game and startup scenes asks for menu music. PlayBGM ignores
        // the call if that track is already playing, so moving between menus does not restart it.
        if (Application.loadedLevelName != "GameScene" && Application.loadedLevelName != "AppStart")
            AudioPlayer.GetInstance().PlayBGM(Soundlist.BGM_Menu);
    }

    void AllLoad()
    {
        string filename;

        for (int i = 0; i < 191; ++i)
        {
            filename = SoundlistToFilename((Soundlist)i);

            // Soundlist values without a file name are skipped, and their clip slots keep whatever
            // they held.
            if(!string.IsNullOrEmpty(filename))
                LoadSound((Soundlist)i, filename);
        }
    }

    public void LoadSound(Soundlist soundNum, string assetName)
    {
        // An empty name clears the slot, so PlaySound will later try the asset bundle with this
        // slot's listed file name.
        if (assetName == null || assetName == string.Empty)
        {
            audios[(int)soundNum] = null;
            return;
        }

        // The Sound folder under Resources is tried first, and the asset bundle only when that
        // fails. An error is logged only if both fail.
        AudioClip asset = Resources.Load("Sound/" + assetName) as AudioClip;

        audios[(int)soundNum] = asset;

        if (asset == null)
        {
            audios[(int)soundNum] = AssetBundleManager.GetAsset<AudioClip>(assetName);

            if (audios[(int)soundNum] == null)
                Debug.LogError("no soundFile " + assetName);
        }

    }

    public void PlaySoundFile(string soundFileName)
    {
        if (string.IsNullOrEmpty(soundFileName))
            return;

        if (!GameManager.FXSound)
            return;

        // Lookup by file name does not cache the clip, so every call loads again.
        AudioClip asset = Resources.Load("Sound/" + soundFileName) as AudioClip;

        if (asset)
        {
            audio.PlayOneShot(asset, defaultAudioVolume);
        }
        else
        {
            AudioClip asset2 = AssetBundleManager.GetAsset<AudioClip>(soundFileName);

            if (asset2)
            {
                audio.PlayOneShot(asset2, defaultAudioVolume);
            }
            else
            {
                Debug.LogError("no soundFile " + soundFileName);
            }
        }
    }

    public void PlaySoundFile(Soundlist sound) { PlaySound(sound); }

    public void PlaySoundFileDelayed(float delay, string soundFileName)
    {
        if (string.IsNullOrEmpty(soundFileName))
            return;

        if (!GameManager.FXSound)
            return;

        // The current time is captured now as the request time that the coroutine later compares
        // with the cutoff.
        StartCoroutine(Co_PlaySoundFileInQueue(delay, soundFileName, Time.time));
    }

    IEnumerator Co_PlaySoundFileInQueue(float delay, string invokedString, float reservationTime)
    {
        yield return new WaitForSeconds(delay);
        
        Debug.Log("Play~ :" + invokedString);

        // FXSound is checked again because it may have been turned off during the wait.
        if (GameManager.FXSound && reservationTime > stopTimeForDelaySound)
        {
            Debug.Log("Play!!! :" + invokedString);

            AudioClip asset = Resources.Load("Sound/" + invokedString) as AudioClip;

            if (asset)
            {
                audio.PlayOneShot(asset, defaultAudioVolume);
            }
            else
            {
                AudioClip asset2 = AssetBundleManager.GetAsset<AudioClip>(invokedString);

                if (asset2)
                {
                    audio.PlayOneShot(asset2, defaultAudioVolume);
                }
                else
                {
                    Debug.LogError("no soundFile " + invokedString);
                }
            }
        }

        yield return null;
    }
    

    public void PlaySound(int soundNum)
    {
        if (!GameManager.FXSound)
            return;

        // A missing clip is fetched once from the asset bundle and cached in its slot. If that
        // also fails, nothing plays and no error is logged.
        if (audios[soundNum] != null)
        {
            audio.PlayOneShot(audios[soundNum], defaultAudioVolume);
        }
        else
        {
            audios[soundNum] = AssetBundleManager.GetAsset<AudioClip>(SoundlistToFilename((Soundlist)soundNum));
            if (audios[soundNum] != null)
            {
                audio.PlayOneShot(audios[soundNum], defaultAudioVolume);
            }
        }
    }

    public void PlaySound(Soundlist sound)
    {
        if (!GameManager.FXSound)
            return;

        if (audios[(int)sound] != null)
        {
            audio.PlayOneShot(audios[(int)sound], defaultAudioVolume);
        }
        else
        {
            audios[(int)sound] = AssetBundleManager.GetAsset<AudioClip>(SoundlistToFilename(sound));
            if (audios[(int)sound] != null)
            {
                audio.PlayOneShot(audios[(int)sound], defaultAudioVolume);
            }
        }

    }

    public void PlaySoundDelayed(float delay, Soundlist sound)
    {
        if (!GameManager.FXSound)
            return;

        StartCoroutine(Co_PlaySoundInQueue(delay, sound, Time.time));
    }
    
    IEnumerator Co_PlaySoundInQueue(float delay, Soundlist invokedSound, float reservationTime)
    {
        yield return new WaitForSeconds(delay);

        if (GameManager.FXSound && reservationTime > stopTimeForDelaySound)
        {
            if (audios[(int)invokedSound] != null)
            {
                audio.PlayOneShot(audios[(int)invokedSound], defaultAudioVolume);
            }
            else
            {
                audios[(int)invokedSound] = AssetBundleManager.GetAsset<AudioClip>(SoundlistToFilename(invokedSound));
                if (audios[(int)invokedSound] != null)
                {
                    audio.PlayOneShot(audios[(int)invokedSound], defaultAudioVolume);
                }
            }
        }
        yield return null;
    }

    public void StopSound(Soundlist sound)
    {
        // Stop halts the whole effects source whichever sound is named. The named clip becomes the
        // source's clip only if it is loaded.
        if (audios[(int)sound] != null)
        {
            audio.clip = audios[(int)sound];
        }

        audio.Stop();
    }

    public void StopSoundDelay()
    {
        // Any delayed sound requested up to this moment is dropped when its wait ends.
        stopTimeForDelaySound = Time.time;
    }

    public void ChangePitch(float pitch)
    {
        audio.pitch = pitch;
    }

    public void PlayBGM(Soundlist sound)
    {
        if (!GameManager.BGMusic)
            return;

        // Asking for the track that is already playing does nothing, so repeated calls do not
        // restart it.
        if (playingBGM == (int)sound && BGM.isPlaying)
            return;

        // Pitch is reset to 1 and the previous track is paused before the index moves to the new
        // track.
        BGM.pitch = 1f;
        BGM.clip = audios[playingBGM];
        BGM.Pause();
        playingBGM = (int)sound;

        if (audios[playingBGM] != null)
        {
            BGM.clip = audios[playingBGM];
            BGM.Play();
        }
        else
        {
            // If the bundle has no clip either, the source is left with a null clip and stays
            // silent.
            audios[playingBGM] = AssetBundleManager.GetAsset<AudioClip>(SoundlistToFilename((Soundlist)playingBGM));
            BGM.clip = audios[playingBGM];
            if(BGM.clip != null)
                BGM.Play();
        }
    }

    public void StopBGM()
    {
        // Pauses rather than stops the music, and leaves playingBGM unchanged.
        BGM.clip = audios[playingBGM];
        BGM.Pause();
    }

    public void ChangeBGMPitch(float pitch)
    {
        BGM.pitch = pitch;
    }

    public void ChangeBGMVolume(float volume = 0.6f)
    {
        BGM.volume = volume;
    }

    public static AudioPlayer GetInstance()
    {
        // The scene search runs only while nothing is cached, and the result is null if no
        // AudioPlayer exists.
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(AudioPlayer)) as AudioPlayer;
        }
        return instance;
    }

    

    string SoundlistToFilename(Soundlist soundlist)
    {
        // A sound with no listed file name gives an empty string, which LoadSound treats as
        // clearing the slot.
        if (!string.IsNullOrEmpty(AudioFilenameList[(int)soundlist]))
            return AudioFilenameList[(int)soundlist];

        return string.Empty;
    }
}
