using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//This class is a singleton containing data from Model
public class ModelData
{
	/// <summary>
	/// Created lazily by getInstance and kept for the whole run.
	/// </summary>
	private static ModelData _instance;
	
	public static string BASE_URL = "http://rankings.example/rankings/rest/";
	
	//This defines the structure of Model and Data in the Model.
	//The variables could be updated directly (like public variables) but some Setters must be always applied.
	//I didn't use getters and setters for every variables, because they are less efficient than public variables and Unity performance is very important.
	//Only for some variables we need to control values changes and perform different actions, then we use getters and setters in those cases. 
	private ProfileData _profile;
	private GameData _currentGameData;
	private Dictionary<RankingFilter, Dictionary<int, RankingData[]>> m_rankingData = new Dictionary<RankingFilter, Dictionary<int, RankingData[]>>();
	private Dictionary<RankingFilter, Dictionary<int, Dictionary<string, SubRankingData>>> m_subRankingData = new Dictionary<RankingFilter, Dictionary<int, Dictionary<string, SubRankingData>>>();
	private bool _moreResults;
	/// <summary>
	/// Fixed sizes: Initialize fills all 18 teams and all 9 levels, and code indexing these arrays
	/// relies on every slot being set.
	/// </summary>
	private TeamData[] _teams = new TeamData[18];
	private TeamData _teamSelected; //Current team selected
	private LevelData[] _levels = new LevelData[9];
	private HighscoreData[] _highscores = new HighscoreData[10];
	/// <summary>
	/// Placeholder highscore with an empty name, score 0 and level 1.
	/// </summary>
	private HighscoreData _newHighscore = new HighscoreData(string.Empty,0,1);

	private bool _isUpperHoopCollided;
	private bool _isLowerHoopCollided;

	private bool _isTrainning; 
	private bool _isPlaying; 			//Is the game being played?
	private bool _ballThrown;
	private bool _triple;				//is palying a triple
	private bool _trackableFirstTimeFound;
	private bool _trackableFound;
	
	private bool _soundsEnabled = true;
	
	private bool _sound5Played;
	private bool _sound4Played;
	private bool _sound3Played;
	private bool _sound2Played;
	private bool _sound1Played;
	private bool _finalSoundPlayed;
	private bool _exitApp;										 

	private bool _levelChanged;
	private int _score;
	/// <summary>
	/// Timer and game time start at 24, the same values ResetScoreBoard restores.
	/// </summary>
	private int _timer = 24;
	private int _gameTime = 24;
	private int _level = 1;
	private float _startTime;
	private LevelData _currentLevelData;
	private bool _resetGame = true;

	private bool _canTimeCountDown;
	private float _fartherMinimumDistance;
	private float _fartherMinimumDistanceGame;
	private float _currentDistance;
	private float _minimumDistanceBlinkingTime;
	private float _blinkingTime = 0.25f;
	private bool _isMinimumDistanceBlinkOn = true;
	private float _alertBlinkingTime = 0.2f;
	private bool _isAlertBlinkingOn = true;

	private bool _settingUseMarker = true;
	private bool _askNoMarker = true;
	private bool _isGyroscope;

	private bool _isShowingError;
	
	private Vector3 _ballPosition;
	private Vector3 _basketPosition;
	
	private string _loadingMessage = string.Empty;
	private float _loadingTime;
	private float _timeout = 10f;
	
	private string _alertMessage = string.Empty;
	
