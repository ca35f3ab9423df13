/*
 * Shows the button by activating it and replaying its panel and scale tweens from the start, and
 * sets its label text.
 */
using UnityEngine;

public class MenuMissionChangeButton:MonoBehaviour
{
	public TweenUIPanel panelTweener;
	public UILabel label;
	public TweenScale scaleTweener;

	public void Show()
	{
        gameObject.SetActive(true);
        
		// Resetting start and factor before Play makes every Show replay from the beginning.
		this.panelTweener.ResetStart();
		this.panelTweener.ResetFactor();
		this.panelTweener.Play(true);

        this.scaleTweener.ResetStart();
        this.scaleTweener.ResetFactor();
        this.scaleTweener.dampShakTimes = 1;
        this.scaleTweener.Play(true);
	}

	public void SetText(string text)
	{
		this.label.text = text;
	}

}
