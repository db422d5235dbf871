// Stand-in for NGUI's widgets (UIRect, UIWidget, UIBasicSprite, UILabel, UISprite, UI2DSprite, UITexture, UIPanel, UIAtlas, UISpriteData, UIDrawCall) and UILocalize: they keep their state and draw nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of widgets and panels: an alpha that multiplies down the hierarchy.</summary>
public abstract class UIRect : MonoBehaviour
{
    public GameObject cachedGameObject { get { return gameObject; } }
    public Transform cachedTransform { get { return transform; } }
    public abstract float alpha { get; set; }

    /// <summary>The nearest UIRect on an object above this one (active or not), or null.</summary>
    public UIRect parent
    {
        get
        {
            for (var t = transform.parent; t != null; t = t.parent)
            {
                var rect = t.GetComponent<UIRect>();
                if (rect != null) return rect;
            }
            return null;
        }
    }

    /// <summary>alpha times the parents' final alpha. Setting it (not stock NGUI) sets alpha so that the product is the value.</summary>
    public float finalAlpha
    {
        get { var p = parent; return alpha * (p == null ? 1f : p.finalAlpha); }
        set
        {
            var p = parent;
            float above = p == null ? 1f : p.finalAlpha;
            alpha = Mathf.Clamp01(above > 0f ? value / above : value);
        }
    }
}

/// <summary>A rectangle of width x height centred on its transform, with a colour, a depth and a material.</summary>
public class UIWidget : UIRect
{
    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;
    [SerializeField] protected Material mMat;
    public bool autoResizeBoxCollider;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public int width { get { return mWidth; } set { SetDimensions(value, mHeight); } }
    public int height { get { return mHeight; } set { SetDimensions(mWidth, value); } }
    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    /// <summary>Never null: a blank material is made on first read.</summary>
    public virtual Material material
    {
        get { if (mMat == null) mMat = new Material { name = name }; return mMat; }
        set { mMat = value; }
    }
    public virtual Texture mainTexture { get { return mMat != null ? mMat.mainTexture : null; } set { material.mainTexture = value; } }

    public void SetDimensions(int w, int h)
    {
        mWidth = w;
        mHeight = h;
        if (autoResizeBoxCollider) ResizeCollider();
    }

    /// <summary>Fits a BoxCollider on this object to the widget's rectangle.</summary>
    public void ResizeCollider()
    {
        var box = GetComponent<BoxCollider>();
        if (box == null) return;
        box.center = Vector3.zero;
        box.size = new Vector3(mWidth, mHeight, box.size.z);
    }

    /// <summary>The corners of the rectangle in world space: bottom-left, top-left, top-right, bottom-right.</summary>
    public Vector3[] worldCorners
    {
        get
        {
            float x = mWidth * 0.5f, y = mHeight * 0.5f;
            return new[] { transform.TransformPoint(new Vector3(-x, -y)), transform.TransformPoint(new Vector3(-x, y)), transform.TransformPoint(new Vector3(x, y)), transform.TransformPoint(new Vector3(x, -y)) };
        }
    }

    /// <summary>The widget's rectangle in relativeParent's space.</summary>
    public Bounds CalculateBounds(Transform relativeParent)
    {
        var corners = worldCorners;
        var b = new Bounds(relativeParent.InverseTransformPoint(corners[0]), Vector3.zero);
        for (int i = 1; i < 4; i++) b.Encapsulate(relativeParent.InverseTransformPoint(corners[i]));
        return b;
    }
}

public class UIBasicSprite : UIWidget
{
    [SerializeField] protected float mFillAmount = 1f;
    /// <summary>Public here (protected in stock NGUI): the game writes them.</summary>
    public Color mGradientTop = Color.white;
    public Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);

    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    public int fontSize = 16;
    public int spacingY;
    public Color gradientTop = Color.white;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

    /// <summary>Never null: null is kept as "".</summary>
    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName = "";

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
}