	//Return instance from singleton
	public static ModelData getInstance()
	{
		// Initialize runs only on first creation, so the team and level tables are built once per
		// run unless Initialize is called again.
		if(_instance == null)
		{
			_instance = new ModelData();
			_instance.Initialize();
		}
		
		return _instance;
	}
	//Initializes the Model
	public void Initialize()
	{	
		//Teams data
		_teams[0] = new TeamData(1, "Real Madrid", "team1");
		// Each teamID is its array index plus one, so ids run from 1 to 18 and never collide with
		// the -1 global ranking key.
		_teams[1] = new TeamData(2, "FC Barcelona Regal", "team2");
		_teams[2] = new TeamData(3, "Caja Laboral", "team3");
		_teams[3] = new TeamData(4, "Valencia Basket", "team4");
		_teams[4] = new TeamData(5, "Iberostar Canarias", "team5");
		_teams[5] = new TeamData(6, "Lagun Aro GBC", "team6");
		_teams[6] = new TeamData(7, "Banca Cívica", "team7");
		_teams[7] = new TeamData(8, "Gescrap Bizkaia", "team8");
		_teams[8] = new TeamData(9, "CAI Zaragoza", "team9");
		_teams[9] = new TeamData(10, "Unicaja", "team10");
		_teams[10] = new TeamData(11, "Assignia Manresa", "team11");
		_teams[11] = new TeamData(12, "FIATC Mutua Joventut", "team12");
		_teams[12] = new TeamData(13, "Mad-Croc Fuenlabrada", "team13");
		_teams[13] = new TeamData(14, "Gran Canaria 2014", "team14");
		_teams[14] = new TeamData(15, "Blusens Monbus", "team15");
		_teams[15] = new TeamData(16, "UCAM Murcia", "team16");
		_teams[16] = new TeamData(17, "Asefa Estudiantes", "team17");
		_teams[17] = new TeamData(18, "Blancos de Rueda Valladolid", "team18");
		
		_teamSelected = null;
		
		//Levels data
		//score, extra time, minimum distance and gyroscopic distance
		_levels[0] = new LevelData(6, 24, 2.00f, 3.25f); 
		_levels[1] = new LevelData(16, 10, 3.00f, 3.66f);
		_levels[2] = new LevelData(28, 15, 3.00f, 4.00f);
		_levels[3] = new LevelData(40, 24, 4.00f, 4.25f);
		_levels[4] = new LevelData(52, 15, 4.00f, 4.75f);
		_levels[5] = new LevelData(64, 10, 5.00f, 5.25f);
		_levels[6] = new LevelData(72, 15, 5.00f, 5.75f);
		_levels[7] = new LevelData(84, 15, 6.25f, 6.27f);
		_levels[8] = new LevelData(100, 24, 6.25f, 6.5f); 

		// The game starts on the first level entry; ResetScoreBoard restores the same entry.
		_currentLevelData = _levels[0];
		
		//Current data
		_currentGameData = new GameData (0, 0, 0, 0);		
	}
	
	/// <summary>
	/// A stored "Use Marker" key means the choice was already made, so the marker question is not
	/// asked again. With no key, marker mode is on and the question is pending. A missing sounds
	/// key leaves the current value, which is true by default.
	/// </summary>
	public void LoadSettings()
	{
		// get settings
		if(PlayerPrefs.HasKey("Use Marker"))
		{
			// Any nonzero stored value reads as true, matching the 1 or 0 the setters write.
			_settingUseMarker = (PlayerPrefs.GetInt("Use Marker") == 0) ? false : true;
			_askNoMarker = false;
		}
		else
		{
			_settingUseMarker = true;
			_askNoMarker = true;
		}
		if(PlayerPrefs.HasKey("Sounds Enabled"))
			_soundsEnabled = (PlayerPrefs.GetInt("Sounds Enabled") == 0) ? false : true;
	}
	
	public ProfileData Profile
	{
		get
		{
			return _profile;
		}
		set
		{
			if (Profile != value)
			{
				_profile = value;
			}
		}
	}
	
	//this implements the Getter and Setter of CurrentGameData
	public GameData CurrentGameData
	{
		get
		{
			return _currentGameData;
		}
		set
		{
			if (_currentGameData != value) 
			{
				_currentGameData = value;
			}
		}
	}
	
	//this implements the Getter and Setter of Teams
	public TeamData TeamSelected
	{
		get
		{
			return _teamSelected;
		}
		set
		{
			if (_teamSelected != value) 
			{
				_teamSelected = value;
			}
		}
	}
	
	//this implements the Getter of Highscores
	public HighscoreData[] Highscores
	{
		get
		{
			return _highscores;
		}
	}
	
	//this implements the Getter of Levels
	public LevelData[] Levels
	{
		get
		{
			return _levels;
		}
	}
	
	//this implements the Getter of Team List
	public TeamData[] Teams
	{
		get
		{
			return _teams;
		}
	}
	
