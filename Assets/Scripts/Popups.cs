/*
 * Draws the in-game overlay screens with Unity's immediate-mode GUI: pause, final score, intro,
 * marker-not-found, orientation warnings, minimum-distance warnings, the distance banner and the
 * new-level slide-in. OnGUI runs every GUI event and picks a screen from
 * MenuController.CurrentScreen(). Loading and uploading take priority over any screen. Button
 * handlers change the menu mode, ModelData flags and Time.timeScale, or load another scene.
 * Several draw helpers share the newLevelStyle object, so each helper that changes its alignment
 * sets it back to UpperLeft afterwards. Blink timers and the level-banner state machine live
 * partly in fields here and partly in ModelData.
 */
using UnityEngine;

public class Popups : MonoBehaviour
{
	//************************** Skins y estilos ***************************
	public GUISkin mySkin;
	/// <summary>
	/// Alternative skins for low and high resolution. InitializeGUI reads styles from one of them
	/// depending on Utils.isLowRes and Utils.isHighRes, with mySkin as the default.
	/// </summary>
	public GUISkin mySkinLowres;
	public GUISkin mySkinHighres;
	public GUIStyle playButtonStyle;
	public GUIStyle continueButtonStyle;
	public GUIStyle backButtonStyle;
	public GUIStyle trainningButtonStyle;
	public GUIStyle highscoresButtonStyle;
	public GUIStyle pauseButtonStyle;
	public GUIStyle exitButtonStyle;
	public GUIStyle exitMainButtonStyle;
	public GUIStyle acceptButtonStyle;
	public GUIStyle speakerONButtonStyle;
	public GUIStyle speakerOFFButtonStyle;
	public GUIStyle backRankingButtonStyle;
	public GUIStyle rankingTypeButtonStyle;
	public GUIStyle tabButtonStyle;
	/// <summary>
	/// The private styles are not set in the inspector. InitializeGUI fills them in from the chosen
	/// skin, so Start must run before any Draw method uses them.
	/// </summary>
	private GUIStyle playMessageStyle;
	private GUIStyle bigOrangeButtonlStyle;
	private GUIStyle newLevelStyle;
	private GUIStyle newLevelStyleRed;
	private GUIStyle newLevelStyle25;
	private GUIStyle newHighscoreStyle;
	private GUIStyle loadingStyle;
 	//**********************************************************************
	
 	//********************** Texturas de fondos ****************************
	public Texture2D backgroundPauseTexture;
	public Texture2D backgroundTexture;
	public Texture2D logoEncesta;
	public Texture2D logoOrange;
	public Texture2D highscoresTableTexture;
	public Texture2D endOfMatchTexture;
	public Texture2D levelBoxTexture;
	public Texture2D highscoreBoxTexture;
	public Texture2D newRecordTexture;
	public Texture2D newRecordBoxTexture;
	public Texture2D insertNameTexture;
	public Texture2D textFieldTexture;
	public Texture2D trackableNotFoundTexture;
	public Texture2D trackableNotFoundTextureTitle;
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
	public Texture2D distanceMarkerTexture;
	//**********************************************************************
	
	public AudioSource youWin;
	
	//*************** Variables que tienen que ver con el servidor *********
	private ModelData _modelData;
	private SettingsManager _settings;
	private MenuController _menu;
	private ServerConnection _serverConnection;	

	//************************* Low classic 2x resolution ******************
	private int logoEncestaWidth = 378;
	private int logoEncestaHeight = 276;
	
	private int buttonWidth = 283;
	private int buttonHeight = 54;
	
	public int spacing = 6;
	public int highscoresSpacing = 30;
	public int buttonOffset = 4;
	
	public int soundToggleWidth = 97;
	public int soundToggleHeight = 59;
	public int offset = 160; 
	
	private int backgroundWidth = 480;
	private int backgroundHeight = 854;
	
	private int bannerHeight = 34;
	/// <summary>
	/// The new-level panel's y position. It starts at -480, above the reference area, so the panel
	/// is hidden until DrawNewLevel animates it.
	/// </summary>
	private int newLevelY = -480;
	private int introHeight = 186;
	//**********************************************************************
	
	//************************* LoadLevelAsync ***************************** 
	private AsyncOperation asyncOp;
	//**********************************************************************
	
	private bool trackableFoundOnce = false;
	
	public void Start ()
	{
		// The singletons are fetched before InitializeGUI. Update and OnGUI use them from the
		// first frame onward.
		_modelData =  ModelData.getInstance();
		_settings = SettingsManager.getInstance();
		_menu =  MenuController.getInstance();
		_serverConnection = ServerConnection.getInstance();
		InitializeGUI();
	}
	
	private int scoreLabelWidth = 60;
	
