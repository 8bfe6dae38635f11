/*
 * Runs the main menu through NGUI panels, labels and buttons. Awake loads saved PlayerPrefs values
 * into the static SaveGame fields and caches labels. Start then uses SaveGame.gameStarted,
 * m_oneRound and m_morePlayers to pick the panel to show and to restore the mode. Click handlers
 * switch panels by toggling entries of panelsNumber and change mode, player count, rounds, map and
 * bow. Several handlers branch on UIButton.current.name, so one method can serve more than one
 * button. State passes between scenes only through SaveGame and PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class ButtonClick : MonoBehaviour {

	/// <summary>
	/// The values 0, 1 and 2 match the SaveGame.m_modeChoose codes that the mode buttons write.
	/// </summary>
	public enum GameModeTypes
	{
		LAZY_ARROWS,
		SHOOTING_RUSH,
		TARGETS_REVENGE
	}
	public GameModeTypes m_game_Mode;
	/// <summary>
	/// Indices 0 to 5 are used, so at least six panels are needed. Panel 0 is hidden when another
	/// panel opens and shown again by most back buttons.
	/// </summary>
	public GameObject[] panelsNumber;
	public GameObject playButton;
	public GameObject buyButton;
	public GameObject flurryAds;
	public GameObject _NumberOfRounds;
	public GameObject _NumberOfRoundsLabel;
	public GameObject _RoundsRightBtn;
	public GameObject _RoundsLeftBtn;
	/// <summary>
	/// Indexed by m_mapNumber, which ranges 0 to 3, so at least four sprites are needed. bowSprites
	/// is indexed 0 to 2.
	/// </summary>
	public Sprite[] mapSprites;
	public Sprite[] bowSprites;
	private SpriteRenderer m_mapSprite;
	private SpriteRenderer m_bowSprite;
	public SpriteRenderer m_lockedSprite;
	public SpriteRenderer m_lockedBowSpirte;
	public SHop m_shopscript;
	private UILabel m_buttonRushColor;
	private UILabel m_buttonArrowsColor;
	private UILabel m_playerLabel;
	private UILabel m_roundLabel;
	private UILabel m_arrowsLabel;
	private UILabel m_gamesLabel;
	private UILabel m_playerColorLabel;
	private UILabel m_roundAmountLabel;
	public Score __ScoreScript;
	/// <summary>
	/// The map and bow being browsed. They can differ from SaveGame.mapChoose and bowChoose until
	/// SaveGame.Map or Bow is called.
	/// </summary>
	public int m_mapNumber;
	public int m_bowNumber;
	/// <summary>
	/// HandClick always sets these two as opposites.
	/// </summary>
	public bool rightHand;
	public bool leftHand = true;

	void Start () 
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		m_buttonRushColor = GameObject.Find ("rushLabel").GetComponent<UILabel>();	
		m_buttonArrowsColor = GameObject.Find ("arrowsLabel").GetComponent<UILabel>();
		m_gamesLabel = GameObject.Find ("gamesLabel").GetComponent<UILabel> ();
		m_playerColorLabel = GameObject.Find ("playerLabel").GetComponent<UILabel> ();
		m_mapSprite = GameObject.Find ("mapTextures").GetComponent<SpriteRenderer> ();
		m_bowSprite = GameObject.Find ("bowTextures").GetComponent<SpriteRenderer> ();
		m_roundAmountLabel = GameObject.Find ("roundAmountLabel").GetComponent<UILabel> ();
		m_roundAmountLabel.text = "ROUND: " + SaveGame.m_currentRound.ToString ();
		// Shown again on every load. Only the multi-player branch below hides it.
		panelsNumber[4].transform.FindChild("backRoundButton").gameObject.SetActive(true);
		// A started game with a single round goes back to panel 3. Replaying the mode click
		// restores GameMode, but it also increments the ads counter. For mode 0, GameMode keeps
		// its serialized value.
		if(SaveGame.m_oneRound && SaveGame.gameStarted){
			for(int i=1; i < panelsNumber.Length; i++){
				NGUITools.SetActive(panelsNumber[i], false);
			}
			panelsNumber[0].SetActive(false);
			panelsNumber[3].SetActive(true);
			if (SaveGame.m_modeChoose == 1){
				OnRushButtonClick();
			}
			
			else if (SaveGame.m_modeChoose == 2){
				OnRevengeButtonClick();
			}
		}else{
			// On a fresh start every panel from index 1 up is closed, and panel 0 stays as the
			// scene set it.
			if(!SaveGame.gameStarted){
				for(int i=1; i < panelsNumber.Length; i++){
					NGUITools.SetActive(panelsNumber[i], false);
				}
			}else{
				for(int i=1; i < panelsNumber.Length; i++){
					NGUITools.SetActive(panelsNumber[i], false);
				}
				panelsNumber[0].SetActive(false);
				panelsNumber[3].SetActive(true);
				if (SaveGame.m_modeChoose == 1){
					OnRushButtonClick();
				}
				
				else if (SaveGame.m_modeChoose == 2){
					OnRevengeButtonClick();
				}
			}
			if (!SaveGame.m_morePlayers)
			{
				// The panels were already set above: closed on a fresh start, the settings panel
				// open in a started game.
				SaveGame.m_playersAmount = 1;
			}
			else{
				// With more players the menu jumps to the map and bow panel with its back button
				// hidden. It sets GameMode directly, so the ads counter does not change here.
				for(int i=1; i < panelsNumber.Length; i++){
					NGUITools.SetActive(panelsNumber[i], false);
				}
				panelsNumber[0].SetActive(false);
				panelsNumber[4].SetActive(true);
				panelsNumber[4].transform.FindChild("backRoundButton").gameObject.SetActive(false);
				m_mapSprite.sprite = mapSprites[SaveGame.mapChoose];
				m_bowSprite.sprite = bowSprites[SaveGame.bowChoose];
				if (SaveGame.m_modeChoose == 1){
					GameMode = GameModeTypes.SHOOTING_RUSH;
				}
				else if (SaveGame.m_modeChoose == 2) {
					GameMode = GameModeTypes.TARGETS_REVENGE;
				}
			}
		}

		// The count of results already recorded picks the next player. Revenge mode counts
		// m_playerTime and the other modes count m_playerScore. For example, one recorded score
		// gives a red "PLAYER: 2". A count of 0, or 4 or more, leaves the label unchanged.
		if(GameMode == GameModeTypes.TARGETS_REVENGE){
			if(SaveGame.m_playerTime.Count == 1){
				m_playerColorLabel.color = Color.red;
				m_playerColorLabel.text = "PLAYER: 2";
			}
			else if(SaveGame.m_playerTime.Count == 2){
				m_playerColorLabel.color = Color.green;
				m_playerColorLabel.text = "PLAYER: 3";
			}
			else if(SaveGame.m_playerTime.Count == 3){
				m_playerColorLabel.color = Color.magenta;
				m_playerColorLabel.text = "PLAYER: 4";
			}
		}else{
			if(SaveGame.m_playerScore.Count == 1){
				m_playerColorLabel.color = Color.red;
				m_playerColorLabel.text = "PLAYER: 2";
			}
			else if(SaveGame.m_playerScore.Count == 2){
				m_playerColorLabel.color = Color.green;
				m_playerColorLabel.text = "PLAYER: 3";
			}
			else if(SaveGame.m_playerScore.Count == 3){
				m_playerColorLabel.color = Color.magenta;
				m_playerColorLabel.text = "PLAYER: 4";
			}
		}
	}
	
	void Update () 
	{
		// Runs every frame. The round-count controls show only when there is more than one player.
		// If _NumberOfRounds is unassigned, the method returns before the games label and the
		// round flag are updated.
		if(SaveGame.m_playersAmount == 1)
		{
			if(_NumberOfRounds == null) return;
			_NumberOfRounds.SetActive(false);
			_RoundsLeftBtn.SetActive(false);
			_RoundsRightBtn.SetActive(false);
			_NumberOfRoundsLabel.SetActive(false);
		}
		else
		{
			if(_NumberOfRounds == null) return;
			_NumberOfRounds.SetActive(true);
			_RoundsLeftBtn.SetActive(true);
			_RoundsRightBtn.SetActive(true);
			_NumberOfRoundsLabel.SetActive(true);
		}
		m_gamesLabel.text = SaveGame.m_gamesCounter.ToString ();
		// Clears m_oneRound once the round amount leaves 1. The round buttons set it again when
		// the amount reaches 1.
		if (SaveGame.m_oneRound)
		{
			if(SaveGame.m_roundAmount != 1)
			{
				SaveGame.m_oneRound = false;
			}
		}
	}
	void Awake(){
		// Play Games becomes the active social platform before anything reports to it.
		PlayGamesPlatform.Activate();
		// Takes the saved value unless the current value is 5 and the saved one is 5 or lower. For
		// example, current 5 with saved 3 keeps 5, saved 7 gives 7, and current 2 takes the saved
		// value.
		if (SaveGame.m_powerupsToUse != 5 || PlayerPrefs.GetInt("powerupToUse") > 5 )
			SaveGame.m_powerupsToUse = PlayerPrefs.GetInt("powerupToUse");
		SaveGame.m_bowUnlocked = PlayerPrefs.GetInt("bowUnlocked");
		SaveGame.m_mapUnlocked = PlayerPrefs.GetInt("mapUnlocked");
		SaveGame.m_RushInTarget = PlayerPrefs.GetInt ("rushtarget");
		SaveGame.m_bullseye = PlayerPrefs.GetInt ("bullseye");
		SaveGame.m_shootingRushInRow = PlayerPrefs.GetInt ("shootingRushPlayed");
		SaveGame.m_lazyArrowsInRow = PlayerPrefs.GetInt ("lazyArrowsPlayed");
		SaveGame.m_gamesCounter = PlayerPrefs.GetInt ("gamesPlayed");
		SaveGame.mapChoose = PlayerPrefs.GetInt ("map");
		SaveGame.m_targetHelper = PlayerPrefs.GetInt ("targetHelper");
		SaveGame.bowChoose = PlayerPrefs.GetInt ("bowSkin");
		SaveGame.__XmlVersion = PlayerPrefs.GetInt("xmlVersion");
		
		// GetInt returns 0 for a missing key, so a 0 here leaves the SaveGame default in place.
		if(PlayerPrefs.GetInt("howmanyGames") != 0)
			SaveGame.__HowManyGames = PlayerPrefs.GetInt("howmanyGames");
		if(PlayerPrefs.GetInt("adsEveryGames") != 0)
			SaveGame.__AdsEvery = PlayerPrefs.GetInt ("adsEveryGames");
		
		if (PlayerPrefs.GetInt ("disableAds") == 1)
			SaveGame.disableAds = true;
		
		// A stored 1 hides the buy button. The same rule hides the flurryAds object below.
		if (PlayerPrefs.GetInt ("buyButton") == 1)
			buyButton.SetActive (false);
		
		if (PlayerPrefs.GetInt ("flurryAds") == 1)
			flurryAds.SetActive (false);

		if(PlayerPrefs.GetInt("adscount") != 0)
			SaveGame.__AdsCounter = PlayerPrefs.GetInt("adscount");
		Debug.Log("Ads counter: " + SaveGame.__AdsCounter);
		m_playerLabel = GameObject.Find ("playerNumberLabel").GetComponent<UILabel>();
		m_roundLabel = GameObject.Find ("roundsNumberLabel").GetComponent<UILabel>();
		m_roundAmountLabel = GameObject.Find ("roundAmountLabel").GetComponent<UILabel>();
		// Browsing starts from the saved map and bow.
		m_mapNumber = SaveGame.mapChoose;
		m_bowNumber = SaveGame.bowChoose;
		// Reset to false on each load to match the default leftHand = true.
		SaveGame.gameSite = false;
	}
	/// <summary>
	/// Applies the browsed map (0 to 3) and bow (0 to 2) through SaveGame. An index outside those
	/// ranges is skipped. The map key is written only when it differs from SaveGame.mapChoose, and
	/// the bow key is always written.
	/// </summary>
	public void StartArrows()
	{
		if(m_mapNumber == 1){
			SaveGame.Map(1);
		}else if(m_mapNumber == 2){
			SaveGame.Map(2);
		}else if(m_mapNumber == 3){
			SaveGame.Map(3);
		}else if(m_mapNumber == 0){
			SaveGame.Map(0);
		}
		if(m_bowNumber == 1){
			SaveGame.Bow(1);
		}else if(m_bowNumber == 2){
			SaveGame.Bow(2);
		}else if(m_bowNumber == 0){
			SaveGame.Bow(0);
		}
		if(SaveGame.mapChoose != PlayerPrefs.GetInt("map")){
			PlayerPrefs.SetInt("map", SaveGame.mapChoose);
		}
		PlayerPrefs.SetInt("bowSkin", SaveGame.bowChoose);
	}
	/// <summary>
	/// Every mode button increments the ads counter and saves it at once. It then opens panel 3 in
	/// place of panel 0 and records the mode in both GameMode and m_modeChoose (0 here).
	/// </summary>
	public void OnClickArrows()
	{
		SaveGame.__AdsCounter++;
		PlayerPrefs.SetInt("adscount", SaveGame.__AdsCounter);
		panelsNumber [3].SetActive (true);
		panelsNumber [0].SetActive (false);
		GameMode = GameModeTypes.LAZY_ARROWS;
		SaveGame.m_modeChoose = 0;
	}
	/// <summary>
	/// Same steps as OnClickArrows, with mode code 1.
	/// </summary>
	public void OnRushButtonClick()
	{
		SaveGame.__AdsCounter++;
		PlayerPrefs.SetInt("adscount", SaveGame.__AdsCounter);
		panelsNumber [3].SetActive (true);
		panelsNumber [0].SetActive (false);
		GameMode = GameModeTypes.SHOOTING_RUSH;
		SaveGame.m_modeChoose = 1;
	}
	/// <summary>
	/// Same steps as OnClickArrows, with mode code 2.
	/// </summary>
	public void OnRevengeButtonClick()
	{
		SaveGame.__AdsCounter++;
		PlayerPrefs.SetInt("adscount", SaveGame.__AdsCounter);
		panelsNumber [3].SetActive (true);
		panelsNumber [0].SetActive (false);
		GameMode = GameModeTypes.TARGETS_REVENGE;
		SaveGame.m_modeChoose = 2;
	}
	public GameModeTypes GameMode{
		get{return m_game_Mode;}
		set{m_game_Mode = value;}
	}
	public void ThrophyClick()
	{
		// Uses the platform that Awake activated.
		Social.ShowAchievementsUI ();
	}
	public void OnleaderboardsClick()
	{
		panelsNumber [0].SetActive (false);
		panelsNumber [2].SetActive (true);
	}
	/// <summary>
	/// "handButton" flips the hand, and gameSite true means right hand. "rhandButton" forces the
	/// right hand but leaves gameSite unchanged.
	/// </summary>
	public void HandClick(){
		if(UIButton.current.name == "handButton"){
			if(rightHand){
				rightHand = false;
				leftHand = true;
				SaveGame.gameSite = false;
			}else{
				rightHand = true;
				leftHand = false;
				SaveGame.gameSite = true;
			}
		}else if(UIButton.current.name == "rhandButton"){
			leftHand = false;
			rightHand = true;
		}
		Debug.Log("TAKA WARTOSC " + SaveGame.gameSite);
	}

	/// <summary>
	/// Right steps 3 back to 0 and left steps 0 back to 3. Any index above 0 shows the lock and
	/// hides Play while m_mapUnlocked is 0; otherwise the map is applied at once. For example, with
	/// the map at 3 and bow 1 locked, pressing right gives 0 and hides the lock, but Play stays
	/// hidden.
	/// </summary>
	public void MapChange(){
		if(UIButton.current.name == "rightPictureButton"){
			if(m_mapNumber < 3){
				m_mapNumber++;
				m_mapSprite.sprite = mapSprites[m_mapNumber];
				if(SaveGame.m_mapUnlocked == 0){
					m_lockedSprite.GetComponent<Renderer>().enabled = true;
					playButton.SetActive(false);
				}else{
					SaveGame.Map(m_mapNumber);
				}
			}else{
				m_mapNumber = 0;
				m_mapSprite.sprite = mapSprites[m_mapNumber];
				m_lockedSprite.GetComponent<Renderer>().enabled = false;
				if(SaveGame.m_bowUnlocked == 0 && m_bowNumber != 0){
					playButton.SetActive(false);
				}else{
					SaveGame.Map(m_mapNumber);
					playButton.SetActive(true);
				}
			}
		}else if(UIButton.current.name == "leftPictureButton"){
			if(m_mapNumber > 0){
				m_mapNumber--;
				m_mapSprite.sprite = mapSprites[m_mapNumber];
				if(SaveGame.m_mapUnlocked == 0){
					m_lockedSprite.GetComponent<Renderer>().enabled = true;
					playButton.SetActive(false);
				}else{
					SaveGame.Map(m_mapNumber);
				}
			}else{
				m_mapNumber = 3;
				m_mapSprite.sprite = mapSprites[m_mapNumber];
				if(SaveGame.m_mapUnlocked == 0){
					m_lockedSprite.GetComponent<Renderer>().enabled = true;
					playButton.SetActive(false);
				}else{
					SaveGame.Map(m_mapNumber);
				}
			}
			// Covers reaching 0 by decrement. Map 0 never needs unlocking, so Play depends only on
			// the bow.
			if(m_mapNumber == 0){
				m_lockedSprite.GetComponent<Renderer>().enabled = false;
				if(SaveGame.m_bowUnlocked == 0 && m_bowNumber != 0){
					playButton.SetActive(false);
				}else{
					playButton.SetActive(true);
				}
			}
		}
	}
	
	/// <summary>
	/// Works like MapChange with the range 0 to 2. The bow is not applied here; StartArrows does
	/// that.
	/// </summary>
	public void BowChange(){
		if(UIButton.current.name == "rightBowButton"){
			if(m_bowNumber < 2){
				m_bowNumber++;
				m_bowSprite.sprite = bowSprites[m_bowNumber];
				if(SaveGame.m_bowUnlocked == 0){
					m_lockedBowSpirte.GetComponent<Renderer>().enabled = true;
					playButton.SetActive(false);
				}
			}else{
				m_bowNumber = 0;
				m_bowSprite.sprite = bowSprites[m_bowNumber];
				m_lockedBowSpirte.GetComponent<Renderer>().enabled = false;
				if(SaveGame.m_mapUnlocked == 0 && m_mapNumber != 0){
					playButton.SetActive(false);
				}else{
					playButton.SetActive(true);
				}
			}
		}else if(UIButton.current.name == "leftBowButton"){
			if(m_bowNumber > 0){
				m_bowNumber--;
				m_bowSprite.sprite = bowSprites[m_bowNumber];
				if(SaveGame.m_bowUnlocked == 0){
					m_lockedBowSpirte.GetComponent<Renderer>().enabled = true;
					playButton.SetActive(false);
				}
			}else{
				m_bowNumber = 2;
				m_bowSprite.sprite = bowSprites[m_bowNumber];
				if(SaveGame.m_bowUnlocked == 0){
					m_lockedBowSpirte.GetComponent<Renderer>().enabled = true;
					playButton.SetActive(false);
				}
			}
			if(m_bowNumber == 0){
				m_lockedBowSpirte.GetComponent<Renderer>().enabled = false;
				if(SaveGame.m_mapUnlocked == 0 && m_mapNumber != 0){
					playButton.SetActive(false);
				}else{
					playButton.SetActive(true);
				}
			}
		}
	}

	public void RightButtonClick()
	{
		if (UIButton.current.name == "rightButton")
		{
			// The player count is capped at 4, and the label is looked up again on each press.
			if (SaveGame.m_playersAmount < 4)
				SaveGame.m_playersAmount ++;
			m_playerLabel = GameObject.Find ("playerNumberLabel").GetComponent<UILabel>();
			m_playerLabel.text = SaveGame.m_playersAmount.ToString();
		}
		else if (UIButton.current.name == "right2Button")
		{
			// A single player cannot raise the round count. The count is capped at 10.
			if(m_playerLabel.text == "1")
				return;
			if (SaveGame.m_roundAmount < 10)
				SaveGame.m_roundAmount ++;
			if (SaveGame.m_roundAmount == 1)
			{
				SaveGame.m_oneRound = true;
				Debug.Log(SaveGame.m_oneRound);
			}
			m_roundLabel = GameObject.Find ("roundsNumberLabel").GetComponent<UILabel>();
			m_roundLabel.text = SaveGame.m_roundAmount.ToString();
		}else if(UIButton.current.name == "nextSettingsButton"){
			panelsNumber[3].SetActive(false);
			panelsNumber[4].SetActive(true);
			// Going to the map and bow panel shows the saved map and bow, not the indices browsed
			// last, and the indices follow them so that Play applies what is shown.
			if(m_bowNumber > 0 && SaveGame.bowChoose == 0){
				// Hides the bow lock when the saved bow is the default but the browsed bow was
				// not.
				m_lockedBowSpirte.enabled = false;
				playButton.SetActive(true);
			}
			m_mapSprite.sprite = mapSprites[SaveGame.mapChoose];
			m_bowSprite.sprite = bowSprites[SaveGame.bowChoose];
			m_mapNumber = SaveGame.mapChoose;
			m_bowNumber = SaveGame.bowChoose;
		}
	}
	/// <summary>
	/// The player count has a floor of 1. The round count also has a floor of 1, and reaching 1
	/// sets m_oneRound.
	/// </summary>
	public void LeftButtonClick()
	{
		if (UIButton.current.name == "leftButton")
		{
			if (SaveGame.m_playersAmount > 1)
				SaveGame.m_playersAmount --;
			m_playerLabel = GameObject.Find ("playerNumberLabel").GetComponent<UILabel>();
			m_playerLabel.text = SaveGame.m_playersAmount.ToString();
		}
		else if (UIButton.current.name == "left2Button")
		{
			if (SaveGame.m_roundAmount > 1)
				SaveGame.m_roundAmount --;
			if (SaveGame.m_roundAmount == 1)
			{
				SaveGame.m_oneRound = true;
				Debug.Log(SaveGame.m_oneRound);
			}
			m_roundLabel = GameObject.Find ("roundsNumberLabel").GetComponent<UILabel>();
			m_roundLabel.text = SaveGame.m_roundAmount.ToString();
		}
		// Runs after either button. While the player label reads "1" the rounds are forced to 1,
		// so one player always plays one round.
		if(m_playerLabel.text == "1")
		{
			SaveGame.m_roundAmount = 1;
			m_roundLabel.text = SaveGame.m_roundAmount.ToString();
		}
	}
	/// <summary>
	/// Each back button closes its panel and shows panel 0 again, except backRoundButton.
	/// </summary>
	public void ButtonBack()
	{
		if (UIButton.current.name == "backAchivButton")
		{
			panelsNumber[1].SetActive(false);
			panelsNumber[0].SetActive(true);
		}
		else if (UIButton.current.name == "backLBButton")
		{
			panelsNumber[2].SetActive(false);
			panelsNumber[0].SetActive(true);
		}
		else if (UIButton.current.name == "backSettingsButton")
		{
			m_buttonArrowsColor.color = Color.blue;
			panelsNumber[0].SetActive(true);
			panelsNumber[3].SetActive(false);
		}else if (UIButton.current.name == "backRoundButton"){
			// Returning from panel 4 to panel 3 resets both browsed indices to 0. Index 0 needs no
			// unlock, so both lock overlays are hidden and Play is shown.
			m_lockedSprite.GetComponent<Renderer>().enabled = false;
			m_lockedBowSpirte.GetComponent<Renderer>().enabled = false;
			m_bowNumber = 0;
			m_mapNumber = 0;
			playButton.SetActive(true);
			panelsNumber[4].SetActive(false);
			panelsNumber[3].SetActive(true);
		}
	}
	/// <summary>
	/// Panel 5 replaces panel 0 until OnShopBack.
	/// </summary>
	public void OnShopClick()
	{
		panelsNumber[5].SetActive(true);
		panelsNumber[0].SetActive(false);
	}
	public void OnShopBack()
	{
		panelsNumber[5].SetActive(false);
		panelsNumber[0].SetActive(true);
	}
	public void OnBuyClick()
	{
		// The purchase itself is handled by the shop script.
		m_shopscript.BuyUnlockAll();
	}
}
