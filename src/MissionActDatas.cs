using UnityEngine;
using System.Collections.Generic;

/// <summary>The act table, read once from Resources/mission_acts: key,ACT_ID a line.</summary>
public class MissionActDatas
{
	private static Dictionary<string, MissionActData> datas;

	/// <summary>The act for that key, or null when the table has none.</summary>
	public static MissionActData Get(string key)
	{
		if (datas == null)
		{
			datas = new Dictionary<string, MissionActData>();
			foreach (string line in Resources.Load<TextAsset>("mission_acts").text.Split('\n'))
			{
				string[] parts = line.Split(',');
				if (parts.Length == 2)
					datas[parts[0].Trim()] = new MissionActData { key = parts[0].Trim(), ACT_ID = int.Parse(parts[1]) };
			}
		}
		MissionActData data;
		return datas.TryGetValue(key, out data) ? data : null;
	}
}
