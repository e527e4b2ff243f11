/*
 * Shows leaderboards in an immediate-mode GUI, as a main list of ranking sections and a drill-down
 * list for one section, each optionally filtered by the selected team. Update runs every frame. It
 * reads the menu controller's current screen and the model's selected team to choose a display
 * state, and it pulls the matching cached data from ModelData. When that data is missing, Update
 * either starts a server request or backs out of the screen. OnGUI then draws whichever list the
 * state selects. Server responses are not read here; they reach the screen only as cached data in
 * ModelData on later frames. The scroll offset is shared through ScrollTouch's static fields and
 * is zeroed whenever the screen is entered.
 */
using UnityEngine;

public class MenuRanking : MonoBehaviour
{
	/// <summary>
	/// Skin used when Utils reports neither low nor high resolution; the other two skins cover
	/// those cases.
	/// </summary>
	public GUISkin mySkin;
	public GUISkin mySkinLowres;
	public GUISkin mySkinHighres;
	
	public TeamTextures teamTextures;
	
	/// <summary>
	/// OTHER_MENU means OnGUI draws nothing. The other four values pair the main list or the
	/// drill-down list with the team filter being off or on.
	/// </summary>
	private enum States
	{
		OTHER_MENU,
		MAIN_RANKING,
		SUB_RANKING,
		MAIN_RANKING_TEAM,
		SUB_RANKING_TEAM,
	}
	
	private ServerConnection _serverConnection;
	private ModelData _modelData;
	private MenuController _menu;
	private MenuCommon _common;
	
	/// <summary>
	/// Set fresh by Update on every frame and only read by OnGUI, so drawing always follows that
	/// frame's Update decision.
	/// </summary>
	private States state = States.OTHER_MENU;
	/// <summary>
	/// Kept across visits to the screen, so the last chosen period tab stays selected; it starts on
	/// the rookie tab.
	/// </summary>
	private RankingFilter currentFilter = RankingFilter.ROOKIE;
	/// <summary>
	/// Set when a section header is tapped in the main list, and then used as the key for fetching
	/// and paging that section's drill-down list.
	/// </summary>
	private string currentRankingID;
	private string currentRankingName;
	/// <summary>
	/// Replaced every frame in the main-list states. DrawMainRanking runs only when this is
	/// non-null, because Update falls back to OTHER_MENU on null.
	/// </summary>
	private RankingData[] currentData;
	private SubRankingData currentSubranking;
	
	/// <summary>
	/// Holds -1 when no team is selected; that value is also passed through to the subranking
	/// requests.
	/// </summary>
	private int currentTeam;
	private bool filterTeams;
	
	/// <summary>
	/// Allows exactly one load attempt per empty main list; a second empty check after that gives
	/// up.
	/// </summary>
	private bool triedLoading;
	
	/// <summary>
	/// Lets Update detect the first frame of entering these screens, so the scroll can be reset
	/// only once on entry.
	/// </summary>
	private bool lastFrameInThisMenu;
	
	private GUIStyle backButtonStyle;
	private GUIStyle titleBarStyle;
	private GUIStyle titleBarSubRankingStyle;
	private GUIStyle textStyle;
	private GUIStyle textGreyStyle;
	private GUIStyle transparentButtonStyle;
	private GUIStyle rankingTabStyle;
	private GUIStyle rankingBlueTabStyle;
	private GUIStyle rankingTabSelectedStyle;
	private GUIStyle rankingBlueTabSelectedStyle;
	private GUIStyle textContentStyle2;
	