	private void InitializeGUI ()
	{
		// Low-res is checked before high-res. If both flags were set, the low-res skin would win.
		if (Utils.isLowRes)
		{
			newLevelStyle = mySkinLowres.FindStyle("New Level");
			newLevelStyleRed = mySkinLowres.FindStyle("New Level Red");
			newLevelStyle25 = mySkinLowres.FindStyle("New Level 25");
			newHighscoreStyle = mySkinLowres.FindStyle("New Highscore");
			loadingStyle = mySkinLowres.FindStyle("Loading Text");
			bigOrangeButtonlStyle = mySkinLowres.FindStyle("Big Orange Button");
		}
		
		else if (Utils.isHighRes)
		{
			newLevelStyle = mySkinHighres.FindStyle("New Level");
			newLevelStyleRed = mySkinHighres.FindStyle("New Level Red");
			newLevelStyle25 = mySkinHighres.FindStyle("New Level 25");
			newHighscoreStyle = mySkinHighres.FindStyle("New Highscore");
			loadingStyle = mySkinHighres.FindStyle("Loading Text");
			bigOrangeButtonlStyle = mySkinHighres.FindStyle("Big Orange Button");
		}
		
		else
		{
			newLevelStyle = mySkin.FindStyle("New Level");
			newLevelStyleRed = mySkin.FindStyle("New Level Red");
			newLevelStyle25 = mySkin.FindStyle("New Level 25");
			newHighscoreStyle = mySkin.FindStyle("New Highscore");
			loadingStyle = mySkin.FindStyle("Loading Text");
			bigOrangeButtonlStyle = mySkin.FindStyle("Big Orange Button");
		}
		
		// The play-message style always comes from the default skin, whatever the resolution.
		playMessageStyle = mySkin.FindStyle("Play Message");
	}
	
	//Ocurre cuando se presiona el boton de atras en el celular
	public void Update()
	{
		// ModelData.ExitApp is a quit request that any code can raise. It is checked every frame.
		if(_modelData.ExitApp)
		{
			Application.Quit();
		}

		// The Escape key stands for the Android back button, so back handling only runs on
		// Android.
		if(Application.platform == RuntimePlatform.Android)
		{
			switch (_menu.CurrentScreen())
			{
				// On the training and highscores screens, back leaves for the menu scene through
				// OnBackButton.
				case MenuMode.MENU_OFF_TRAINNING:
				case MenuMode.MENU_HIGHSCORES:
	                if (Input.GetKeyDown(KeyCode.Escape)) //BackBtn
					{
	                    //Esc key on mobile is the same as the back button
	                    //in game, so simulate pressing the backBtn
	                    OnBackButton();
						_modelData.IsPlaying = false;
	                }
				break;
				
				// On gameplay and warning screens, back pauses a normal game. In training it
				// leaves the game through OnBackButton.
				case MenuMode.MENU_TRACKABLE_NOT_FOUND:
				case MenuMode.MENU_MIN_DISTANCE:
				case MenuMode.MENU_MIN_DISTANCE_GAME:
				case MenuMode.MENU_ROLLED:
				case MenuMode.MENU_LOOKING_UP:
				case MenuMode.MENU_LOOKING_DOWN:
				case MenuMode.MENU_OFF:
	                if (Input.GetKeyDown(KeyCode.Escape)) //BackBtn
					{
						if(!ModelData.getInstance().IsTrainning)
						{
							_modelData.IsPlaying = false;
							_menu.ChangeScreen(MenuMode.MENU_PAUSE);
						}
						else
						{
							OnBackButton();
						}
	                }
				break;

				default:
				break;
			}
		}
		
		// GetKey is true for as long as the key is held, so holding Home quits on the first frame
		// it is seen.
		if(Input.GetKey(KeyCode.Home))
		{
			Application.Quit();
		}
		
		// Drag-to-scroll for the highscores list. Each Moved touch adds its vertical movement
		// since the last position to scrollPosition.y. For example, a finger going from y 300 to
		// 340 adds 40.
		if (_menu.CurrentScreen() == MenuMode.MENU_HIGHSCORES)
		{
			foreach(Touch touch in Input.touches)
			{
				if (touch.phase == TouchPhase.Began)
				{
					previousPosition = touch.position;
				}
				
				else if (touch.phase == TouchPhase.Moved)
				{
					scrollPosition.y = scrollPosition.y + (touch.position.y - previousPosition.y);
					previousPosition = touch.position;
				}
				
				else if (touch.phase == TouchPhase.Ended)
				{
					// Ended adds the final movement without updating previousPosition. The next
					// Began resets previousPosition anyway.
					scrollPosition.y = scrollPosition.y + (touch.position.y - previousPosition.y);
				}
			}
		}
	}
	
	public void OnApplicationPause(bool pause)
	{
		// Ends the FlurryAndroid session when the app is paused and starts a new one when it
		// resumes.
		if (pause)
	    {
	        FlurryAndroid.onEndSession();
	    }
	    else
	    {
	        FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
	    }
	}

	public void OnApplicationQuit()
	{
        FlurryAndroid.onEndSession();
	}
	
	/// <summary>
	/// Leaves a game for the menu scene. The score, training flag and gyroscope flag are cleared so
	/// the next game starts fresh, and the current screen is popped from the menu stack.
	/// </summary>
	public void OnBackButton()
	{
		ModelData.getInstance().Score = 0;
		 
		_menu.PopScreen();
		ModelData.getInstance().IsTrainning = false;
		ModelData.getInstance().IsGyroscope = false;
		Application.LoadLevel((int)MenuLevel.MENU_LEVEL);
	}
	
