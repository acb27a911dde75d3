/*
 * Plays and stops sounds by id through two parallel inspector arrays, where audioSources[i] plays
 * the id in soundIds[i]. Awake stores the latest instance in a static field so other code can
 * reach it.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;
    public SoundIds[] soundIds;
    public AudioSource[] audioSources;

    void Awake()
    {
        Instance = this;
    }

    public void PlaySound(SoundIds SOUND_ID)
    {
        // Playing is skipped when the sound setting is off. StopSound does not check that setting.
        if (audioSources == null || soundIds == null || LocalDataManager.isSound() == false)
        {
            return;
        }
        int i;
        // Takes the first index whose id matches and has a non-null source within range. If none
        // matches, i ends at Length and the method returns.
        for (i = 0; i < soundIds.Length; i++)
        {
            if (soundIds[i] == SOUND_ID && i < audioSources.Length && audioSources[i] != null)
            {
                break;
            }
        }
        if (i >= soundIds.Length)
        {
            return;
        }
        // A source that is already playing is not restarted.
        if (audioSources[i].isPlaying == false)
        {
            audioSources[i].Play();
        }
    }

    public void StopSound(SoundIds SOUND_ID)
    {
        if (audioSources == null || soundIds == null)
        {
            return;
        }
        int i;
        for (i = 0; i < soundIds.Length; i++)
        {
            if (soundIds[i] == SOUND_ID && i < audioSources.Length && audioSources[i] != null)
            {
                break;
            }
        }
        if (i >= soundIds.Length)
        {
            return;
        }
        else
        {
            audioSources[i].Stop();
        }
    }

}
