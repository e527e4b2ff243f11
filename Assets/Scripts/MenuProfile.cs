/*
 * Draws and drives four profile-related menu screens with Unity's immediate-mode GUI: a profile
 * view, registration, profile editing and a team picker. Each frame, Update maps the
 * MenuController's current screen to a private state and, while in the profile state, copies the
 * ModelData profile into the nickname and statistics strings; OnGUI then draws whichever state is
 * active. A team choice travels between screens through ModelData.TeamSelected: the picker sets it
 * and pops back, the edit and register screens read it, and the cancel and back paths clear it.
 * Confirm buttons pass the nickname and team id to ServerConnection. Start must run first to fetch
 * the singletons, skin styles and shared textures.
 */
using UnityEngine;


public class MenuProfile : MonoBehaviour
{

	/// <summary>
	/// Default skin; Start and OnGUI pick the low-res one first when Utils.isLowRes is set, then
	/// the high-res one, and fall back to this.
	/// </summary>
	public GUISkin mySkin;
	public GUISkin mySkinLowres;
	public GUISkin mySkinHighres;

	private ModelData _modelData;
	private ServerConnection _serverConnection;

	private MenuController _menu;

	private GUIStyle textFieldStyle;
	private GUIStyle teamButtonStyle;
	private GUIStyle badgeButtonStyle;
	private GUIStyle cancelButtonStyle;
	private GUIStyle confirmButtonStyle;
	private GUIStyle backButtonStyle;
	private GUIStyle textStyle;
	private GUIStyle textContentStyle1;
	private GUIStyle subheaderLabel;
	private GUIStyle editButtonStyle;
	private GUIStyle facebookDisconnectButtonStyle;
	private GUIStyle titleBarStyle;

	private Texture2D backgroundTexture;
	private Texture2D textFieldTexture;
	private Texture2D confirmTexture;
	private Texture2D whiteTexture;
	private Texture2D header;
	private Texture2D profileDivider;
	private Texture2D highlight;

	/// <summary>
	/// Indexed by teamID - 1, so team ids are 1-based: teamID 1 draws teams[0].
	/// </summary>
	public TeamTextures teamTextures;
	public MenuCommon menuCommon;
	private Texture2D currentTeamTexture;

	/// <summary>
	/// Row labels of the statistics table; entry i pairs with highlights[i] and statistics[i], and
	/// Update writes statistics[0] to [5], so at least six entries are needed.
	/// </summary>
	public string [] texts = new string [] {
		"partidos jugados",
		"partidos jugados sin imagen",
		"tiros de 2",
		"tiros de 3",
		"acierto de 2",
		"acierto de 3",
	};
	/// <summary>
	/// Rows marked true get the highlight texture drawn behind them; a length mismatch with texts
	/// is only logged in Start.
	/// </summary>
	public bool [] highlights = new bool [] {
		true,
		true,
		false,
		false,
		false,
		false,
	};

	private string [] statistics;

	/// <summary>
	/// Shared by all states: the profile view shows it and the edit and register screens edit it in
	/// place. It starts empty so the register screen can prefill it.
	/// </summary>
	private string nickname = string.Empty;
	/// <summary>
	/// Last Facebook name put into the register field, so a field the user has cleared is not
	/// refilled with the same name every frame.
	/// </summary>
	private string facebookNameOffered;

	private enum States
	{
		/// <summary>
		/// None of this component's screens is active, so OnGUI draws nothing.
		/// </summary>
		OTHER_MENU,
		PROFILE,
		REGISTER,
		EDIT,
		TEAMS
	};
	/// <summary>
	/// Recomputed at the start of every Update and read by OnGUI.
	/// </summary>
	private States state;