	/// <summary>
	/// Caches the singletons and picks one skin's styles for the current resolution. Every style
	/// name looked up here must exist in all three skins.
	/// </summary>
	public void Start()
	{
		_serverConnection = ServerConnection.getInstance();
		_modelData = ModelData.getInstance();
		_menu = MenuController.getInstance();
		_common = GetComponent<MenuCommon>();
		
		// Low resolution is checked first, so it wins if both resolution flags are set.
		if (Utils.isLowRes)
		{
			backButtonStyle = mySkinLowres.FindStyle("Back Button");
			titleBarStyle = mySkinLowres.FindStyle("Title Bar");
			titleBarSubRankingStyle = mySkinLowres.FindStyle("Title Bar Subranking");
			rankingTabStyle = mySkinLowres.FindStyle("Ranking Tab");
			rankingTabSelectedStyle = mySkinLowres.FindStyle("Ranking Selected Tab");
			rankingBlueTabStyle = mySkinLowres.FindStyle("Ranking Blue Tab");
			rankingBlueTabSelectedStyle = mySkinLowres.FindStyle("Ranking Selected Blue Tab");
			transparentButtonStyle = mySkinLowres.FindStyle("Transparent Button");
			textStyle = mySkinLowres.FindStyle("Cell Title Text");
			textGreyStyle = mySkinLowres.FindStyle("Cell Grey Title Text");
			textContentStyle2 = mySkinLowres.FindStyle("Cell Content Text 2");
		}
		else if (Utils.isHighRes)
		{
			backButtonStyle = mySkinHighres.FindStyle("Back Button");
			titleBarStyle = mySkinHighres.FindStyle("Title Bar");
			titleBarSubRankingStyle = mySkinHighres.FindStyle("Title Bar Subranking");
			rankingTabStyle = mySkinHighres.FindStyle("Ranking Tab");
			rankingTabSelectedStyle = mySkinHighres.FindStyle("Ranking Selected Tab");
			rankingBlueTabStyle = mySkinHighres.FindStyle("Ranking Blue Tab");
			rankingBlueTabSelectedStyle = mySkinHighres.FindStyle("Ranking Selected Blue Tab");
			transparentButtonStyle = mySkinHighres.FindStyle("Transparent Button");
			textStyle = mySkinHighres.FindStyle("Cell Title Text");
			textGreyStyle = mySkinHighres.FindStyle("Cell Grey Title Text");
			textContentStyle2 = mySkinHighres.FindStyle("Cell Content Text 2");
		}
		else
		{
			backButtonStyle = mySkin.FindStyle("Back Button");
			titleBarStyle = mySkin.FindStyle("Title Bar");
			titleBarSubRankingStyle = mySkin.FindStyle("Title Bar Subranking");
			rankingTabStyle = mySkin.FindStyle("Ranking Tab");
			rankingTabSelectedStyle = mySkin.FindStyle("Ranking Selected Tab");
			rankingBlueTabStyle = mySkin.FindStyle("Ranking Blue Tab");
			rankingBlueTabSelectedStyle = mySkin.FindStyle("Ranking Selected Blue Tab");
			transparentButtonStyle = mySkin.FindStyle("Transparent Button");
			textStyle = mySkin.FindStyle("Cell Title Text");
			textGreyStyle = mySkin.FindStyle("Cell Grey Title Text");
			textContentStyle2 = mySkin.FindStyle("Cell Content Text 2");
		}
	}
	
