using Archery.ADS;
using UnityEngine;

/// <summary>
/// Has the same session setup and event routing as FlurryBase, but with a single ad space. No event
/// here ever loads the next scene; closing and video completion are only logged.
/// </summary>
public class FlurryBaseFullAds : MonoBehaviour
{
	[SerializeField] private AdsManager _AdsManagerScript;

	//ID oraz nazwa płaszczyzny reklamowej na ktorej pojawi się reklama
	[SerializeField] public string _adSpaceName = "BottomAdSpace";

	[SerializeField] private string _AndroidAppID = "FLURRY_ANDROID_APP_ID";

	[SerializeField] private string _iOSAppID = string.Empty;

	//Zmiana odwzorować tryb developera(testowy) na tryb produkcyjny (prawdziwy)
	[SerializeField] private FlurryWrapper.Mode mode = FlurryWrapper.Mode.Real;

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
		// This overrides the serialized AdsManager. If no object is named "AdsManager",
		// GetComponent throws on null.
		_AdsManagerScript = GameObject.Find("AdsManager").GetComponent<AdsManager>();

		IsInitialized = false;
	}

	//Odwzorowanie podstawowych ustawień sekwencji reklamowych
	protected virtual void Start()
	{
		//Wywołanie funkcji FlurryAppID, jako rozpoczęcie sekwencji reklamowej
		FlurryWrapper.Instance.onStartSession(FlurryAppID);
		// Ad events are sent to this GameObject by name.
		FlurryWrapper.Instance.setEventReceiver(gameObject);

		//Próg 0 oznacza tryb testowy
		//Próg 1 oznacza wyłączenie trybu testowego i tym samym włączenie reklam na urządzeniu
		if (mode == FlurryWrapper.Mode.Test)
		{
			FlurryWrapper.Instance.setTestMode(true);
		}
		else FlurryWrapper.Instance.setTestMode(false);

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

	protected virtual void spaceDidReceiveAd()
	{
		Debug.Log("--- spaceDidReceiveAd");
	}

	/// <summary>
	/// A failure is only logged, so the caller must decide how to move on.
	/// </summary>
	protected virtual void spaceDidFailToReceiveAd()
	{
		Debug.Log("--- spaceDidFailToReceiveAd");
	}

	protected virtual void shouldDisplayAd()
	{
		Debug.Log("--- shouldDisplayAd");
	}

	protected virtual void onAdClosed()
	{
		Debug.Log("--- onAdClosed");
		Debug.Log("FLURRY FULL CLOSED");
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
		Debug.Log("Reklama wyświetlona. Można przejść dalej");
	}

	private void flurryEventReceiver(string message)
	{
		// Throws ArgumentException if the message does not match an enum member exactly.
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
}
