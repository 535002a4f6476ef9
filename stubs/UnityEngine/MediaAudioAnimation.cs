// Stand-in for the Unity engine, written for this project since Unity can't run here: audio and the
// legacy Animation component as plain data holders; nothing is heard or animated.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Seconds; 0 for a blank clip unless set.
        public float length { get; set; }
    }

    // Play sets isPlaying until Stop (a clip never ends by itself here).
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class AnimationClip : Object
    {
    }

    public class AnimationState
    {
        public string name;
        public float time;
    }

    // Play starts the default clip (nothing without one) and plays until Stop. One made for a blank placeholder
    // carries a blank clip named after its object (missing art, DESIGN.md rule 6).
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        private AnimationState state;

        public bool isPlaying { get; private set; }

        // The state of the default clip (by its name); null for any other name.
        public AnimationState this[string name]
        {
            get
            {
                if (clip == null || clip.name != name)
                {
                    return null;
                }
                if (state == null || state.name != name)
                {
                    state = new AnimationState();
                    state.name = name;
                }
                return state;
            }
        }

        public bool Play()
        {
            isPlaying = clip != null;
            return isPlaying;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Sample()
        {
        }
    }
}
