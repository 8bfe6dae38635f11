/*
 * Builds the whole scene in the constructor: a camera tagged MainCamera, the ButtonClick menu with
 * six panels whose buttons are bound to menu handlers, the bow with its target and ground, and an
 * inactive holder with arrow and pickup templates. The constructor ends with the first
 * Engine.Step, which runs every script's Awake and Start on the finished wiring. Run splits a text
 * command, acts through SendMessage or through copies of the arrow template made by Release, then
 * steps one frame. Release takes two frames of its own, so a shot costs three frames in all. Show
 * prints the active tree for inspection.
 */
using System;
using System.Globalization;
using System.Linq;
using Archery.ADS;
using UnityEngine;

/// <summary>
/// Plays the engine's part for the game's scripts: builds the one scene that they look their objects
/// up in, then runs its frames and delivers taps, hits and time, one command at a time.
/// </summary>
public class Game
{
	/// <summary>
	/// Seconds per frame; wait divides by it, so "wait 1" becomes 10 frames.
	/// </summary>
	public const float Frame = 0.1f;
	public readonly ButtonClick menu;
	public readonly DrawBow bow;
	public readonly GameObject target;
	readonly GameObject m_ground, m_arrowPrefab, m_pickupPrefab;

	public Game()
	{
		// Nothing here runs Awake yet, because Engine.Wake does nothing before the first Step;
		// every field can be set before any script reads it.
		GameObject camera = Make("Main Camera", null);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -10);

		menu = Make("ButtonClick", null).AddComponent<ButtonClick>();
		// The order fixes the indexes used below: 0 main, 1 achievements, 2 leaderboards, 3
		// players, 4 map and bow, 5 shop.
		GameObject[] panels = new[] { "mainPanel", "achievementsPanel", "leaderboardsPanel", "playersPanel", "mapBowPanel", "shopPanel" }
			.Select(name => Make(name, null)).ToArray();
		menu.panelsNumber = panels;
		Transform main = panels[0].transform, achievementsPanel = panels[1].transform, players = panels[3].transform, mapBow = panels[4].transform;

		Label("arrowsLabel", Button("arrowsButton", main, menu.OnClickArrows).transform, "LAZY ARROWS");
		Label("rushLabel", Button("rushButton", main, menu.OnRushButtonClick).transform, "SHOOTING RUSH");
		Label("revengeLabel", Button("revengeButton", main, menu.OnRevengeButtonClick).transform, "TARGETS REVENGE");
		// Switches panels directly: it shows the achievements panel and hides the main one.
		Button("achivButton", main, () => { panels[1].SetActive(true); panels[0].SetActive(false); });
		Button("leaderboardsButton", main, menu.OnleaderboardsClick);
		Button("trophyButton", main, menu.ThrophyClick);
		Button("shopButton", main, menu.OnShopClick);
		Label("gamesLabel", main, "0");

		Achievements achievements = panels[1].AddComponent<Achievements>();
		achievements.checkTextures = Enumerable.Range(0, 12).Select(i => Make("check" + i, achievementsPanel).AddComponent<UITexture>()).ToArray();
		achievements.achivLabels = new[] { "Bronze Arrow: 5 Lazy Arrows rounds in a row", "Silver Arrow: 10 Shooting Rush rounds in a row",
			"Golden Arrow: 15 Shooting Rush rounds in a row", "All levels: 3 bullseyes in a row", "Bows & arrows", "Targeting helper", "Play 50 games" }
			.Select((text, i) => Label("achivLabel" + i, achievementsPanel, text)).ToArray();
		Button("backAchivButton", achievementsPanel, menu.ButtonBack);

		Button("backLBButton", panels[2].transform, menu.ButtonBack);

