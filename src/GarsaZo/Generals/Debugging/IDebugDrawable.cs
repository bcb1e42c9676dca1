/*
 * Objects expose a gizmo-drawing switch; the controller registers and unregisters them and takes
 * one flag to enable drawing.
 */
using UnityEngine;

namespace GarsaZo.Generals.Debugging
{
    public interface IDebugDrawable
    {
        bool ShallDrawGizmos { get; set; }
    }

    public interface IDebugDrawableController
    {
        void RegisterDebugDrawable(IDebugDrawable debugDrawable);
        void UnRegisterDebugDrawable(IDebugDrawable debugDrawable);
        void EnableDebugDrawing(bool shallDrawGizmos);

    }
}