	public void OnGUI()
	{
		// The skin is set again on every GUI call, because GUI.skin is global and other scripts
		// may change it.
		GUI.skin = mySkin; 
		
		// A scene load takes priority over an upload. An upload takes priority over any screen.
		// Both cases only show the loading screen with a different message.
		if (!Application.isLoadingLevel)
		{
			if(!_serverConnection.IsUploading)
			{
				switch (_menu.CurrentScreen())
				{
					case MenuMode.MENU_PAUSE:
						DrawPauseMenu();
					break;
					
					case MenuMode.MENU_FINAL:
						DrawFinalScoreMenu();
					break;		
	
					case MenuMode.MENU_TRACKABLE_NOT_FOUND:
						DrawTrackableNotFoundMessage();
						DrawPauseButton();
					break;
					
					case MenuMode.MENU_MIN_DISTANCE:
						DrawMinimumDistanceMessage();
						DrawDistance();
						DrawPauseButton();
					break;
	
					case MenuMode.MENU_MIN_DISTANCE_GAME:
						DrawBasketballCourtMinimumDistanceMessage();
						DrawDistance();
						DrawPauseButton();
					break;
					
					case MenuMode.MENU_OFF:
						DrawBanner();
						DrawNewLevel();
						DrawDistance();
						DrawPauseButton();
						// Drawing a play screen marks that the marker was seen once and clears
						// AskNoMarker. From then on, losing the marker only shows a pause button.
						trackableFoundOnce = true;
						_modelData.AskNoMarker = false;
					break;
	
					case MenuMode.MENU_OFF_TRAINNING:
						DrawBanner();
						DrawDistance();
						DrawPauseButton();
						trackableFoundOnce = true;
						_modelData.AskNoMarker = false;
					break;
					
					case MenuMode.MENU_INTRO:
						DrawIntroMenu();
					break;
					
					case MenuMode.MENU_LOOKING_UP:
						DrawLookingUp();
					break;
					
					case MenuMode.MENU_LOOKING_DOWN:
						DrawLookingDown();
					break;
					
					case MenuMode.MENU_ROLLED:
						DrawInvalidRoll();
					break;
				}
			}
			
			else
			{
				_modelData.LoadingMessage = "enviando información";
				DrawLoadingScreen();
			}
		}
		
		else
		{
			_modelData.LoadingMessage = "cargando";
			DrawLoadingScreen();
		}
	}
	
	//Load image from the file system and put it 
	//in a Texture2D so the app can use it
	private Texture2D getTextureImage(string imagePath,int imageWidth, int imageHeight)
	{
		Texture2D textureImage = new Texture2D(imageWidth,imageHeight);
		
		WWW www = new WWW("file://"+imagePath);
	
		www.LoadImageIntoTexture(textureImage);
		
		return textureImage;
	}
	/// <summary>
	/// Fills the screen with the background, then draws the logo centred at the top and the small
	/// orange logo in the lower right. These are drawn under the final-score and loading screens.
	/// </summary>
	private void DrawBackground()
	{
		//Fondo
		GUI.DrawTexture(Utils.FillRect(0.0f, 0.0f, backgroundWidth, backgroundHeight), backgroundTexture);
		GUI.DrawTexture(Utils.CorrectRect((240-logoEncestaWidth/2), 20.0f, logoEncestaWidth, logoEncestaHeight), logoEncesta);
		GUI.DrawTexture(Utils.CorrectRect(386.0f, 706.0f, 74.0f, 74.0f), logoOrange);
	}
	
	/// <summary>
	/// Vertical scroll offset for the highscores list. Update changes it from touch drags.
	/// </summary>
	public Vector2 scrollPosition = new Vector2();
	public Vector2 previousPosition = new Vector2();

	/// <summary>
	/// Stacks its parts from y 304 downward. The 96-unit title image is followed by a 5-unit gap,
	/// so the continue button sits at 405. The exit button sits at 405 + 54 + 5 = 464.
	/// </summary>
	private void DrawPauseMenu()
	{
		int height = 304;
		
		_modelData.IsPlaying = false;

		GUI.DrawTexture(Utils.CorrectRect(99.0f, height, 283, 96), backgroundPauseTexture);
		height += 101;
		
		if(GUI.Button(Utils.CorrectRect((240-(buttonWidth/2)), height, buttonWidth, buttonHeight),"", continueButtonStyle))
		{
			// Play only resumes when the game has something to track: a found marker or gyroscope
			// mode. Otherwise it shows the marker-not-found screen with time frozen.
			if (_modelData.TrackableFound || _modelData.IsGyroscope)
			{
				_menu.ChangeScreen(_modelData.IsTrainning ? MenuMode.MENU_OFF_TRAINNING : MenuMode.MENU_OFF);
				Time.timeScale = 1;
			}
			
			else
			{
				_menu.ChangeScreen(MenuMode.MENU_TRACKABLE_NOT_FOUND);
				Time.timeScale = 0;
			}
	   	}
		height += buttonHeight + 5;
	   		
		// The exit button resets the scoreboard and flags, pops the pause screen and loads the
		// menu scene.
		if(GUI.Button(Utils.CorrectRect((240-(buttonWidth/2)), height, buttonWidth, buttonHeight),"", exitButtonStyle))
		{
			_menu.PopScreen();
			_modelData.ResetScoreBoard();
			_modelData.IsPlaying = false;
			_modelData.IsTrainning = false;
			Application.LoadLevel((int)MenuLevel.MENU_LEVEL);
		}
	}
	
