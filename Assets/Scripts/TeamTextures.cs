using UnityEngine;

/// <summary>
/// Texture arrays assigned in the inspector; teams and shields are indexed separately.
/// </summary>
public class TeamTextures : MonoBehaviour {
	
	//TEAM IMAGES
	public Texture2D[] teams;

	//SHIELDS IMAGES
	public Texture2D[] shields;

}
