/*
 * Runs the versus screen where the player's fighter faces an opponent. Awake picks the opponent
 * number from the game mode and map level, and InstantiateEnemy builds that opponent under this
 * object. setupEnemy writes the opponent's stats into GameConstants, and InstantiateEnemy shows
 * them as labels and sliders. In quick match the up and down buttons cycle the opponent through 1
 * to 8 and offer a coin purchase for locked ones. The start, back and buy handlers then leave the
 * menu or unlock the shown opponent.
 */
using UnityEngine;

public class SelectEnemyPlayerScript : MonoBehaviour {

	private GameObject myPlayer ;
	private GameObject opponentPlayer ;
	private GameObject parentBox ;
	/// <summary>
	/// Starting positions captured in Awake; transformPlayers offsets both fighters from these and
	/// tweens them back.
	/// </summary>
	private Vector3 player ;
	private Vector3 aiPlayer ;
	public UILabel team1Name ;
	public UILabel team2Name ;
	public Avatar oppAvatar ;
	public Avatar oldAvatar ;
	public RuntimeAnimatorController rac;
	public GameObject buyButtonWidget;
	public UILabel playerPriceLabel ;
	public UISprite team1Flag ;
	public UISprite team2Flag ;
	public UILabel RankLabel;
	public UILabel RankText;
	public UISlider staminaSlider ;
	public UISlider powerSlider ;
	public UISlider defenseSlider ;
	public UISlider quicknessSlider ;

	public UILabel staminaVal ;
	public UILabel powerVal ;
	public UILabel defenseVal ;
	public UILabel quicknessVal ;
	private int randonmAnimationCount;
	private int playerPrice ;
	/// <summary>
	/// Opponent index from 1 to 8 in quick match, or from 1 to 16 on maps. It picks the prefab, the
	/// stat row, the price and the unlock key "Opponent_" + playerNum.
	/// </summary>
	public int playerNum = 8 ;

	public AudioClip swipeSound ;

	public GameObject nextButton;
	public GameObject PlayerChangeButtons;
	/// <summary>
	/// Set in Awake, so other scripts can reach the latest instance of this menu.
	/// </summary>
	public static SelectEnemyPlayerScript Share;
	public Material opponentsShortsMaterial;
	private int MapNoPlayer=0;