	private void DrawTrackableNotFoundMessage()
	{
		// An empty message makes DrawUnfindedMarker show its title image. The no-marker button is
		// offered only before any play screen has been shown, and only while AskNoMarker is set.
		DrawUnfindedMarker("", !trackableFoundOnce && _modelData.AskNoMarker);
	}
	
	private void DrawLookingUp()
	{
		// The three orientation warnings draw the same message with no no-marker button.
		DrawUnfindedMarker("verifique que el teléfono esté bien orientado", false);
	}
	
	private void DrawLookingDown()
	{
		DrawUnfindedMarker("verifique que el teléfono esté bien orientado", false);
	}
	
	private void DrawInvalidRoll()
	{
		DrawUnfindedMarker("verifique que el teléfono esté bien orientado", false);
	}
	
	/// <summary>
	/// Everything except the background uses real screen pixels, not the reference layout. The
	/// footer and buttons are sized with Utils.horiP100toPx.
	/// </summary>
	private void DrawUnfindedMarker(string errorMessage, bool canSwitchToNoMarker)
	{
		//Fondo
		GUI.DrawTexture(Utils.FillRect(0.0f, 0.0f, backgroundWidth, backgroundHeight), backgroundPlaying);
		
		float bannerFooterH = Utils.horiP100toPx(130.78f);
		
		if(errorMessage == "")
		{
			// Sizes the title from a 640x960 reference. Multiplying before dividing keeps integer
			// precision. On a 1080x1920 screen the title is 1080*598/640 = 1009 wide, 1920*167/960
			// = 334 high, at y 180.
			int markerWidth = Screen.width * 598 / 640;
			int markerHeight = Screen.height * 167 / 960;
			
			int markerY = Screen.height * 90 / 960; 
			
			GUI.DrawTexture(new Rect(Screen.width / 2 - markerWidth / 2, markerY, markerWidth, markerHeight), trackableNotFoundTextureTitle);
		}
		
		GUI.DrawTexture(new Rect(0, Screen.height - bannerFooterH, Screen.width, bannerFooterH), trackableNotFoundTexture);
		GUI.Label(new Rect(Utils.horiP100toPx(20), Screen.height - Utils.horiP100toPx(35), Utils.horiP100toPx(60), Utils.horiP100toPx(20)), errorMessage, playMessageStyle);
		
		if(canSwitchToNoMarker)
		{
			if(GUI.Button(new Rect(Utils.horiP100toPx(20), Screen.height - Utils.horiP100toPx(30), Utils.horiP100toPx(60), Utils.horiP100toPx(10)), new GUIContent("jugar sin imagen"), bigOrangeButtonlStyle))
			{
				// Switches to gyroscope play, turns off the marker setting and the prompt, picks
				// the training or normal play screen, and starts loading the gyroscope scene
				// asynchronously.
				_modelData.SettingUseMarker = false;
				_modelData.IsGyroscope = true;
				_modelData.AskNoMarker = false;
				
				if (_modelData.IsTrainning)
				{
					_menu.ChangeScreen(MenuMode.MENU_OFF_TRAINNING);
				}
				
				else
				{
					_menu.ChangeScreen(MenuMode.MENU_OFF);
				}
				Application.LoadLevelAsync((int)MenuLevel.GYRO_GAME_LEVEL);
			}
		}
		
		// The pause button is always present on this screen. It only changes the menu mode and
		// leaves IsPlaying as it is.
		if(GUI.Button(new Rect(Utils.horiP100toPx(20), Screen.height - Utils.horiP100toPx(15), Utils.horiP100toPx(60), Utils.horiP100toPx(10)), new GUIContent("pausa"), bigOrangeButtonlStyle))
		{
			_menu.ChangeScreen(MenuMode.MENU_PAUSE);
		}
	}
	
	private void DrawMinimumDistanceMessage()
	{
		//Fondo
		GUI.DrawTexture(Utils.FillRect(0.0f, 0.0f, backgroundWidth, backgroundHeight), backgroundPlaying);
		GUI.DrawTexture(Utils.CorrectRect(31, 50, 418, 719), minimumTexture);
	}
	
