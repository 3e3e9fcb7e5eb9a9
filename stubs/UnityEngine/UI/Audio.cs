// Stands in for UnityEngine.AudioSource and Handheld: instead of sound or vibration, prints what
// the device would do to standard output.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop, since no sound plays out; in Unity it turns false
            // when a non-looping clip ends.
            isPlaying = clip != null;
            Print(clip);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            Print(clip);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (volumeScale > 0f)
            {
                Print(clip);
            }
        }

        void Print(AudioClip c)
        {
            if (c != null && !mute && volume > 0f && enabled && gameObject.activeInHierarchy)
            {
                System.Console.WriteLine("AudioSource plays " + c.name);
            }
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            System.Console.WriteLine("Handheld vibrates");
        }
    }
}
