// Stands in for the Unity engine: with no sound device, Play prints the clip's name.
using System;

namespace UnityEngine {
    public class AudioSource : Component {
        public AudioClip clip;

        public void Play() {
            Console.WriteLine("sound: " + (clip == null ? "none" : clip.name));
        }
    }
}
