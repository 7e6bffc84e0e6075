using System;
using UnityEngine;

/// <summary>
/// An on-screen touch button: a screen area and the texture drawn there.
/// </summary>
[Serializable]
public class TouchScreenVal
{
    public Rect Area;
    public Texture2D Texture;

    /// <summary>
    /// True while a finger is on the button's area.
    /// </summary>
    public bool OnTouchPress()
    {
        foreach (Touch touch in Input.touches)
        {
            if (Area.Contains(touch.position))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Called from OnGUI.
    /// </summary>
    public void Draw()
    {
        GUI.DrawTexture(Area, Texture);
    }
}
