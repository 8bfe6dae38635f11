// Stand-in for NGUI, the UI kit: labels, textures, buttons and position tweens hold their values;
// nothing is drawn. A button runs what the scene binds to it when it gets the OnClick message.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class UITexture : MonoBehaviour {}

public class UIButton : MonoBehaviour
{
	/// <summary>The button whose click is running.</summary>
	public static UIButton current;
	public System.Action onClick;

	void OnClick()
	{
		current = this;
		try { if (onClick != null) onClick(); }
		finally { current = null; }
	}
}

public class TweenPosition : MonoBehaviour
{
	public Vector3 from, to;
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
}