	void Awake()
	{
		Share = this;
		// The selected team must be loaded before ControllerScript.team1 is copied from it below.
		GameConstants.loadMySelectedTeam ();
		oldAvatar = this.gameObject.GetComponent<Animator> ().avatar ;

		buyButtonWidget.SetActive(false);
		// Disables the header's settings button while this menu is open; backButtonClicked enables
		// it again.
		GameObject.FindGameObjectWithTag ("Header").GetComponent<HeaderMenuListener>().disableSettingButton();

		myPlayer = GameObject.FindGameObjectWithTag ("MyPlayer") ;
		player = myPlayer.transform.position ;
		
		opponentPlayer = GameObject.FindGameObjectWithTag ("OponentTeam") ;
		aiPlayer = opponentPlayer.transform.position ;

		MenuManager.state = MenuManager.MenuState.VERSUS_MENU ;
		ControllerScript.team1 = GameConstants.mySelectedTeam ;
		Debug.Log("////////////////////////////////////////GameConstants.mode "+GameConstants.mode);
		if(GameConstants.mode == GameConstants.GameMode.MAP_MATCH){
			
			PlayerChangeButtons.SetActive(false);
			// Maps the level to a slot from 1 to 16, so multiples of 16 give 16. For example,
			// level 17 gives 1 and level 32 gives 16.
			if(GameConstants.MapLevelNo%16!=0)
			{
				playerNum = GameConstants.MapLevelNo%16 ;
			}
			else
			{
				playerNum = 16 ;
			}
			PlayerChangeButtons.SetActive(false);
			team2Name.text = ControllerScript.getPlayerNameInt(GameConstants.MapLevelNo);
			RankLabel.text=" "+playerNum ;
			team2Flag.spriteName = ControllerScript.getTeamNameInt(playerNum);
			InstantiateEnemy();
			
		}
		// This is a separate if, not an else. A MAP_MATCH run is tested here again but matches
		// none of these branches.
		if(GameConstants.mode == GameConstants.GameMode.QUICK_MATCH){
			playerNum = 8 ;
			team2Name.text = ControllerScript.getPlayerNameInt(playerNum);
			RankLabel.text= "" +playerNum ;
			team2Flag.spriteName = ControllerScript.getTeamNameInt(playerNum);
			InstantiateEnemy();
		}else if(GameConstants.mode == GameConstants.GameMode.MONSTER_MAP_MATCH){
				PlayerChangeButtons.SetActive(false);
				if(GameConstants.MapLevelNo%16!=0)
				{
					playerNum = GameConstants.MapLevelNo%16 ;
				}
				else
				{
					playerNum = 16 ;
				}
				
				PlayerChangeButtons.SetActive(false);
				// Monster opponents show no rank or flag, so both widgets are hidden. The flag
				// sprite is still set first.
				RankLabel.gameObject.SetActive(false);
				team2Flag.spriteName = ControllerScript.getTeamNameInt(playerNum);
				team2Flag.gameObject.SetActive(false);
				InstantiateEnemy();

			// The shown name comes from a GameObject three levels down under the opponent root.
			team2Name.text = opponentPlayer.transform.GetChild
				(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.name;
				
			}else if(GameConstants.mode == GameConstants.GameMode.SUDDEN_DEATH){
			PlayerChangeButtons.SetActive(false);
			// Sudden death and world cup both take the opponent already chosen in
			// ControllerScript.team2.
			team2Name.text = ControllerScript.getPlayerNameInt(ControllerScript.team2);
			team2Flag.spriteName = ControllerScript.getTeamNameInt(ControllerScript.team2);
			playerNum = ControllerScript.team2 ;
			team2Name.text = ControllerScript.getPlayerNameInt(playerNum);
			team2Flag.spriteName = ControllerScript.getTeamNameInt(playerNum);
			InstantiateEnemy();
		}else if(GameConstants.mode == GameConstants.GameMode.WORLDCUP){
					PlayerChangeButtons.SetActive(false);
					team2Name.text = ControllerScript.getPlayerNameInt(ControllerScript.team2);
					team2Flag.spriteName = ControllerScript.getTeamNameInt(ControllerScript.team2);
					playerNum = ControllerScript.team2 ;
					team2Name.text = ControllerScript.getPlayerNameInt(playerNum);
					team2Flag.spriteName = ControllerScript.getTeamNameInt(playerNum);
					InstantiateEnemy();
				}
		team1Name.text = GameConstants.getPlayerName();
		team1Flag.spriteName = ControllerScript.getTeamNameInt(ControllerScript.team1);
		playerEffects();
		// Stores the same three-level-deep child name globally, for use once the match starts.
		GameConstants.EnemyName = opponentPlayer.transform.GetChild(0).
			gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.name;
		Debug.Log("///EnemyName  "+GameConstants.EnemyName);
		}
	
	/// <summary>
	/// Builds a new ParentBoxer container under this object and loads the opponent model for
	/// playerNum into it. It then fills in the rank, flag, name and stat widgets for the current
	/// mode.
	/// </summary>
	void InstantiateEnemy(){
		parentBox = Instantiate(Resources.Load("Prefabs/Opponents/ParentBoxer")) as GameObject;
		parentBox.transform.parent = this.gameObject.transform;
		
		parentBox.transform.localScale = new Vector3(1,1,1);
		parentBox.transform.localPosition = new Vector3(0,0,0);
		parentBox.transform.eulerAngles = new Vector3(0,0,0);
		
		GameObject child ;
		if(GameConstants.mode == GameConstants.GameMode.MONSTER_MAP_MATCH){
			Debug.Log("//////////////playerNum*** "+playerNum);
			// Monster prefabs and regular opponent prefabs live in different Resources folders,
			// but both use the Opponent_N name.
			child	= Instantiate(Resources.Load("Prefabs/Monsters/Opponent_" + playerNum)) as GameObject;
		}else{
			child	= Instantiate(Resources.Load("Prefabs/Opponents/Opponent_" + playerNum)) as GameObject;
		}

		// The model is renamed to the hips bone name, so the container's Animator can bind to it
		// by that path.
		child.name = "mixamorig:Hips";
		child.transform.parent = parentBox.transform;

			
		child.transform.localScale = new Vector3(0.8372937f,0.8372937f,0.8372937f);
		child.transform.localPosition = new Vector3(0,1.142179f,0f);
		child.transform.eulerAngles = new Vector3(0,0.0001f,0);
		if(GameConstants.mode == GameConstants.GameMode.MAP_MATCH){
			RankText.text = "Level";
			RankLabel.text="" + GameConstants.MapLevelNo ;
			// The flag index is 31 minus the level. For example, level 5 uses team 26.
			team2Flag.spriteName = ControllerScript.getTeamNameInt((GameConstants.MapLevelNo-31)*-1);
		}else if(GameConstants.mode == GameConstants.GameMode.MONSTER_MAP_MATCH){

			team2Name.text = opponentPlayer.transform.GetChild
				(0).gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.name;
		}else{
			RankText.text = "rank";
			RankLabel.text="" + playerNum ;
			team2Flag.spriteName = ControllerScript.getTeamNameInt(playerNum);
			team2Name.text = ControllerScript.getPlayerNameInt(playerNum);
		}
		// The stats must be written before the labels and sliders below read them back from
		// GameConstants.
		setupEnemy(playerNum);
		// The localization key is taken from the text just set, then the language is reloaded so
		// the label picks it up.
		RankText.GetComponent<UILocalize> ().key = RankText.text;
		Localization.LoadAndSelect (Localization.language);

		staminaVal.text = "" + GameConstants.ENEMY_STAMINA_VALUE ;
		powerVal.text = "" + GameConstants.ENEMY_STRENGTH_VALUE ;
		defenseVal.text = "" + GameConstants.ENEMY_DEFENCE_VALUE ;
		quicknessVal.text = "" + GameConstants.ENEMY_QUICKNESS_VALUE  ;

		// Sliders take 0 to 1, so stats are divided by 100. For example, a stamina of 85 becomes
		// 0.85.
		staminaSlider.value = GameConstants.ENEMY_STAMINA_VALUE / 100f;
		powerSlider.value = GameConstants.ENEMY_STRENGTH_VALUE / 100f;
		defenseSlider.value = GameConstants.ENEMY_DEFENCE_VALUE / 100f;
		quicknessSlider.value = GameConstants.ENEMY_QUICKNESS_VALUE / 100f;
		
		if(GameConstants.mode == GameConstants.GameMode.MONSTER_MAP_MATCH){
			parentBox.GetComponent<Animator>().enabled = false;
		}else{
			// Rebind makes the container's Animator rebind to the model just added under it.
			// Monster opponents get no container animation at all.
			parentBox.GetComponent<Animator>().Rebind();
		}

		
	}
	
	void Update () {
	}

	/// <summary>
	/// Writes the four enemy stats into GameConstants. Map modes grow them by 2.5 per level. For
	/// example, level 10 gives defence 45, stamina 41, strength 43 and quickness 39. Other modes
	/// use a fixed row for opponents 1 to 8, where lower numbers are stronger.
	/// </summary>
	void setupEnemy(int OpponentNumber){
		if (GameConstants.mode == GameConstants.GameMode.MAP_MATCH) {
			GameConstants.ENEMY_DEFENCE_VALUE = 20 + GameConstants.MapLevelNo * 2.5f;
			GameConstants.ENEMY_STAMINA_VALUE = 16 + GameConstants.MapLevelNo * 2.5f;
			GameConstants.ENEMY_STRENGTH_VALUE = 18 + GameConstants.MapLevelNo * 2.5f ;
			GameConstants.ENEMY_QUICKNESS_VALUE = 14 + GameConstants.MapLevelNo * 2.5f ;
		}else if (GameConstants.mode == GameConstants.GameMode.MONSTER_MAP_MATCH) {
			GameConstants.ENEMY_DEFENCE_VALUE = 20 + GameConstants.MapLevelNo * 2.5f;
			GameConstants.ENEMY_STAMINA_VALUE = 16 + GameConstants.MapLevelNo * 2.5f;
			GameConstants.ENEMY_STRENGTH_VALUE = 18 + GameConstants.MapLevelNo * 2.5f ;
			GameConstants.ENEMY_QUICKNESS_VALUE = 14 + GameConstants.MapLevelNo * 2.5f ;

			// For monsters, rac goes to the Animator on this object's first grandchild.
			gameObject.transform.GetChild(0).gameObject.
				transform.GetChild(0).gameObject.GetComponent<Animator>().runtimeAnimatorController = rac;
		
		} else {
			// Any number outside 1 to 8 matches no case and leaves the previous stats in place.
			switch (OpponentNumber) {
			case 1:
				GameConstants.ENEMY_DEFENCE_VALUE = 90;
				GameConstants.ENEMY_STAMINA_VALUE = 85;
				GameConstants.ENEMY_STRENGTH_VALUE = 90 ;
				GameConstants.ENEMY_QUICKNESS_VALUE = 75 ;
				break;
			case 2:
				GameConstants.ENEMY_DEFENCE_VALUE = 82;
				GameConstants.ENEMY_STAMINA_VALUE = 80;
				GameConstants.ENEMY_STRENGTH_VALUE = 85 ;
				GameConstants.ENEMY_QUICKNESS_VALUE = 67 ;
				break;
			case 3:
				GameConstants.ENEMY_DEFENCE_VALUE = 75;
				GameConstants.ENEMY_STAMINA_VALUE = 85;
				GameConstants.ENEMY_STRENGTH_VALUE = 75 ;
				GameConstants.ENEMY_QUICKNESS_VALUE = 70 ;
				break;
			case 4:
				GameConstants.ENEMY_DEFENCE_VALUE = 70;
				GameConstants.ENEMY_STAMINA_VALUE = 80;
				GameConstants.ENEMY_STRENGTH_VALUE = 60 ;
				GameConstants.ENEMY_QUICKNESS_VALUE = 60 ;
				break;
			case 5:
				GameConstants.ENEMY_DEFENCE_VALUE = 60;
				GameConstants.ENEMY_STAMINA_VALUE = 70;
				GameConstants.ENEMY_STRENGTH_VALUE = 50 ;
				GameConstants.ENEMY_QUICKNESS_VALUE = 55 ;
				break;
			case 6:
				GameConstants.ENEMY_DEFENCE_VALUE = 50;
				GameConstants.ENEMY_STAMINA_VALUE = 60;
				GameConstants.ENEMY_STRENGTH_VALUE = 40 ;
				GameConstants.ENEMY_QUICKNESS_VALUE = 50 ;
				break;
			case 7:
				GameConstants.ENEMY_DEFENCE_VALUE = 45;
				GameConstants.ENEMY_STAMINA_VALUE = 40;
				GameConstants.ENEMY_STRENGTH_VALUE = 30 ;
				GameConstants.ENEMY_QUICKNESS_VALUE = 45 ;
				break;
			case 8:
				GameConstants.ENEMY_DEFENCE_VALUE = 40;
				GameConstants.ENEMY_STAMINA_VALUE = 30;
				GameConstants.ENEMY_STRENGTH_VALUE = 25 ;
				GameConstants.ENEMY_QUICKNESS_VALUE = 40 ;
				break;
			}
		}
	}
	
	/// <summary>
	/// Steps to the next stronger opponent, wrapping from 1 back to 8. It then rebuilds the model,
	/// price and buy button state.
	/// </summary>
	public void buttonUpClicked(){
		if(playerNum>1){
			// Child 0 is taken to be the current ParentBoxer. Unity defers Destroy to the end of
			// the frame, so the old container still exists while the new one is created.
			Destroy (gameObject.transform.GetChild(0).gameObject);
			playerNum--;
			InstantiateEnemy();
			updateEnemyPrice();
			updateLanguage();
		} else {
			playerNum = 8 ;
			updateEnemyPrice();
			Destroy (gameObject.transform.GetChild(0).gameObject);
			InstantiateEnemy();
			updateLanguage();
		}
		
		// Opponent 8 never shows the buy button. Any other opponent shows it until "Opponent_" +
		// playerNum is unlocked.
		if(playerNum != 8){
			if(GameConstants.isItemUnlocked ("Opponent_" + playerNum)){
				buyButtonWidget.SetActive(false);
			} else {
				buyButtonWidget.SetActive(true);
			}
		} else {
			buyButtonWidget.SetActive(false);
		}
		playerEffects();
	}
	
	/// <summary>
	/// Moves both fighters away from their saved positions, then tweens them back over 0.175
	/// seconds.
	/// </summary>
	void transformPlayers (){
		myPlayer.transform.position = new Vector3(player.x + 2,player.y,player.z-4f);
		opponentPlayer.transform.position = new Vector3(aiPlayer.x - 12,aiPlayer.y,aiPlayer.z-3f);
		iTween.MoveTo(myPlayer, iTween.Hash("x",player.x,"z",player.z,"easetype",iTween.EaseType.easeInOutSine,"time",0.175f));
		iTween.MoveTo(opponentPlayer, iTween.Hash("x",aiPlayer.x,"z",aiPlayer.z,"easetype",iTween.EaseType.easeInOutSine,"time",0.175f));

	}
	
	/// <summary>
	/// Mirror of buttonUpClicked: steps towards weaker numbers and wraps from 8 back to 1.
	/// </summary>
	public void buttonDownClicked(){
		if(playerNum<8){
			Destroy (gameObject.transform.GetChild(0).gameObject);
			playerNum = playerNum + 1 ;
			InstantiateEnemy();
			updateEnemyPrice();
			updateLanguage();
		} else {
			playerNum = 1 ;
			updateEnemyPrice();
			Destroy (gameObject.transform.GetChild(0).gameObject);
			InstantiateEnemy();
			updateLanguage() ;
		}
		
		if(playerNum != 8){
			if(GameConstants.isItemUnlocked ("Opponent_" + playerNum)){
				buyButtonWidget.SetActive(false);
			} else {
				buyButtonWidget.SetActive(true);
			}
		} else {
			buyButtonWidget.SetActive(false);
		}
		playerEffects();
	}
	
	public void startMatchButtonClicked(){
		// The gameplay scene reads the chosen opponent from ControllerScript.team2.
		ControllerScript.team2 = playerNum ;
		
		GameObject ui = GameObject.FindGameObjectWithTag ("UI") ;
		// The ad state is switched only when an object tagged "UI" exists.
		if(ui!=null){
			AdConstants.currentState = AdConstants.States.OnPlaying;
			GameObject.FindGameObjectWithTag ("UI").GetComponent<AdManager>().ChangeState();
		}
		ControllerScript.LoadGamePlayScene();
		// Destroys this whole menu hierarchy from its root, not just this component.
		Destroy (transform.root.gameObject);
	}
	
	public void backButtonClicked(){
		if(GameConstants.mode == GameConstants.GameMode.QUICK_MATCH){
			Instantiate(Resources.Load("Menus/MainMenu")) ;
				
		}
		// Both map modes return to scene index 5. The other modes open their own menu prefab in
		// place of this one.
		if(GameConstants.mode == GameConstants.GameMode.MAP_MATCH){
			Application.LoadLevel (5);
			
		}else if(GameConstants.mode == GameConstants.GameMode.MONSTER_MAP_MATCH){
			Application.LoadLevel (5);

			}else if(GameConstants.mode == GameConstants.GameMode.SUDDEN_DEATH){
			Instantiate(Resources.Load("Menus/SuddenDeathTournament"));
		} else if(GameConstants.mode == GameConstants.GameMode.LEAGUE){
			Instantiate(Resources.Load("Menus/CountrySelectionMenu"));
		}else if(GameConstants.mode == GameConstants.GameMode.WORLDCUP){
					Instantiate(Resources.Load("Menus/wcGroupStage"));
					
				}
		
		Destroy (transform.root.gameObject);
		GameObject.FindGameObjectWithTag ("Header").GetComponent<HeaderMenuListener>().enableSettingButton();

	}
	
	public void buyButtonClicked(){
		// With enough coins, the price is deducted, the header's coin display is refreshed and the
		// opponent is unlocked. Without enough, the shortfall is stored and the insufficient-coins
		// dialog opens.
		if(GameConstants.getCoins() >= playerPrice){
			GameConstants.updateCoins (GameConstants.getCoins()- playerPrice) ;
			GameObject.FindGameObjectWithTag ("Header").GetComponent<HeaderMenuListener>().updateCoins();
			GameConstants.unlockItem ("Opponent_" + playerNum) ;
			buyButtonWidget.SetActive(false);
		} else {
			GameConstants.neededCoins = playerPrice - GameConstants.getCoins() ;
			// Subscribes to the dialog's confirm event. The handler removes itself when it is
			// first called.
			InsufficientAmountDialogListener.AlertDialogConfirmButtonClicked+=new InsufficientAmountDialogListener.OnClickEvent(AlertDialogConfirmButtonClicked);
			InsufficientAmountDialogListener.descriptionText = "InSufficient Coins" ;
			AlertDialogManager.enableCloseButton = true;
			Instantiate(Resources.Load ("SubMenus/InsufficientAmoutDialog")) ;
		}
	}
	
	private void AlertDialogConfirmButtonClicked(){
		// Removing a delegate built from the same method and target matches the one added in
		// buyButtonClicked.
		InsufficientAmountDialogListener.AlertDialogConfirmButtonClicked-=new InsufficientAmountDialogListener.OnClickEvent(AlertDialogConfirmButtonClicked);
	}
	
	private void updateEnemyPrice(){
		// Prices are indexed by the opponent number directly, so unlockEnemyPrice needs an entry
		// at every index from 1 to 8.
		playerPrice = itemsPriceMenu.unlockEnemyPrice [playerNum] ;
		playerPriceLabel.text = "" + playerPrice ;
	}
	
	private void updateLanguage(){
	}

	/// <summary>
	/// Removes this object's Animator, adds a component of the original's runtime type to the
	/// destination, and copies every public field across by reflection. Properties are not copied.
	/// </summary>
	Component CopyComponent(Component original, GameObject destination){
			
		System.Type type = original.GetType();
		
		Destroy(gameObject.GetComponent<Animator>());
		Component copy = destination.AddComponent (type);
		System.Reflection.FieldInfo[] fields = type.GetFields ();
		foreach (System.Reflection.FieldInfo field in fields) {	
			field.SetValue (copy, field.GetValue (original));			
		}
		return copy;
	}

	void playerEffects(){
		// Random.Range with ints excludes the upper bound, so the result is 0 to 7. Values 2 to 5
		// collapse to 1, so effects 0, 1, 6 and 7 are used, with 1 picked five times in eight.
		int enemyNum = Random.Range(0,8);
		if(enemyNum<6 && enemyNum>1){
			enemyNum=1;
		}
				GameObject effects = Instantiate (Resources.Load("Effects/HitEffect"+enemyNum)) as GameObject;
				// Layer 5 is Unity's built-in UI layer. The effect spawns just above and right of
				// the change buttons, one unit closer on z.
				effects.layer = 5;
				effects.transform.position = new Vector3(PlayerChangeButtons.transform.position.x + 0.5f , PlayerChangeButtons.transform.position.y + 0.5f , PlayerChangeButtons.transform.position.z-1f);		
	
	}
}