	// Use this for initialization
	void Start ()
	{
		_modelData = ModelData.getInstance ();
		_serverConnection = ServerConnection.getInstance ();
		_menu = MenuController.getInstance ();

		_modelData.LoadSettings ();


		// A mismatch only logs an error; setup continues.
		if (texts.Length != highlights.Length)
			Debug.LogError ("There must be the same number of texts than highlights!");

		// Sized to texts so the OnGUI loop can index it row by row.
		statistics = new string [texts.Length];

		backgroundTexture = menuCommon.backgroundTexture;
		textFieldTexture = menuCommon.textField;
		confirmTexture = menuCommon.confirmTexture;
		whiteTexture = menuCommon.whiteTexture;
		header = menuCommon.header;
		profileDivider = menuCommon.profileDivider;
		highlight = menuCommon.highlight;

		GUISkin mySkinRes;

		if (Utils.isLowRes) {
			mySkinRes = mySkinLowres;
		} else if (Utils.isHighRes) {
			mySkinRes = mySkinHighres;
		} else {
			mySkinRes = mySkin;
		}



		// Styles are looked up once from the resolution-specific skin, while OnGUI reassigns
		// GUI.skin on every call.
		editButtonStyle = mySkinRes.FindStyle("Edit Button");
		facebookDisconnectButtonStyle = mySkinRes.FindStyle ("Facebook Disconnect Button");
		titleBarStyle = mySkinRes.FindStyle ("Title Bar");

		textFieldStyle = mySkinRes.FindStyle ("Text Field");
		teamButtonStyle = mySkinRes.FindStyle ("Team Button");
		backButtonStyle = mySkinRes.FindStyle ("Back Button");
		confirmButtonStyle = mySkinRes.FindStyle ("Confirm Button");
		cancelButtonStyle = mySkinRes.FindStyle ("Cancell Button");
		badgeButtonStyle = mySkinRes.FindStyle ("Badge Button");

		textStyle = mySkinRes.FindStyle ("Cell Title Text");
		textContentStyle1 = mySkinRes.FindStyle ("Cell Content Text 2");
		subheaderLabel = mySkinRes.FindStyle ("Subheader Label");
	}

	// Update is called once per frame
	void Update ()
	{

		// Reset each frame so nothing is drawn while a level loads or a download runs; MenuMode
		// values not listed below also leave it here.
		state = States.OTHER_MENU;

		if (!Application.isLoadingLevel && !_serverConnection.IsDownloading) {
			switch (_menu.CurrentScreen ()) {
			case MenuMode.MENU_PROFILE:
				{
					state = States.PROFILE;
				}
				break;
			case MenuMode.MENU_REGISTER:
				{
					state = States.REGISTER;
				}
				break;
			case MenuMode.MENU_EDIT_PROFILE:
				{
					state = States.EDIT;
				}
				break;
			case MenuMode.MENU_TEAMS:
				{
					state = States.TEAMS;
				}
				break;
			}
		}

		ProfileData profile = _modelData.Profile;
		// Copied only in the profile state, so typing in the edit screen is not overwritten, and
		// the edit field opens holding the current nickname.
		if (profile != null && (state == States.PROFILE)) {
			currentTeamTexture = teamTextures.teams [profile.teamID - 1];
			nickname = profile.nickname;
			statistics [0] = string.Empty + profile.numGames;
			statistics [1] = string.Empty + profile.numGamesNoMarker;
			// With 3 of 5 two-point throws scored this gives "3/5"; with no throws it shows "-"
			// instead of "0/0". The rate rows below print with a "%" regardless.
			statistics [2] = profile.throws2points == 0 ? "-" : string.Empty + profile.scored2points + "/" + profile.throws2points;
			statistics [3] = profile.throws3points == 0 ? "-" : string.Empty + profile.scored3points + "/" + profile.throws3points;
			statistics [4] = string.Empty + profile.rate2Scores + "%";
			statistics [5] = string.Empty + profile.rate3Scores + "%";
		}

		switch (state) {
		case States.PROFILE:
			{
				// Setting OTHER_MENU right after the pop keeps OnGUI from drawing the profile
				// during this frame.
				if (Input.GetKeyDown (KeyCode.Escape)) {
					_menu.PopScreen ();
					state = States.OTHER_MENU;
				}
				break;
			}
		case States.EDIT:
			{
				if (Input.GetKeyDown (KeyCode.Escape)) {
					// Clearing the pending team discards an unconfirmed team change. The register
					// and team screens have no Escape handling here.
					_modelData.TeamSelected = null;
					_menu.PopScreen ();
					state = States.PROFILE;
				}
				break;
			}
		}



	}

