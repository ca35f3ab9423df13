using UnityEngine;
using System.Collections.Generic;

/// <summary>The bundles that ship inside the game, one name a line in Resources/local_bundles.</summary>
public class LocalBundleConfigs
{
	private static HashSet<string> names;

	public static bool IsLocalBundle(string name)
	{
		if (names == null)
		{
			names = new HashSet<string>();
			foreach (string line in Resources.Load<TextAsset>("local_bundles").text.Split('\n'))
				names.Add(line.Trim());
		}
		return names.Contains(name);
	}
}
