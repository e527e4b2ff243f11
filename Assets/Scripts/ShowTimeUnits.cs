using UnityEngine;

/// <summary>
/// Units digit of Timer. In training it shows a fixed offset instead.
/// </summary>
public class ShowTimeUnits : MonoBehaviour {

	private ModelData _modelData;
	private MenuController _menu;
	
	// Use this for initialization
	void Start () {
		_modelData = ModelData.getInstance ();
		_menu = MenuController.getInstance ();
	}
	
	// Update is called once per frame
	void Update () {
		// Training has no countdown, so the digit is held at the same fixed offset the level
		// display uses there.
		if (_menu.CurrentScreen () == MenuMode.MENU_OFF_TRAINNING || _modelData.IsTrainning) {
			renderer.material.mainTextureOffset = new Vector2 (0.55f,0);
		} else {
			// Timer uses the same digit flags as the score digits: (false, true) selects units.
			float offset_value = _modelData.GetTextureOffsetValue (_modelData.Timer,false,true);
			renderer.material.mainTextureOffset = new Vector2 (offset_value, 0);
		}		
		//HIDE BUTTONS IF TRAKABLE IS NOT DETECTED
		renderer.enabled = _modelData.TrackableFound || _modelData.IsGyroscope;
	}
}
