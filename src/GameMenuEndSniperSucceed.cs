/*
 * Plays a timed success sequence at the end of a mission, driven by Time.unscaledDeltaTime so it
 * is unaffected by Time.timeScale. Each Update compares the accumulated timer against fixed
 * thresholds and reveals a stage once: blood background at 0s, reward counts at 0.25s, title and
 * music at 1.2s, particles at 1.4s, camera shake at 1.5s, continue prompt at 3s. Stages are
 * guarded by the object's active flag, or isShaked for the shake, so they do not repeat.
 * missionName must be set before SetReward, and SetReward should run before 0.25s because
 * ShowCount reads the stored rewards.
 */
using UnityEngine;

public class GameMenuEndSniperSucceed : MonoBehaviour {
	private const float bloodBgShowTime = 0.0f;
	private const float particleShowTime = 1.4f;
	public const float titleShowTime = 1.2f;
	private const float shakeShowTime = 1.5f;
	private const float continueShowTime = 3.0f;
	private const float countShowTime = 0.25f;
	public GameObject bloodBgObj;
	public GameObject particleObj;
	public GameObject titleObj;
	public ParticleSystem particleSys;
	public CameraShakeEffect shakeEffect;
	public GameObject continueObj;
	public GameObject countObj;
	public TweenLabelNumber missionCountTweener;
	public TweenLabelNumber killCountTweener;
	public TweenLabelNumber headshotCountTweener;
	public TweenLabelNumber totalCountTweener;

	private float timer;
	private bool isShaked;

	public CMissionName missionName;
	private int missionReward;
	private int killReward;
	private int headshotReward;

	// Update is called once per frame
	void Update () {
		timer += Time.unscaledDeltaTime;
		if (timer >= bloodBgShowTime && !bloodBgObj.activeSelf)
			bloodBgObj.SetActive(true);
		if (timer >= continueShowTime && !continueObj.activeSelf)
			continueObj.SetActive(true);
		if (timer >= titleShowTime && !titleObj.activeSelf)
		{
			titleObj.SetActive(true);
			AudioManager.INSTANCE.Play("BG/succeed");
		}
		if (timer >= particleShowTime && !particleObj.activeSelf)
		{
			particleObj.SetActive(true);
			// Emits the 30-particle burst once, at the moment the object is first activated.
			particleSys.Emit(30);
		}
		if (timer >= shakeShowTime && !isShaked)
		{	
			isShaked = true;
			shakeEffect.StartShake(15.0f,15.0f,0,0.05f, 4, 4);
		}
		if (timer >= countShowTime && !countObj.activeSelf)
		{
			ShowCount();
		}
	}

	public void SetReward(int missionReward, int killReward, int headshotReward)
	{
		this.missionReward = missionReward;
		this.killReward = killReward;
		this.headshotReward = headshotReward;
		// ACTIVITY puts the "s" suffix on all four counters, while Sniper changes only the mission
		// counter.
		if (missionName == CMissionName.ACTIVITY)
		{
			missionCountTweener.suffix = "s";
			killCountTweener.suffix = "s";
			headshotCountTweener.suffix = "s";
			totalCountTweener.suffix = "s";
		}
		else if (missionName == CMissionName.Sniper)
		{
			missionCountTweener.suffix = "v";
		}
	}

	private void ShowCount()
	{
		countObj.SetActive(true);
		missionCountTweener.to = missionReward;
		// Resetting start and factor restarts each tween from its initial value toward the new
		// target.
		missionCountTweener.ResetStart();
		missionCountTweener.ResetFactor();
		missionCountTweener.Play(true);
		killCountTweener.to = killReward;
		killCountTweener.ResetStart();
		killCountTweener.ResetFactor();
		killCountTweener.Play(true);
		headshotCountTweener.to = headshotReward;
		headshotCountTweener.ResetStart();
		headshotCountTweener.ResetFactor();
		headshotCountTweener.Play(true);
		// The total label is written directly rather than tweened, combining kill and headshot
		// rewards; for example 100, 20 and 5 give "100v25c".
		totalCountTweener.cachedLabel.text = missionReward + "v" + (killReward + headshotReward) + "c";
	}
}
