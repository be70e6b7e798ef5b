// Stand-in for the Unity engine (UnityEngine): Animator, Camera, AudioSource and the renderers the
// scripts touch. A sound that plays unmuted prints a line, so what sounds can be read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>States by name, each with its length in seconds (0 loops) and its behaviours.</summary>
    public class RuntimeAnimatorController : Object
    {
        public string defaultState = "Idle";
        public Dictionary<string, (float length, StateMachineBehaviour[] behaviours)> states = new Dictionary<string, (float, StateMachineBehaviour[])>();
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        readonly string stateName;
        internal AnimatorStateInfo(string stateName) { this.stateName = stateName; }
        public bool IsName(string name) { return stateName == name; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public Avatar avatar;
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string playing;
        float playingTime;

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }

        public void Play(string stateName)
        {
            playing = stateName;
            playingTime = 0;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(playing ?? runtimeAnimatorController?.defaultState);
        }

        /// <summary>When a played state's length runs out, goes back to the default state.</summary>
        internal void Advance(float deltaTime)
        {
            if (playing == null || runtimeAnimatorController == null || !runtimeAnimatorController.states.TryGetValue(playing, out var state) || state.length <= 0)
            {
                return;
            }
            playingTime += deltaTime;
            if (playingTime >= state.length)
            {
                AnimatorStateInfo left = new AnimatorStateInfo(playing);
                playing = null;
                foreach (StateMachineBehaviour behaviour in state.behaviours)
                {
                    behaviour.OnStateExit(this, left, 0);
                }
            }
        }

        internal override Component Clone()
        {
            Animator copy = (Animator)base.Clone();
            copy.bools = new Dictionary<string, bool>(bools);
            return copy;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject go = Engine.live.Find(o => o.tag == "MainCamera" && o.activeInHierarchy && o.GetComponent<Camera>() != null);
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            if (!mute)
            {
                Console.WriteLine("Sound: " + (clip != null ? clip.name : name));
            }
        }

        public void Stop() { isPlaying = false; }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class SkinnedMeshRenderer : Component
    {
        public Material material;
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
        public bool isPlaying { get; private set; }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
            {
                system.isPlaying = true;
            }
        }
    }
}
