/*
 * Drives an index bar: SetIndex lights exactly the sprite at the given position, and ResetActState
 * shows each act marker only when both act data and player data exist.
 */
using UnityEngine;

public class MenuMissionIndexBar:MonoBehaviour
{
	private const string uncheckedName = "block_dark";
	private const string checkedName = "block_light";

	public UISprite[] sprites;
	public UISprite[] actSprites;

	/// <summary>
	/// An index outside the sprite range leaves every block dark.
	/// </summary>
	public void SetIndex(int index)
	{
		for(int i=0;i<this.sprites.Length;i++)
		{
			if(i == index)
			{
				this.sprites[i].spriteName = checkedName;
			}
			else
			{
				this.sprites[i].spriteName = uncheckedName;
			}
		}
	}
    
    public void ResetActState()
    {
        for (int i = 0; i < this.actSprites.Length; i++)
        {
            // Act data is looked up by the slot position as a string key, so slot 0 uses "0"; a
            // missing act or missing player record hides that marker.
            MissionActData missionActData = MissionActDatas.Get(i.ToString());
            if (missionActData == null)
            {
                this.actSprites[i].gameObject.SetActive(false);
                continue;
            }    
            MissionActPlayerData missionActPlayerData = MissionActPlayerDatas.Get(missionActData.ACT_ID);
            if(missionActPlayerData == null)
            {
                this.actSprites[i].gameObject.SetActive(false);
            }
            else
            {
                this.actSprites[i].gameObject.SetActive(true);
            }
        }
    }
}