		Label("playerNumberLabel", players, "1");
		Button("leftButton", players, menu.LeftButtonClick);
		Button("rightButton", players, menu.RightButtonClick);
		menu._NumberOfRoundsLabel = Label("roundsTitle", players, "ROUNDS").gameObject;
		menu._NumberOfRounds = Make("roundsNumber", players);
		Label("roundsNumberLabel", menu._NumberOfRounds.transform, "1");
		// These buttons share handlers with the player buttons; during a click, UIButton.current
		// holds the button that was tapped.
		menu._RoundsLeftBtn = Button("left2Button", players, menu.LeftButtonClick);
		menu._RoundsRightBtn = Button("right2Button", players, menu.RightButtonClick);
		Button("nextSettingsButton", players, menu.RightButtonClick);
		Button("backSettingsButton", players, menu.ButtonBack);

		// Blank placeholders stand for the map and bow art.
		menu.mapSprites = Enumerable.Range(0, 4).Select(i => new Sprite { name = "map" + i }).ToArray();
		menu.bowSprites = Enumerable.Range(0, 3).Select(i => new Sprite { name = "bow" + i }).ToArray();
		Make("mapTextures", mapBow).AddComponent<SpriteRenderer>().sprite = menu.mapSprites[0];
		// Lock adds a lock sprite that starts disabled.
		menu.m_lockedSprite = Lock("mapLock", mapBow);
		Make("bowTextures", mapBow).AddComponent<SpriteRenderer>().sprite = menu.bowSprites[0];
		menu.m_lockedBowSpirte = Lock("bowLock", mapBow);
		// Both buttons of each pair call the same handler.
		foreach (string name in new[] { "leftPictureButton", "rightPictureButton" }) Button(name, mapBow, menu.MapChange);
		foreach (string name in new[] { "leftBowButton", "rightBowButton" }) Button(name, mapBow, menu.BowChange);
		foreach (string name in new[] { "handButton", "rhandButton" }) Button(name, mapBow, menu.HandClick);
		// Play starts the game behind a full-screen ad, unless the ads are off.
		menu.playButton = Button("playButton", mapBow, () =>
		{
			menu.StartArrows();
			// flurryAds is a root object, so activeInHierarchy here is just its own active flag;
			// the ad follows StartArrows in the same click.
			if (menu.flurryAds.activeInHierarchy) menu.flurryAds.GetComponent<FlurryBase>().displayAdFull();
		});
		Button("backRoundButton", mapBow, menu.ButtonBack);
		Label("playerLabel", mapBow, "PLAYER: 1");
		Label("roundAmountLabel", mapBow, "ROUND: 1");

		menu.m_shopscript = panels[5].AddComponent<SHop>();
		menu.buyButton = Button("buyButton", panels[5].transform, menu.OnBuyClick);
		Button("shopBackButton", panels[5].transform, menu.OnShopBack);

		Make("AdsManager", null).AddComponent<AdsManager>();
		menu.flurryAds = Make("flurryAds", null);
		menu.flurryAds.AddComponent<FlurryBase>();
		Make("fullAds", null).AddComponent<FlurryBaseFullAds>();

		// Body gives the object a tag equal to its name and a Collider2D, which Hit needs for the
		// collision.
		target = Body("target", new Vector3(5, 0));
		// The arrow template points at this splash, outside its own tree, so Instantiate leaves
		// the reference alone and every arrow shares the target's one splash.
		ParticleSystem splash = Make("splash", target.transform).AddComponent<ParticleSystem>();
		m_ground = Body("ground", new Vector3(0, -4));
		bow = Make("bow", null).AddComponent<DrawBow>();
		bow.transform.position = new Vector3(-6, -1);
		bow.m_target = target.transform;
		bow.m_targetMin = new Vector2(1, -2);
		// ChangeTargetPosition picks the target's place from x 1 to 7 and y -2 to 3.
		bow.m_targetMax = new Vector2(7, 3);
		bow.m_arrowsToUse = bow.m_allArrows = 20;
		bow.m_arrowsOrTimeLeftLabel = Label("arrowsOrTimeLeftLabel", null, "20");
		Label("totalPoints", null, "0");