	public void Update()
	{
		// Defaults to drawing nothing. While a level loads or a download is in progress, the block
		// below is skipped and the screen stays blank.
		state = States.OTHER_MENU;
		
		if (!Application.isLoadingLevel && !_serverConnection.IsDownloading)
		{
			// The team filter is re-read only while a ranking screen is showing, so it always
			// mirrors ModelData.TeamSelected there.
			if (_menu.CurrentScreen() == MenuMode.MENU_RANKING_MAIN
				|| _menu.CurrentScreen() == MenuMode.MENU_RANKING_SUB)
			{
				if (_modelData.TeamSelected == null)
				{
					filterTeams = false;
					currentTeam = -1;
				}
				else
				{
					currentTeam = _modelData.TeamSelected.teamID;
					filterTeams = true;
				}
			}
			
			switch (_menu.CurrentScreen())
			{
				case MenuMode.MENU_RANKING_MAIN:
					if (filterTeams)
					{
						state = States.MAIN_RANKING_TEAM;
					}
					else
					{
						state = States.MAIN_RANKING;
					}
				break;
					
				case MenuMode.MENU_RANKING_SUB:
					if (filterTeams)
					{
						state = States.SUB_RANKING_TEAM;
					}
					else
					{
						state = States.SUB_RANKING;
					}
				break;
			}
		}
		
		// Screen entry is detected on the first ranking-state frame after any OTHER_MENU frame.
		// Downloads also force OTHER_MENU, so the scroll resets after each download that ends on a
		// ranking screen.
		if (state == States.OTHER_MENU)
		{
			lastFrameInThisMenu = false;
		}
		else if (!lastFrameInThisMenu)
		{
			lastFrameInThisMenu = true;
			ScrollTouch.scrollPosition.y = 0;
		}
		
		switch (state)
		{
			case States.MAIN_RANKING:
				// On the first frame with no cached data, nothing is drawn, a load is requested,
				// and triedLoading is set. Download frames skip this switch, so the cache is
				// checked again only once the download ends. If the data is still null then, the
				// screen is popped.
				currentData = _modelData.getRankingData(currentFilter);
				
				if (currentData == null)
				{
					state = States.OTHER_MENU;
					
					if (triedLoading)
					{
						_menu.PopScreen();
					}
					else
					{
						LoadRankings();
						triedLoading = true;
					}
				}
				else
				{
					// Clearing the flag on success gives the next empty visit its own load
					// attempt.
					triedLoading = false;
				}
				
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					state = States.OTHER_MENU;
					_menu.PopScreen();
				}
				break;
				
			case States.MAIN_RANKING_TEAM:
				currentData = _modelData.getRankingData(currentFilter, currentTeam);
				
				if (currentData == null)
				{
					state = States.OTHER_MENU;
					
					// Here giving up drops the team filter instead of leaving the screen. Next
					// frame Update moves to MAIN_RANKING with triedLoading still true, so if the
					// unfiltered list is also uncached, that case pops the screen straight away.
					if (triedLoading)
					{
						_modelData.TeamSelected = null;
					}
					else
					{
						LoadRankings();
						triedLoading = true;
					}
				}
				else
				{
					triedLoading = false;
				}
				
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					state = States.OTHER_MENU;
					_modelData.TeamSelected = null;
					_menu.PopScreen();
				}
				break;
			
			case States.SUB_RANKING:
				// No load is attempted here. The request was already sent when the section header
				// was tapped, so a null result after the download means the screen is left.
				currentSubranking = _modelData.getSubranking(currentFilter, currentRankingID);
			
