/*
 * Draws the app's menu GUI each frame and routes button and hardware-key input to the shared
 * ModelData, ServerConnection and MenuController singletons. Start caches those instances, sets
 * the tablet and camera flags in Utils and picks the loading style for the current resolution, so
 * it must run before Update or OnGUI use them. OnGUI shows a loading screen while a level loads or
 * the server is downloading or uploading. Otherwise it draws the screen on top of the
 * MenuController stack, and it draws the error popup over everything when one is pending. Update
 * handles the Escape and Home keys, and the Flurry session is started on Start and on resume and
 * ended on pause and quit.
 */
using System;
using UnityEngine;

public class Menus : MonoBehaviour {

	/* GENERIC */
	public GUISkin mySkin;
	public GUISkin mySkinLowres;
	public GUISkin mySkinHighres;
	/// <summary>
	/// Layout sizes passed to the Utils rect helpers; the menu controls are centred on x = 240, so
	/// they are laid out for a 480-wide screen.
	/// </summary>
	private int rankingButtonWidth = 170;
	private int rankingButtonHeight = 173;
	private int buttonWidth = 282;
	private int buttonHeight = 64;
	private int backgroundWidth = 640;
	private int backgroundHeight = 960;
	public int spacing = 6;
	public int highscoresSpacing = 30;
	public int buttonOffset = 4;
	/// <summary>
	/// Size of the speaker and help toggles; with the defaults the speaker sits at x = 480 - 50 -
	/// 20 = 410 and help at x = 480 - 100 - 30 = 350.
	/// </summary>
	public int soundToggleWidth = 50;
	public int soundToggleHeight = 50;
	public int offset = 160;
	
	public MenuCommon common;
	
	/* Styles */
	private GUIStyle loadingStyle;
	public GUIStyle playButtonStyle;
	public GUIStyle continueButtonStyle;
	public GUIStyle backButtonStyle;
	public GUIStyle trainningButtonStyle;
	public GUIStyle highscoresButtonStyle;
	public GUIStyle pauseButtonStyle;
	public GUIStyle highscoresFontStyle;
	public GUIStyle newLevelFontStyle;
	public GUIStyle newLevelFontStyleRed;
	public GUIStyle newLevelFontStyle25;
	public GUIStyle newHighscoreFontStyle;
	public GUIStyle normalFontStyle;
	public GUIStyle highscoresFontStyleLowRes;
	public GUIStyle newLevelFontStyleLowRes;
	public GUIStyle newLevelFontStyleRedLowRes;
	public GUIStyle newLevelFontStyle25LowRes;
	public GUIStyle newHighscoreFontStyleLowRes;
	public GUIStyle normalFontStyleLowRes;
	public GUIStyle popupFontStyle;
	public GUIStyle exitButtonStyle;
	public GUIStyle profileButtonStyle;
	public GUIStyle acceptButtonStyle;
	public GUIStyle speakerONButtonStyle;
	public GUIStyle speakerOFFButtonStyle;
	public GUIStyle backRankingButtonStyle;
	public GUIStyle rankingTypeButtonStyle;
	public GUIStyle helpButtonStyle;
	public GUIStyle markerButtonStyle;
	public GUIStyle withoutMarkerButtonStyle;
	public GUIStyle tabButtonStyle;
	
	public Texture2D backgroundPauseTexture;
	public Texture2D backgroundTexture;
	public Texture2D logoOrange;
	public Texture2D shadowHome;
	public Texture2D popupTexture;
	public Texture2D highscoresTableTexture;
	public Texture2D endOfMatchTexture;
	public Texture2D levelBoxTexture;
	public Texture2D highscoreBoxTexture;
	public Texture2D newRecordTexture;
	public Texture2D newRecordBoxTexture;
	public Texture2D insertNameTexture;
	public Texture2D textFieldTexture;
	public Texture2D trackableNotFoundTexture;
	public Texture2D bannerTexture;
	public Texture2D bannerHeaderTexture;
	