	public RankingData[] getRankingData(RankingFilter filter)
	{
		return getRankingData(filter, -1);
	}
	/// <summary>
	/// Team -1 is the key for the ranking across all teams. Returns null when nothing is cached for
	/// the filter and team pair.
	/// </summary>
	public RankingData[] getRankingData(RankingFilter filter, int team)
	{
		if(m_rankingData.ContainsKey(filter) && m_rankingData[filter].ContainsKey(team))
		{
			return m_rankingData[filter][team];
		}
		return null;
	}
	/// <summary>
	/// Null data removes the entry. A null for a filter never cached does nothing and creates no
	/// inner dictionary. Non-null data replaces any cached array.
	/// </summary>
	public void setRankingData(RankingFilter filter, int team, RankingData[] data)
	{
		if(m_rankingData.ContainsKey(filter))
		{
			if(data != null)
			{
				m_rankingData[filter][team] = data;
			}
			else
			{
				m_rankingData[filter].Remove(team);
			}
		}
		else if(data != null)
		{
			m_rankingData[filter] = new Dictionary<int, RankingData[]>();
			m_rankingData[filter][team] = data;
		}
	}
	
	public SubRankingData getSubranking(RankingFilter _filter, string rankingID)
	{
		return getSubranking(_filter, -1, rankingID);
	}
	/// <summary>
	/// Three-level lookup: filter, then team, then ranking id. Returns null if any level is
	/// missing.
	/// </summary>
	public SubRankingData getSubranking(RankingFilter _filter, int _team, string rankingID)
	{
		if(m_subRankingData.ContainsKey(_filter))
		{
			Dictionary<int, Dictionary<string, SubRankingData>> teamSubrankings = m_subRankingData[_filter];
			if(teamSubrankings.ContainsKey(_team))
			{
				Dictionary<string, SubRankingData> subrankings = teamSubrankings[_team];
				if(subrankings.ContainsKey(rankingID))
				{
					return subrankings[rankingID];
				}
			}
		}
		return null;
	}
	/// <summary>
	/// The argument order (ranking id before team) differs from getSubranking. An existing entry is
	/// merged through addPlayers rather than replaced. Null data removes only the ranking id entry,
	/// leaving the team and filter dictionaries in place even when empty. Missing levels are
	/// created only for non-null data.
	/// </summary>
	public void setSubranking(RankingFilter _filter, string _rankingID, int _team, PlayerData[] _playerData)
	{
		if(m_subRankingData.ContainsKey(_filter))
		{
			Dictionary<int, Dictionary<string, SubRankingData>> teamSubrankings = m_subRankingData[_filter];
			if(teamSubrankings.ContainsKey(_team))
			{
				Dictionary<string, SubRankingData> subrankings = teamSubrankings[_team];
				if(subrankings.ContainsKey(_rankingID))
				{
					if(_playerData != null)
					{
						SubRankingData subranking = subrankings[_rankingID];
						subranking.addPlayers(_playerData);
					}
					else
					{
						subrankings.Remove(_rankingID);
					}
				}
				else if(_playerData != null)
				{
					SubRankingData subranking = new SubRankingData(_filter, _playerData, _rankingID);
					subrankings[_rankingID] = subranking;
				}
			}
			else if(_playerData != null)
			{
				Dictionary<string, SubRankingData> subrankings = new Dictionary<string, SubRankingData>();
				teamSubrankings[_team] = subrankings;
				SubRankingData subranking = new SubRankingData(_filter, _playerData, _rankingID);
				subrankings[_rankingID] = subranking;
			}
		}
		else if(_playerData != null)
		{
			Dictionary<int, Dictionary<string, SubRankingData>> teamSubrankings = new Dictionary<int, Dictionary<string, SubRankingData>>();
			m_subRankingData[_filter] = teamSubrankings;
			Dictionary<string, SubRankingData> subrankings = new Dictionary<string, SubRankingData>();
			teamSubrankings[_team] = subrankings;
			SubRankingData subranking = new SubRankingData(_filter, _playerData, _rankingID);
			subrankings[_rankingID] = subranking;
		}
	}
	
	//this implements the Getter and Setter of MoreResults
	public bool MoreResults
	{
		get
		{
			return _moreResults;
		}
		set
		{
			if (_moreResults != value) 
			{
				_moreResults = value;
			}
		}
	}
	
	//this implements the Getter and Setter of IsUpperHoopCollided
	public bool IsUpperHoopCollided
	{
		get
		{
			return _isUpperHoopCollided;
		}
		set
		{
			if (_isUpperHoopCollided != value) 
			{
				_isUpperHoopCollided = value;
			}
		}
	}
	
