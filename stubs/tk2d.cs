// Plain stand-in for the 2D Toolkit UI renderer plug-in: its text, sprite and clipped sprite keep the values they are given.
using UnityEngine;

public class tk2dTextMesh : Component
{
	public string text;
	public void Commit () { }
}

public class tk2dSprite : Component
{
	public Color color = Color.white;
	public string spriteName;
	public void SetSprite (string name) => spriteName = name;
}

public class tk2dClippedSprite : tk2dSprite
{
	public Rect ClipRect;
}
