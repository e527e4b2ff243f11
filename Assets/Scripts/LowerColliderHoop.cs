using UnityEngine;

public class LowerColliderHoop : MonoBehaviour {

	private ModelData _modelData;

	// Use this for initialization
	void Start () {
		_modelData = ModelData.getInstance ();
	}

	//The ball went through the ring from above: the basket counts once
	void OnTriggerEnter(Collider other) {
		// Needs the upper trigger first, so a ball entering from below scores nothing; the lower
		// flag stops repeat entries scoring the same basket again.
		if (_modelData.IsUpperHoopCollided && !_modelData.IsLowerHoopCollided) {
			_modelData.IsLowerHoopCollided = true;
			if (_modelData.Triple) {
				_modelData.Score += 3;
				_modelData.CurrentGameData.scored3points++;
				_modelData.CurrentGameData.throws3points++;
			} else {
				_modelData.Score += 2;
				_modelData.CurrentGameData.scored2points++;
				_modelData.CurrentGameData.throws2points++;
			}
		}
	}
}