	//this implements the Getter and Setter of IsLowerHoopCollided
	public bool IsLowerHoopCollided
	{
		get
		{
			return _isLowerHoopCollided;
		}
		set
		{
			if (_isLowerHoopCollided != value) 
			{
				_isLowerHoopCollided = value;
			}
		}
	}
	
	public bool IsGyroscope
	{
		get
		{
			return _isGyroscope;
		}
		set
		{
			if (_isGyroscope != value) 
			{
				_isGyroscope = value;
			}
		}
	}
	
	//this implements the Getter and Setter of SettingUseMarker
	public bool SettingUseMarker
	{
		get
		{
			return _settingUseMarker;
		}
		// PlayerPrefs is written only on an actual change, so assigning the same value every frame
		// causes no write.
		set
		{
			if (_settingUseMarker != value) 
			{
				_settingUseMarker = value;
				PlayerPrefs.SetInt("Use Marker", _settingUseMarker ? 1 : 0);
			}
		}
	}
	
	//this implements the Getter and Setter of AskNoMarker
	public bool AskNoMarker
	{
		get
		{
			return _askNoMarker;
		}
		set
		{
			// Writes the "Use Marker" key rather than a key of its own. Creating that key is what
			// makes LoadSettings skip the marker question on the next launch.
			if (_askNoMarker != value) 
			{
				_askNoMarker = value;
				PlayerPrefs.SetInt("Use Marker", _settingUseMarker ? 1 : 0);
			}
		}
	}
	
	//this implements the Getter and Setter of IsShowingError
	public bool IsShowingError
	{
		get
		{
			return _isShowingError;
		}
		set
		{
			if (_isShowingError != value) 
			{
				_isShowingError = value;
			}
		}
	}
	
	//this implements the Getter and Setter of IsTrainning
	public bool IsTrainning
	{
		get
		{
			return _isTrainning;
		}
		set
		{
			if (_isTrainning != value) 
			{
				_isTrainning = value;
			}
		}
	}
	
	//this implements the Getter and Setter of IsPlaying
	public bool IsPlaying
	{
		get
		{
			return _isPlaying;
		}
		set
		{
			if (_isPlaying != value) 
			{
				_isPlaying = value;
			}
		}
	}	
	
	//this implements the Getter and Setter of IsBallThrown
	public bool IsBallThrown
	{
		get
		{
			return _ballThrown;
		}
		set
		{
			if (_ballThrown != value) 
			{
				_ballThrown = value;
			}
		}
	}	
	
	//this implements the Getter and Setter of Triple
	public bool Triple
	{
		get
		{
			return _triple;
		}
		set
		{
			if (_triple != value) 
			{
				_triple = value;
			}
		}
	}	
	
	//this implements the Getter and Setter of LevelChanged
	public bool LevelChanged
	{
		get
		{
			return _levelChanged;
		}
		set
		{
			if (_levelChanged != value) 
			{
				_levelChanged = value;
			}
		}
	}	
	
	//this implements the Getter and Setter of ExitApp
	public bool ExitApp
	{
		get
		{
			return _exitApp;
		}
		set
		{
			if (_exitApp != value) 
			{
				_exitApp = value;
			}
		}
	}	
	
	//this implements the Getter and Setter of TrackableFound
	public bool TrackableFound
	{
		// Always true in gyroscope mode; the setter stores only the marker tracking flag.
		get
		{
			return _trackableFound || _isGyroscope;
		}
		set
		{
			if (_trackableFound != value) 
			{
				_trackableFound = value;
			}
		}
	}

	//this implements the Getter and Setter of TrackableFirsTimeFound
	public bool TrackableFirsTimeFound
	{
		get
		{
			return _trackableFirstTimeFound;
		}
		set
		{
			if (_trackableFirstTimeFound != value) 
			{
				_trackableFirstTimeFound = value;
			}
		}
	}	
	
	//this implements the Getter and Setter of Sound5Played
	public bool Sound5Played
	{
		get
		{
			return _sound5Played;
		}
		set
		{
			if (_sound5Played != value) 
			{
				_sound5Played = value;
			}
		}
	}	
	
	//this implements the Getter and Setter of Sound4Played
	public bool Sound4Played
	{
		get
		{
			return _sound4Played;
		}
		set
		{
			if (_sound4Played != value) 
			{
				_sound4Played = value;
			}
		}
	}	
	
