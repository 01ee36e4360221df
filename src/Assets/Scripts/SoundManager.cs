/*
 * Plays one random music track and exposes calls that play sound effects, optionally with a random
 * clip and pitch. Only the first instance is stored in the static instance and kept across scene
 * loads; later copies destroy their GameObject.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    public AudioSource fxSource;
    public AudioSource musicSource;
    public AudioClip[] musicClips;
    public float vol;
    public int track;
    public float time;

    public static SoundManager instance;

    public float lowPitchRange = 0.95f;
    public float highPitchRange = 1.05f;

    private void Awake()
    {
        // The int overload of Random.Range excludes the maximum, so this always picks a valid
        // index when the array has clips.
        track = UnityEngine.Random.Range(0, musicClips.Length);

        musicSource.clip = musicClips[track];
        musicSource.volume = vol;
        musicSource.Play();
        if (instance == null)
        {
            instance = this;
        }

        else if (instance != this){ 
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    public void PlaySfx(AudioClip clip)
    {
        // Pitch is not reset here, so this plays at whatever pitch the last RandomizeSfx call set.
        fxSource.clip = clip;
        fxSource.Play();
    }

    public void RandomizeSfx(params AudioClip[] clips)
    {
        int randomIndex = Random.Range(0, clips.Length);
        // The float overload of Random.Range includes both ends, so the pitch is between 0.95 and
        // 1.05 by default.
        float randomPitch = Random.Range(lowPitchRange, highPitchRange);
        fxSource.pitch = randomPitch;
        fxSource.clip = clips[randomIndex];
        fxSource.Play();
    }

    /// <summary>
    /// A call with a single clip binds to this overload rather than the params one, giving a random
    /// pitch only.
    /// </summary>
    public void RandomizeSfx(AudioClip clip)
    {
        float randomPitch = Random.Range(lowPitchRange, highPitchRange);
        fxSource.pitch = randomPitch;
        fxSource.clip = clip;
        fxSource.Play();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
