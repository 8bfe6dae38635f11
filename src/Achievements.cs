/*
 * Start reads progress counters kept in SaveGame and, for each goal, shows the odd-indexed check
 * texture, hides the even-indexed one before it and rewrites the matching label once that counter
 * meets its threshold. SaveGame.disableAds meets every goal. Two goals, the targeting helper and
 * the map unlock, also set a SaveGame flag and store it with PlayerPrefs. Everything runs once in
 * Start, so the screen shows the counters as they were when the object was enabled.
 */
using UnityEngine;
using GooglePlayGames;

public class Achievements : MonoBehaviour {
    public UITexture[] checkTextures;
    public UILabel[] achivLabels;

    // Use this for initialization
    void Start () {
        #region unlocked targeting helper
        // Pairs work the same way in every block: when met, the odd index is shown and the even
        // one hidden; when not met, only the odd index is disabled and the even one keeps its
        // state from the scene.
        if (SaveGame.m_gamesCounter >= 50 || SaveGame.disableAds)
        {
            checkTextures[1].enabled = true;
            checkTextures[0].enabled = false;
            achivLabels[5].text = "Unlocked targeting helper";
            achivLabels[6].enabled = false; // powyżej 50 gier, nie wyświetlaj na ekranie achievementu
            // The flag is stored under "targetHelper" so it is still set when the game next
            // starts.
            SaveGame.m_targetHelper = 1;
            PlayerPrefs.SetInt("targetHelper", SaveGame.m_targetHelper);
        }
        else
            checkTextures[1].enabled = false;

        // Uses equality, so LogEvent is called only when Start runs while the counter is exactly
        // 5, and again each time Start runs while it stays at 5.
        if (SaveGame.m_gamesCounter == 5)
        {
            UniRate.Instance.LogEvent(true);
        }
        #endregion

        #region bronze arrow - 5 lazy rounds in row
        if (SaveGame.m_lazyArrowsInRow >= 5 || SaveGame.disableAds)
        {
            checkTextures[3].enabled = true;
            checkTextures[2].enabled = false;
            achivLabels[0].text = "Bronze Arrow – 2x score";
        }
        else
            checkTextures[3].enabled = false;
        #endregion

        #region silver arrow - 10 good rounds in row
        // Silver and golden both read m_shootingRushInRow, so a value of 15 or more meets both
        // checks and both are shown as unlocked.
        if (SaveGame.m_shootingRushInRow >= 10 || SaveGame.disableAds)
        {
            checkTextures[4].enabled = false;
            checkTextures[5].enabled = true;
            achivLabels[1].text = "Silver Arrow – 3x score";
        }
        else
            checkTextures[5].enabled = false;
        #endregion
        #region golden arrow - 15 good rounds in row
        if (SaveGame.m_shootingRushInRow >= 15 || SaveGame.disableAds)
        {
            checkTextures[6].enabled = false;
            checkTextures[7].enabled = true;
            achivLabels[2].text = "Golden Arrow – 5x score";
        }
        else
            checkTextures[7].enabled = false;
        #endregion
        #region unlocked maps
        // Three bullseyes are needed; ArrowHit raises and resets m_bullseye.
        if (SaveGame.m_bullseye >= 3 || SaveGame.disableAds)
        {
            checkTextures[8].enabled = false; // cristal
            checkTextures[9].enabled = true; // lock
            achivLabels[3].text = "Unlocked all levels";
            SaveGame.m_mapUnlocked = 1; // unlocked maps
            PlayerPrefs.SetInt("mapUnlocked", SaveGame.m_mapUnlocked);
        }
        else
            checkTextures[9].enabled = false;
        #endregion
        #region archer

        // Unlike the other checks this one needs m_bowUnlocked to equal exactly 1.
        if (SaveGame.m_bowUnlocked == 1 || SaveGame.disableAds)
        {
            checkTextures[10].enabled = false;
            checkTextures[11].enabled = true;
            achivLabels[4].text = "Unlocked bows & arrows";
        }
        else
            checkTextures[11].enabled = false;
        #endregion
    }

    
    // Update is called once per frame
    void Update () {
	
	}
}
