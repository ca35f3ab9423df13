using UnityEngine;

/// <summary>Fades the UIPanel on its GameObject from one alpha to another.</summary>
public class TweenUIPanel : UITweener
{
	public float from;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		GetComponent<UIPanel>().alpha = Mathf.Lerp(from, to, factor);
	}
}
