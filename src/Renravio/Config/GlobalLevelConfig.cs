/*
 * A designer-editable asset holding the drawing grid's placement and resolution, which converts
 * between world coordinates and grid coordinates. The grid's origin is Position, one grid step
 * equals Width divided by HorizontalSteps, and Height follows from that step so cells stay square.
 * WorldToGrid and GridToWorld are inverses up to the rounding chosen by the mode, and SnapToGrid
 * chains them to pull a world point onto the nearest allowed grid point.
 */
using System;
using UnityEngine;
using Renravio.Levels;

namespace Renravio.Config
{
    [CreateAssetMenu(fileName = "globalLevelConfig", menuName = "Renravio/Config/Level Global")]
    public class GlobalLevelConfig : ScriptableObject
    {
        public enum WorldToGridMode
        {
            Transform,  // Unrounded unclamped grid coords relative to the zero point
            Nearest,    // Nearest grid location
            Ceil,       // Ceil grid location
            Floor       // Floor grid location
        }

        [SerializeField] private LevelList levels;
        [SerializeField, Range(-0.8f, -0.2f)] private float xPosition = -0.65f;
        [SerializeField, Range(-0.5f, -0.2f)] private float yPosition = -0.4f;
        [SerializeField, Range(0.35f, 1.3f)] private float width = 1;
        [SerializeField] private int horizontalSteps = 17; // Division of width
        [SerializeField] private int verticalSteps = 11; // Division of height

        #region Properties interface

        public Vector2 Position { get { return new Vector2(xPosition, yPosition); } }
        public Vector2 Size { get { return new Vector2(width, Height); } }
        public float Width { get { return width; } }
        /// <summary>
        /// Height is derived rather than stored, so cells stay square; with the defaults 1 * 11 /
        /// 17 ≈ 0.647.
        /// </summary>
        public float Height { get { return width * verticalSteps / horizontalSteps; } }
        /// <summary>
        /// World length of one grid step, e.g. 1 / 17 ≈ 0.0588 with the defaults.
        /// </summary>
        public float SnapDistance { get { return width / horizontalSteps; } }
        public int HorizontalSteps { get { return horizontalSteps; } }
        public int VerticalSteps { get { return verticalSteps; } }
        /// <summary>
        /// Uniform x/y scale of one grid step, used both as the divisor in WorldToGrid and the
        /// multiplier in GridToWorld.
        /// </summary>
        public Vector3 Scale { get { float scaling = SnapDistance; return new Vector3(scaling, scaling, 1); } }

        #endregion

        #region Level interface

        public Vector2 WorldToGrid(Vector2 coordWorld, WorldToGridMode mode = WorldToGridMode.Nearest)
        {
            // Offset from the grid origin divided by the step size, e.g. x = -0.5 with defaults
            // gives (-0.5 + 0.65) / 0.0588 ≈ 2.55 before rounding.
            Vector2 res = new Vector2((coordWorld.x - xPosition) / Scale.x, (coordWorld.y - yPosition) / Scale.y);

            // Any mode not listed leaves the coordinates unrounded, like Transform.
            switch (mode)
            {
                case WorldToGridMode.Transform:
                    break;

                case WorldToGridMode.Nearest:
                    // With Nearest, the 2.55 from the example above becomes 3.
                    res.x = Mathf.Round(res.x);
                    res.y = Mathf.Round(res.y);
                    break;

                case WorldToGridMode.Ceil:
                    res.x = Mathf.Ceil(res.x);
                    res.y = Mathf.Ceil(res.y);
                    break;

                case WorldToGridMode.Floor:
                    res.x = Mathf.Floor(res.x);
                    res.y = Mathf.Floor(res.y);
                    break;
            }

            return res;
        }

        public Vector2 SnapToGrid(Vector2 coordWorld, WorldToGridMode mode = WorldToGridMode.Nearest)
        {
            return GridToWorld(WorldToGrid(coordWorld, mode));
        }

        public Vector2 GridToWorld(Vector2 coordGrid)
        {
            // Scaling by the step size and then adding the origin undoes the arithmetic in
            // WorldToGrid.
            coordGrid.Scale(Scale);
            coordGrid += Position;
            return coordGrid;
        }

        #endregion
    }
}