	/// <summary>
	/// Picks the court image for the current level's minimum distance: [3,4) m, [4,5) m or [5,6.25)
	/// m. Any other value, including below 3, uses the 6.25 m image. It then marks the ball's
	/// position relative to the basket on the court.
	/// </summary>
	private void DrawBasketballCourtMinimumDistanceMessage()
	{
		//Fondo
		GUI.DrawTexture(Utils.FillRect(0.0f, 0.0f, backgroundWidth, backgroundHeight), backgroundPlaying);
		// Level is 1-based, so the entry for the current level is Level - 1.
		float minimumDistance = _modelData.Levels[_modelData.Level - 1].MinimumDistance;
		if (minimumDistance >= 3 && minimumDistance < 4)
		{
			GUI.DrawTexture(Utils.CorrectRect(18, 136, 445, 325), basketballCourtFor3mMinimumDistanceTexture);
		}
		else if (minimumDistance >= 4 && minimumDistance < 5)
		{
			GUI.DrawTexture(Utils.CorrectRect(18, 136, 445, 325), basketballCourtFor4mMinimumDistanceTexture);
		}
		else if (minimumDistance >= 5 && minimumDistance < 6.25f)
		{
			GUI.DrawTexture(Utils.CorrectRect(18, 136, 445, 325), basketballCourtFor5mMinimumDistanceTexture);
		}
		else
		{
			GUI.DrawTexture(Utils.CorrectRect(18, 136, 445, 325), basketballCourtFor625mMinimumDistanceTexture);
		}
		
		Vector3 distanceFromPlane = _modelData.BallPosition - _modelData.BasketPosition;
		
		// Maps the ball's x offset at 350 units per 15 m around the centre 240. Its z offset is
		// mapped at 170 units per 6.25 m down from y 145. For example, x = 3 gives 310, and z =
		// -3.125 gives 145 + 85 = 230.
		int x = (int)(distanceFromPlane.x * 350 / 15) + 240;
		int yInitial = 145;
		int y = - (int)(distanceFromPlane.z * 170 / 6.25f) + yInitial;
		// Clamps the dot to the court image: y between 145 and 335, x between 69 and 413. A ball
		// in front of the basket (positive z) sticks to the top edge.
		if (y < yInitial) { y = yInitial; }
		if (y > 190 + yInitial) { y = 190 + yInitial; }
			
		if(x<69) { x = 69; }
		if(x>413) { x = 413; }
		
		// The dot is 10 units wide, so 5 is subtracted to centre it on (x, y).
		GUI.DrawTexture(Utils.CorrectRect(x-5,y-5,10,10), pelotaTexture);
	}
	
	/// <summary>
	/// Only shown while ModelData.Triple is set. A strip is drawn at the bottom of the screen,
	/// using FillRect only for its size.
	/// </summary>
	private void DrawBanner ()
	{
		if (_modelData.Triple)
		{
			Rect bannerTripRect = Utils.FillRect(0, 800 - bannerHeight, 480, bannerHeight);
			GUI.DrawTexture (new Rect(bannerTripRect.x, Screen.height - bannerTripRect.height , bannerTripRect.width, bannerTripRect.height), bannerHeaderTexture);
			
			// newLevelStyle is shared with other labels, so its alignment is changed only for this
			// label and restored right after.
			newLevelStyle.alignment = TextAnchor.UpperCenter;
			
			// Low-res screens get a thinner label rect, 9 high instead of 21, and a smaller upward
			// nudge.
			if (Utils.isLowRes)
			{
				GUI.Label (new Rect(Screen.width / 2 - 89, Screen.height - bannerTripRect.height / 2 - 2, 176, 9), "tiro de triple", newLevelStyle);
			}
			
			else
			{
				GUI.Label (new Rect(Screen.width / 2 - 89, Screen.height - bannerTripRect.height / 2 - 5, 176, 21), "tiro de triple", newLevelStyle);
			}
			
			newLevelStyle.alignment = TextAnchor.UpperLeft;
		}
	}
	
	private void DrawIntroMenu()
	{	
		// Centres the intro panel vertically on y 400: 400 - 186/2 = 307.
		Rect introRect = new Rect(31, 400 - introHeight / 2, 418, introHeight);
		GUI.DrawTexture (Utils.CorrectRect(introRect.x, introRect.y, introRect.width, introRect.height), introTexture);

		int initialTime = _settings.InitTime;
		// The intro text uses the starting time from settings and the first level's target score.
		int initialMinimumScore = _modelData.Levels[0].Score;

		newLevelStyle.alignment = TextAnchor.UpperCenter;
		GUI.Label (Utils.CorrectRectInArea(30, 400 - introHeight / 2 + 25, 420, 166, introRect), "tienes " + initialTime + " segundos para hacer " + initialMinimumScore + " puntos\n y pasar al siguiente nivel \n\n a cada nivel nuevo obtendrás tiempo extra\n y tendrás que tirar desde más lejos!", newLevelStyle);
		newLevelStyle.alignment = TextAnchor.UpperLeft;
		
		//Jugar
		if (GUI.Button (Utils.CorrectRectInArea(240 - buttonWidth / 2, 400 + introHeight / 2 - buttonHeight - 10, buttonWidth, buttonHeight, introRect), "", acceptButtonStyle))
		{			
			if (_modelData.TrackableFound || _modelData.IsGyroscope)
			{			
				_menu.ChangeScreen(MenuMode.MENU_OFF);
			}
			
			else
			{
				_menu.ChangeScreen(MenuMode.MENU_TRACKABLE_NOT_FOUND);
			}
		}
	}
	
