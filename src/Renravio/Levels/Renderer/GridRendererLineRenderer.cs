/*
 * Draws grid lines for the level area by instantiating a LineRenderer prefab under this object.
 * Start first moves and scales the object from the shared level config while keeping its own z.
 */
using UnityEngine;
using Renravio.Config;
using GarsaZo.ServiceLoader;
using Renravio.Services;

namespace Renravio.Levels.Renderer
{
    public class GridRendererLineRenderer : MonoBehaviour
    {
        [SerializeField]
        private LineRenderer linePrefab;

        private LevelService levelService;

        protected void Start()
        {
            levelService = ServiceLocator.Instance.GetService<LevelService>();

            GlobalLevelConfig cfg = levelService.Config;

            // apply config
            transform.position = new Vector3(cfg.Position.x, cfg.Position.y, transform.position.z);
            transform.localScale = cfg.Scale;

            InstantiateGrid();
        }

        /// <summary>
        /// Draws only the inner lines, one unit apart. With 5 horizontal steps, w is 4 and vertical
        /// lines sit at x = 1 to 4, each running from y 0 to the grid height; the outer border gets
        /// no line.
        /// </summary>
        protected void InstantiateGrid()
        {
            // get grid step numbers
            GlobalLevelConfig cfg = levelService.Config;
            int w = cfg.HorizontalSteps - 1;
            int h = cfg.VerticalSteps - 1;

            // vertical lines
            LineRenderer line;
            for (int i = 0; i < w; i++)
            {
                line = InstantiateLine();
                line.SetPosition(0, new Vector3(i + 1, 0));
                line.SetPosition(1, new Vector3(i + 1, h + 1));
            }
            // horizontal lines
            for (int i = 0; i < h; i++)
            {
                line = InstantiateLine();
                line.SetPosition(0, new Vector3(0, i + 1));
                line.SetPosition(1, new Vector3(w + 1, i + 1));
            }
        }

        protected LineRenderer InstantiateLine()
        {
            // Resets the instance's local offset and scale so that its placement depends only on
            // this object's transform.
            LineRenderer line = Instantiate(linePrefab, transform);
            line.transform.localPosition = Vector3.zero;
            line.transform.localScale = Vector3.one;
            return line;
        }
    }
}