	//this implements the Getter and Setter of Sound3Played
	public bool Sound3Played
	{
		get
		{
			return _sound3Played;
		}
		set
		{
			if (_sound3Played != value) 
			{
				_sound3Played = value;
			}
		}
	}	
	
	//this implements the Getter and Setter of Sound2Played
	public bool Sound2Played
	{
		get
		{
			return _sound2Played;
		}
		set
		{
			if (_sound2Played != value) 
			{
				_sound2Played = value;
			}
		}
	}	
	
	//this implements the Getter and Setter of Sound1Played
	public bool Sound1Played
	{
		get
		{
			return _sound1Played;
		}
		set
		{
			if (_sound1Played != value) 
			{
				_sound1Played = value;
			}
		}
	}			
	
	//this implements the Getter and Setter of FinalSoundPlayed
	public bool FinalSoundPlayed
	{
		get
		{
			return _finalSoundPlayed;
		}
		set
		{
			if (_finalSoundPlayed != value) 
			{
				_finalSoundPlayed = value;
			}
		}
	}
	
	//this implements the Getter and Setter of SoundsEnabled
	public bool SoundsEnabled
	{
		get
		{
			return _soundsEnabled;
		}
		set
		{
			if (_soundsEnabled != value) 
			{
				_soundsEnabled = value;
				PlayerPrefs.SetInt("Sounds Enabled", _soundsEnabled ? 1 : 0);
			}
		}
	}
	
	//this implements the Getter and Setter of Score
	public int Score
	{
		get 
		{
			return _score;
		}
		set 
		{
			if (_score != value) 
			{
				_score = value;
			}
		}	
	}						
	
	//this implements the Getter and Setter of Timer
	public int Timer
	{
		get 
		{
			return _timer;
		}
		set 
		{
			if (_timer != value) 
			{
				_timer = value;
			}
		}	
	}						
	
	//this implements the Getter and Setter of GameTime
	public int GameTime
	{
		get 
		{
			return _gameTime;
		}
		set 
		{
			if (_gameTime != value) 
			{
				_gameTime = value;
			}
		}	
	}	
	
	//this implements the Getter and Setter of StartTime
	public float StartTime
	{
		get 
		{
			return _startTime;
		}
		set 
		{
			if (_startTime != value) 
			{
				_startTime = value;
			}
		}	
	}						
	
	//this implements the Getter and Setter of Level
	public int Level
	{
		get 
		{
			return _level;
		}
		set 
		{
			if (_level != value) 
			{
				_level = value;
			}
		}	
	}	
	
	//this implements the Getter and Setter of CurrentLevelData
	public LevelData CurrentLevelData
	{
		get
		{
			return _currentLevelData;
		}
		set
		{
			if (_currentLevelData != value) 
			{
				_currentLevelData = value;
			}
		}
	}
	
	/// <summary>
	/// Level is 1-based. From level 2 upward this returns the previous entry (level 3 gives
	/// _levels[1], 3.00); level 1 returns its own 2.00. Level must stay within 1 to 9.
	/// </summary>
	public float GetMinDistancePreviousLevel()
	{
		if(_level > 1)
			return _levels[_level - 2].MinimumDistance;
		return _levels[_level - 1].MinimumDistance;
	}
	
	//this implements the Getter and Setter of CurrentDistance
	public float CurrentDistance
	{
		get 
		{
			return _currentDistance;
		}
		set 
		{
			if (_currentDistance != value) 
			{
				_currentDistance = value;
			}
		}	
	}	
	
	//this implements the Getter and Setter of NewHighscore
	public HighscoreData NewHighscore
	{
		get
		{
			return _newHighscore;
		}
		set
		{
			if (_newHighscore != value) 
			{
				_newHighscore = value;
			}
		}
	}

	
	//this implements the Getter and Setter of CanTimeCountDown
	public bool CanTimeCountDown
	{
		get 
		{
			return _canTimeCountDown;
		}
		set 
		{
			if (value != _canTimeCountDown) 
			{
				_canTimeCountDown = value;
			}
		}	
	}		
	
	//this implements the Getter and Setter of FartherMinimumDistance
	public float FartherMinimumDistance
	{
		get 
		{
			return _fartherMinimumDistance;
		}
		set 
		{
			if (value != _fartherMinimumDistance) 
			{
				_fartherMinimumDistance = value;
			}
		}	
	}		

