/*
 * Runs the game clock each frame, and also shows or hides its own renderer when the marker is
 * found or the gyroscope is used. It counts down only on the game screen, or on the pause screen
 * outside training, and only while ModelData.CanTimeCountDown holds. The countdown measures from
 * ModelData.StartTime, writes whole remaining seconds to ModelData.Timer and plays each countdown
 * cue once, using flags kept in ModelData. When time is up it resets StartTime, opens the final
 * screen and reports throw statistics to the server.
 */
using UnityEngine;

public class TimePlay : MonoBehaviour {

	private float _timer;
	private ModelData _modelData;
	private MenuController _menu;
	public AudioSource countDown;
	public AudioSource finalSound;
	
	// Use this for initialization
	void Start () {
		_modelData = ModelData.getInstance ();
		_menu = MenuController.getInstance ();
	}
	
	// Update is called once per frame
	void Update () {	
		renderer.enabled = _modelData.TrackableFound || _modelData.IsGyroscope;

		if (_menu.CurrentScreen() == MenuMode.MENU_OFF) {
			Time.timeScale = 1;
			if (_modelData.CanTimeCountDown) {
				UpdateGlobalGameTime();
				if (_modelData.SoundsEnabled) {
					PlayCountDown ();
				}
				CheckEndOfGame ();
			}
		} else if (_menu.CurrentScreen() == MenuMode.MENU_PAUSE) {
			if (!_modelData.IsTrainning){
				// Time is frozen only when no ball is in flight. Time.time is scaled time, so with
				// timeScale at 0 the countdown below stops advancing.
				if(!_modelData.IsBallThrown)
					Time.timeScale = 0;
				if (_modelData.CanTimeCountDown) {
					UpdateGlobalGameTime();
					if (_modelData.SoundsEnabled) {
						PlayCountDown ();
					}
					CheckEndOfGame ();
				}
			}
		} else if (_menu.CurrentScreen() == MenuMode.MENU_MAIN) {
			countDown.Stop();
			finalSound.Stop();
		}
	} 

	private void UpdateGlobalGameTime(){
		if (!_modelData.IsTrainning) {
			// A StartTime of zero means the clock is unset, so the first counted frame stamps it.
			// CheckEndOfGame clears it again.
			if (_modelData.StartTime == 0) {
				_modelData.StartTime = Time.time;
			}
			float elapsedTime = Time.time - _modelData.StartTime;
			
			_timer = _modelData.GameTime - elapsedTime;
			// The displayed value rounds up. With GameTime 60 and elapsed 0.3, _timer is 59.7 and
			// Timer becomes 60. With elapsed 59.95, _timer is 0.05 and Timer shows 1.
			int time = (int) _timer +1; 
			
			if (_timer > 0) {
				_modelData.Timer = time;
			} else {
				_modelData.Timer = 0;
			}
		}
	}

	private void PlayCountDown(){
		// Each threshold plays the clip once, guarded by its own ModelData flag.
		if (_timer < 5 && !_modelData.Sound5Played) {
			countDown.Play ();
			_modelData.Sound5Played = true;
		}
		if (_timer < 4 && !_modelData.Sound4Played) {
			countDown.Play ();					
			_modelData.Sound4Played = true;
		}
		if (_timer < 3 && !_modelData.Sound3Played) {
			countDown.Play ();
			_modelData.Sound3Played = true;
		}
		if (_timer < 2 && !_modelData.Sound2Played) {
			countDown.Play ();
			_modelData.Sound2Played = true;
		}
		if (_timer < 1 && !_modelData.Sound1Played) {
			countDown.Play ();						
			_modelData.Sound1Played = true;
		}
		if (_timer < 0 && !finalSound.isPlaying && finalSound && !_modelData.FinalSoundPlayed) {
			finalSound.Play ();
			_modelData.FinalSoundPlayed = true;
		}
	}

	private void CheckEndOfGame(){
		// The game ends only once no ball is in flight and the final sound has finished, so a late
		// throw can still count.
		if (_timer < 0 && !_modelData.IsBallThrown && !finalSound.isPlaying){
			_modelData.StartTime = 0;
			_menu.ChangeScreen(MenuMode.MENU_FINAL);

			// The server is told only when a non-empty Facebook id exists.
			if (FacebookClient.facebookId != null && FacebookClient.facebookId != string.Empty) {
				ServerConnection serverConnection = ServerConnection.getInstance();
				serverConnection.GameFinished(FacebookClient.facebookId,
				                              _modelData.CurrentGameData.throws2points,
				                              _modelData.CurrentGameData.scored2points,
				                              _modelData.CurrentGameData.throws3points,
				                              _modelData.CurrentGameData.scored3points,
				                              _modelData.SettingUseMarker);
			}
		}
	}
}
