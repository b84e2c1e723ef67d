using UnityEngine;

/// <summary>
/// The arrow that shows the way: each frame it turns to look at the level's current target, the
/// pickup first and then the park.
/// </summary>
public class ArrowDirection : MonoBehaviour
{
	private GameObject target;

	public void currentPark(GameObject target)
	{
		this.target = target;
	}

	private void Update()
	{
		if (target != null) {
			transform.LookAt(target.transform);
		}
	}
}