	public Texture2D newLevelTexture;
	
	public Texture2D introTexture;
	public Texture2D minimumTexture;
	public Texture2D backgroundPlaying;
	public Texture2D backgroundExit;
	
	public Texture2D basketballCourtFor3mMinimumDistanceTexture;
	public Texture2D basketballCourtFor4mMinimumDistanceTexture;
	public Texture2D basketballCourtFor5mMinimumDistanceTexture;
	public Texture2D basketballCourtFor625mMinimumDistanceTexture;
	public Texture2D pelotaTexture;
	
	/* SOUNDS */
	public AudioSource youWin;
	
	private ModelData _modelData;
	private ServerConnection _serverConnection;
	private MenuController _menu;
	/// <summary>
	/// Screen recorded at the end of the previous OnGUI pass. If Escape pops highscores back to
	/// main in Update, this still holds the highscores screen, so that same press does not also
	/// quit.
	/// </summary>
	private MenuMode _lastFrameScreen;
	
	public void Start () {
		_modelData = ModelData.getInstance();
		_serverConnection = ServerConnection.getInstance();
		_menu = MenuController.getInstance();		
		Utils.isTablet = Utils.checkIsTablet();
		Utils.cameraAvailable = Utils.checkCameraAvailability();
		InitializeGUI();
		InitializeFlurry();
	}
	
	/// <summary>
	/// Only the resolution-specific highscores font style is right-aligned; "Loading Text" is
	/// looked up in the same skin that OnGUI will apply.
	/// </summary>
	private void InitializeGUI() {
		if(Utils.isLowRes) {
			highscoresFontStyleLowRes.alignment = TextAnchor.UpperRight;
			loadingStyle = mySkinLowres.FindStyle("Loading Text");			
		}
		else if(Utils.isHighRes) {
			highscoresFontStyle.alignment = TextAnchor.UpperRight;			
			loadingStyle = mySkinHighres.FindStyle("Loading Text");
		}
		else {
			highscoresFontStyle.alignment = TextAnchor.UpperRight;
			loadingStyle = mySkin.FindStyle("Loading Text");
		}
	}
	
	private void InitializeFlurry() {
		FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");		
	}
	
	public void Update() {
		if(Application.platform == RuntimePlatform.Android) {
			MenuMode currentMenu = _menu.CurrentScreen();
			// On Android, Escape on the highscores screen goes back like the on-screen button and
			// also clears IsPlaying.
			if(currentMenu == MenuMode.MENU_HIGHSCORES) {
				if (Input.GetKey (KeyCode.Escape)) {
					OnBackButton();
					_modelData.IsPlaying = false;
				}
			}
		}
		
		if (Input.GetKeyDown (KeyCode.Home)){
			Application.Quit();
		}
		
		//Code for safety exit for backbutton in android.
		if (Input.GetKeyDown (KeyCode.Escape)) {	
			// Quitting needs main menu both now and on the previous GUI pass, so an Escape that
			// just returned to main does not close the app.
			if(_menu.CurrentScreen() == MenuMode.MENU_MAIN && _lastFrameScreen == MenuMode.MENU_MAIN){			
				Application.Quit();
			}
		}
	}
	
