/*
 * Shows one direction indicator per zombie in StgZombieBornDealer.zombies, reusing pooled views.
 * Each frame it picks the nearest zombie more than 80 degrees off centre and shows the turn button
 * only when one exists. TurnClick then tweens the main camera's yaw toward that zombie, using the
 * angle from the most recent Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameMenuEnemyDirection : MonoBehaviour {
	private const float turnMinAngle = 80.0f;
	private const float minTurnInterval = 1.0f;
	public Transform centerRoot;
	public Transform sampleView;
	public GameObject turnButtonObj;

	private List<GameMenuEnemyDirectionView> viewList = new List<GameMenuEnemyDirectionView>();

	private float nearestZombieAngle;
	private float lastTurnTime;

	// Update is called once per frame
	void Update () {
		if(viewList.Count < StgZombieBornDealer.zombies.Count)
		{
			// i is the number of missing views, so 5 zombies and 3 views create 2 views; views are
			// never destroyed.
			for(int i = StgZombieBornDealer.zombies.Count - viewList.Count, j = 0; j < i; j++)
			{
				Transform viewTrans = Instantiate(sampleView) as Transform;
				viewTrans.parent = transform;
				viewList.Add(viewTrans.GetComponent<GameMenuEnemyDirectionView>());
			}
		}
		nearestZombieAngle = 0;
		float nearestDist = float.MaxValue;
		for(int i = 0; i < viewList.Count; i++)
		{
			if(i < StgZombieBornDealer.zombies.Count)
			{
				viewList[i].SetZombie(StgZombieBornDealer.zombies[i], centerRoot);
				float angle = viewList[i].targetAngle;
				float dist = viewList[i].dist;
				// Only zombies beyond ±80 degrees qualify, and the closest one by distance wins.
				if(Mathf.Abs(angle) > turnMinAngle && dist < nearestDist)
				{
					nearestDist = dist;
					nearestZombieAngle = angle;
				}
			}
			else
				viewList[i].gameObject.SetActive(false);
		}
		// nearestZombieAngle stays 0 when no zombie qualifies, which hides the button.
		if(Mathf.Abs(nearestZombieAngle) >= turnMinAngle)
			turnButtonObj.SetActive(true);
		else
			turnButtonObj.SetActive(false);
	}

	public void TurnClick()
	{
		// Clicks within one real-time second of the last accepted turn are ignored.
		if(Time.realtimeSinceStartup - lastTurnTime <= minTurnInterval)
			return;
		lastTurnTime = Time.realtimeSinceStartup;
		GameObject cameraObj = GameCameraController.INSTANCE.mainCameraTrans.gameObject;
		TweenRotation tRotation = cameraObj.GetComponent<TweenRotation>();
		if (tRotation == null)
			tRotation = cameraObj.AddComponent<TweenRotation>();
		tRotation.from = cameraObj.transform.localEulerAngles;
		// The yaw change is the negated angle plus up to ±10 degrees of jitter, so an angle of 120
		// turns between -130 and -110.
		tRotation.to = tRotation.from + new Vector3(0, - nearestZombieAngle + Random.Range(-10.0f, 10.0f), 0);
		tRotation.ResetStart();
		tRotation.ResetFactor();
		tRotation.duration = 0.5f;
		tRotation.method = UITweener.Method.EaseInOut;
		tRotation.Play(true);
	}
}
