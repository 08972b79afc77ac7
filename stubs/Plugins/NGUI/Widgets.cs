// Working replacement of the NGUI UI package, written for this project from its callers: not NGUI's code.
// Nothing is drawn: widgets hold their colour, size, text, sprite and texture as plain state.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A rectangle of the UI, centred on its object's position: a colour (its a is the alpha) and a size.</summary>
public class UIWidget : MonoBehaviour
{
    [SerializeField] private Color mColor = Color.white;
    [SerializeField] private int mWidth = 100;
    [SerializeField] private int mHeight = 100;

    public Color color { get { return mColor; } set { mColor = value; } }

    public float alpha { get { return mColor.a; } set { mColor.a = value; } }

    public int width { get { return mWidth; } set { mWidth = value < 0 ? 0 : value; } }
    public int height { get { return mHeight; } set { mHeight = value < 0 ? 0 : value; } }

    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    public void SetDimensions(int w, int h) { width = w; height = h; }
}

public class UILabel : UIWidget
{
    [SerializeField] private string mText = "";

    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISprite : UIWidget
{
    [SerializeField] private UIAtlas mAtlas;
    [SerializeField] private string mSpriteName = "";

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UITexture : UIWidget
{
    [SerializeField] private Texture mTexture;
    [SerializeField] private Material mMaterial;

    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

    /// <summary>The widget's material; one is made on the first read when none was set.</summary>
    public Material material
    {
        get
        {
            if (mMaterial == null) mMaterial = new Material(Shader.Find("Unlit/Transparent Colored")) { name = name + " material" };
            return mMaterial;
        }
        set { mMaterial = value; }
    }
}

/// <summary>A group of widgets with a shared alpha from 0 to 1.</summary>
public class UIPanel : MonoBehaviour
{
    [SerializeField] private float mAlpha = 1f;

    public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

/// <summary>A sprite of an atlas, found by name.</summary>
public class UISpriteData
{
    public string name;
}

/// <summary>A sheet of sprites: here only their names.</summary>
public class UIAtlas : MonoBehaviour
{
    public List<string> spriteList = new List<string>();

    /// <summary>The sprite of that name, or null when the atlas does not hold it.</summary>
    public UISpriteData GetSprite(string spriteName)
    {
        return spriteName != null && spriteList != null && spriteList.Contains(spriteName) ? new UISpriteData { name = spriteName } : null;
    }
}
