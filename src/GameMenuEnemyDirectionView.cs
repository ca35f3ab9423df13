using UnityEngine;

/// <summary>One marker on the direction ring, pointing at one zombie.</summary>
public class GameMenuEnemyDirectionView : MonoBehaviour
{
	public float dist;
	/// <summary>Degrees from the camera's facing to the zombie; positive when it is to the left.</summary>
	public float targetAngle;

	public void SetZombie(Transform zombie, Transform centerRoot)
	{
		gameObject.SetActive(true);
		Vector3 offset = zombie.position - centerRoot.position;
		dist = Mathf.Sqrt(offset.x * offset.x + offset.z * offset.z);
		float bearing = Mathf.Atan2(offset.x, offset.z) * Mathf.Rad2Deg;
		targetAngle = Mathf.DeltaAngle(bearing, centerRoot.eulerAngles.y);
		transform.localEulerAngles = new Vector3(0, 0, targetAngle);
	}
}
