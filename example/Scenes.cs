/*
 * Builds the three scenes that Host loads and registers the prefabs that Resources.Load and
 * Instantiate hand out. Each scene makes its roots inactive through Root, attaches children and
 * components, and fills the scripts' fields. Only then does ActivateRoots turn all the roots on,
 * so no script's Awake runs before its fields are set. The dialog prefabs follow the same order on
 * one object. Every prefab is a function that builds a fresh object each time it is instantiated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Builds each scene's objects as its scene file would: inactive, with their serialized fields
/// wired, then activated. Also registers the prefabs that the scripts load.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Filled by Root and emptied by ActivateRoots, so each scene method must end with
	/// ActivateRoots, or its roots would be activated along with the next scene's.
	/// </summary>
	static readonly List<GameObject> roots = new List<GameObject> ();

	static GameObject Inactive (string name)
	{
		GameObject go = new GameObject (name);
		go.SetActive (false);
		return go;
	}

	static GameObject Root (string name, string tag = "Untagged")
	{
		GameObject go = Inactive (name);
		go.tag = tag;
		roots.Add (go);
		return go;
	}

	/// <summary>
	/// While the parent is inactive, the child's scripts stay asleep even when active is true.
	/// Passing false keeps the child off after the roots are activated, as with ComboIndicator.
	/// </summary>
	static GameObject Make (string name, GameObject parent, bool active = true)
	{
		GameObject go = new GameObject (name);
		// Setting the parent keeps the world position, so a child of a moved parent gets the
		// opposite offset as its localPosition until that is set. Fight sets each glove's
		// localPosition afterwards.
		go.transform.parent = parent.transform;
		go.SetActive (active);
		return go;
	}

	static UILabel Label (string name, GameObject parent) { return Make (name, parent).AddComponent<UILabel> (); }
	static UISprite Sprite (string name, GameObject parent) { return Make (name, parent).AddComponent<UISprite> (); }
	static UISlider Slider (string name, GameObject parent) { return Make (name, parent).AddComponent<UISlider> (); }

	static void ActivateRoots ()
	{
		foreach (GameObject root in roots) root.SetActive (true);
		roots.Clear ();
	}

	// A placeholder fighter: a root with an Animator whose first child carries the fighter's name.
	static GameObject Fighter (string prefabName, string fighterName)
	{
		GameObject root = new GameObject (prefabName);
		root.AddComponent<Animator> ();
		Make (fighterName, root);
		return root;
	}

	public static void RegisterPrefabs ()
	{
		// Built active, so each of the three scripts wakes as it is added, before the ones after
		// it exist.
		Engine.RegisterPrefab ("AdController", () => {
			GameObject ui = new GameObject ("AdController");
			ui.tag = "UI";
			ui.AddComponent<AdController> ();
			ui.AddComponent<AdManager> ();
			ui.AddComponent<AdUIHandling> ();
			return ui;
		});
		Engine.RegisterPrefab ("Prefabs/Opponents/ParentBoxer", () => {
			GameObject box = new GameObject ("ParentBoxer");
			box.AddComponent<Animator> ();
			return box;
		});
		for (int n = 1; n <= 16; n++) {
			// A for loop has one n for all its passes, so lambdas capturing n would all see 17.
			// number is a fresh copy on each pass, so Opponent_5 builds with 5.
			int number = n;
			// The name is looked up when the prefab is instantiated, giving ControllerScript's
			// boxer name for numbers 1 to 16.
			Engine.RegisterPrefab ("Prefabs/Opponents/Opponent_" + n, () => Fighter ("Opponent_" + number, ControllerScript.getPlayerNameInt (number)));
			Engine.RegisterPrefab ("Prefabs/Monsters/Opponent_" + n, () => Fighter ("Opponent_" + number, "Monster " + number));
		}
		Engine.RegisterPrefab ("SubMenus/AlertDialog", () => {
			// Kept inactive so that AlertDialogManager's Awake, which reads both fields, runs only
			// at SetActive below, after they are set.
			GameObject dialog = Inactive ("AlertDialog");
			AlertDialogManager alert = dialog.AddComponent<AlertDialogManager> ();
			alert.descriptionLabel = Label ("Description", dialog);
			alert.closeButton = Make ("CloseButton", dialog);
			dialog.SetActive (true);
			return dialog;
		});
		Engine.RegisterPrefab ("SubMenus/InsufficientAmoutDialog", () => {
			GameObject dialog = Inactive ("InsufficientAmoutDialog");
			InsufficientAmountDialogListener listener = dialog.AddComponent<InsufficientAmountDialogListener> ();
			listener.descriptionLabel = Label ("Description", dialog);
			Make ("ConfirmButton", dialog);
			dialog.SetActive (true);
			return dialog;
		});
	}

	/// <summary>The first scene: the ad plan's loader, reading the bundled plan, or the one at url.</summary>
	public static void Boot (string url)
	{
		// Set by hand because the scenes are built here rather than loaded. The indices 0, 1 and 2
		// are Boot, Versus and Fight, and ControllerScript's fight scene index is 2.
		Application.loadedLevel = 0;
		GameObject loader = Root ("AdLoader");
		AdloadPlistData plan = loader.AddComponent<AdloadPlistData> ();
		plan.androidXmlDataFile = new TextAsset (File.ReadAllText (Path.Combine (AppContext.BaseDirectory, "AdPlan.xml")));
		// isLocalXML is true only when no url is given; the url is stored either way, as null for
		// the bundled plan.
		plan.isLocalXML = url == null;
		plan.androidLinkXML = url;
		ActivateRoots ();
	}

	/// <summary>The versus menu, where the opponent is chosen for GameConstants.mode.</summary>
	public static void Versus ()
	{
		Application.loadedLevel = 1;
		GameObject header = Root ("Header", "Header");
		HeaderMenuListener headerMenu = header.AddComponent<HeaderMenuListener> ();
		headerMenu.settingButton = Make ("SettingButton", header);
		headerMenu.coinsLabel = Label ("Coins", header);

		Root ("Player", "MyPlayer").transform.position = new Vector3 (-2, 0, 0);

		GameObject menu = Root ("VersusMenu");
		GameObject stand = Make ("Opponent", menu);
		stand.tag = "OponentTeam";
		stand.transform.position = new Vector3 (2, 0, 0);
		stand.AddComponent<Animator> ().avatar = new Avatar { name = "BoxerAvatar" };
		SelectEnemyPlayerScript select = stand.AddComponent<SelectEnemyPlayerScript> ();
		select.team1Name = Label ("Team1Name", menu);
		select.team2Name = Label ("Team2Name", menu);
		select.team1Flag = Sprite ("Team1Flag", menu);
		select.team2Flag = Sprite ("Team2Flag", menu);
		select.RankLabel = Label ("RankLabel", menu);
		select.RankText = Label ("RankText", menu);
		select.RankText.gameObject.AddComponent<UILocalize> ();
		select.staminaSlider = Slider ("StaminaSlider", menu);
		select.powerSlider = Slider ("PowerSlider", menu);
		select.defenseSlider = Slider ("DefenseSlider", menu);
		select.quicknessSlider = Slider ("QuicknessSlider", menu);
		select.staminaVal = Label ("StaminaValue", menu);
		select.powerVal = Label ("PowerValue", menu);
		select.defenseVal = Label ("DefenseValue", menu);
		select.quicknessVal = Label ("QuicknessValue", menu);
		select.playerPriceLabel = Label ("PriceLabel", menu);
		select.buyButtonWidget = Make ("BuyButton", menu);
		select.PlayerChangeButtons = Make ("ChangeButtons", menu);
		select.nextButton = Make ("NextButton", menu);
		select.rac = new RuntimeAnimatorController { name = "MonsterController" };
		ActivateRoots ();
	}

	/// <summary>The fight: both fighters in the ring, each glove reaching the other, and the HUD.</summary>
	public static void Fight ()
	{
		Application.loadedLevel = 2;
		GameObject player = Root ("Player", "MyPlayer");
		player.layer = LayerMask.NameToLayer ("Player");
		player.AddComponent<Animator> ();
		player.AddComponent<playerCombat> ();
		player.AddComponent<playerAnimation> ();
		player.AddComponent<SphereCollider> ().center = new Vector3 (0, 1, 0);
		GameObject playerGlove = Make ("PlayerGlove", player);
		// With the player at the origin, this glove stands at (0, 1, 0.6), which is 1.4 short of
		// the opponent's sphere centre at (0, 1, 2).
		playerGlove.transform.localPosition = new Vector3 (0, 1, 0.6f);
		playerGlove.AddComponent<PlayerAnimationControllerScript> ();

		GameObject opponent = Root ("Opponent", "OponentTeam");
		opponent.layer = LayerMask.NameToLayer ("Enemy");
		opponent.transform.position = new Vector3 (0, 0, 2);
		opponent.AddComponent<Animator> ();
		opponent.AddComponent<AiAnimation> ();
		opponent.AddComponent<SphereCollider> ().center = new Vector3 (0, 1, 0);
		GameObject opponentGlove = Make ("OpponentGlove", opponent);
		// The opponent at (0, 0, 2) plus (0, 1, -1.45) puts this glove at (0, 1, 0.55), which is
		// 0.55 from the player's centre. The yaw of 180 turns forward (0, 0, 1) into about (0, 0,
		// -1), toward the player.
		opponentGlove.transform.localPosition = new Vector3 (0, 1, -1.45f);
		opponentGlove.transform.eulerAngles = new Vector3 (0, 180, 0);
		opponentGlove.AddComponent<EnemyAnimationControllerScript> ();

		GameObject hud = Root ("HUD", "HUD");
		HUDMenu hudMenu = hud.AddComponent<HUDMenu> ();
		hudMenu.playerComboBar = Slider ("ComboBar", hud);
		hudMenu.ComboStamina = Make ("ComboIndicator", hud, false);

		// LevelManager's Awake, which sets enemyLife back to 100, runs when the roots are
		// activated.
		Root ("LevelManager").AddComponent<LevelManager> ();
		Root ("ClickManager").AddComponent<ClickManager> ();
		GameObject controls = Root ("Controls");
		ActionSwipeListener swipe = controls.AddComponent<ActionSwipeListener> ();
		swipe.comboButton = Make ("ComboButton", controls);
		swipe.defendButton = Make ("DefendButton", controls);
		ActivateRoots ();
	}
}
