using UnityEngine;

//This script must be added to the Net gameObject
public class NetCollider : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		ModelData _model = ModelData.getInstance ();

		// Gyroscope mode keeps the net shown; otherwise it hides when tracking drops.
		renderer.enabled = _model.TrackableFound || _model.IsGyroscope; //If the trackable is found, then the net will become visible
	}
	
}
