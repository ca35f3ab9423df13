/// <summary>One row of the act table: the act shown at a mission index key.</summary>
public class MissionActData
{
	public string key;
	public int ACT_ID;
}
