public enum CMissionName
{
	ACTIVITY,
	Sniper
}