				if (currentSubranking == null)
				{
					state = States.OTHER_MENU;
					_menu.PopScreen();
				}
				
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					state = States.OTHER_MENU;
					_menu.PopScreen();
				}
				break;
			
			case States.SUB_RANKING_TEAM:
				currentSubranking = _modelData.getSubranking(currentFilter, currentTeam, currentRankingID);
			
				if (currentSubranking == null)
				{
					state = States.OTHER_MENU;
					_menu.PopScreen();
				}
				
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					state = States.OTHER_MENU;
					_menu.PopScreen();
				}
				break;
		}
	}
	
	/// <summary>
	/// OTHER_MENU matches no case, so nothing is drawn while loading or off these screens.
	/// </summary>
	public void OnGUI() 
    {
		switch (state)
      	{
			case States.MAIN_RANKING:
			case States.MAIN_RANKING_TEAM:
				DrawMainRanking();
				break;
			
			case States.SUB_RANKING:
			case States.SUB_RANKING_TEAM:
				DrawSubRanking();
				break;
		}
	}
	
	public void DrawMainRanking()
	{
		GUI.DrawTexture(Utils.FillRectInverse(0, 0, _common.backgroundWidth, _common.backgroundHeight), _common.backgroundTexture);
		
		float barWidth = Utils.horiP100toPx (100);
		Rect barRect = new Rect (0, 0, barWidth, Utils.horiP100toPx (12.5f));
		GUI.DrawTexture (barRect, _common.header);
		GUI.Label(barRect, "ranking", titleBarStyle);
		
		if (GUI.Button(
            new Rect (
            Utils.horiP100toPx (4f),
            Utils.horiP100toPx (2.25f),
            Utils.horiP100toPx (16.5f),
			Utils.horiP100toPx (8f)), 
			string.Empty, 
			backButtonStyle)) 
            {
			// Clearing the team here makes the next visit start without the team filter.
			_modelData.TeamSelected = null;
			_menu.PopScreen ();
		}
		
		// Places the tab row just under the title bar, which is 12.5% of the width tall, plus a
		// gap of 2% of the height.
		float currentY = Utils.horiP100toPx(12.5f) + Utils.vertP100toPx(2);
		float dayX = Utils.horiP100toPx(1f);
		float weekX = Utils.horiP100toPx(20f);
		float monthX = Utils.horiP100toPx(39f);
		float rookieX = Utils.horiP100toPx(58f);
		float teamsX = Utils.horiP100toPx(81f);
		float tabWidth = Utils.horiP100toPx(18f);
		float tabHeight = Utils.horiP100toPx(10.44f);
		
		// PERIOD TABS
		GUIStyle selectedHighlight = (currentFilter == RankingFilter.DAY) ? rankingTabSelectedStyle : rankingTabStyle;
		// Each period tab switches the filter and calls LoadRankings, which sends a request only
		// when nothing is cached. Update picks up the new data on a later frame.
		if (GUI.Button(new Rect(dayX , currentY, tabWidth, tabHeight), "hoy", selectedHighlight)) 
        {
			currentFilter = RankingFilter.DAY;
			LoadRankings();
		}
        selectedHighlight = (currentFilter == RankingFilter.WEEK) ? rankingTabSelectedStyle : rankingTabStyle;
		if (GUI.Button(new Rect(weekX , currentY, tabWidth, tabHeight), "semana", selectedHighlight)) 
        {
			currentFilter = RankingFilter.WEEK;
			LoadRankings();
		}
        selectedHighlight = (currentFilter == RankingFilter.MONTH) ? rankingTabSelectedStyle : rankingTabStyle;
		if (GUI.Button(new Rect(monthX , currentY, tabWidth, tabHeight), "mes", selectedHighlight)) 
        {
			currentFilter = RankingFilter.MONTH;
			LoadRankings();
		}

        selectedHighlight = (currentFilter == RankingFilter.ROOKIE) ? rankingTabSelectedStyle : rankingTabStyle;
		if (GUI.Button(new Rect(rookieX , currentY, tabWidth, tabHeight), "novatos", selectedHighlight)) 
        {
			currentFilter = RankingFilter.ROOKIE;
			LoadRankings();
		}

		// When the team filter is on, this tab turns it off and reloads unfiltered. Otherwise it
		// pushes the teams screen, and filtering begins only once TeamSelected is non-null, which
		// Update reads.
		selectedHighlight = filterTeams ? rankingBlueTabSelectedStyle : rankingBlueTabStyle;
		if (GUI.Button(new Rect(teamsX , currentY, tabWidth, tabHeight), "equipos", selectedHighlight))
		{
			if (filterTeams)
			{
				// LoadRankings decides filtering from TeamSelected rather than filterTeams, so
				// TeamSelected must be cleared before the reload.
				_modelData.TeamSelected = null;
				
				filterTeams = false;
				LoadRankings();
			}
			else
			{
				_menu.PushScreen(MenuMode.MENU_TEAMS);
				FlurryAndroid.logEvent("Rankings Filtered by Team");
			}
		}
		
		currentY += tabHeight;
		
		GUI.DrawTexture(new Rect(0, currentY, Screen.width, 2), _common.orangeTexture);
		currentY += 2;
		
		float bottomLine = Utils.horiP100toPx(80f);
		
		float cellHeight = Utils.horiP100toPx(12.5f);
		float cellHeightText = cellHeight + 5;
		float borderLeftX = Utils.horiP100toPx(2);
		float leftX = Utils.horiP100toPx(15f);
		float centralX = Utils.horiP100toPx(20f);
		float rightX = Utils.horiP100toPx(85f);
		float shieldSize = Utils.horiP100toPx(11f);
		float positionWidth = Utils.horiP100toPx(4f);
		float centralWidth = Utils.horiP100toPx(50f);
		float rightWidth = Utils.horiP100toPx(10f);
		float headHeight = Utils.horiP100toPx(13.54f);
		
		// Total content height: each section adds its header, its rows, and a 1-pixel gap. This
		// must match how currentY advances in the drawing loop below.
		float maxY = 0;
		
		foreach (RankingData data in currentData)
		{
			maxY += headHeight;
			maxY += cellHeightText * data.players.Length;
            maxY++;
		}
		
		Rect scrollRect = Utils.CorrectScrollRect(0, currentY, Screen.width, Screen.height - currentY);
		Rect scrollContent = Utils.CorrectContentSize(-40, 0, Screen.width, maxY);
		
		ScrollTouch.scrollBegins = (int)scrollRect.y;
		
		ScrollTouch.scrollPosition = GUI.BeginScrollView (scrollRect, ScrollTouch.scrollPosition, scrollContent);
		currentY = 0;
		
		foreach (RankingData data in currentData)
		{
			// Sections are culled outside a margin of 20% of the screen height. Drawing stops at
			// the first section that starts below the visible area plus that margin.
			if (ScrollTouch.scrollPosition.y < currentY - scrollRect.height - Utils.vertP100toPx(20f))
			{
				break;
			}
			
			// A section that ends above the visible area is skipped, but currentY still advances
			// by its full height so later sections keep their positions. For example, a header of
			// 100, rows of 105 and 3 players move currentY by 416.
			if (ScrollTouch.scrollPosition.y > currentY + headHeight + cellHeightText * data.players.Length + Utils.vertP100toPx(20f))
			{
				currentY += headHeight + cellHeightText * data.players.Length + 1;
				continue;
			}
			// Taps are ignored while dragging. The cached list and the server's stored state for
			// this section are cleared before the first page is requested. If that request
			// produces nothing, Update pops the pushed screen.
			if (GUI.Button(new Rect(0, currentY, Screen.width, headHeight), data.name, transparentButtonStyle) && !ScrollTouch.isDragging)
			{
				currentRankingID = data.rankingID;
				currentRankingName = data.name;
				
				_modelData.setSubranking(currentFilter, currentRankingID, currentTeam, null);
				_serverConnection.ClearSubranking(currentFilter, currentTeam, currentRankingID);
				
				_serverConnection.Subranking(currentFilter, currentTeam, currentRankingID);
				
				_menu.PushScreen(MenuMode.MENU_RANKING_SUB);
				
				FlurryAndroid.logEvent("Ranking " + currentRankingName);
			}
		
			// The arrow height is 24/93 of the header height, the width keeps a 14:24 ratio, and
			// the right margin is 42/640 of the screen width. For example, a header of 93 px gives
			// a 24 by 14 arrow. Integer division truncates these sizes.
			int arrowHeight = (int)(headHeight*24)/93;
			int arrowWidth = arrowHeight * 14 / 24;
			int arrowMargin = Screen.width * 42 / 640;
			
			GUI.DrawTexture(new Rect(Screen.width - arrowWidth - arrowMargin, currentY + (int)headHeight/2 - arrowHeight/2, arrowWidth, arrowHeight), _common.arrowTexture);
			
			currentY += headHeight;
			
			float currentLineY = currentY;
			
			bool first = true;
			
			// A separator line is drawn above every row except the first in each section.
			foreach (PlayerData player in data.players)
			{
				if (first)
				{
					first = false;
				}
				else
				{
					GUI.DrawTexture(new Rect(0, currentY, Screen.width, 1), _common.whiteTexture);
				}
			
				float cellMiddle = currentY + cellHeightText * 0.5f;
				float cellY = cellMiddle - cellHeight/ 2;
				
				// The current user's row is highlighted, except in the section titled "equipos". A
				// null ID never matches, so users without a Facebook ID get no highlight.
				if (player.facebookID == FacebookClient.facebookId 
					&& player.facebookID != null 
					&& data.name != "equipos")
				{
					GUI.DrawTexture(new Rect(0, cellY, Screen.width, cellHeight),
					                _common.highlight);
				}
				
				GUIStyle contentStyle = textContentStyle2;
				
				// teamID is 1-based, so team 1 uses shields[0].
				GUI.DrawTexture(new Rect(borderLeftX, cellMiddle - shieldSize/2, shieldSize, shieldSize), 
					teamTextures.shields[player.teamID - 1]);
				
				// A position of 0 is shown as "-" instead of "#0".
				string position = player.rankingPos == 0 ? "-" : "#" + player.rankingPos;
				
				GUI.Label(new Rect(
					leftX, cellY, 
					positionWidth , cellHeight), position, textStyle);
				GUI.Label(new Rect(
					centralX, cellY, 
					centralWidth , cellHeight), player.name, textGreyStyle);
				GUI.Label(new Rect(
					rightX, cellY, 
					rightWidth , cellHeight), "" + player.score, contentStyle);
				
				currentY += cellHeightText;
			}
			// Draws the vertical divider at 80% of the width, spanning only this section's rows
			// and not its header.
			GUI.DrawTexture(new Rect(bottomLine, currentLineY, 1, currentY-currentLineY), _common.whiteTexture);
			currentY++;
		}
		GUI.EndScrollView();
		
		// Drawn after EndScrollView, in screen coordinates, so the shadow stays fixed under the
		// tab row. The sum repeats the tab-row bottom used above: header, gap, tab height, and the
		// 2-pixel orange line.
		currentY = Utils.horiP100toPx(12.5f) + Utils.vertP100toPx(2) + Utils.horiP100toPx(10.44f) + 2;
		GUI.DrawTexture(new Rect(0, currentY, Screen.width, 10), _common.shadowTexture);
	}
	
	public void DrawSubRanking()
	{
		GUI.DrawTexture(Utils.FillRectInverse(0, 0, _common.backgroundWidth, _common.backgroundHeight), _common.backgroundTexture);
		
		float barWidth = Utils.horiP100toPx(100);
		Rect barRect = new Rect (0, 0, barWidth, Utils.horiP100toPx (12.5f));
		GUI.DrawTexture (barRect, _common.header);
		GUI.Label(barRect, currentRankingName, titleBarSubRankingStyle);
		
		if (GUI.Button(new Rect (
			Utils.horiP100toPx (4f),
			Utils.horiP100toPx (2.25f),
			Utils.horiP100toPx (16.5f),
			Utils.horiP100toPx (8f)), 
			string.Empty, 
			backButtonStyle)) {
			_menu.PopScreen ();
		}
		
		// There is no tab row here, so the list starts right below the title bar.
		float currentY = Utils.horiP100toPx(12.5f);
		
		float bottomLine = Utils.horiP100toPx(80f);
		
		float cellHeight = Utils.horiP100toPx(12.5f);
		float cellHeightText = cellHeight + 5;
		float borderLeftX = Utils.horiP100toPx(2);
		float leftX = Utils.horiP100toPx(15f);
		float centralX = Utils.horiP100toPx(20f);
		float rightX = Utils.horiP100toPx(85f);
		float shieldSize = Utils.horiP100toPx(11f);
		float positionWidth = Utils.horiP100toPx(4f);
		float centralWidth = Utils.horiP100toPx(50f);
		float rightWidth = Utils.horiP100toPx(10f);
		float headHeight = Utils.horiP100toPx(13.54f);
		
		// Content height is one row per player, plus room for the "more results" button when the
		// model reports more pages.
		float maxY = cellHeightText * currentSubranking.players.Length;
		
		if (_modelData.MoreResults)
		{
			maxY += (headHeight + 1);
		}
		
		Rect scrollRect = Utils.CorrectScrollRect(0, currentY, Screen.width, Screen.height - currentY);
		Rect scrollContent = Utils.CorrectContentSize(-40, 0, Screen.width, maxY);
		
		ScrollTouch.scrollBegins = (int)scrollRect.y;
		
		ScrollTouch.scrollPosition = GUI.BeginScrollView (scrollRect, ScrollTouch.scrollPosition, scrollContent);
		currentY = 0;
		
		float currentLineY = currentY;
		
		foreach (PlayerData player in currentSubranking.players)
		{
			// Unlike the main list, the separator is drawn above the first row as well.
			GUI.DrawTexture(new Rect(0, currentY, Screen.width, 1), _common.whiteTexture);
		
			float cellMiddle = currentY + cellHeightText * 0.5f;
			float cellY = cellMiddle - cellHeight/ 2;
			
			if (player.facebookID == FacebookClient.facebookId 
				&& player.facebookID != null )
			{
				GUI.DrawTexture(new Rect(0, cellY, Screen.width, cellHeight),
				                _common.highlight);
			}
			
			GUIStyle contentStyle = textContentStyle2;
			
			GUI.DrawTexture(new Rect(borderLeftX, cellMiddle - shieldSize/2, shieldSize, shieldSize), 
				teamTextures.shields[player.teamID - 1]);
			
			// Positions are shown exactly as received; 0 is not replaced with "-" as it is in the
			// main list.
			GUI.Label(new Rect(
				leftX, cellY, 
				positionWidth , cellHeight), "#" + player.rankingPos, textStyle);
			GUI.Label(new Rect(
				centralX, cellY, 
				centralWidth , cellHeight), player.name, textGreyStyle);
			GUI.Label(new Rect(
				rightX, cellY, 
				rightWidth , cellHeight), "" + player.score, contentStyle);
			
					// add another cell
			currentY += cellHeightText;
		}
		// currentLineY is 0 here, so the divider runs the whole height of the player rows.
		GUI.DrawTexture(new Rect(bottomLine, currentLineY, 1, currentY-currentLineY), _common.whiteTexture);
			
		GUI.DrawTexture(new Rect(0 , currentY, Screen.width, 1), _common.whiteTexture);
		currentY++;
		
		if (_modelData.MoreResults)
		{
			if (GUI.Button(new Rect(0, currentY, Screen.width, headHeight), "Ver más resultados", transparentButtonStyle) && !ScrollTouch.isDragging)
			{
				// Requests again with the same filter, team and section. Unlike the header tap in
				// the main list, nothing is cleared first.
				_serverConnection.Subranking(currentFilter, currentTeam, currentRankingID);
			}
		}
		GUI.EndScrollView();
	}
	
	/// <summary>
	/// Sends a ranking request only when ModelData has nothing cached for the current filter, or
	/// for the filter and team. The user's Facebook ID is included when one is known.
	/// </summary>
	public void LoadRankings()
	{
		
		// The filtered or unfiltered request is chosen from TeamSelected, not from filterTeams.
		if (_modelData.TeamSelected != null)
		{
			RankingData[] data = _modelData.getRankingData(currentFilter, currentTeam);
			if (data == null)
			{
				if (FacebookClient.facebookId == null)
				{
					_serverConnection.Ranquings(currentFilter, currentTeam);
				}
				else
				{
					_serverConnection.Ranquings(currentFilter, currentTeam, FacebookClient.facebookId);
				}
			}
		}
		else
		{
			RankingData[] data = _modelData.getRankingData(currentFilter);
			if (data == null)
			{
				if (FacebookClient.facebookId == null)
				{
					_serverConnection.Ranquings(currentFilter);
				}
				else
				{
					_serverConnection.Ranquings(currentFilter, FacebookClient.facebookId);
				}
			}
		}
	}
}
