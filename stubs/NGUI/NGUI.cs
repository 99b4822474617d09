// Stand-in for NGUI 3.x (the UI library): the label, sprite, panel and anchor components the
// scripts use, as plain state (text, sprite name, colour, alpha). Nothing is drawn. NGUI's own
// UIRect/UIWidget base classes are flattened onto the components the scripts name.
using UnityEngine;

/// <summary>A text label. In NGUI alpha is the colour's alpha: both read and write the same value.</summary>
public class UILabel : MonoBehaviour
{
    string mText = "";
    Color mColor = Color.white;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }
}

/// <summary>A sprite from an atlas, known by its sprite name. Alpha is the colour's alpha.</summary>
public class UISprite : MonoBehaviour
{
    string mSpriteName;
    Color mColor = Color.white;

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    /// <summary>Resizes the widget to its sprite's pixel size; there is no atlas, so it does nothing.</summary>
    public void MakePixelPerfect() { }
}

/// <summary>A UI panel; the scripts only show/hide and turn its game object.</summary>
public class UIPanel : MonoBehaviour
{
}

/// <summary>A screen anchor; the scripts only read its transform's position.</summary>
public class UIAnchor : MonoBehaviour
{
}