	private void DrawFinalScoreMenu()
	{
		DrawBackground();
	
		// Layout runs down from below the logo. The title is at 276 + 140 = 416, the boxes at 458,
		// and the numbers at 498.
		int endOfMatchHeight = logoEncestaHeight + 140;
		//Fin del partido
		GUI.DrawTexture(Utils.CorrectRect(94.0f, endOfMatchHeight, 293, 37), endOfMatchTexture);
		endOfMatchHeight +=42;
		
		Rect levelRect = new Rect(36, endOfMatchHeight, 199, 122);
		Rect highscoresRect = new Rect(245, endOfMatchHeight, 199, 122);
		
		GUI.DrawTexture (Utils.CorrectRect(levelRect.x, levelRect.y, levelRect.width, levelRect.height), levelBoxTexture);
		GUI.DrawTexture (Utils.CorrectRect(highscoresRect.x, highscoresRect.y, highscoresRect.width, highscoresRect.height), highscoreBoxTexture);
		
		endOfMatchHeight += 40;
		
		// With a label width of 60, the level number sits at x 120 inside the left box and the
		// score at x 480 - 60 - 110 = 310 inside the right box.
		int levelX = 240 - scoreLabelWidth * 2;
		
		GUI.Label (Utils.CorrectRectInArea(480 - scoreLabelWidth - 110, endOfMatchHeight, 120, 80, highscoresRect), "" + _modelData.Score, newHighscoreStyle);
		GUI.Label (Utils.CorrectRectInArea(levelX, endOfMatchHeight, 100, 80, levelRect), "" + _modelData.Level, newHighscoreStyle);		
		
		//Jugar de nuevo
		if (GUI.Button(Utils.CorrectRect(240 - buttonWidth / 2, 800 - buttonHeight - 120, buttonWidth, buttonHeight), "", acceptButtonStyle))
		{
			// Logs the level reached, then returns to the menu scene. IsPlaying is cleared first.
			FlurryAndroid.logEvent(string.Format("Level {0} achieved", _modelData.Level));
			_modelData.IsPlaying = false;
			_menu.PopScreen();
			Application.LoadLevel((int)MenuLevel.MENU_LEVEL);
		}
	}

	private void DrawLoadingScreen()
	{
		DrawBackground();
		// OnGUI can run several times per frame. Adding deltaTime only on Repaint adds it once per
		// frame.
		_modelData.LoadingTime += Event.current.type == EventType.Repaint ? Time.deltaTime : 0;
		
		string loadingText = ".";
		
		// The dot count cycles with the elapsed time: one dot under 1 s, two from 1 to 2 s, three
		// from 2 to 3 s. After 3 s the timer resets to 0, and that frame still shows one dot.
		if (_modelData.LoadingTime >= 1 && _modelData.LoadingTime <= 2)
		{
			loadingText = "..";
		}
		else if (_modelData.LoadingTime >= 2 && _modelData.LoadingTime <= 3)
		{
			loadingText = "...";
		}
		else if (_modelData.LoadingTime > 3)
		{
			_modelData.LoadingTime = 0;
		}
		
		loadingStyle.alignment = TextAnchor.LowerCenter;
		GUI.Label(new Rect(0, Screen.height / 2, Screen.width, 50), _modelData.LoadingMessage + loadingText, loadingStyle);
	}
	
	/// <summary>
	/// Draws the top banner with up to two labels, text plus value. A null text skips its label.
	/// The second label is aligned to the right edge of the real screen.
	/// </summary>
	private void DrawDistanceBanner(string firstText, string firstTextValue, string secondText, string secondTextValue)
	{
		Rect bannerRect = new Rect(0, 0, 480, bannerHeight);
		Rect bannerTripRect = Utils.FillRect(bannerRect.x, bannerRect.y, bannerRect.width, bannerRect.height);
		GUI.DrawTexture (bannerTripRect, bannerHeaderTexture);
		
		if (firstText != null)
		{
			if (Utils.isLowRes)
			{
				GUI.Label (new Rect(10, bannerTripRect.height/2 - 2, 460, 9), firstText + firstTextValue, newLevelStyle);
			}
			
			else
			{
				GUI.Label (new Rect(10, bannerTripRect.height/2 - 5, 460, 17), firstText + firstTextValue, newLevelStyle);
			}
		}
		
		if (secondText != null)
		{
			if (Utils.isLowRes)
			{
				GUI.Label (new Rect(Screen.width - 115, bannerTripRect.height/2 - 2, 105, 11), secondText + secondTextValue, newLevelStyle);
			}
			
			else
			{
				GUI.Label (new Rect(Screen.width - 190, bannerTripRect.height/2 - 5, 180, 18), secondText + secondTextValue, newLevelStyle);
			}
		}
	}

