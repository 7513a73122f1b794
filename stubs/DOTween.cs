// Stand-in for DOTween (DG.Tweening), which no registry here serves: a Vector3 tween on the player
// loop's scaled time, with DOTween's default ease (OutQuad), ending exactly on the end value.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public static class DOTween
    {
        internal static readonly List<Func<double, bool>> tweens = new List<Func<double, bool>>();

        public static void To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            var start = getter();
            var elapsed = 0.0;
            tweens.Add(deltaTime =>
            {
                elapsed += deltaTime;
                var t = (float)Math.Min(elapsed / duration, 1);
                var eased = t * (2 - t);
                setter(elapsed >= duration - 1e-6 ? endValue : new Vector3(start.x + (endValue.x - start.x) * eased,
                    start.y + (endValue.y - start.y) * eased, start.z + (endValue.z - start.z) * eased));
                return elapsed < duration - 1e-6;
            });
        }

        internal static void Update(double deltaTime) => tweens.RemoveAll(step => !step(deltaTime));
    }
}
