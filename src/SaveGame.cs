using System.Collections.Generic;

/// <summary>
/// The game's state, kept across scenes in statics. ButtonClick.Awake reads most of it back from
/// PlayerPrefs; the rest lives only while the game runs.
/// </summary>
public static class SaveGame
{
	public static int m_powerupsToUse = 5;
	public static int m_playersAmount = 1;
	public static int m_roundAmount = 1;
	public static int m_currentRound = 1;
	public static bool m_oneRound = true;
	public static bool m_morePlayers;
	public static bool gameStarted;
	public static int m_modeChoose;
	// The results recorded so far in a multi-player game: scores, or times in Targets Revenge.
	public static List<int> m_playerScore = new List<int>();
	public static List<float> m_playerTime = new List<float>();

	public static int mapChoose;
	public static int bowChoose;
	public static bool gameSite;
	public static bool disableAds;

	public static int m_bowUnlocked;
	public static int m_mapUnlocked;
	public static int m_targetHelper;
	public static int m_RushInTarget;
	public static int m_bullseye;
	public static int m_shootingRushInRow;
	public static int m_lazyArrowsInRow;
	public static int m_gamesCounter;

	public static int __XmlVersion;
	public static int __HowManyGames;
	public static int __AdsEvery;
	public static int __AdsCounter;

	public static void Map(int map)
	{
		mapChoose = map;
	}

	public static void Bow(int bow)
	{
		bowChoose = bow;
	}
}
