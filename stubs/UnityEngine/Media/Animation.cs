// Stand-in for Unity: legacy Animation, AnimationClip, WrapMode, PlayMode.
namespace UnityEngine
{
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum WrapMode { Loop = 2 }

    public sealed class AnimationClip : Object
    {
        // Settable here so the host can give placeholder clips a length.
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public sealed class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }
    }
}
