/// <summary>The player's saved choices.</summary>
public class Profile
{
	/// <summary>The equipped guns' bundle names; empty when no gun is equipped.</summary>
	public static string Gun1Name = string.Empty;
	public static string Gun2Name = string.Empty;
}
