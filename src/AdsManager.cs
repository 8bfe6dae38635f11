using UnityEngine;

namespace Archery.ADS
{
	/// <summary>Moves the game on once a full-screen ad is over.</summary>
	public class AdsManager : MonoBehaviour
	{
		public void LoadNextScene()
		{
			Application.LoadLevel(Application.loadedLevel + 1);
		}
	}
}