	/// <summary>
	/// Pausing ends the analytics session and resuming opens a new one.
	/// </summary>
	public void OnApplicationPause(bool pause) {
		if(pause) {
			FlurryAndroid.onEndSession();
		} else {
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}
	
	public void OnApplicationQuit() {
		FlurryAndroid.onEndSession();
	}
	
	/// <summary>
	/// Resets the score, pops one screen and leaves training mode. If Facebook auth has neither
	/// completed nor succeeded and there is no id, it clears IsDownloading so OnGUI stops showing
	/// the loading screen.
	/// </summary>
	public void OnBackButton() {
		ModelData.getInstance().Score = 0;
		_menu.PopScreen();
		ModelData.getInstance().IsTrainning = false;
		if(!FacebookClient.isAuthCompleted && !FacebookClient.isAuthSucceeded) {
			if(FacebookClient.facebookId == string.Empty || FacebookClient.facebookId == null) {
				_serverConnection.IsDownloading = false;
			}
		}
	}
	
	/// <summary>
	/// The skin is assigned before any control is drawn in this pass, so every control below uses
	/// it.
	/// </summary>
	public void OnGUI() {
		if(Utils.isLowRes) {					
			GUI.skin = mySkinLowres;
		}
		else if(Utils.isHighRes){
			GUI.skin = mySkinHighres;	
		}else{
			GUI.skin = mySkin;
		}
	
		// The order of checks sets priority: level loading, then downloading, then uploading, then
		// the current screen.
		if(!Application.isLoadingLevel) {
			
			if(!_serverConnection.IsDownloading) {
				if(!_serverConnection.IsUploading) {
					
					switch (_menu.CurrentScreen()) {
						case MenuMode.MENU_MAIN:
							DrawMainMenu();
							break;
						case MenuMode.MENU_LOADING:
							DrawLoadingScreen();
							break;
						case MenuMode.MENU_INFO:
							DrawInfo();
							break;
						// Nothing is drawn for highscores in this class.
						case MenuMode.MENU_HIGHSCORES:
							break;
						case MenuMode.MENU_EXIT:
							// While the exit screen is current, ExitApp is set again on every
							// pass.
							GUI.DrawTexture(Utils.FillRect(0, 0, 480, 800), backgroundExit);
							_modelData.ExitApp = true;
							break;
						default:
							break;
					}
				}
				else {
					_modelData.LoadingMessage = "enviando información";
					DrawLoadingScreen();
				}
			}
			else {
				
				// Only the empty string is compared here, so a null id also shows the downloading
				// message.
				if(FacebookClient.facebookId != string.Empty) {
					_modelData.LoadingMessage = "descargando información";
				}
				else {
					_modelData.LoadingMessage = "conectando a Facebook";
				}
				DrawLoadingScreen();
			}
		}
		else {
			_modelData.LoadingMessage = "cargando";
			DrawLoadingScreen();
		}
		
		// Draw error popup on the screen if user has any error
		if(_modelData.IsShowingError) {
			DrawPopupError();
		}
		// Stored after drawing so the next Update can compare against it.
		_lastFrameScreen = _menu.CurrentScreen();
		
	}
	
	private Texture2D getTextureImage(string imagePath,int imageWidth,int imageHeight){
 		Texture2D texture = new Texture2D(imageWidth,imageHeight);
 		WWW www = new WWW("file://"+imagePath);
 		
 		www.LoadImageIntoTexture(texture);
 		
 		return texture;
	}
	
	/// <summary>
	/// Draws the full-screen background, then the logo centred at x = 240 and y = 120. The shadow
	/// is drawn only on the main menu, and the orange logo at 386 + 74 = 460 leaves a 20 margin on
	/// the right.
	/// </summary>
	private void DrawBackground() {
		GUI.DrawTexture(Utils.FillRectInverse(0, 0, backgroundWidth, backgroundHeight),backgroundTexture);
		
		GUI.DrawTexture(
			Utils.CorrectRect(
				240 - common.logoEncestaWidth / 2,
				120,
				common.logoEncestaWidth,
				common.logoEncestaHeight),
			common.logoEncesta);
		
		
		if(_menu.CurrentScreen() == MenuMode.MENU_MAIN){
			GUI.DrawTexture(Utils.CorrectRect(
				1,		//x
				682, 	//y
				478,	//w
				56), //h
				shadowHome);
		}
		
		GUI.DrawTexture(Utils.CorrectRect(
			386, //x
			706, //y
			74, //w
			74), //h 
			logoOrange);
	}
	
	
	private void DrawMainMenu() {
		DrawBackground();
		
		
		
		// Press Ranking
		if(GUI.Button(Utils.CorrectRect(0, 0, rankingButtonWidth, rankingButtonHeight), "", highscoresButtonStyle)) {
			// Clears cached ranking data for every filter, both globally (team id -1) and per
			// team, which is filters × (teams + 1) calls. Then the MenuRanking component on this
			// object reloads the rankings.
			foreach(RankingFilter filter in Enum.GetValues(typeof(RankingFilter))) {
				_modelData.setRankingData(filter, -1, null);
				for(int i=0; i < _modelData.Teams.Length; i++) {
					_modelData.setRankingData(filter, _modelData.Teams[i].teamID, null);
				}
			}
			this.GetComponent<MenuRanking>().LoadRankings();
		}
		
		
		if(_modelData.SoundsEnabled) {
			// Press Speaker On
			if(GUI.Button(Utils.CorrectRect(480 - soundToggleWidth - 20, 20, soundToggleWidth, soundToggleHeight), "", speakerONButtonStyle)) {
				_modelData.SoundsEnabled = false;
			}
		}
		else {
			// Press Speaker Off
			if(GUI.Button(Utils.CorrectRect(480 - soundToggleWidth - 20, 20, soundToggleWidth, soundToggleHeight), "", speakerOFFButtonStyle)) {
				_modelData.SoundsEnabled = true;
			}
		}
		
		// Press Help
		if(GUI.Button(Utils.CorrectRect(480 - soundToggleWidth *2 - 30, 20, soundToggleWidth, soundToggleHeight), "", helpButtonStyle)) {
			_menu.PushScreen(MenuMode.MENU_INFO);
		}
		
		
		
		
		// Places the first control 20 below the logo; for example, a logo 200 high gives 340, and
		// the play button then starts at 340 + 26 + 4 = 370.
		int offsetY0 = 120+common.logoEncestaHeight+20;
		if (Utils.cameraAvailable) {			 
			
			if(_modelData.SettingUseMarker) {
				if(GUI.Button(Utils.CorrectRect(71, offsetY0, 338, 26), "", markerButtonStyle)) {
					_modelData.SettingUseMarker = false;
					_modelData.AskNoMarker = false;
				}
			}
			else {
				if(GUI.Button(Utils.CorrectRect(71, offsetY0, 338, 26), "", withoutMarkerButtonStyle)) {
					_modelData.SettingUseMarker = true;
					_modelData.AskNoMarker = false;
				}
			}
		}else{
			// Without a camera, the marker mode is forced off, so Play and Training load the
			// gyroscope level.
			_modelData.SettingUseMarker = false;
			_modelData.AskNoMarker = false;
		}
		
		offsetY0 += 26 + buttonOffset;
				
		// Press Play
		Rect buttonPlay = Utils.CorrectRect(240 - buttonWidth/2, offsetY0, buttonWidth, buttonHeight);
		// Resets the scoreboard and hides the menu, then starts the AR level when a marker is used
		// or the gyroscope level otherwise. It only does this if no level load is already in
		// progress.
		if(GUI.Button(buttonPlay, "", playButtonStyle)) {
			_modelData.ResetScoreBoard();
			
			_menu.PushScreen(MenuMode.MENU_OFF);
			if(_modelData.SoundsEnabled) { FlurryAndroid.logEvent("Playing with sounds");}
			else { FlurryAndroid.logEvent("Playing without sounds");}
			
			if(!Application.isLoadingLevel) {
				if (_modelData.SettingUseMarker){
					_modelData.IsGyroscope = false;
					Application.LoadLevelAsync ((int)MenuLevel.AR_GAME_LEVEL);
					FlurryAndroid.logEvent("Playing with marker");
				}
				else{
					_modelData.IsGyroscope = true;
					Application.LoadLevelAsync ((int)MenuLevel.GYRO_GAME_LEVEL);
					FlurryAndroid.logEvent("Playing without marker");
				}
			}
		}
		
		// Press Trainning
		if(GUI.Button(new Rect(buttonPlay.x, buttonPlay.y + buttonPlay.height - 2, buttonPlay.width, buttonPlay.height), "", trainningButtonStyle)) {
			_modelData.ResetGame = true;
			_modelData.IsTrainning = true;
			_modelData.Score = 0;
			// Training goes to the normal training screen only if the trackable is already found;
			// otherwise it shows the not-found screen.
			if(_modelData.TrackableFound) {
				_menu.PushScreen(MenuMode.MENU_OFF_TRAINNING);
			} else {
				_menu.PushScreen(MenuMode.MENU_TRACKABLE_NOT_FOUND);
			}
			FlurryAndroid.logEvent("Trainning");
			
			if(!Application.isLoadingLevel) {
				if (_modelData.SettingUseMarker){
					_modelData.IsGyroscope = false;
					Application.LoadLevelAsync ((int)MenuLevel.AR_GAME_LEVEL);
				}
				else{
					_modelData.IsGyroscope = true;
					Application.LoadLevelAsync ((int)MenuLevel.GYRO_GAME_LEVEL);
				}
			}
		}
		
		// Press Profile
		if(GUI.Button(new Rect(buttonPlay.x, buttonPlay.y + buttonPlay.height * 2 - 5, buttonPlay.width, buttonPlay.height), "", profileButtonStyle)) {
			// With a known Facebook id the profile is fetched from the server. Otherwise the user
			// logs in first, or the Facebook profile call is made if already logged in.
			if(FacebookClient.facebookId != string.Empty && FacebookClient.facebookId != null) {
				_serverConnection.GetProfile(FacebookClient.facebookId);
			} else {
				
				if(!FacebookClient.isLoggedIn) {
					FacebookClient.Login();
				} else {
					FacebookClient.Profile();
				}
			}
		}
	}
	
	private void DrawLoadingScreen() {
		DrawBackground();
		
		// Time is added only on Repaint events, because OnGUI runs more than once per frame
		// (Layout and Repaint). Counting every call would speed up the dots.
		_modelData.LoadingTime = _modelData.LoadingTime + (Event.current.type == EventType.Repaint ? Time.deltaTime : 0);
		string points = ".";
		// Below 1 second shows one dot, 1 to 2 shows two and up to 3 shows three. Past 3 the timer
		// returns to 0 and that pass shows one dot.
		if(_modelData.LoadingTime >= 1 && _modelData.LoadingTime <= 2) {
			points = "..";
		} else if(_modelData.LoadingTime >= 2 && _modelData.LoadingTime <= 3) {
			points = "...";
		} else if(_modelData.LoadingTime > 3) {
			_modelData.LoadingTime = 0;
		}
		
		GUI.Label(new Rect(Utils.horiP100toPx(5), Utils.vertP100toPx(60), Utils.horiP100toPx(90), Utils.horiP100toPx(10)), _modelData.LoadingMessage + points, loadingStyle);
	}
	
	private void DrawPopupError() {
		// The 400-wide popup at x = 40 leaves 40 on each side of the 480 layout.
		GUI.DrawTexture(Utils.CorrectRect(40, 250, 400, 300), popupTexture);
		GUI.Label(Utils.CorrectRect(60, 290, 360, 160), _modelData.AlertMessage, popupFontStyle);
		if(GUI.Button(Utils.CorrectRect(240 - buttonWidth / 2, 470, buttonWidth, buttonHeight), "", acceptButtonStyle)) {
			_modelData.IsShowingError = false;
		}
	}
	
	/// <summary>
	/// Shows the intro image; the back button in the top-left corner pops back to the previous
	/// screen.
	/// </summary>
	private void DrawInfo() {
		DrawBackground();
		GUI.DrawTexture(Utils.CorrectRect(31, 120, 418, 560), introTexture);
		if(GUI.Button(Utils.CorrectRect(20, 20, 79, 38), "", backButtonStyle)) {
			_menu.PopScreen();
		}
	}
}
