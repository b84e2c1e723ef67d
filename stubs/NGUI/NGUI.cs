// Stand-in for NGUI, the outside UI library: only the members that this level's scripts call.
using UnityEngine;

/// <summary>
/// A text label.
/// </summary>
public class UILabel : MonoBehaviour
{
	public string text = "";
}

/// <summary>
/// Hands the OnClick message that the UI camera sends to the object on to its onClick delegate.
/// </summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	private void OnClick()
	{
		if (onClick != null) {
			onClick(gameObject);
		}
	}

	public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
}

/// <summary>
/// The UI camera: where the last touch was, in screen points.
/// </summary>
public class UICamera : MonoBehaviour
{
	public static Vector2 lastTouchPosition;
}
