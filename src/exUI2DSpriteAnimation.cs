/*
 * Plays a sequence of sprites on the object's SpriteRenderer or UI2DSprite, moving one frame every
 * 1/framerate seconds while the component is enabled. A negative framerate plays the frames
 * backwards. On reaching frame MiddleFrame-1, PromptText is shown for two seconds. Frame
 * MiddleFrame+1 is then held for StopInMiddleFrames extra ticks. Enabling the component restarts
 * it from the beginning. Running past the end either wraps around or, when loop is off, invokes
 * EndAction and deactivates the object.
 */
using UnityEngine.Events;
using UnityEngine;
using DG.Tweening;

public class exUI2DSpriteAnimation : MonoBehaviour
{
    public bool PlayOnAwak;

    [SerializeField]
    public UnityEvent EndAction;
    public GameObject PromptText;




    /// <summary>
    /// Animation framerate.
    /// </summary>

    [SerializeField] protected float framerate = 20f;

    /// <summary>
    /// Whether the animation will ignore time scale.
    /// </summary>

    public bool ignoreTimeScale = true;

    /// <summary>
    /// Whether the animation will loop.
    /// </summary>

    public bool loop = true;

    /// <summary>
    /// List of sprites to create the animation from.
    /// The same frames can be reused multiple times, for example (0, 1, 0, 1, 1), if you want to save a bit of work.
    /// </summary>

    public Sprite[] frames;


    SpriteRenderer mUnitySprite;
    UI2DSprite mNguiSprite;
    int mIndex = 0;
    float mUpdate = 0f;
    public int MiddleFrame = 50;
    public int StopInMiddleFrames = 10;
    /// <summary>
    /// Keeps the starting hold count from Awake, so it can be restored after each pass through the
    /// frames.
    /// </summary>
    int first;
    /// <summary>
    /// Whether the animation is currently playing.
    /// </summary>

    public bool isPlaying
    {
        get
        {
            return enabled;
        }
    }

    public float framesPerSecond
    {
        get
        {
            return framerate;
        }
        set
        {
            framerate = value;
        }
    }

    public void Play()
    {
        if (frames != null && frames.Length > 0)
        {
            // A stopped, non-looping animation resting on its final frame restarts from the first
            // frame, or from the last frame when playing backwards.
            if (!enabled && !loop)
            {
                int newIndex = framerate > 0f ? mIndex + 1 : mIndex - 1;
                if (newIndex < 0 || newIndex >= frames.Length)
                    mIndex = framerate < 0f ? frames.Length - 1 : 0;
            }
            enabled = true;
            UpdateSprite();
        }
    }

    public void Pause()
    {
        enabled = false;
    }

    public void ResetToBeginning()
    {
        mIndex = framerate < 0f ? frames.Length - 1 : 0;
        UpdateSprite();
    }

    void Awake()
    {
        first = StopInMiddleFrames;
    }

    void Update()
    {
        if (frames == null || frames.Length == 0)
        {
            enabled = false;
        }
        else if (framerate != 0f)
        {
            float time = ignoreTimeScale ? RealTime.time : Time.time;

            if (mUpdate < time)
            {
                mUpdate = time;
                int newIndex = mIndex;

                if (PromptText != null && mIndex == MiddleFrame - 1)
                {
                    PromptText.SetActive(true);
                    // The true argument makes the two-second delay ignore time scale.
                    DOVirtual.DelayedCall(2f, () => PromptText.SetActive(false), true);
                }

                // Holds the frame just after MiddleFrame. With the defaults of 50 and 10 at 20
                // fps, frame 51 stays for 11 ticks in all, about 0.55 seconds.
                if (mIndex == MiddleFrame + 1 && StopInMiddleFrames > 0)
                {
                    newIndex = mIndex;
                    StopInMiddleFrames--;
                }
                else
                {
                    newIndex = framerate > 0f ? mIndex + 1 : mIndex - 1;
                }

                if (newIndex < 0 || newIndex >= frames.Length)
                {
                    // Restores the hold count, so the next pass pauses again.
                    StopInMiddleFrames = first;
                    if (!loop)
                    {
                        if (EndAction != null)
                            EndAction.Invoke();
                        gameObject.SetActive(false);
                        return;
                    }
                }

                // Wraps the index back into range for looping, so with 60 frames a newIndex of 60
                // becomes 0.
                mIndex = NGUIMath.RepeatIndex(newIndex, frames.Length);
                UpdateSprite();
            }
        }
    }

    void UpdateSprite()
    {
        // The renderers are looked up once. If neither is present, the component disables itself.
        if (mUnitySprite == null && mNguiSprite == null)
        {
            mUnitySprite = GetComponent<SpriteRenderer>();
            mNguiSprite = GetComponent<UI2DSprite>();

            if (mUnitySprite == null && mNguiSprite == null)
            {
                enabled = false;
                return;
            }
        }

        float time = ignoreTimeScale ? RealTime.time : Time.time;
        if (framerate != 0f)
            mUpdate = time + Mathf.Abs(1f / framerate);

        if (mUnitySprite != null)
        {
            mUnitySprite.sprite = frames[mIndex];
        }
        else if (mNguiSprite != null)
        {
            mNguiSprite.nextSprite = frames[mIndex];
        }
    }

    void OnEnable()
    {
        ResetToBeginning();
        Play();
    }

    public void HidePrompt()
    {
        PromptText.SetActive(false);
    }
}