		// Prefabs are kept out of the scene, under an object that is never active.
		GameObject prefabs = Make("prefabs", null);
		prefabs.SetActive(false);
		// Instantiate copies the arrow's own active flag, which is true, and puts the copy at the
		// root, so copies are active although the holder is not.
		m_arrowPrefab = Make("arrow", prefabs.transform);
		ArrowHit arrow = m_arrowPrefab.AddComponent<ArrowHit>();
		m_arrowPrefab.AddComponent<Rigidbody2D>();
		m_arrowPrefab.AddComponent<Collider2D>();
		m_arrowPrefab.AddComponent<AudioSource>();
		// Play is called on the template; MemberwiseClone copies isPlaying, so each arrow's
		// particles start out playing.
		Make("particles", m_arrowPrefab.transform).AddComponent<ParticleSystem>().Play();
		arrow.splashParticles = splash;
		// These labels lie outside the arrow's tree, so every arrow copy keeps pointing at the
		// same template labels.
		arrow.pointsPrefab = Label("points", prefabs.transform, "").gameObject;
		arrow.pointsPrefab.AddComponent<TweenPosition>();
		arrow.powerupPrefab = Label("powerupLabel", prefabs.transform, "").gameObject;
		arrow.powerupPrefab.AddComponent<TweenPosition>();
		m_pickupPrefab = Make("pickup", prefabs.transform);
		// The powerup command hands this trigger collider to the arrow's OnTriggerEnter2D.
		m_pickupPrefab.tag = "powerup";
		m_pickupPrefab.AddComponent<Collider2D>().isTrigger = true;

