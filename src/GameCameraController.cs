using UnityEngine;

public class GameCameraController : MonoBehaviour
{
	public static GameCameraController INSTANCE;
	public Transform mainCameraTrans;

	void Awake()
	{
		INSTANCE = this;
		mainCameraTrans = transform;
	}
}
