/*
 * Stand-in for the Unity engine, not Unity's own code: renderers, materials, colliders and
 * rigidbodies that only hold their settings, and an AudioSource with no speaker, which prints
 * "audio NAME" when it starts a clip.
 */
using System;

namespace UnityEngine
{
    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;

        public void Sleep()
        {
        }
    }

    public class AudioClip : Object
    {
    }

    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear
    }

    public enum AudioVelocityUpdateMode
    {
        Auto,
        Fixed
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool bypassEffects;
        public bool ignoreListenerVolume;
        public float dopplerLevel = 1;
        public AudioRolloffMode rolloffMode;
        public AudioVelocityUpdateMode velocityUpdateMode;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("audio " + clip.name);
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