	//this implements the Getter and Setter of FartherMinimumDistanceGame
	public float FartherMinimumDistanceGame
	{
		get 
		{
			return _fartherMinimumDistanceGame;
		}
		set 
		{
			if (value != _fartherMinimumDistanceGame) 
			{
				_fartherMinimumDistanceGame = value;
			}
		}	
	}				

	//this implements the Getter and Setter of MinimumDistanceBlinkingTime
	public float MinimumDistanceBlinkingTime
	{
		get 
		{
			return _minimumDistanceBlinkingTime;
		}
		set 
		{
			if (value != _minimumDistanceBlinkingTime) 
			{
				_minimumDistanceBlinkingTime = value;
			}
		}	
	}	
	
	//this implements the Getter and Setter of BlinkingTime
	public float BlinkingTime
	{
		get 
		{
			return _blinkingTime;
		}
		set 
		{
			if (value != _blinkingTime) 
			{
				_blinkingTime = value;
			}
		}	
	}	
	
	//this implements the Getter and Setter of IsMinimumDistanceBlinkOn
	public bool IsMinimumDistanceBlinkOn
	{
		get 
		{
			return _isMinimumDistanceBlinkOn;
		}
		set 
		{
			if (value != _isMinimumDistanceBlinkOn) 
			{
				_isMinimumDistanceBlinkOn = value;
			}
		}	
	}	
	
	//this implements the Getter and Setter of AlertBlinkingTime
	public float AlertBlinkingTime
	{
		get 
		{
			return _alertBlinkingTime;
		}
		set 
		{
			if (value != _alertBlinkingTime) 
			{
				_alertBlinkingTime = value;
			}
		}	
	}		
	
	//this implements the Getter and Setter of IsAlertBlinkingOn
	public bool IsAlertBlinkingOn
	{
		get 
		{
			return _isAlertBlinkingOn;
		}
		set 
		{
			if (value != _isAlertBlinkingOn) 
			{
				_isAlertBlinkingOn = value;
			}
		}	
	}	
	
	//this implements the Getter and Setter of BallPosition
	public Vector3 BallPosition
	{
		get 
		{
			return _ballPosition;
		}
		set 
		{
			if (value != _ballPosition) 
			{
				_ballPosition = value;
			}
		}	
	}		
	
	//this implements the Getter and Setter of BasketPosition
	public Vector3 BasketPosition
	{
		get 
		{
			return _basketPosition;
		}
		set 
		{
			if (value != _basketPosition) 
			{
				_basketPosition = value;
			}
		}	
	}	

	//this implements the Getter and Setter of ResetGame
	public bool ResetGame
	{
		get 
		{
			return _resetGame;
		}
		set 
		{
			if (value != _resetGame) 
			{
				_resetGame = value;
			}
		}	
	}	
	
	//this implements the Getter and Setter of LoadingMessage
	public string LoadingMessage
	{
		get 
		{
			return _loadingMessage;
		}
		set 
		{
			if (value != _loadingMessage) 
			{
				_loadingMessage = value;
			}
		}	
	}	
	
	//this implements the Getter and Setter of LoadingTime
	public float LoadingTime
	{
		get 
		{
			return _loadingTime;
		}
		set 
		{
			if (value != _loadingTime) 
			{
				_loadingTime = value;
			}
		}	
	}	
	
	//this implements the Getter and Setter of Timeout
	public float Timeout
	{
		get 
		{
			return _timeout;
		}
		set 
		{
			if (value != _timeout) 
			{
				_timeout = value;
			}
		}	
	}	
	
	//this implements the Getter and Setter of AlertMessage
	public string AlertMessage
	{
		get 
		{
			return _alertMessage;
		}
		set 
		{
			if (value != _alertMessage) 
			{
				_alertMessage = value;
			}
		}	
	}	

