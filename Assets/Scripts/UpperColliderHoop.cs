/*
 * Records an upper hoop hit on trigger entry, unless the lower hoop was already hit.
 */
using UnityEngine;

public class UpperColliderHoop : MonoBehaviour {

	private ModelData _modelData;

	// Use this for initialization
	void Start () {
		_modelData = ModelData.getInstance ();
	}

	void OnTriggerEnter(Collider other) {
		if (!_modelData.IsLowerHoopCollided) {
			_modelData.IsUpperHoopCollided = true;
		}
	}
}
