// Stand-in for DOTween's shortcut extensions (DG.Tweening): Transform.DOPath along straight segments and Image.DOFade.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum PathType { Linear }

    public enum PathMode { Full3D }

    public static class ShortcutExtensions
    {
        /// <summary>Moves the transform from its position at start through the waypoints at an even speed along
        /// the path's length. Straight segments need no resolution, so it is not used.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            Vector3[] points = null;
            float length = 0;
            return new Tweener(duration, () =>
            {
                points = new Vector3[path.Length + 1];
                points[0] = target.position;
                path.CopyTo(points, 1);
                length = 0;
                for (int i = 1; i < points.Length; i++) length += Vector3.Distance(points[i - 1], points[i]);
            }, e => target.position = PointAt(points, e * length));
        }

        static Vector3 PointAt(Vector3[] points, float distance)
        {
            for (int i = 1; i < points.Length; i++)
            {
                float segment = Vector3.Distance(points[i - 1], points[i]);
                if (distance <= segment) return Vector3.Lerp(points[i - 1], points[i], segment > 0 ? distance / segment : 1);
                distance -= segment;
            }
            return points[points.Length - 1];
        }

        /// <summary>Tweens the image's alpha to endValue.</summary>
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            float start = 0;
            return new Tweener(duration, () => start = target.color.a, e =>
            {
                Color c = target.color;
                c.a = start + (endValue - start) * e;
                target.color = c;
            });
        }
    }
}
