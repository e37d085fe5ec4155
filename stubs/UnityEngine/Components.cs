// Stand-in for Unity's engine components and assets (Camera, Light, Animator, AudioSource, particles,
// renderers, Rigidbody, Sprite, Material). No renderer or audio device is here: each keeps
// the values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour { public float fieldOfView = 60f; }

    public enum LightShadows { None, Hard, Soft }
    public class Light : Behaviour
    {
        public float intensity = 1f;
        public LightShadows shadows;
    }

    public class RuntimeAnimatorController : Object { }
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        /// <summary>The last state asked for.</summary>
        public string state = "";
        public void Play(string stateName) { state = stateName; }
        public void PlayInFixedTime(string stateName, int layer, float fixedTime) { state = stateName; }
        public void SetBool(string parameter, bool value) { }
    }

    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        /// <summary>The last clip played by PlayOneShot.</summary>
        public AudioClip lastOneShot;
        public void PlayOneShot(AudioClip c) { lastOneShot = c; }
        public void Play() { }
        public void Stop() { }
    }
    public class AudioListener : Behaviour { }

    public class ParticleSystem : Component
    {
        public float time;
        public void Simulate(float t, bool withChildren, bool restart) { time = restart ? t : time + t; }
    }

    public class Renderer : Component { public Bounds bounds; }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Color color; }

    public class Rigidbody : Component { public Vector3 velocity; }

    public class Sprite : Object { public Bounds bounds = new Bounds(Vector3.zero, new Vector3(1, 1, 0)); }
    public class Material : Object { }
}