	/// <summary>
	/// Real-time stamp of the last alert-blink update. DrawDistance uses it to measure elapsed time
	/// even when Time.timeScale is 0.
	/// </summary>
	private float alertBlinkingAt;

	private void DrawDistance ()
	{
		Rect bannerRect = new Rect(0, 0, 480, bannerHeight);
		Rect bannerTripRect = Utils.FillRect(bannerRect.x, bannerRect.y, bannerRect.width, bannerRect.height);
					
		GUI.DrawTexture (bannerTripRect, bannerHeaderTexture);
		
		// The current level's minimum distance is read through the 1-based Level, the same way as
		// on the court screen.
		float mininumDistanceValue = _modelData.Levels[_modelData.Level - 1].MinimumDistance;
		
		// Training shows only the current distance. The minimum-distance alert and its blinking
		// apply only to normal play and the warning screens.
		if (_menu.CurrentScreen () == MenuMode.MENU_OFF_TRAINNING)
		{
			if (Utils.isLowRes)
			{
				GUI.Label (new Rect(23, bannerTripRect.height/2 - 2, 460, 9), "distancia actual: " + _modelData.CurrentDistance.ToString("0.0") + "m", newLevelStyle);
			}
			
			else
			{
				GUI.Label (new Rect(10, bannerTripRect.height/2 - 5, 460, 17), "distancia actual: " + _modelData.CurrentDistance.ToString("0.0") + "m", newLevelStyle);
			}
		}
		
		else
		{
			// Distancia mínima
			if ((_modelData.MinimumDistanceBlinkingTime >= 0 && _modelData.CurrentDistance < mininumDistanceValue) ||
				(_menu.CurrentScreen () == MenuMode.MENU_MIN_DISTANCE) ||
				(_menu.CurrentScreen () == MenuMode.MENU_MIN_DISTANCE_GAME) ||
				(_menu.CurrentScreen () == MenuMode.MENU_LOOKING_DOWN) ||
				(_menu.CurrentScreen () == MenuMode.MENU_LOOKING_UP) ||
				(_menu.CurrentScreen () == MenuMode.MENU_ROLLED))
			{
				// Subtracts the real time since the last call, so the alert blinks even with the
				// game paused. The visibility flips every 0.2 s, giving about 2.5 on/off cycles
				// per second.
				_modelData.AlertBlinkingTime -= Time.realtimeSinceStartup - alertBlinkingAt;
				alertBlinkingAt = Time.realtimeSinceStartup;
				
				if (_modelData.AlertBlinkingTime <= 0.0f)
				{
					_modelData.AlertBlinkingTime = 0.2f;
					_modelData.IsAlertBlinkingOn = ! _modelData.IsAlertBlinkingOn;
				}
				
				if (_modelData.IsAlertBlinkingOn)
				{
					if (Utils.isLowRes)
					{
						GUI.Label(new Rect(10, bannerTripRect.height/2 - 2, 260, 9), "distancia mínima: " + mininumDistanceValue + "m", newLevelStyleRed);
					}
					
					else
					{
						GUI.Label(new Rect(10, bannerTripRect.height/2 - 5, 300, 17), "distancia mínima: " + mininumDistanceValue + "m", newLevelStyleRed);
					}
				}
			}
			
			else
			{
				// When no alert is active, the blink restarts in the visible phase with a full 0.2
				// s. The label is drawn in the normal colour.
				_modelData.IsAlertBlinkingOn = true;
				_modelData.AlertBlinkingTime = 0.2f;
				alertBlinkingAt = Time.realtimeSinceStartup;
				
				if (Utils.isLowRes)
				{
					GUI.Label(new Rect(10, bannerTripRect.height/2 - 2, 260, 9), "distancia mínima: " + mininumDistanceValue + "m", newLevelStyle);
				}
				
				else
				{
					GUI.Label(new Rect(10, bannerTripRect.height/2 - 5, 300, 17), "distancia mínima: " + mininumDistanceValue + "m", newLevelStyle);
				}				
			}
			
			//Distancia actual
			newLevelStyle.alignment = TextAnchor.UpperRight;
			
			// During the minimum-distance blink, the current-distance label is drawn empty on its
			// "on" phases, so that value flashes.
			if(_modelData.MinimumDistanceBlinkingTime >= 0 && _modelData.BlinkingTime > 0 && _modelData.IsMinimumDistanceBlinkOn)
			{
				if (Utils.isLowRes)
				{
					GUI.Label (new Rect(Screen.width - 115, bannerTripRect.height / 2 - 2, 105, 11), "", newLevelStyle);
				}
				
				else
				{
					GUI.Label (new Rect(Screen.width - 285, bannerTripRect.height/2 - 5, 275, 18), "", newLevelStyle);
				}
			}
			
			else
			{
				if (Utils.isLowRes)
				{
					GUI.Label (new Rect(Screen.width - 115, bannerTripRect.height / 2 - 2, 105, 11), "distancia actual: " + _modelData.CurrentDistance.ToString("0.0") + "m", newLevelStyle);
				}
				
				else
				{
					GUI.Label (new Rect(Screen.width - 285, bannerTripRect.height/2 - 5, 275, 18), "distancia actual: " + _modelData.CurrentDistance.ToString("0.0") + "m", newLevelStyle);
				}		
			}
			
			newLevelStyle.alignment = TextAnchor.UpperLeft;
			
			// MinimumDistanceBlinkingTime counts down with scaled deltaTime. The blink runs until
			// it goes below zero, and the visibility toggles every 0.25 s.
			if(_modelData.MinimumDistanceBlinkingTime >= 0)
			{
				_modelData.MinimumDistanceBlinkingTime = _modelData.MinimumDistanceBlinkingTime - Time.deltaTime;
				_modelData.BlinkingTime = _modelData.BlinkingTime - Time.deltaTime;
				
				if(_modelData.BlinkingTime <= 0)
				{
					_modelData.BlinkingTime = 0.25f;
					_modelData.IsMinimumDistanceBlinkOn = !_modelData.IsMinimumDistanceBlinkOn;
				}
			}
		}
	}
	
