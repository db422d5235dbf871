/*
 * Base for tutorial step animations. Update calls the virtual Animation every frame for subclasses
 * to override, and ActionManager enables or disables the component and sets playAnimation and
 * userGetControl.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimationHandler : MonoBehaviour
{
    [Serializable]
    public struct Info
    {
        public Vector3 startPosition;
        public Vector3 endPosition;
        public Vector3 offset;
        public Vector3 startPositionOfNutGameObject;
    }
    [Serializable]
    public struct InfoPerAspect
    {
        public int width;
        public int height;
        [SerializeField]
        public Info info;

    }
    public List<SpriteRenderer> spriteRenderer;
    public Transform ballStartPosition;
    public GameObject nutGameObject;
    public List<Tween> tweenList;
    public string name = "Shoot";
    public bool playAnimation;

    public InfoPerAspect[] infoPerAspect;
    public Info currentInfo;
    protected float animationDuration = 1f;
    protected bool returnToStartPosition;


    public bool userGetControl;

    void Start()
    {
        tweenList = new List<Tween>();
        // Always starts from the first infoPerAspect entry, so the array needs at least one.
        currentInfo = infoPerAspect[0].info;
        // Starts an arrow drag at the first player's x and z position.
        TutorialController.instance.playerController.ArrowController.OnDragStart(new Vector3(TutorialController.instance.playerController.Players[0].transform.position.x, -0.98f, TutorialController.instance.playerController.Players[0].transform.position.z), 0);
    }

    protected virtual void Animation()
    {

    }

    protected virtual void Update()
    {
        Animation();
    }
}
