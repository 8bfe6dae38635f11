using Archery.ADS;
using UnityEngine;

/// <summary>
/// Runs one ad session per instance. Start opens it and OnDestroy closes it. A full-screen ad that
/// closes or fails to load makes AdsManager load the next scene.
/// </summary>
public class FlurryBase : MonoBehaviour
{
	[SerializeField] private AdsManager _AdsManagerScript;

	//ID oraz nazwa płaszczyzny reklamowej na ktorej pojawi się reklama
	[SerializeField] public string _adSpaceName = "Archery Banner_Bottom";

	[SerializeField] public string _adSpaceNameFULL = "Archery Interstitial";

	[SerializeField] private string _AndroidAppID = "FLURRY_ANDROID_APP_ID";

	[SerializeField] private string _iOSAppID = string.Empty;

	//Zmiana odwzorować tryb developera(testowy) na tryb produkcyjny (prawdziwy)
	[SerializeField] private FlurryWrapper.Mode mode = FlurryWrapper.Mode.Real;

	[SerializeField] private FlurryWrapper.FlurryAdPlacement placement = FlurryWrapper.FlurryAdPlacement.Bottom;

	private bool _FullAd;

	private enum FlurryEventReceiver
	{
		spaceDidReceiveAd,
		shouldDisplayAd,
		onAdClosed,
		onApplicationExit,
		onRendered,
		onRenderFailed,
		spaceDidFailToReceiveAd,
		onAdClicked,
		onAdOpened,
		onVideoCompleted
	}

	private bool _isInitialized;

	public bool IsInitialized
	{
		get
		{
			return _isInitialized;
		}

		protected set
		{
			_isInitialized = value;
		}
	}

	public string FlurryAppID
	{
		get
		{
#if UNITY_IPHONE
			return _iOSAppID;
#else
			return _AndroidAppID;
#endif
		}
	}

	protected virtual void Awake()
	{
		// This overrides any AdsManager set in the Inspector. If no object is named "AdsManager",
		// Find returns null and GetComponent throws here.
		_AdsManagerScript = GameObject.Find("AdsManager").GetComponent<AdsManager>();
		IsInitialized = false;
	}

	//Odwzorowanie podstawowych ustawień sekwencji reklamowych
	protected virtual void Start()
	{
		//Wywołanie funkcji FlurryAppID, jako rozpoczęcie sekwencji reklamowej
		FlurryWrapper.Instance.onStartSession(FlurryAppID);
		// Ad events arrive at this GameObject, and flurryEventReceiver dispatches them by name.
		FlurryWrapper.Instance.setEventReceiver(gameObject);

		//Próg 0 oznacza tryb testowy
		//Próg 1 oznacza wyłączenie trybu testowego i tym samym włączenie reklam na urządzeniu
		if (mode == FlurryWrapper.Mode.Test)
		{
			FlurryWrapper.Instance.setTestMode(true);
		}
		else FlurryWrapper.Instance.setTestMode(false);
		// Becomes true only after the session has started and test mode has been set.
		IsInitialized = true;
	}

	//Usunięcie reklamy
	public void removeAd()
	{
		FlurryWrapper.Instance.removeAd(_adSpaceName);
	}

	//Wyświetlenie reklamy
	public void displayAd()
	{
		FlurryWrapper.Instance.displayAd(_adSpaceName);
	}

	public void displayAdFull()
	{
		// The banner is removed first so it does not stay up alongside the full-screen ad.
		FlurryWrapper.Instance.removeAd(_adSpaceName);
		FlurryWrapper.Instance.displayAd(_adSpaceNameFULL);
		// Marks a full-screen ad as pending, so the next close or load failure advances the scene.
		_FullAd = true;
	}

	protected virtual void spaceDidReceiveAd()
	{
		Debug.Log("--- spaceDidReceiveAd");
	}

	protected virtual void spaceDidFailToReceiveAd()
	{
		Debug.Log("--- spaceDidFailToReceiveAd");

		// The flag is cleared before loading, so a second close or failure event cannot load the
		// scene twice.
		if (_FullAd)
		{
			Debug.Log("FULL AD");
			_FullAd = false;

			// If AdsManager was not found, the flag is still cleared but no scene loads.
			if (_AdsManagerScript != null)
			{
				_AdsManagerScript.enabled = true;
				_AdsManagerScript.LoadNextScene();
			}
		}
	}

	protected virtual void shouldDisplayAd()
	{
		Debug.Log("--- shouldDisplayAd");
	}

	protected virtual void onAdClosed()
	{
		Debug.Log("--- onAdClosed");

		if (_FullAd)
		{
			_FullAd = false;
			if (_AdsManagerScript != null)
			{
				_AdsManagerScript.enabled = true;
				_AdsManagerScript.LoadNextScene();
			}
		}
	}

	protected virtual void onApplicationExit()
	{
		Debug.Log("--- onApplicationExit");
	}

	protected virtual void onRendered()
	{
		Debug.Log("--- onRendered");
	}

	protected virtual void onRenderFailed()
	{
		Debug.Log("--- onRenderFailed");
	}

	protected virtual void onAdClicked()
	{
		Debug.Log("--- onAdClicked");
	}

	protected virtual void onAdOpened()
	{
		Debug.Log("--- onAdOpened");
	}

	protected virtual void onVideoCompleted()
	{
		Debug.Log("--- onVideoCompleted");
	}

	private void flurryEventReceiver(string message)
	{
		// Enum.Parse is case-sensitive and throws ArgumentException for any message that is not a
		// member name.
		FlurryEventReceiver receiver = (FlurryEventReceiver)System.Enum.Parse(typeof(FlurryEventReceiver), message);
		switch (receiver)
		{
			case FlurryEventReceiver.spaceDidReceiveAd:
				spaceDidReceiveAd();
				break;

			case FlurryEventReceiver.shouldDisplayAd:
				shouldDisplayAd();
				break;

			case FlurryEventReceiver.onAdClosed:
				onAdClosed();
				break;

			case FlurryEventReceiver.onApplicationExit:
				onApplicationExit();
				break;

			case FlurryEventReceiver.onRendered:
				onRendered();
				break;

			case FlurryEventReceiver.onRenderFailed:
				onRenderFailed();
				break;

			case FlurryEventReceiver.spaceDidFailToReceiveAd:
				spaceDidFailToReceiveAd();
				break;

			case FlurryEventReceiver.onAdClicked:
				onAdClicked();
				break;

			case FlurryEventReceiver.onAdOpened:
				onAdOpened();
				break;

			case FlurryEventReceiver.onVideoCompleted:
				onVideoCompleted();
				break;
		}
	}

	//Funkcja umożliwiająca zakończenie sekwencji reklamowej wraz z usunięciem reklamy
	protected virtual void OnDestroy()
	{
		// Only the banner space is removed here, not the full-screen space.
		FlurryWrapper.Instance.onEndSession();
		FlurryWrapper.Instance.removeAd(_adSpaceName);
	}

	/// <summary>
	/// Setting this to true from outside also makes the next close or load failure load the next
	/// scene.
	/// </summary>
	public bool FullAd
	{
		get
		{
			return _FullAd;
		}
		set
		{
			_FullAd = value;
		}
	}
}
