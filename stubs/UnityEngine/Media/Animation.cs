// Stand-in for Unity: legacy Animation, AnimationClip, WrapMode, PlayMode.
using System;

namespace UnityEngine
{
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    public sealed class AnimationClip : Object
    {
        // Settable here so the host can give placeholder clips a length.
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public sealed class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        [NonSerialized] AnimationClip cur;
        [NonSerialized] float t0;

        public bool Play(PlayMode mode = PlayMode.StopSameLayer) => clip != null && Play(clip.name, mode);
        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            if (clip == null || clip.name != animation) return false;
            cur = clip; t0 = Time.time;
            return true;
        }
        public void Stop() => cur = null;
        public bool isPlaying
        {
            get
            {
                if (cur == null) return false;
                var w = cur.wrapMode != WrapMode.Default ? cur.wrapMode : wrapMode;
                return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever || Time.time - t0 < cur.length;
            }
        }
        public bool IsPlaying(string name) => isPlaying && cur.name == name;
    }
}
