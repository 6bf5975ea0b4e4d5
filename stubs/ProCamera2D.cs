// Stand-in for ProCamera2D (Com.LuisPedroFonseca.ProCamera2D): the camera follows the average position
// of its targets, kept within numeric boundaries. Transitions are a screen effect with no art here: they
// only complete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    [Serializable]
    public class CameraTarget
    {
        public Transform TargetTransform;
    }

    public abstract class BasePC2D : MonoBehaviour { }

    public class ProCamera2D : MonoBehaviour
    {
        public static ProCamera2D Instance { get; private set; }

        public List<CameraTarget> CameraTargets = new List<CameraTarget>();
        public bool FollowHorizontal = true;
        // Seconds-like smoothing: 0 snaps to the targets; otherwise the camera covers
        // deltaTime / smoothness of the remaining distance each frame.
        public float HorizontalFollowSmoothness = 0.15f;
        public float VerticalFollowSmoothness = 0.15f;

        void Awake() => Instance = this;

        void LateUpdate()
        {
            var pos = transform.position;
            float x = pos.x, y = pos.y;
            int count = 0;
            float sumX = 0, sumY = 0;
            foreach (var target in CameraTargets)
            {
                if (target == null || target.TargetTransform == null) continue;
                var p = target.TargetTransform.position;
                sumX += p.x; sumY += p.y; count++;
            }
            if (count > 0)
            {
                if (FollowHorizontal) x = Follow(x, sumX / count, HorizontalFollowSmoothness);
                y = Follow(y, sumY / count, VerticalFollowSmoothness);
            }
            var bounds = GetComponent<ProCamera2DNumericBoundaries>();
            if (bounds != null && bounds.enabled)
            {
                x = Math.Min(Math.Max(x, bounds.LeftBoundary), bounds.RightBoundary);
                y = Math.Min(Math.Max(y, bounds.BottomBoundary), bounds.TopBoundary);
            }
            transform.position = new Vector3(x, y, pos.z);
        }

        static float Follow(float from, float to, float smoothness)
        {
            float step = smoothness <= 0 ? 1 : Math.Min(1, Time.deltaTime / smoothness);
            return from + (to - from) * step;
        }
    }

    // Limits for the camera centre; until set they do not limit anything.
    public class ProCamera2DNumericBoundaries : BasePC2D
    {
        public float TopBoundary = float.PositiveInfinity;
        public float BottomBoundary = float.NegativeInfinity;
        public float LeftBoundary = float.NegativeInfinity;
        public float RightBoundary = float.PositiveInfinity;
    }

    public class ProCamera2DTransitionsFX : BasePC2D
    {
        // A fade in: nothing to draw, so it is over at once.
        public void TransitionEnter() { }

        // A fade out: nothing to draw, so it is over at once.
        public void TransitionExit() { }
    }
}