	/// <summary>
	/// In training the pause button leaves for the menu, because the training screens have no pause
	/// menu handling in Update. Otherwise it pauses.
	/// </summary>
	private void DrawPauseButton()
	{
		if(GUI.Button(Utils.CorrectRect(410, 44, 60, 60), "", pauseButtonStyle))
		{
			if(!_modelData.IsTrainning)
			{
				_modelData.IsPlaying = false;
				_menu.ChangeScreen(MenuMode.MENU_PAUSE);
			}
			else
			{
				OnBackButton();
			}
		}
	}
	
	/// <summary>
	/// State for the new-level animation. levelState goes from 0 (slide in) to 1 (hold) to 2 (slide
	/// out) to 3 (reset). lastNewLevelY is where the slide-out starts.
	/// </summary>
	private int lastNewLevelY;
	private float newLevelTimer = 0.0f;
	private int levelState = 0;
	
	private void DrawNewLevel ()
	{
		// Slide in: y = 250 * t², where t is the timer in seconds. It reaches 50 at t ≈ 0.45 s,
		// and then the hold state begins.
		if (_modelData.LevelChanged && newLevelY < 50 && levelState == 0)
		{
			newLevelTimer +=  Event.current.type == EventType.Repaint ? Time.deltaTime : 0;
			levelState = 0;
			newLevelY = (int)((newLevelTimer * newLevelTimer) * 250);
			ShowLevelLabel();
			
			if (newLevelY >= 50)
			{
				levelState = 1;
			}
		}
		
		else if (_modelData.LevelChanged && levelState == 1)
		{
			newLevelTimer +=  Event.current.type == EventType.Repaint ? Time.deltaTime : 0;
			ShowLevelLabel();

			// The timer is not reset when the hold begins, so the slide-out starts 6 s after the
			// animation started. It then restarts from 0.
			if (newLevelTimer > 6.0f)
			{
				lastNewLevelY = newLevelY;
				newLevelTimer = 0.0f;
				levelState = 2;
			}
		}

		else if (_modelData.LevelChanged && levelState == 2)
		{
			newLevelTimer +=  Event.current.type == EventType.Repaint ? Time.deltaTime : 0;
			// Slide out moves up by 250 * t² from lastNewLevelY. Starting near 50, it passes -50
			// after about 0.63 s.
			newLevelY =(int) (-(newLevelTimer * newLevelTimer) * 250 + lastNewLevelY);
			ShowLevelLabel();
			if (newLevelY < -50)
			{
				levelState = 3;	
			}
		}
		
		else if (_modelData.LevelChanged && levelState == 3)
		{						
			// Hides the panel again and clears LevelChanged, so the animation plays once per level
			// change.
			newLevelY = -480;
			levelState = 0;
			_modelData.LevelChanged = false;
			newLevelTimer = 0.0f;
		}
	}
	
	private void ShowLevelLabel ()
	{
		Rect newLevelRect = new Rect(31, newLevelY, 418, 96);
		GUI.DrawTexture (Utils.CorrectRect(newLevelRect.x, newLevelRect.y, newLevelRect.width, newLevelRect.height), newLevelTexture);
		
		// The text shows the current level's target score and uses the shared styles, centred only
		// while drawing.
		int initialMinimumScore = _modelData.Levels[_modelData.Level - 1].Score;
		
		newLevelStyle.alignment = TextAnchor.MiddleCenter;
		newLevelStyle25.alignment = TextAnchor.MiddleCenter;
		
		GUI.Label (Utils.CorrectRectInArea(90, newLevelY + 45, 300, 32, newLevelRect), "siguiente nivel a los " + initialMinimumScore + " puntos", newLevelStyle);
		GUI.Label (Utils.CorrectRectInArea(90, newLevelY + 20, 300, 32, newLevelRect), "tiempo extra!!", newLevelStyle25);
		
		newLevelStyle.alignment = TextAnchor.UpperLeft;
		newLevelStyle25.alignment = TextAnchor.UpperLeft;
	}
}
