using UnityEngine;

/// <summary>
/// Units digit of Score, the (false, true) flag pair.
/// </summary>
public class ShowScoreUnits : MonoBehaviour {

	private ModelData _modelData;
	
	// Use this for initialization
	void Start () {
		_modelData = ModelData.getInstance ();
	}
	
	// Update is called once per frame
	void Update () {
		// Runs every frame, so the digit follows Score with no change event.
		float offset_value = _modelData.GetTextureOffsetValue (_modelData.Score, false, true);
		renderer.material.mainTextureOffset = new Vector2 (offset_value, 0);
		
		//HIDE BUTTONS IF TRAKABLE IS NOT DETECTED
		renderer.enabled = _modelData.TrackableFound || _modelData.IsGyroscope;
	}
}
