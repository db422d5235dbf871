using UnityEngine;



/// <summary>
/// Plays an NGUI sprite sequence by renaming the sprite on this object. A negative framerate plays
/// it backwards.
/// </summary>
public class UI2DAtlasAnimation : MonoBehaviour
{
    public string sequenceName;       // E.g. "Coin"
    public int sequenceCount;
    public int sequenceDigitCount;    // E.g. 4 for "Coin_0000"
    private string sequenceDigitStr;
    private UISprite mNguiSprite;
    private int mIndex = 0;
    private float mUpdate = 0f;


    // Animation framerate
    [SerializeField] protected int framerate = 20;


    /// <summary>
    /// Whether the animation will ignore the Time.scale. Set this to 'true' if you want to animate UI
    /// even when the game is paused.
    /// </summary>

    public bool ignoreTimeScale = true;

    /// <summary>
    /// Whether the animation will loop when it reaches the end or will pause instead.
    /// </summary>

    public bool loop = true;

    /// <summary>
    /// Checks to see if the sequence is still playing
    /// </summary>
    public bool isPlaying
    {
        get
        {
            return enabled;
        }
    }

    public int framesPerSecond
    {
        get { return framerate; }
        set { framerate = value; }
    }

    /// <summary>
    /// Start playing the animation.
    /// </summary>

    public void Play()
    {
        if (sequenceName != null && sequenceDigitCount > 0)
        {
            if (!enabled && !loop)
            {
                // A stopped non-looping animation rests on its end frame, so playing again rewinds
                // to the start for its direction.
                int newIndex = (framerate > 0) ? mIndex + 1 : mIndex - 1;

                if (newIndex < 0 || newIndex >= sequenceCount)
                {
                    mIndex = (framerate < 0) ? sequenceCount : 0;
                }
            }
            enabled = true;
            UpdateSprite();
        }
    }

    /// <summary>
    /// Pause the animation.
    /// </summary>

    public void Pause() { enabled = false; }

    // Reset the animation to its first frame.
    public void ResetToBeginning()
    {
        mIndex = (framerate < 0) ? sequenceCount : 0;
        UpdateSprite();
    }
    void Start()
    {
        // Builds the zero-padding format before the first Play, because UpdateSprite formats the
        // index with it.
        sequenceDigitStr = new string('0', sequenceDigitCount);
        Play(); // Start playing the animation
    }
    void Update()
    {
        // Without digits no frame name can be built, so the component turns itself off.
        if (sequenceDigitCount == 0)
        {
            enabled = false;
            return;
        }

        if (framerate != 0)
        {
            float time = ignoreTimeScale ? RealTime.time : Time.time;

            if (mUpdate < time)
            {
                mUpdate = time;
                int newIndex = (framerate > 0) ? mIndex + 1 : mIndex - 1;
                if (!loop)
                {
                    // Non-looping playback stops at the end instead of wrapping.
                    if (newIndex < 0 || newIndex >= sequenceCount)
                    {
                        enabled = false;
                        return;
                    }
                }
                // Wraps the index into 0..sequenceCount-1 while looping.
                mIndex = NGUIMath.RepeatIndex(newIndex, sequenceCount);
                UpdateSprite();
            }
        }
    }
    private void UpdateSprite()
    {
        if (mNguiSprite == null)
        {
            // Cached once. Without a UISprite the animation disables itself.
            mNguiSprite = GetComponent<UISprite>();

            if (mNguiSprite == null)
            {
                enabled = false;
                return;
            }
        }
        float time = ignoreTimeScale ? RealTime.time : Time.time;

        if (framerate != 0)
        {
            // Schedules the next frame change. A framerate of 20 gives 1/20 = 0.05 s.
            mUpdate = time + Mathf.Abs(1f / framerate);
        }
        // For example, "Coin" with 4 digits at index 12 gives "Coin0012". No separator is added.
        mNguiSprite.spriteName = sequenceName + mIndex.ToString(sequenceDigitStr);
    }

}
