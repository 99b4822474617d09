// Stand-in for 2D Toolkit 2.x (tk2d, the sprite and text library): the text mesh component as
// plain state. Nothing is drawn; the text shown is the text as of the last commit (Commit(), or
// the automatic commit at the end of a frame, as tk2d 2.x does).
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    string mText = "";
    string committedText = "";
    int commitCount;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    /// <summary>Rebuilds the mesh from the current text: here it records the text as displayed.</summary>
    public void Commit()
    {
        committedText = mText;
        commitCount++;
    }

    /// <summary>The text as of the last commit (what the mesh would show).</summary>
    public string CommittedText { get { return committedText; } }

    /// <summary>How many times Commit was called by a script.</summary>
    public int CommitCount { get { return commitCount; } }

    void LateUpdate()
    {
        committedText = mText;
    }
}
