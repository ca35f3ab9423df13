using System.Collections.Generic;

/// <summary>The player's act records.</summary>
public class MissionActPlayerDatas
{
	private static Dictionary<int, MissionActPlayerData> datas = new Dictionary<int, MissionActPlayerData>();

	/// <summary>The record for that act, or null when the player has none.</summary>
	public static MissionActPlayerData Get(int actId)
	{
		MissionActPlayerData data;
		return datas.TryGetValue(actId, out data) ? data : null;
	}

	public static void Add(MissionActPlayerData record)
	{
		datas[record.ACT_ID] = record;
	}
}
