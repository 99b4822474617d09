// Stand-in for 2D Toolkit 2.x (tk2d, the sprite and text library): the text mesh component as
// plain state. Nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    /// <summary>Rebuilds the mesh from the current text; nothing is drawn here.</summary>
    public void Commit()
    {
    }
}