	/// <summary>
	/// Picks one decimal digit: units if areUnits, otherwise tens if areTens, otherwise hundreds.
	/// The offset is digit/20 + 0.05, so 0 gives 0.05 and 9 gives 0.5. For 347 with areTens the
	/// digit is 4 and the offset 0.25. Values above 999 lose their thousands, and negative values
	/// give negative digits under the C# remainder, so -7 as units gives -0.3.
	/// </summary>
	public float GetTextureOffsetValue(int unitsValue, bool areTens, bool areUnits)
	{
		int hundredsValue = unitsValue/100;
		int tensValue = unitsValue/10;
		int showValue = 0;
		float offsetValue = 0;

		if(areUnits)
			showValue = unitsValue%10;
		else
		{
			if(areTens)
				showValue = tensValue%10;
			else
				showValue = hundredsValue%10;
		}

		//Calc position in texture
		offsetValue = showValue/20f + 0.05f;

		return offsetValue;
	}

	/// <summary>
	/// Writes fields directly, bypassing the setters. GameData counters are zeroed on the existing
	/// object, so anyone holding CurrentGameData sees the reset. IsTrainning, TrackableFound and
	/// the marker settings are left untouched.
	/// </summary>
	public void ResetScoreBoard()
	{
		_timer = 24;
		_score = 0;
		_level = 1;
		_gameTime = 24;
		_startTime = 0;
		_currentLevelData = _levels[0];
		ResetSounds();
		_ballThrown = false;
		_canTimeCountDown = false;
		_fartherMinimumDistance = 0;
		_fartherMinimumDistanceGame = 0;
		_minimumDistanceBlinkingTime = 0;
		_blinkingTime = 0.25f;
		_isMinimumDistanceBlinkOn = true;
		_resetGame = true;
		_currentGameData.scored2points = 0;
		_currentGameData.throws2points = 0;
		_currentGameData.scored3points = 0;
		_currentGameData.throws3points = 0;
	}
	
	public void ResetSounds()
	{
		_sound5Played = false;
		_sound4Played = false;
		_sound3Played = false;
		_sound2Played = false;
		_sound1Played = false;
		_finalSoundPlayed = false;
	}
}

public class PlayerData
{
	public PlayerData(string _name, string _facebookID, int _teamID, int _rankingPos, int _score, bool _isRookie)
	{
		name = _name;
		rankingPos = _rankingPos;
		teamID = _teamID;
		score = _score;
		isRookie = _isRookie;
		facebookID = _facebookID;
	}
	
	//name and rankingPos must be always different from null
	
	public string name { get; set; }
	public string facebookID { get; set; }
	public int teamID { get; set; } //Default equals 0
	public int rankingPos { get; set; } //Default equals 0
	public int score { get; set; } //Default equals 0
	public bool isRookie { get; set; } //Default equals false
}

public class TeamData
{
	public TeamData(int _teamID, string _name, string _badge)
	{
		teamID = _teamID;
		name = _name;
		badge = _badge;
	}
	
	//name, badge and teamID must be always different from null
	
	public int teamID { get; set; }
	public string name { get; set; }
	public string badge { get; set; }
}

/// <summary>
/// Base for ranking lists. Players are kept sorted ascending by rankingPos, which findPosition
/// depends on.
/// </summary>
public abstract class BaseRankingData
{
	public BaseRankingData(PlayerData[] _players, string _rankingID)
	{
		// The caller's array is stored, not copied, so the sort below reorders it in place. A null
		// array throws in the sort.
		players = _players;
		rankingID = _rankingID;
		sortPlayerData();
	}
	
	public PlayerData[] players { get; set; }
	public string rankingID { get; set; }
	
	/// <summary>
	/// Bidirectional bubble sort, ascending by rankingPos. Only strictly larger neighbours swap, so
	/// equal positions keep their order. The loop ends after a forward pass with no swap.
	/// </summary>
	protected void sortPlayerData()
	{
		PlayerData[] data = players;
		PlayerData aux;
		bool changed;
		do
		{
			changed = false;
			for (int i=0; i<data.Length-1; i++)
				if(data[i].rankingPos > data[i+1].rankingPos)
				{
					aux = data[i];
					data[i] = data[i+1];
					data[i+1] = aux;
					changed = true;
				}
			
			if(changed)
			{
				// The backward pass stops before index 0; the next forward pass covers that pair.
				for (int i=data.Length-2; i>0; i--)
					if(data[i].rankingPos > data[i+1].rankingPos)
				{
					aux = data[i];
					data[i] = data[i+1];
					data[i+1] = aux;
					changed = true;
				}
			}
		} while(changed);
	}
	
