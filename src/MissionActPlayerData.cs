/// <summary>The player's record of one act.</summary>
public class MissionActPlayerData
{
	public int ACT_ID;
}
