using UnityEngine;

/// <summary>
/// The shop panel. "Unlock all" unlocks every map and bow and turns the ads off, saved for
/// ButtonClick.Awake to read back.
/// </summary>
public class SHop : MonoBehaviour {

	public const string UnlockAllProduct = "unlock_all";

	public void BuyUnlockAll()
	{
		if (!Store.Purchase(UnlockAllProduct))
		{
			Debug.Log("Unlock all not paid: nothing unlocked");
			return;
		}
		SaveGame.disableAds = true;
		SaveGame.m_bowUnlocked = 1;
		SaveGame.m_mapUnlocked = 1;
		PlayerPrefs.SetInt("disableAds", 1);
		PlayerPrefs.SetInt("bowUnlocked", 1);
		PlayerPrefs.SetInt("mapUnlocked", 1);
		PlayerPrefs.SetInt("buyButton", 1);
		PlayerPrefs.SetInt("flurryAds", 1);
		Debug.Log("Unlock all paid: maps, bows and no ads unlocked");
	}
}
