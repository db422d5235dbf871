/*
 * Turns a vertical drag into a rotation of a number disk by tweening its material's texture offset
 * in steps of 0.1, then reads the digit the offset lands on. A drag records where it started and
 * keeps the sign of the movement; on release, the offset is tweened up or down by one step over
 * 0.6 s. When the tween completes, the digit is reported to PredictionNewMatch for this disk's
 * home or away side. resetDisk tweens the offset back to the value captured in Awake.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using DG.Tweening;

namespace PredictionSystem
{
    public class ChangeUVOffset : MonoBehaviour
    {
        enum RotateDirection
        {
            Up,
            Down
        }

        /// <summary>
        /// Decides which side of the prediction the chosen digit is sent for.
        /// </summary>
        [SerializeField]
        private HomeAway homeAway;

        public Renderer renderer;
        private RotateDirection rotateDirection;
        public float startDragPosition, endDragPosition, deltaPosition, startObjectOffset, endObjectOffset;
        /// <summary>
        /// The offset from which a chain of interrupted tweens counts its steps; counter holds how
        /// far past it the next target lies.
        /// </summary>
        public float lastYRotationShoudIn;
        public int selectedNumber;
        public float counter;
        private bool isDragging;
        public bool tweenKilled;
        public float startYValue;

        private void Awake()
        {
            gameObject.name = name;
            // Kept so resetDisk can return the disk to its starting position.
            startYValue = renderer.material.mainTextureOffset.y;
        }

        private void OnDragStart()
        {
            if (!isDragging)
            {
                isDragging = true;
                startDragPosition = UnityEngine.Input.mousePosition.y;
                startObjectOffset = renderer.material.mainTextureOffset.y;
            }
        }

        private void OnDrag()
        {
            if (isDragging)
            {
                endDragPosition = UnityEngine.Input.mousePosition.y;
                deltaPosition = endDragPosition - startDragPosition;

                // Only the sign of deltaPosition is used later, to pick the direction.
                if ((Mathf.Sign(deltaPosition) > 0) && (deltaPosition > 4))
                {
                    deltaPosition = 4;
                }
                else if ((Mathf.Sign(deltaPosition) < 0) && (deltaPosition < 4))
                {
                    deltaPosition = -4;
                }
            }
        }

        private void OnDragEnd()
        {
            if (isDragging)
            {
                isDragging = false;

                // A release during a running tween kills it and aims the next tween from
                // lastYRotationShoudIn instead of the current offset. Continuing in the same
                // direction moves one step further each time: with lastYRotationShoudIn at 0.5,
                // the first interrupt targets 0.6 and a second targets 0.7.
                if (DOTween.IsTweening("RotationToEnd" + renderer.name))
                {
                    DOTween.Kill("RotationToEnd" + renderer.name);
                    tweenKilled = true;
                    counter += 0.1f;

                    if (Mathf.Sign(deltaPosition) < 0)
                    {
                        // A reversal first moves lastYRotationShoudIn back by counter and sets
                        // counter to 0.2 for the new target.
                        if (rotateDirection == RotateDirection.Down)
                        {
                            lastYRotationShoudIn -= counter;
                            counter = 0.2f;
                        }
                    }
                    else
                    {
                        if (rotateDirection == RotateDirection.Up)
                        {
                            lastYRotationShoudIn += counter;
                            counter = 0.2f;
                        }
                    }
                }

                endObjectOffset = renderer.material.mainTextureOffset.y;

                // Mathf.Sign treats zero as positive, so a release with no movement rotates Down.
                if (Mathf.Sign(deltaPosition) < 0)
                {
                    rotateDirection = RotateDirection.Up;
                    renderer.material
                        .DOOffset(
                            new Vector2(0f,
                                !tweenKilled ? endObjectOffset + 0.1f : lastYRotationShoudIn + counter),
                            .6f)
                        .SetTarget("RotationToEnd" + renderer.name)
                        .OnStart(() =>
                        {
                            if (!tweenKilled)
                            {
                                lastYRotationShoudIn = endObjectOffset;
                            }
                        })
                        .OnComplete(() =>
                        {
                            endObjectOffset = renderer.material.mainTextureOffset.y;
                            // Maps the fractional offset to a digit: 0.3 gives (12 - 3) % 10 = 9,
                            // while 0.7 rounds against 1 to -0.3 and gives (12 + 3) % 10 = 5.
                            selectedNumber =
                                (12 - Mathf.RoundToInt((endObjectOffset -
                                                        Mathf.RoundToInt(endObjectOffset)) * 10f)) % 10;
                            PredictionNewMatch.Instance.setPredictionNumber(homeAway, selectedNumber);
                            // Clearing tweenKilled and counter lets the next release start from
                            // the current offset.
                            tweenKilled = false;
                            counter = 0;
                        });
                }
                else
                {
                    rotateDirection = RotateDirection.Down;

                    renderer.material
                        .DOOffset(
                            new Vector2(0f,
                                !tweenKilled ? endObjectOffset - 0.1f : lastYRotationShoudIn - counter),
                            .6f)
                        .SetTarget("RotationToEnd" + renderer.name)
                        .OnStart(() =>
                        {
                            if (!tweenKilled)
                            {
                                lastYRotationShoudIn = endObjectOffset;
                            }
                        })
                        .OnComplete(() =>
                        {
                            endObjectOffset = renderer.material.mainTextureOffset.y;
                            selectedNumber =
                                (12 - Mathf.RoundToInt((endObjectOffset -
                                                        Mathf.RoundToInt(endObjectOffset)) * 10f)) % 10;
                            PredictionNewMatch.Instance.setPredictionNumber(homeAway, selectedNumber);
                            tweenKilled = false;
                            counter = 0;
                        });
                }
            }
        }


        /// <summary>
        /// Zeroes selectedNumber at once without reporting it to PredictionNewMatch; the offset
        /// tween runs only when the disk has moved.
        /// </summary>
        public void resetDisk()
        {
            if (startYValue != renderer.material.mainTextureOffset.y)
            {
                renderer.material.DOOffset(new Vector2(0, startYValue), .75f);
            }

            selectedNumber = 0;
        }
    }
}