	public void OnGUI ()
	{
		if (Utils.isLowRes) {
			GUI.skin = mySkinLowres;
		} else if (Utils.isHighRes) {
			GUI.skin = mySkinHighres;
		} else {
			GUI.skin = mySkin;
		}

		switch (state) {
		case States.PROFILE:
			{
				// Vertical positions here are also computed with horiP100toPx, so the header
				// (12.5) and team banner (46.08) keep their aspect ratio with screen width.
				GUI.DrawTexture (Utils.FillRectInverse (0, 0, menuCommon.backgroundWidth, menuCommon.backgroundHeight), menuCommon.backgroundTexture);


				float screenHoriP100 = Utils.horiP100toPx (100);
				float screenVertP100 = Utils.vertP100toPx (100);

				float teamHeight = Utils.horiP100toPx (46.08f);

				Rect rect = new Rect (0, 0, screenHoriP100, Utils.horiP100toPx (12.5f));
				GUI.DrawTexture (rect, header);

				GUI.DrawTexture (new Rect (0, Utils.horiP100toPx (12.5f), screenHoriP100, teamHeight), currentTeamTexture);

				GUI.Label (rect, "perfil", titleBarStyle);

				if (GUI.Button (new Rect (Utils.horiP100toPx (4.0f), Utils.horiP100toPx (2.25f), Utils.horiP100toPx (16.5f), Utils.horiP100toPx (8)), string.Empty, backButtonStyle)) {
					_menu.PopScreen ();
				}

				if (GUI.Button (new Rect (Utils.horiP100toPx (-18.0f), Utils.horiP100toPx (2.25f), Utils.horiP100toPx (14.25f), Utils.horiP100toPx (8)), string.Empty, editButtonStyle)) {
					// The next Update sees MENU_EDIT_PROFILE and switches state to EDIT.
					_menu.PushScreen (MenuMode.MENU_EDIT_PROFILE);
				}

				float y = Utils.horiP100toPx (12.5f) + teamHeight;

				float height = 41;
				Rect profileDividerRect = new Rect (0, y, screenHoriP100, height);
				GUI.DrawTexture (profileDividerRect, profileDivider);

				height = Utils.horiP100toPx (12.5f);
				GUI.Label (new Rect (5, y, Utils.horiP100toPx (40), height), nickname, subheaderLabel);

				y += height;


				float lineToCloseX = Utils.horiP100toPx (72.5f);
				float defaultContentX = Utils.horiP100toPx (72.5f);

				float height2 = Utils.horiP100toPx (12.5f);
				// Row pitch is the row height plus 5 px. If height2 were 60, row 0 would span
				// y+2.5 to y+62.5 with its separator at y, and row 1 would start at y+67.5.
				float yFactor2 = height2 + 5;

				float textX = Utils.horiP100toPx (2.5f);
				float textWidth = defaultContentX - Utils.horiP100toPx (5);
				float statisticsX = defaultContentX + Utils.horiP100toPx (2.5f);
				float statisticsWidth = Utils.horiP100toPx (-5f) - lineToCloseX;


				for (int i = 0; i < texts.Length; i++) {
					float normalY = y + yFactor2 * (i + 0.5f);
					float textY = normalY - height2 / 2;


					GUIStyle statisticsStyle = textContentStyle1;
					if (highlights [i])
					{
						GUI.DrawTexture (new Rect (0, textY, screenHoriP100, height2), highlight); 
					}
					GUI.Label (new Rect (textX, textY, textWidth, height2), texts [i], textStyle);
					GUI.Label (new Rect (statisticsX, textY, statisticsWidth, height2), statistics [i], statisticsStyle);


					// Separator above each row; the line after the loop closes the last one.
					GUI.DrawTexture (new Rect (0, y + yFactor2 * i, screenHoriP100, 1), whiteTexture);
				}
				GUI.DrawTexture (new Rect (0, y + yFactor2 * texts.Length, screenHoriP100, 1), whiteTexture);



				// Vertical column line from the table top down to the full screen height.
				GUI.DrawTexture (new Rect (lineToCloseX, y, 1, screenVertP100 - y), whiteTexture);

				break;
			}
		case States.EDIT:
			{
				GUI.DrawTexture (Utils.FillRectInverse (0, 0, menuCommon.backgroundWidth, menuCommon.backgroundHeight), backgroundTexture);

				Rect rect = new Rect (0, 0, Screen.width, Utils.horiP100toPx (12.5f));
				GUI.DrawTexture (rect, header);

				GUI.Label (rect, "editar perfil", titleBarStyle);

				if (GUI.Button (new Rect (Utils.horiP100toPx (4.0f), Utils.horiP100toPx (2.25f), Utils.horiP100toPx (16.5f), Utils.horiP100toPx (8)), string.Empty, backButtonStyle)) {
					_modelData.TeamSelected = null;
					_menu.PopScreen ();
				}

				// Panels are stacked from fixed design sizes through Utils.CorrectRect, and y
				// advances by each panel's height plus 10.
				float y = Utils.horiP100toPx (12.5f) + 53;

				// Nickname Panel
				Rect textFieldRect = Utils.CorrectRect (18, y, 444, 53);
				GUI.DrawTexture (textFieldRect, textFieldTexture);
				// Edit input is capped at 20 characters; the register field below has no cap.
				nickname = GUI.TextField (new Rect(textFieldRect.x + 10, textFieldRect.y + 5, textFieldRect.width - 20, textFieldRect.height), nickname, 20, textFieldStyle);
				y += 63;


				// Team Panel
				Rect buttonRectTeam = Utils.CorrectRect (18, y, 444, 53);
				y += 63;

				// Facebook Panel
				Rect buttonRectFacebook = Utils.CorrectRect (18, y, 444, 60);
				y += 70;

				// Confirm Panel
				Rect buttonRectConfirm = Utils.CorrectRect (250, y, 209, 68);

				// Shows the pending choice if one exists, otherwise the profile's team; Teams is
				// indexed by id - 1.
				int teamPosition = _modelData.Profile.teamID;
				if (_modelData.TeamSelected != null) {
					teamPosition = _modelData.TeamSelected.teamID;
				}

				TeamData team = _modelData.Teams [teamPosition - 1];
				if (GUI.Button (buttonRectTeam, team.name, teamButtonStyle)) {
					// Reset so the team picker opens at the top of its list.
					ScrollTouch.scrollPosition.y = 0;
					_menu.PushScreen (MenuMode.MENU_TEAMS);
				}
				// Badge offset and size scale with the button. For a 444x53 rect: offs =
				// 444*20/591 = 15 and tl = 53*55/80 = 36, by integer division.
				int offs = (int)buttonRectTeam.width * 20 / 591;
				int tl = (int)buttonRectTeam.height * 55 / 80;
				// The badge texture is loaded by name ("team" plus id) on every OnGUI call.
				GUI.DrawTexture (new Rect (buttonRectTeam.x + offs, buttonRectTeam.y + buttonRectTeam.height / 2 - tl / 2, tl, tl), Resources.Load ("team" + teamPosition) as Texture2D);


				if (GUI.Button (buttonRectFacebook, string.Empty, facebookDisconnectButtonStyle)) {
					FacebookClient.Logout ();
					_modelData.TeamSelected = null;
					_menu.PopScreen ();
					// Two pops leave both the edit screen and the profile screen beneath it.
					_menu.PopScreen ();
				}
				// With no new team, the same team or an empty nickname, confirm only works when
				// the nickname is non-empty and differs from the profile's. Otherwise a different
				// team with a non-empty name is enough, even if the name is unchanged.
				if (_modelData.TeamSelected == null || _modelData.TeamSelected.teamID == _modelData.Profile.teamID || nickname == string.Empty) {
					if (nickname == string.Empty || nickname == _modelData.Profile.nickname) {
						// Drawn as a plain texture, so it cannot be clicked.
						GUI.DrawTexture (buttonRectConfirm, confirmTexture);
					} else {
						if (GUI.Button (buttonRectConfirm, string.Empty, confirmButtonStyle)) {
							// Resolves the team id at click time by the same rule as teamPosition.
							int newTeamPosition = _modelData.Profile.teamID;
							if (_modelData.TeamSelected != null) {
								newTeamPosition = _modelData.TeamSelected.teamID;
							}
							// The screen stays open after the request; popping or refreshing is
							// left to whatever reacts to it.
							ServerConnection.getInstance().UpdateProfile (FacebookClient.facebookId, nickname, newTeamPosition);
						}
					}
				} else {
					if (GUI.Button (buttonRectConfirm, string.Empty, confirmButtonStyle)) {
						int newTeamPosition = _modelData.Profile.teamID;
						if (_modelData.TeamSelected != null) {
							newTeamPosition = _modelData.TeamSelected.teamID;
						}
						ServerConnection.getInstance().UpdateProfile (FacebookClient.facebookId, nickname, newTeamPosition);
					}
				}

				// Cancel sits on the same row as confirm, on the left.
				if (GUI.Button (Utils.CorrectRect (21, y, 209, 68), string.Empty, cancelButtonStyle)) {
					_modelData.TeamSelected = null;
					_menu.PopScreen ();
				}

				break;
			}
		case States.REGISTER:
			{
				GUI.DrawTexture (Utils.FillRectInverse (0, 0, menuCommon.backgroundWidth, menuCommon.backgroundHeight), backgroundTexture);

				Rect rect = new Rect (0, 0, Screen.width, Utils.horiP100toPx (12.5f));
				GUI.DrawTexture (rect, header);

				GUI.Label (rect, "confirmar perfil", titleBarStyle);

				if (GUI.Button (new Rect (Utils.horiP100toPx (4.0f), Utils.horiP100toPx (2.25f), Utils.horiP100toPx (16.5f), Utils.horiP100toPx (8)), string.Empty, backButtonStyle)) {
					_menu.PopScreen ();
				}

				float y = Utils.horiP100toPx (12.5f) + 53;

				// Nickname Panel
				Rect textFieldRect = Utils.CorrectRect (18, y, 444, 53);
				GUI.DrawTexture (textFieldRect, textFieldTexture);
				// Prefills only an empty field with a Facebook name not yet offered, so a field
				// cleared after the prefill stays empty.
				if (nickname == string.Empty && FacebookClient.facebookName != null && FacebookClient.facebookName != facebookNameOffered) {
					nickname = facebookNameOffered = FacebookClient.facebookName;
				}
				nickname = GUI.TextField (new Rect (textFieldRect.x + 10, textFieldRect.y + 5, textFieldRect.width - 20, textFieldRect.height), nickname, textFieldStyle);
				y += 63;


				// Team Panel
				Rect buttonRectTeam = Utils.CorrectRect (18, y, 444, 53);
				y += 63;

				// Confirm Panel
				Rect buttonRectConfirm = Utils.CorrectRect (250, y, 209, 68);

				if (_modelData.TeamSelected == null) {
					if (GUI.Button (buttonRectTeam, "elige equipo", teamButtonStyle)) {
						ScrollTouch.scrollPosition.y = 0;
						_menu.PushScreen (MenuMode.MENU_TEAMS);
					}
				} else {
					if (GUI.Button (buttonRectTeam, _modelData.TeamSelected.name, teamButtonStyle)) {
						ScrollTouch.scrollPosition.y = 0;
						_menu.PushScreen (MenuMode.MENU_TEAMS);
					}
					// Fixed 40x40 badge with a 20 px inset, unlike the scaled badge on the edit
					// screen.
					GUI.DrawTexture (new Rect (buttonRectTeam.x + 20, buttonRectTeam.y + buttonRectTeam.height / 2 - 20, 40, 40), Resources.Load ("team" + _modelData.TeamSelected.teamID) as Texture2D);
				}


				// Confirm stays inert until both a team and a nickname exist. The checks inside
				// the click repeat this and report through treatError.
				if (_modelData.TeamSelected == null || nickname == string.Empty) {
					GUI.DrawTexture (buttonRectConfirm, confirmTexture);
				} else {
					if (GUI.Button (buttonRectConfirm, string.Empty, confirmButtonStyle)) {
						if (nickname == null || nickname == string.Empty) {
							ServerConnection.getInstance().treatError("introduzca nombre de usuario");
						} else if (_modelData.TeamSelected == null) {
							ServerConnection.getInstance().treatError("selecciona un equipo");
						} else {
							// TeamSelected is not cleared after registering.
							ServerConnection.getInstance().RegisterProfile (FacebookClient.facebookId, nickname, _modelData.TeamSelected.teamID);
						}
					}
				}
				if (GUI.Button (Utils.CorrectRect (21, y, 209, 68), string.Empty, cancelButtonStyle)) {
					_modelData.TeamSelected = null;
					_menu.PopScreen ();
				}
				break;
			}

		case States.TEAMS:
			{
				GUI.DrawTexture (Utils.FillRectInverse (0, 0, menuCommon.backgroundWidth, menuCommon.backgroundHeight), backgroundTexture);

				Rect rect = new Rect (0, 0, Screen.width, Utils.horiP100toPx (12.5f));
				GUI.DrawTexture (rect, header);

				string title = "selecciona equipo";
				GUI.Label (new Rect (rect.x, rect.y + 3, rect.width, rect.height), title, titleBarStyle);

				if (GUI.Button (new Rect (Utils.horiP100toPx (4.0f), Utils.horiP100toPx (2.25f), Utils.horiP100toPx (16.5f), Utils.horiP100toPx (8)), string.Empty, backButtonStyle)) {
					_menu.PopScreen ();
				}

				// Three-column grid of badges, 148 design pixels square before Utils.CorrectRect
				// scales them.
				int badgeWidth = 148;
				Rect badgeRect = Utils.CorrectRect (0, 0, badgeWidth, badgeWidth);
				badgeWidth = (int)badgeRect.width;
				int cellSpacing = 5;
				int offset = (int)rect.height;
				int btnsRendered = 0;
				int gridCount = 1;
				Rect scrollRect = Utils.CorrectScrollRect(0, offset, Screen.width, Screen.height - offset);


				// Content height is (spacing + badge) * team count / 3 + spacing, multiplied
				// before the integer divide. With badge 148 and 10 teams: 153*10/3 = 510, plus 5
				// gives 515.
				Rect contentRect = Utils.CorrectContentSize (0, 0, Screen.width, ((cellSpacing + badgeWidth) * _modelData.Teams.Length / 3) + cellSpacing);
				// Tells ScrollTouch where the scroll view begins on screen.
				ScrollTouch.scrollBegins = (int)scrollRect.y;
				ScrollTouch.scrollPosition = GUI.BeginScrollView (scrollRect, ScrollTouch.scrollPosition, contentRect);

				offset = cellSpacing;
				foreach (TeamData team in _modelData.Teams) {
					// Column x = view centre minus 1.5 badges minus spacing, plus column * (badge
					// + spacing). With a 480 px view and 148 px badges the columns start at 13,
					// 166 and 319.
					badgeRect = new Rect (Mathf.Abs(scrollRect.x) + scrollRect.width / 2 - badgeWidth * 3 / 2 - cellSpacing + (badgeWidth + cellSpacing) * btnsRendered, offset, badgeWidth, badgeWidth);
					// Clicks during a drag are ignored so scrolling does not pick a team; a pick
					// stores the team and returns to the screen that pushed the picker.
					if (GUI.Button (badgeRect, string.Empty, badgeButtonStyle) && !ScrollTouch.isDragging) {
						_modelData.TeamSelected = team;
						_menu.PopScreen ();
					}
					// The texture name comes from the team's 1-based position in Teams, not from
					// team.teamID.
					Texture2D badgeTexture = Resources.Load ("team" + gridCount) as Texture2D;
					GUI.DrawTexture (badgeRect, badgeTexture);
					btnsRendered++;
					gridCount++;
					// After the third badge, resets the column and moves down one badge plus
					// spacing.
					if (btnsRendered == 3) {
						btnsRendered = 0;
						offset += cellSpacing + badgeWidth;
					}
				}
				GUI.EndScrollView ();
				break;
			}

		}
	}



}