/// <summary>A widget drawing a Unity Sprite. nextSprite replaces sprite2D in the next Update, as in NGUI.</summary>
public class UI2DSprite : UIBasicSprite
{
    [SerializeField] Sprite mSprite;
    [SerializeField] Texture mTexture;
    public Sprite nextSprite;

    public Sprite sprite2D { get { return mSprite; } set { mSprite = value; mTexture = null; } }

    /// <summary>The texture last given here, else the sprite's, else the material's.</summary>
    public override Texture mainTexture
    {
        get { return mTexture != null ? mTexture : mSprite != null ? mSprite.texture : base.mainTexture; }
        set { mTexture = value; }
    }

    protected virtual void Update()
    {
        if (nextSprite == null) return;
        if (nextSprite != mSprite) sprite2D = nextSprite;
        nextSprite = null;
    }
}

public class UITexture : UIBasicSprite
{
    [SerializeField] Texture mTexture;

    /// <summary>The texture given here, else the material's.</summary>
    public override Texture mainTexture { get { return mTexture != null ? mTexture : base.mainTexture; } set { mTexture = value; } }
}

[Serializable]
public class UISpriteData
{
    public string name = "Sprite";
}

/// <summary>A list of named sprites; nothing is drawn from it.</summary>
public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();
}

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
}

/// <summary>
/// A panel: depth, alpha and a clip region (baseClipRegion: centre x, y and size z, w, shifted by
/// clipOffset). A scroll view moves the panel's transform and shifts clipOffset back, so the
/// region stays put in the world while the content moves.
/// </summary>
public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    public int depth;
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    public Vector4 baseClipRegion = new Vector4(0f, 0f, Screen.width, Screen.height);
    public Vector2 clipOffset;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

    /// <summary>Bottom-left, top-left, top-right, bottom-right of the clip region (the screen's size when not clipping) in world space.</summary>
    public Vector3[] worldCorners
    {
        get
        {
            float w = clipping == UIDrawCall.Clipping.None ? Screen.width : baseClipRegion.z;
            float h = clipping == UIDrawCall.Clipping.None ? Screen.height : baseClipRegion.w;
            float cx = clipOffset.x + baseClipRegion.x, cy = clipOffset.y + baseClipRegion.y;
            float x0 = cx - w * 0.5f, x1 = cx + w * 0.5f, y0 = cy - h * 0.5f, y1 = cy + h * 0.5f;
            return new[] { transform.TransformPoint(new Vector3(x0, y0)), transform.TransformPoint(new Vector3(x0, y1)), transform.TransformPoint(new Vector3(x1, y1)), transform.TransformPoint(new Vector3(x1, y0)) };
        }
    }
}

/// <summary>
/// Puts Localization.Get(key) on the UILabel (or UISprite name) of its object: when enabled, when
/// key or key2 is set, and when Localization.language changes. key2 is the project's own
/// addition: the key set last of the two is the one shown. An empty key takes the label's text.
/// </summary>
public class UILocalize : MonoBehaviour
{
    [SerializeField] string mKey = "";
    [SerializeField] string mKey2 = "";
    [SerializeField] bool mUseKey2;

    public string key { get { return mKey; } set { mKey = value ?? ""; mUseKey2 = false; OnLocalize(); } }
    public string key2 { get { return mKey2; } set { mKey2 = value ?? ""; mUseKey2 = true; OnLocalize(); } }

    void OnEnable() { OnLocalize(); }

    internal void OnLocalize()
    {
        var label = GetComponent<UILabel>();
        if (string.IsNullOrEmpty(mKey) && label != null) mKey = label.text;
        string shown = mUseKey2 && !string.IsNullOrEmpty(mKey2) ? mKey2 : mKey;
        if (string.IsNullOrEmpty(shown)) return;
        string text = NGUI.Localization.Get(shown);
        if (label != null) { label.text = text; return; }
        var sprite = GetComponent<UISprite>();
        if (sprite != null) sprite.spriteName = text;
    }
}
