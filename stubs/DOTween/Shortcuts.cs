// Stands in for DOTween's shortcut extensions on engine types (ShortcutExtensions, DOTweenModuleUI, DOTweenModuleSprite); each tween's target is the object it animates.
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// DOMove and DOLocalMove here take no snapping argument, unlike DOTween's, whose optional
        /// snapping rounds the values to whole numbers, so these never round.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) { return On(target, DOTween.To(() => target.position, x => target.position = x, endValue, duration)); }
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) { return On(target, DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration)); }
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) { return On(target, DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration)); }
        public static Tweener DOScale(this Transform target, float endValue, float duration) { return target.DOScale(new Vector3(endValue, endValue, endValue), duration); }
        /// <summary>Fades the material's "_Color" alpha.</summary>
        public static Tweener DOFade(this Material target, float endValue, float duration) { return On(target, DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration)); }
        public static Tweener DOOffset(this Material target, Vector2 endValue, float duration)
        {
            return On(target, DOTween.To(new DOGetter<Vector2>(() => target.mainTextureOffset), x => target.mainTextureOffset = x, endValue, duration));
        }

        /// <summary>Makes the animated object the tween's target; it also stays the object whose destruction kills the tween after a SetTarget.</summary>
        internal static Tweener On(Object target, Tweener tween)
        {
            tween.target = target;
            tween.owner = target;
            return tween;
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Image target, float endValue, float duration) { return ShortcutExtensions.On(target, DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration)); }
        public static Tweener DOFade(this Text target, float endValue, float duration) { return ShortcutExtensions.On(target, DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration)); }
        public static Tweener DOColor(this Image target, Color endValue, float duration) { return ShortcutExtensions.On(target, DOTween.To(() => target.color, x => target.color = x, endValue, duration)); }
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) { return ShortcutExtensions.On(target, DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration)); }
    }
}
