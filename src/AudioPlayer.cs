/*
 * Plays the game's sound effects by name through one AudioSource, while sound is on. One sits in
 * each scene; the static calls reach the one in the loaded scene.
 */
using UnityEngine;

public class AudioPlayer : MonoBehaviour
{
    static AudioPlayer instance;
    static bool fxOn = true;

    public AudioSource source;
    public AudioClip[] clips = new AudioClip[0];

    void Awake()
    {
        instance = this;
    }

    public static void SetFx(bool on)
    {
        fxOn = on;
    }

    public static void PlaySFX(string name)
    {
        if (!fxOn)
        {
            return;
        }
        if (instance == null)
        {
            instance = FindObjectOfType<AudioPlayer>();
        }
        if (instance == null)
        {
            return;
        }
        for (int i = 0; i < instance.clips.Length; i++)
        {
            if (instance.clips[i] != null && instance.clips[i].name == name)
            {
                instance.source.PlayOneShot(instance.clips[i]);
                return;
            }
        }
    }
}
