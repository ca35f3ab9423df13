using UnityEngine;
using System.Collections.Generic;

public class StgZombieBornDealer
{
	/// <summary>The live zombies, in the order they were born.</summary>
	public static List<Transform> zombies = new List<Transform>();
}
