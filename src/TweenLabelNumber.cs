using UnityEngine;

/// <summary>Counts the UILabel on its GameObject from one number to another, with a suffix.</summary>
public class TweenLabelNumber : UITweener
{
	public float from;
	public float to;
	public string suffix = string.Empty;
	private UILabel label;

	public UILabel cachedLabel
	{
		get
		{
			if (label == null)
				label = GetComponent<UILabel>();
			return label;
		}
	}

	protected override void OnUpdate(float factor)
	{
		cachedLabel.text = Mathf.RoundToInt(Mathf.Lerp(from, to, factor)) + suffix;
	}
}
