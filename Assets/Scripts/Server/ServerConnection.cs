/*
 * Sends the game's requests to the server and turns the outcomes into model and menu state. Each
 * public request method creates a fresh request component on a new GameObject, initialises it and
 * calls it. The outcome is handed to one of the DataReceived overloads or to treatError, and each
 * of these first clears both loading flags. Profile answers move the MenuController's screen
 * stack, and ranking answers are stored in ModelData. Subranking answers advance a page counter
 * per filter, team and ranking ID, so repeated Subranking calls walk through the pages until
 * ClearSubranking resets that counter.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Clase singleton que lanza las peticiones al servidor y trata sus respuestas.
/// </summary>
public class ServerConnection
{
    public const int FIRST_PAGE = 1;

    private static ServerConnection _instance;

    // Next page of each subranking, by filter, team and rankingID
    private Dictionary<string, int> _nextPage = new Dictionary<string, int>();

    /// <summary>
    /// Nothing in this class sets these flags; every answer and every error clears both of them
    /// together through EndLoading.
    /// </summary>
    public bool IsDownloading { get; set; }
    public bool IsUploading { get; set; }

    public static ServerConnection getInstance()
    {
        if (_instance == null)
        {
            _instance = new ServerConnection();
        }
        return _instance;
    }

    // The request scripts destroy their object when they end
    private static T NewRequest<T>() where T : Request, new()
    {
        // Every call makes its own GameObject named RequestObject, so two requests in flight never
        // share a component.
        return new GameObject("RequestObject").AddComponent<T>();
    }

    public void GetProfile(string _facebookID)
    {
        RequestProfile request = NewRequest<RequestProfile>();
        request.init(_facebookID);
        request.Call();
    }

    public void RegisterProfile(string _facebookID, string _nickname, int _teamID)
    {
        RequestProfile request = NewRequest<RequestProfile>();
        request.initWithRegisterData(_facebookID, _nickname, _teamID);
        request.Call();
    }

    public void UpdateProfile(string _facebookID, string _nickname, int _teamID)
    {
        RequestProfile request = NewRequest<RequestProfile>();
        request.initWithUpdatedData(_facebookID, _nickname, _teamID);
        request.Call();
    }

    public void GameFinished(string _facebookID, int _throws2points, int _scored2points, int _throws3points, int _scored3points, bool _marker)
    {
        // The last known position is read when the game ends and is sent along with that game's
        // throw counts.
        LocationInfo location = Input.location.lastData;
        RequestGameFinished request = NewRequest<RequestGameFinished>();
        request.init(_facebookID, location.latitude, location.longitude, _throws2points, _scored2points, _throws3points, _scored3points, _marker);
        request.Call();
    }

    public void Ranquings(RankingFilter _filter)
    {
        RequestRankings request = NewRequest<RequestRankings>();
        request.init(_filter);
        request.Call();
    }

    public void Ranquings(RankingFilter _filter, string _facebookID)
    {
        RequestRankings request = NewRequest<RequestRankings>();
        request.init(_filter, _facebookID);
        request.Call();
    }

    public void Ranquings(RankingFilter _filter, int _team)
    {
        RequestRankings request = NewRequest<RequestRankings>();
        request.init(_filter, _team);
        request.Call();
    }

    public void Ranquings(RankingFilter _filter, int _team, string _facebookID)
    {
        RequestRankings request = NewRequest<RequestRankings>();
        request.init(_filter, _team, _facebookID);
        request.Call();
    }

    /// <summary>
    /// Asks for the next page of a subranking (team -1: no team)
    /// </summary>
    public void Subranking(RankingFilter _filter, int _team, string _rankingID)
    {
        RequestRanking request = NewRequest<RequestRanking>();
        // The page is only read here; it advances when the answer arrives in DataReceived. Two
        // calls made before an answer arrives therefore ask for the same page.
        int page = NextPage(_filter, _team, _rankingID);
        // Team -1 selects the init overload without a team, but the page key still carries -1, so
        // ClearSubranking must be given -1 too.
        if (_team == -1)
        {
            request.init(_filter, _rankingID, page);
        }
        else
        {
            request.init(_filter, _team, _rankingID, page);
        }
        request.Call();
    }

    public void ClearSubranking(RankingFilter _filter, int _team, string _rankingID)
    {
        _nextPage.Remove(SubrankingKey(_filter, _team, _rankingID));
    }

    private static string SubrankingKey(RankingFilter _filter, int _team, string _rankingID)
    {
        // The filter's enum name, the team and the ranking ID are joined by slashes; for example,
        // team -1 and ID general give "<filter>/-1/general".
        return _filter + "/" + _team + "/" + _rankingID;
    }

    private int NextPage(RankingFilter _filter, int _team, string _rankingID)
    {
        int page;
        // A key that has not been seen, including one just removed by ClearSubranking, gives
        // FIRST_PAGE, which is 1.
        return _nextPage.TryGetValue(SubrankingKey(_filter, _team, _rankingID), out page) ? page : FIRST_PAGE;
    }

    private void EndLoading()
    {
        IsDownloading = false;
        IsUploading = false;
    }

    public void DataReceived(ServerEventProfileData _event)
    {
        EndLoading();
        ModelData modelData = ModelData.getInstance();
        MenuController menu = MenuController.getInstance();

        // Without a profile the register screen is pushed and the model's previous Profile is left
        // in place.
        if (_event.profile == null)
        {
            menu.PushScreen(MenuMode.MENU_REGISTER);
            return;
        }

        modelData.Profile = _event.profile;
        // After registering, ChangeScreen pops the register screen and pushes the profile screen,
        // so Back skips registration. After editing, the app returns to the screen below. In both
        // cases the team selection is cleared; any other screen gets the profile pushed on top of
        // it.
        if (menu.CurrentScreen() == MenuMode.MENU_REGISTER)
        {
            menu.ChangeScreen(MenuMode.MENU_PROFILE);
            modelData.TeamSelected = null;
        }
        else if (menu.CurrentScreen() == MenuMode.MENU_EDIT_PROFILE)
        {
            menu.PopScreen();
            modelData.TeamSelected = null;
        }
        else
        {
            menu.PushScreen(MenuMode.MENU_PROFILE);
        }
    }

    public void DataReceived(ServerEventRanquings _event)
    {
        EndLoading();
        ModelData.getInstance().setRankingData(_event.filter, _event.team, _event.ranquingData);

        MenuController menu = MenuController.getInstance();
        // This keeps a second copy of the ranking screen off the stack when another filter is
        // loaded while it is shown.
        if (menu.CurrentScreen() != MenuMode.MENU_RANKING_MAIN)
        {
            menu.PushScreen(MenuMode.MENU_RANKING_MAIN);
        }
    }

    public void DataReceived(ServerEventSubranquing _event)
    {
        EndLoading();
        ModelData modelData = ModelData.getInstance();
        modelData.setSubranking(_event.filter, _event.rankingID, _event.team, _event.playerData);
        // There is one flag for whichever subranking answered last.
        modelData.MoreResults = _event.moreResults;
        // For example, the first answer finds no entry, so NextPage gives 1 and 2 is stored; the
        // next Subranking call then asks for page 2. The key is built from the event's fields, so
        // it matches the request's key only if those fields are echoed back.
        _nextPage[SubrankingKey(_event.filter, _event.team, _event.rankingID)] = NextPage(_event.filter, _event.team, _event.rankingID) + 1;
    }

    public void DataReceived(ServerEventGameFinishedData _event)
    {
        // A finished game changes nothing here besides the loading flags.
        EndLoading();
    }

    public void treatError(Request _request)
    {
        treatError(_request.errorMessage);
    }

    public void treatError(string _message)
    {
        EndLoading();
        ModelData modelData = ModelData.getInstance();
        // The message is stored before IsShowingError is raised, so whatever shows the alert finds
        // its text already set.
        modelData.AlertMessage = _message;
        modelData.IsShowingError = true;
    }
}