	/// <summary>
	/// Binary search for an index whose rankingPos equals position, which requires the sorted
	/// order. Returns -1 when the position is absent or players is empty; with duplicates, any
	/// matching index. For positions 1, 2, 3, 5 and position 5: mid 2 holds 3, so low becomes 2;
	/// mid 3 holds 5, so 3 is returned.
	/// </summary>
	public int findPosition(int position)
	{
		int low = 0;
		int high = players.Length;
		while(high-low > 1)
		{
			int mid = low + (high - low) / 2;
			int cur = players[mid].rankingPos;
			if(cur == position)
				return mid;
			
			if(cur > position)
				high = mid;
			else
				low = mid;
		}
		// The loop stops with one or two candidates left, so both ends are checked here.
		if(low < players.Length && players[low].rankingPos == position)
			return low;
		if(high < players.Length && players[high].rankingPos == position)
			return high;
		return -1;
	}
}

public class SubRankingData: BaseRankingData
{
	public SubRankingData(RankingFilter _filter, PlayerData[] _players, string _rankingID): base(_players, _rankingID)
	{
		filter = _filter;
	}
	
	public RankingFilter filter { get; set; }
	
	/// <summary>
	/// Merges a page of players. An incoming player whose rankingPos already exists overwrites that
	/// slot; the rest are appended and the list is sorted again. The caller's array is changed:
	/// merged entries are set to null. Incoming players that share a new position with each other
	/// are all appended.
	/// </summary>
	public void addPlayers(PlayerData[] _players)
	{
		int count = players.Length;
		for(int i=0;i<_players.Length;i++)
		{
			// During this loop, findPosition searches only the entries that were present before
			// the call.
			int idx = findPosition(_players[i].rankingPos);
			if( idx != -1)
			{
				players[idx] = _players[i];
				_players[i] = null;
			}
			else
			{
				count++;
			}
		}
		// The size is the old length plus the incoming players that matched no existing position.
		PlayerData[] data = new PlayerData[count];
		for(int i=0;i<players.Length;i++)
		{
			data[i] = players[i];
		}
		int pos = players.Length;
		for(int i=0;i<_players.Length;i++)
		{
			if(_players[i] != null)
			{
				data[pos] = _players[i];
				pos++;
			}
		}
		players = data;
		sortPlayerData();
	}
}

public class RankingData: BaseRankingData
{
	public RankingData(string _name, PlayerData[] _players, string _rankingID): base(_players, _rankingID)
	{
		name = _name;
	}
	
	public string name { get; set; }
}

//This class contains profile data
public class ProfileData
{
	public int teamID;
	public int throws2points;
	public int scored2points;
	public int throws3points;
	public int scored3points;
	public float rate2Scores;
	public float rate3Scores;
	public int numGames;
	public int numGamesNoMarker;
	public string nickname;
	public string facebookID;
}

//This class contains data related to the current game (points shot)
public class GameData
{
	public GameData (int _throws2points, int _scored2points, int _throws3points, int _scored3points)
	{
		throws2points = _throws2points;
		scored2points = _scored2points;
		throws3points = _throws3points;
		scored3points = _scored3points;
	}
	
	public int throws2points { get; set; }
	public int scored2points { get; set; }
	public int throws3points { get; set; }
	public int scored3points { get; set; }
}

//This class contains information about one level
public class LevelData
{
	public LevelData(int score, int extraTime, float minimumDistance, float gyroscopicDistance)
	{
		Score = score;
		ExtraTime = extraTime;
		MinimumDistance = minimumDistance;
		GyroscopicDistance = gyroscopicDistance;
	}

	public int Score { get; set; }	
	public int ExtraTime { get; set; }		
	public float MinimumDistance { get; set; }			
	public float GyroscopicDistance { get; set; }	
}

//This class contains information about highscores
public class HighscoreData : IComparable
{
	public HighscoreData(string name, int score, int level)
	{
		Name = name;
		Score = score;
		Level = level;
	}
	
	public string Name { get; set; }	
	public int Score { get; set; }		
	public int Level { get; set; }		
	/// <summary>
	/// Orders ascending by score. obj must be a HighscoreData or the cast throws.
	/// </summary>
	public int CompareTo(object obj)
	{
		HighscoreData v = (HighscoreData)obj;
		return Score - v.Score;
    }
	
	public static IComparer SortByHighscore
    {
        get 
		{
			return new ScoreComparer();
		}
    }
}
