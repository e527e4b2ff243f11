/*
 * Registers for tracking changes from the TrackableBehaviour on the same object and mirrors them
 * into the scene and ModelData.TrackableFound. When the target is found, child renderers are shown
 * and play resumes from the not-found screen. When it is lost, they are hidden, and on a game
 * screen time is frozen and the not-found screen is shown. Changes are ignored while the final or
 * highscores screen is open.
 */
using UnityEngine;

public class TrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
	private TrackableBehaviour mTrackableBehaviour;
	
	private ModelData _modelData;
	private MenuController _menu;

	// Use this for initialization
	void Start(){
		mTrackableBehaviour = GetComponent<TrackableBehaviour>();
		if (mTrackableBehaviour) {
			mTrackableBehaviour.RegisterTrackableEventHandler(this);
		}
		_modelData = ModelData.getInstance ();
		_menu = MenuController.getInstance ();
		
		// Content starts hidden until the first detection.
		OnTrackingLost ();
	}

	public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus){
		// DETECTED or TRACKED counts as found, and any other status as lost.
		if (newStatus == TrackableBehaviour.Status.DETECTED ||
		                 newStatus == TrackableBehaviour.Status.TRACKED) {

			if (_menu.CurrentScreen () != MenuMode.MENU_FINAL && _menu.CurrentScreen () != MenuMode.MENU_HIGHSCORES) {
				OnTrackingFound ();
			}
		} else {
			if (_menu.CurrentScreen () != MenuMode.MENU_FINAL && _menu.CurrentScreen () != MenuMode.MENU_HIGHSCORES) {
				OnTrackingLost();
			}
		}
	}

	private void OnTrackingFound(){
		Renderer[] rendererComponents = GetComponentsInChildren<Renderer>();

		//ENABLE THINGS
		foreach (Renderer component in rendererComponents) {
			component.enabled = true;
		}
		_modelData.TrackableFound = true;
		// The analytics event is logged once, on the first detection.
		if (!_modelData.TrackableFirsTimeFound) {
			_modelData.TrackableFirsTimeFound = true;
			FlurryAndroid.logEvent ("Trackable Found!");

		}

		if (_menu.CurrentScreen () == MenuMode.MENU_TRACKABLE_NOT_FOUND) { 
			Time.timeScale = 1;
			// Play returns to the training or normal game screen, according to IsTrainning.
			if (_modelData.IsTrainning) {
				_menu.ChangeScreen (MenuMode.MENU_OFF_TRAINNING);
			} else {
				_menu.ChangeScreen (MenuMode.MENU_OFF);
			}		
		}
	}
	
	private void OnTrackingLost()	{
		Renderer[] rendererComponents = GetComponentsInChildren<Renderer>();
	
		//DISABLE THINGS
		foreach (Renderer component in rendererComponents) {
			component.enabled = false;
		}
		_modelData.TrackableFound = false;

		//CHANGE INTERFACE
		if (_menu.CurrentScreen () == MenuMode.MENU_OFF || _menu.CurrentScreen () == MenuMode.MENU_OFF_TRAINNING) {
			// Freezing time pauses play until OnTrackingFound sets timeScale back to 1.
			Time.timeScale = 0;
			_menu.ChangeScreen (MenuMode.MENU_TRACKABLE_NOT_FOUND);
		}
	}
}