		Engine.Step(Frame);
	}

	/// <summary>Runs one command, then a frame.</summary>
	public void Run(string line)
	{
		// RemoveEmptyEntries makes extra spaces harmless; a blank line returns before the frame
		// step.
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (word.Length == 0) return;
		switch (word[0])
		{
			case "tap":
				// Find throws when no active object has the name, and a missing word throws
				// IndexOutOfRange; either way the command ends without its frame.
				Find(word[1]).SendMessage("OnClick");
				break;
			case "shoot":
				// The arrow starts at the target's current place, raised by the number: "shoot
				// 0.5" with the target at (5, 0) starts it at (5, 0.5), flying at (8, -2).
				Hit(Release(target.transform.position + new Vector3(0, Number(word[1])), new Vector2(8, -2)), target);
				break;
			case "miss":
				// With the ground at (0, -4), the arrow starts at (2, -4) and flies at (6, -6).
				Hit(Release(m_ground.transform.position + new Vector3(2, 0), new Vector2(6, -6)), m_ground);
				break;
			case "powerup":
				bow.m_selectedPowerup = (int)Number(word[1]);
				// The copy is a root object, so it is active and its trigger can be found.
				GameObject pickup = UnityEngine.Object.Instantiate(m_pickupPrefab);
				pickup.transform.position = new Vector3(0, 2);
				Release(pickup.transform.position, new Vector2(8, 1)).SendMessage("OnTriggerEnter2D", pickup.GetComponent<Collider2D>());
				// The bow loads a coloured arrow it has just been given for the next shot.
				if (bow.m_selectedPowerup >= 7 && bow.m_selectedPowerup <= 9) bow.m_colorArrowUsed = true;
				break;
			case "stuck":
				// The arrow gets no velocity and no collision; it is just left at the bow.
				Release(bow.transform.position, new Vector2(0, 0));
				break;
			case "wait":
				// The loop stops at 1 because the step after the switch makes up the last frame:
				// "wait 1" gives 9 steps here plus 1. "wait 0" still runs one frame.
				for (int frames = (int)Math.Round(Number(word[1]) / Frame); frames > 1; frames--) Engine.Step(Frame);
				break;
			case "send":
				// Only the first word after the method name is passed, as a string; any further
				// words are dropped.
				Find(word[1]).SendMessage(word[2], word.Length > 3 ? word[3] : null);
				break;
			case "show":
				foreach (Transform root in Engine.Roots) Show(root, "");
				Console.WriteLine("level " + Application.loadedLevel);
				break;
			default:
				Console.WriteLine("unknown command: " + word[0]);
				// Unlike the known commands, this one runs no frame.
				return;
		}
		Engine.Step(Frame);
	}

	// The player's shot: a new arrow starts, then flies with the given velocity for a frame.
	GameObject Release(Vector3 at, Vector2 velocity)
	{
		// The scene is already loaded, so Instantiate runs the copy's Awake at once.
		GameObject arrow = UnityEngine.Object.Instantiate(m_arrowPrefab);
		arrow.transform.position = at;
		// This frame runs the new arrow's Start before it is given a velocity; the second frame
		// then runs its Update in flight.
		Engine.Step(Frame);
		arrow.GetComponent<Rigidbody2D>().velocity = velocity;
		arrow.GetComponent<ArrowHit>().IsArrowReleased = true;
		bow.m_isBowReady = false;
		Engine.Step(Frame);
		return arrow;
	}

	static void Hit(GameObject arrow, GameObject surface)
	{
		// The surface must have a Collider2D, which Body gives; SendMessage logs when no component
		// of the arrow takes the call.
		arrow.SendMessage("OnCollisionEnter2D", new Collision2D(surface.GetComponent<Collider2D>()));
	}

	static void Show(Transform t, string indent)
	{
		// Uses the object's own flag, so an inactive object is skipped with its whole subtree,
		// including the template holder.
		if (!t.gameObject.activeSelf) return;
		string line = indent + t.name;
		UILabel label = t.GetComponent<UILabel>();
		if (label != null) line += " \"" + label.text + "\" label " + OnOff(label.enabled);
		UITexture texture = t.GetComponent<UITexture>();
		if (texture != null) line += " texture " + OnOff(texture.enabled);
		SpriteRenderer renderer = t.GetComponent<SpriteRenderer>();
		if (renderer != null) line += " renderer " + OnOff(renderer.enabled) + " " + (renderer.sprite == null ? "" : renderer.sprite.name);
		// Invariant format, up to two decimals, e.g. " at (5, -0.5)".
		line += FormattableString.Invariant($" at ({t.position.x:0.##}, {t.position.y:0.##})");
		// For a turn about z only, z is sin(θ/2) and w is cos(θ/2), so θ = 2·atan2(z, w); z = w =
		// 0.7071 prints "turned 90 deg".
		if (t.rotation.z != 0) line += FormattableString.Invariant($" turned {2 * Math.Atan2(t.rotation.z, t.rotation.w) * Mathf.Rad2Deg:0.#} deg");
		Console.WriteLine(line);
		foreach (Transform child in t) Show(child, indent + "  ");
	}

	static string OnOff(bool on) { return on ? "on" : "off"; }

	/// <summary>
	/// Invariant culture, so "0.5" parses under any locale; bad text throws FormatException.
	/// </summary>
	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) throw new ArgumentException("no active object named " + name);
		return go;
	}

	static GameObject Make(string name, Transform parent)
	{
		var go = new GameObject(name);
		// The parent setter keeps the world position, so the next line is what puts the new object
		// at its parent's place, or at the origin for a root.
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3();
		return go;
	}

	static GameObject Button(string name, Transform parent, Action onClick)
	{
		GameObject go = Make(name, parent);
		// Assigns rather than adds, so a button has exactly one handler.
		go.AddComponent<UIButton>().onClick = onClick;
		return go;
	}

	static UILabel Label(string name, Transform parent, string text)
	{
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static SpriteRenderer Lock(string name, Transform parent)
	{
		SpriteRenderer renderer = Make(name, parent).AddComponent<SpriteRenderer>();
		renderer.sprite = new Sprite { name = "lock" };
		renderer.enabled = false;
		return renderer;
	}

	static GameObject Body(string tag, Vector3 position)
	{
		GameObject go = Make(tag, null);
		go.tag = tag;
		go.AddComponent<Collider2D>();
		go.transform.position = position;
		return go;
	}
}
