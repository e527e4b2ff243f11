//This class is a singleton containing the game's tuning
public class SettingsManager
{
	/// <summary>
	/// Created on the first getInstance call. All callers share these public tuning fields.
	/// </summary>
	private static SettingsManager _instance;

	public float Gravity = -9.81f;					//m/s2, Physics.gravity's y
	public float Angle = 50;						//degrees of the throw
	public float MinAngle = 45;
	public float MaxAngle = 60;
	public float MaxHelpRatio = 2;					//aiming help at MaxDistance
	public float MinDistance = 1;					//m, the closest a player may throw from
	public float MaxDistance = 7;					//m, the distance of full aiming help
	public float TripleDistance = 6.25f;			//m, the three-point line
	/// <summary>
	/// ShowLevelUnits copies this into ModelData when a level-up raises the minimum distance past
	/// the player.
	/// </summary>
	public float MinimumDistanceBlinkingTime = 3;	//s
	public int InitTime = 24;						//s, the game's time

	//Return instance from singleton
	public static SettingsManager getInstance()
	{
		if(_instance == null)
		{
			_instance = new SettingsManager();
		}
		
		return _instance;
	}
}
