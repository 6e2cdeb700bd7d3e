// Stand-in for the Unity 4 engine (not the engine): sound, lights, particles, animation and the
// camera. Nothing is played or drawn; each keeps the state that src/ reads back.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // A blank clip: a name and a length in seconds.
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        internal float end;

        public bool isPlaying { get { return Time.time < end; } }
        public void Play() { end = Time.time + (clip == null ? 0 : clip.length); }
        public void Stop() { end = 0; }

        // Plays on an object of its own there, removed when the clip ends.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var src = go.AddComponent<AudioSource>();
            src.clip = clip;
            src.Play();
            Object.Destroy(go, clip.length);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Material : Object { }
    public class Texture2D : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class ParticleSystem : Component
    {
        public float startSpeed = 5;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { }
    }

    public class Animator : Behaviour
    {
        internal readonly List<string> triggers = new List<string>();
        public void SetTrigger(string name) { triggers.Add(name); }
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { return Host.All<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }
    }

    public class GUITexture : Behaviour { }
}
