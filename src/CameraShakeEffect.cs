using UnityEngine;

/// <summary>
/// Shakes its transform on unscaled time: full-range random offsets, then offsets falling to zero,
/// then back where it started.
/// </summary>
public class CameraShakeEffect : MonoBehaviour
{
	private Vector3 range;
	private Vector3 origin;
	private float interval;
	private int shakeTimes;
	private int dampTimes;
	private int step;
	private float timer;
	private bool isShaking;

	public void StartShake(float x, float y, float z, float interval, int shakeTimes, int dampTimes)
	{
		if (!isShaking)
			origin = transform.localPosition;
		range = new Vector3(x, y, z);
		this.interval = interval;
		this.shakeTimes = shakeTimes;
		this.dampTimes = dampTimes;
		step = 0;
		timer = 0;
		isShaking = true;
	}

	void Update()
	{
		if (!isShaking)
			return;
		timer += Time.unscaledDeltaTime;
		while (isShaking && timer >= interval)
		{
			timer -= interval;
			step++;
			if (step > shakeTimes + dampTimes)
			{
				isShaking = false;
				transform.localPosition = origin;
				break;
			}
			// Damped steps fall linearly toward zero: with 4 of them, 0.8, 0.6, 0.4, 0.2.
			float scale = step <= shakeTimes ? 1 : 1 - (float)(step - shakeTimes) / (dampTimes + 1);
			transform.localPosition = origin + new Vector3(Random.Range(-range.x, range.x) * scale, Random.Range(-range.y, range.y) * scale, Random.Range(-range.z, range.z) * scale);
		}
	}
}
