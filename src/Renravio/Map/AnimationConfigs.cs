/*
 * Declares the map animation settings: AnimationConfigs lists delay slots between First and Last,
 * and AnimationKeys names animation parameters. AnimationConfigDatabaseValue pairs a delay with a
 * sound name, and the two plotter structs bundle parent, positions, rotation, segment keys and
 * offsets for plotting a line.
 */
using UnityEngine;

namespace Renravio.Map
{
    /// <summary>
    /// All configs to be loaded from file
    /// </summary>
    public enum AnimationConfigs
    {
        First = 0,
        /// <summary>
        /// Aliases First, so both are 0, and the range from First up to Last minus one covers all
        /// twelve delay slots.
        /// </summary>
        DelayPerLineSegment = First,
        DelayBeforeAnimation,
        DelayAfterCloud,
        DelayAfterMainLine,
        DelayAfterSecretLine,
        DelayAfterShipAppears,
        DelayAfterShipDisappears,
        DelayBeforeMainLine,
        DelayBeforeCloud,
        DelayBeforeShipAppears,
        DelayBeforeSecretLine,
        DelayBeforeCloud2,
        /// <summary>
        /// Last is 12, equal to the number of slots, and is a terminator, not a setting; new slots
        /// go before it so that this stays true.
        /// </summary>
        Last
    }

    /// <summary>
    /// Amimation vars are predeclared clip parameters used for sequencing animation.
    /// </summary>
    public enum AnimationKeys
    {
        CloudAppears = 0,
        CloudDisappears,
        ShipAppears,
        ShipDisappears,
        ShipAppearsState,
        ShipDisappearsState,
        CloudDisappearsState,
    }

    /// <summary>
    /// Value for config data base
    /// </summary>
    [System.Serializable]
    public struct AnimationConfigDatabaseValue
    {
        public float delay;

        public string sound;
    }

    public struct PlotterLineParameters
    {
        public RectTransform activeParent;
        public Vector2 localLineStart;
        public Vector3 globalLineEnd;
        public Quaternion rotation;

        public int segmentKeyStart;
        public int segmentKeyEnd;
        public float initialOffset;
        public float perSegmentOffset;
    }

    public struct PlotterSegmentParameters
    {
        public RectTransform activeParent;
        public float offset;
    }
}
