// Scenes 4 (phone) and 5 (tablet), the menu: the managers, the ship the player swipes, the main menu
// buttons, the shop, options and high-score screens, the level list and the popups. Nothing moves the
// camera here, so each screen sits where the camera's animation would take it, away from the others,
// and the popups sit before their own camera far from the menu.
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Builds the whole menu scene in code and wires every component's fields to objects made
	/// earlier in the same pass. Build runs in a fixed order: managers and cameras, then sounds,
	/// then the menu manager with one ship prefab per ship, then the three popups, then the main
	/// menu, the submenu screens and the level list. The popups come early because their parts are
	/// handed to the shop items, the map, leaderboard and ship-selection buttons. The static _click
	/// is set before the first button is made, because every Button call copies it into the new
	/// button. The tablet flag changes the application manager, the score area's width and
	/// viewport, the cell width and which Facebook login button is used.
	/// </summary>
	public static class MenuScene
	{
		// The ships the menu cycles through, the special ship last.
		private static readonly Character[] Ships = { Character.OceanDrake, Character.SkeletonDrakkar, Character.SpaceGriffin, Character.SvenSurfer, Character.JetmundJetskier, Character.NarwhalRider, Character.FireEater };

		// The store's items, in the shop and on the purchase board; Remove Ads last (no iOS product).
		private static readonly Character[] Products = { Character.SkeletonDrakkar, Character.SpaceGriffin, Character.SvenSurfer, Character.JetmundJetskier, Character.NarwhalRider, Character.Bundle1, Character.MidgardSerpent, Character.RemoveAds };

		// Where the camera's animation would take it for each screen.
		private static readonly Vector2 ShopPosition = new Vector2(20f, 0f);
		private static readonly Vector2 OptionsPosition = new Vector2(-20f, 0f);
		/// <summary>
		/// This is an offset, not a position: the credits image is a child of the options screen,
		/// so it lands at (-20, -12) in the world and stays clear of the level list at (0, -12).
		/// </summary>
		private static readonly Vector2 CreditsOffset = new Vector2(0f, -12f);
		private static readonly Vector2 HighscoresPosition = new Vector2(0f, 12f);
		private static readonly Vector2 LevelsPosition = new Vector2(0f, -12f);
		/// <summary>
		/// The popup camera is placed at this same point, so the popups built here are seen only
		/// through it.
		/// </summary>
		private static readonly Vector2 PopupPosition = new Vector2(100f, 0f);
		/// <summary>
		/// The swipe indicator sits 1.6 below this point, at (-2.5, -2.4), and the locked message
		/// 1.6 above it, at (-2.5, 0.8).
		/// </summary>
		private static readonly Vector2 ShipPosition = new Vector2(-2.5f, -0.8f);

		/// <summary>
		/// Holds the click sound that Button gives to each new button; Build sets it before any
		/// button exists, and a later Build replaces it.
		/// </summary>
		private static AudioSource _click;

		/// <summary>
		/// Everything is made active except the popups, the swipe indicator, the restore popup, the
		/// navigation arrows and the three submenus, which are hidden once they are wired.
		/// </summary>
		public static void Build(bool tablet)
		{
			// Managers, in the project's script execution order.
			ApplicationManager applicationManager = Kit.Obj("Application Manager").AddComponent<ApplicationManager>();
			applicationManager.isIpad = tablet;
			// This is the same array whose length sets how many level buttons are made at the end
			// of Build.
			applicationManager.levels = Scenes.Levels;
			Kit.Obj("StoreManager").AddComponent<StoreManager>();
			// Kept so the restore popup and the main camera can be given to it once the shop
			// exists.
			UnityIAPManager iapManager = Kit.Obj("UnityIAPManager").AddComponent<UnityIAPManager>();
			Kit.Obj("FacebookScore").AddComponent<FacebookScore>();
			Kit.Obj("UnitySocialManager").AddComponent<UnitySocialManager>();
			Kit.Obj("AudioController").AddComponent<AudioController>();

			Camera camera = Kit.Camera("Main Camera", 5f, main: true);
			Animator cameraAnimator = camera.gameObject.AddComponent<Animator>();
			// The way back from a submenu ends by turning the screens off.
			cameraAnimator.AddClipEvent("backButtonPressed", true, 1f, "DeactivateAllScreens");
			// The menuButtonPressed transition can be cut off by backButtonPressed, the same pair
			// the ship animators use.
			cameraAnimator.AddInterrupt("menuButtonPressed", true, "backButtonPressed");
			MenuCamera menuCamera = camera.gameObject.AddComponent<MenuCamera>();
			// The handler lives on the main camera and looks through it; this one instance is
			// handed to every popup button and Close button.
			ButtonTouchHandler touchHandler = camera.gameObject.AddComponent<ButtonTouchHandler>();
			touchHandler.uiCamera = camera;
			Camera popupCamera = Kit.Camera("Popup Camera", 5f, PopupPosition.x, PopupPosition.y);

			// Sounds.
			Transform audio = Kit.Obj("Audio").transform;
			// Music and ambience start on their own and are later given to every level button.
			AudioSource music = Sound("MenuMusic", audio, 60f, true, AudioType.Music);
			music.playOnAwake = true;
			AudioSource ambience = Sound("Ambience", audio, 30f, true, AudioType.SoundFX);
			ambience.playOnAwake = true;
			// The click sound is set here, before the first Button call, so no button gets an
			// empty click sound.
			_click = Sound("ClickSound", audio, 0.2f, false, AudioType.SoundFX);
			Sound("SwipeSound", audio, 0.5f, false, AudioType.SoundFX);
			Sound("OarsSound", audio, 1.5f, false, AudioType.SoundFX);
			// The glide sound goes to the level buttons, and the choose sound goes to the
			// ship-selection popup's Choose button.
			AudioSource glideSound = Sound("MenuGlideSound", audio, 1f, false, AudioType.SoundFX);
			AudioSource chooseSound = Sound("ChooseSound", audio, 0.5f, false, AudioType.SoundFX);

			// The menu manager and the ship it shows.
			GameObject menuManagerObject = Kit.Obj("_MenuManager");
			MenuManager menuManager = menuManagerObject.AddComponent<MenuManager>();
			// The container gets the same Ships array that the ship-selection popup's board and
			// Choose button use, so all three keep the same order.
			menuManagerObject.AddComponent<MenuCharacterContainer>().characters = Ships;
			GameObject shipParent = Kit.Obj("Ships");
			// It starts hidden; the menu manager, the tutorial and map buttons and each submenu
			// button all hold this same object.
			GameObject swipeIndicator = Kit.Image("ShipSwipeIndicator", null, ShipPosition.x, ShipPosition.y - 1.6f, 2f, 0.8f).gameObject;
			swipeIndicator.SetActive(false);
			menuManager.shipParent = shipParent;
			menuManager.shipSwipeIndicator = swipeIndicator;
			// One prefab per ship, all built the same way by ShipPrefab and differing only in
			// sprite and characterName.
			menuManager.oceanDrakePrefab = ShipPrefab(Character.OceanDrake);
			menuManager.skeletonPrefab = ShipPrefab(Character.SkeletonDrakkar);
			menuManager.rocketShipPrefab = ShipPrefab(Character.SpaceGriffin);
			menuManager.surferPrefab = ShipPrefab(Character.SvenSurfer);
			menuManager.jetskierPrefab = ShipPrefab(Character.JetmundJetskier);
			menuManager.narwhalRiderPrefab = ShipPrefab(Character.NarwhalRider);
			menuManager.fireEaterPrefab = ShipPrefab(Character.FireEater);
			// The icons are 1.2 by 1.2, the same size as the leaderboard button whose sprite the
			// menu manager is given.
			menuManager.gameCenterIcon = Kit.Sprite("Game Center", 1.2f, 1.2f);
			menuManager.gameCenterIconPressed = Kit.Sprite("Game Center pressed", 1.2f, 1.2f);
			menuManager.googlePlayIcon = Kit.Sprite("Google Play", 1.2f, 1.2f);
			menuManager.googlePlayIconPressed = Kit.Sprite("Google Play pressed", 1.2f, 1.2f);
			// The map button gets this same animator.
			Animator shipLockedMessage = Kit.Obj("ShipLockedMessage", null, ShipPosition.x, ShipPosition.y + 1.6f).AddComponent<Animator>();
			menuManager.shipLockedMessageAnimator = shipLockedMessage;

			GameObject fade = Kit.Image("FadeToBlack", null, 0f, 0f, 20f, 10f).gameObject;
			// The fade covers the 20 by 10 background and starts fully transparent, with alpha 0.
			fade.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0f);
			fade.AddComponent<Animation>();
			fade.AddComponent<FadeToBlack>();

			// Clouds drifting over the menu.
			GameObject clouds = Kit.Obj("Clouds");
			MenuAnimations cloudAnimations = clouds.AddComponent<MenuAnimations>();
			GameObject[] cloud = new GameObject[7];
			for (int i = 0; i < cloud.Length; i++)
				cloud[i] = Kit.Image("Cloud " + (i + 1), clouds.transform, -9f + i * 3f, 2.6f + (i % 3) * 0.8f, 2.5f, 1f).gameObject;
			cloudAnimations.cloud1 = cloud[0];
			cloudAnimations.cloud2 = cloud[1];
			cloudAnimations.cloud3 = cloud[2];
			cloudAnimations.cloud4 = cloud[3];
			cloudAnimations.cloud5 = cloud[4];
			cloudAnimations.cloud6 = cloud[5];
			cloudAnimations.cloud7 = cloud[6];

			// The popups, before their own camera.
			Purchase purchase = BuildPurchasePopup(touchHandler, popupCamera);
			GameObject playGamesPopup = BuildPlayGamesPopup(touchHandler, popupCamera);
			GameObject shipSelectionPopup = BuildShipSelectionPopup(touchHandler, popupCamera, chooseSound);

			// The main menu: MenuElementsPosition places its stones, rocks, hut, tree and roadsign
			// against the screen's edges.
			GameObject mainMenu = Kit.Obj("Main Menu");
			MenuElementsPosition elements = mainMenu.AddComponent<MenuElementsPosition>();
			elements.mainMenuBackground = Kit.Image("Background", mainMenu.transform, 0f, 0f, 20f, 10f);
			// The frame is 14 by 10, the same size as the background each submenu screen gets in
			// Screen.
			elements.subMenuScreenBackground = Kit.Image("Menu Frame", mainMenu.transform, 0f, 0f, 14f, 10f);
			elements.titleStone = Kit.Image("Title Stone", mainMenu.transform, 0f, 3.9f, 5f, 1.8f).gameObject;
			elements.titleStone.AddComponent<ScaleForAspectRatio>();
			elements.rockCreditsCenter = Kit.Obj("Highscores Rock", mainMenu.transform);
			elements.rockOptions = Kit.Obj("Social Rock", mainMenu.transform);
			elements.rockTutorial = Kit.Obj("Tutorial Rock", mainMenu.transform);
			elements.shopHut = Kit.Image("Shop Hut", mainMenu.transform, 0f, 1.8f, 2.4f, 2f).gameObject;
			elements.optionsTree = Kit.Obj("Options Tree", mainMenu.transform, 0f, -0.4f);
			elements.levelsRoadsign = Kit.Obj("Levels Roadsign", mainMenu.transform, 0f, -2.6f);
			GameObject flag = Kit.Image("Flag", elements.shopHut.transform, 0.9f, 1.3f, 0.6f, 0.4f).gameObject;
			flag.AddComponent<Animator>().enabled = false;
			flag.AddComponent<StartAnimatorRandomly>();

			// The buttons are children of the hut, tree, rocks and roadsign, so they follow
			// wherever MenuElementsPosition moves those elements.
			MenuSubmenuButton shopButton = Button<MenuSubmenuButton>("Shop", elements.shopHut.transform, 0f, 0f, 1.6f, 1.6f);
			MenuSubmenuButton optionsButton = Button<MenuSubmenuButton>("Options", elements.optionsTree.transform, 0f, 0f, 1.6f, 1.6f);
			MenuSubmenuButton highscoresButton = Button<MenuSubmenuButton>("Highscores", elements.rockCreditsCenter.transform, 0f, 0f, 1.4f, 1.4f);
			MenuGoToMapButton mapButton = Button<MenuGoToMapButton>("Map", elements.levelsRoadsign.transform, 0f, 0f, 1.6f, 1.6f);
			// Play hangs directly off the main menu at (1, -3.8), so the element placement does
			// not move it.
			MenuPlayButton playButton = Button<MenuPlayButton>("Play", mainMenu.transform, 1f, -3.8f, 1.6f, 1.6f);
			MenuTutorialButton tutorialButton = Button<MenuTutorialButton>("Tutorial", elements.rockTutorial.transform, -1.2f, 1.2f, 1.4f, 1.4f);
			Button<MenuFacebookButton>("Facebook", elements.rockOptions.transform, 1.2f, 1.2f, 1.2f, 1.2f);
			// The leaderboard button sits 1.5 to the right of the Facebook button on the same
			// rock.
			MenuGameCenterButton leaderboardButton = Button<MenuGameCenterButton>("Leaderboard", elements.rockOptions.transform, 2.7f, 1.2f, 1.2f, 1.2f);

			menuManager.gameCenterButtonScript = leaderboardButton;
			menuManager.gameCenterButtonSpriteRenderer = leaderboardButton.GetComponent<SpriteRenderer>();
			// It opens the Play Games popup, so it is given the popup camera instead of the main
			// camera.
			leaderboardButton.googlePlaySelectionPopup = playGamesPopup;
			leaderboardButton.buttonTouchHandler = touchHandler;
			leaderboardButton.uiCamera = popupCamera;

			tutorialButton.mainMenuScreen = mainMenu;
			tutorialButton.shipParent = shipParent;
			tutorialButton.shipSwipeIndicator = swipeIndicator;

			// The map button shares the purchase popup's character, board, popup and navigation
			// with the shop items, so both open the one popup.
			mapButton.shipParent = shipParent.transform;
			mapButton.shipLockedMessageAnimator = shipLockedMessage;
			mapButton.uiCamera = popupCamera;
			mapButton.buttonTouchHandler = touchHandler;
			mapButton.characterContainer = purchase.character.gameObject;
			mapButton.purchaseBoard = purchase.board.gameObject;
			mapButton.popup = purchase.popup;
			mapButton.shipSwipeIndicator = swipeIndicator;

			// The submenus.
			GameObject shop = Screen("Shop Screen", ShopPosition, shipParent);
			GameObject options = Screen("Options Screen", OptionsPosition, shipParent);
			GameObject highscores = Screen("Highscores Screen", HighscoresPosition, shipParent);
			menuCamera.shopScreen = shop;
			menuCamera.optionsScreen = options;
			menuCamera.highscoreScreen = highscores;

			// The shop: an item for each product, its owned marker as child 0.
			for (int i = 0; i < Products.Length; i++)
			{
				// Items fill two rows of four: x steps through -4.5, -1.5, 1.5, 4.5 and y is 1.5
				// for the first four, -1.5 after. For example, Bundle1 at i = 5 goes to (-1.5,
				// -1.5). A ninth product would land on the fifth item's slot.
				ShopItemButton item = Button<ShopItemButton>(Products[i].ToString(), shop.transform, -4.5f + (i % 4) * 3f, i < 4 ? 1.5f : -1.5f, 2.4f, 2.4f);
				Kit.Image("Owned", item.transform, 0.6f, -0.8f, 0.8f, 0.5f);
				item.characterName = Products[i];
				item.popup = purchase.popup;
				item.characterContainer = purchase.character.gameObject;
				item.purchaseBoard = purchase.board.gameObject;
				item.buttonTouchHandler = touchHandler;
				item.uiCamera = popupCamera;
				// Each item gets the popup's Buy button and the navigation arrows, the same
				// objects the map button and Close hold.
				item.shopBuyButton = purchase.buy;
				item.hut = elements.shopHut;
				item.popupNavigationButtons = purchase.navigation;
				if (Products[i] == Character.RemoveAds)
					shopButton.removeAdsButton = item.gameObject;
			}
			shopButton.restoreButton = Button<ShopRestoreButton>("Restore", shop.transform, 5.5f, -3.8f, 1.6f, 0.8f).gameObject;
			// The restore message sits at the bottom centre of the shop, level with the Restore
			// button at (5.5, -3.8).
			GameObject restorePopup = Kit.Image("Restore Popup", shop.transform, 0f, -3.8f, 6f, 1f).gameObject;
			// Its clip shows the message, then turns the popup off.
			restorePopup.AddComponent<Animator>().AddClipEvent(string.Empty, true, 2f, "TurnOff");
			restorePopup.AddComponent<PopupWithAnimation>();
			restorePopup.SetActive(false);
			iapManager.restorePopup = restorePopup;
			// It gets the main camera and not the popup camera, because the restore popup is a
			// child of the shop screen, which the main camera shows.
			iapManager.uiCamera = camera;

			// The options.
			TextMesh optionsMessage = Kit.Text("Options Message", options.transform, 0f, 3.5f);
			optionsMessage.gameObject.AddComponent<Animator>();
			// Music, Sound and Notifications all share the one options message object.
			Button<OptionsMusicButton>("Music", options.transform, -4.5f, 1f, 1.6f, 1.6f).optionsMessage = optionsMessage.gameObject;
			Button<OptionsSoundButton>("Sound", options.transform, -1.5f, 1f, 1.6f, 1.6f).optionsMessage = optionsMessage.gameObject;
			Button<OptionsNotificationsButton>("Notifications", options.transform, 1.5f, 1f, 1.6f, 1.6f).optionsMessage = optionsMessage.gameObject;
			OptionsCreditsButton creditsButton = Button<OptionsCreditsButton>("Credits", options.transform, 4.5f, 1f, 1.6f, 1.6f);
			OptionsShipSelection shipSelectionButton = Button<OptionsShipSelection>("Ship Selection", options.transform, 0f, -2f, 2.4f, 1.4f);
			shipSelectionButton.popup = shipSelectionPopup;
			shipSelectionButton.buttonTouchHandler = touchHandler;
			shipSelectionButton.uiCamera = popupCamera;
			// These lookups depend on the names "Character" and "Board" given in
			// BuildShipSelectionPopup; renaming either one makes FindChild return null and this
			// line throws.
			shipSelectionButton.characterContainer = shipSelectionPopup.transform.FindChild("Character").gameObject;
			shipSelectionButton.shipSelectionBoard = shipSelectionPopup.transform.FindChild("Board").gameObject;
			GameObject credits = Kit.Image("Credits Screen", options.transform, CreditsOffset.x, CreditsOffset.y, 8f, 8f).gameObject;
			Animator creditsAnimator = credits.AddComponent<Animator>();
			// The opening and closing buttons hold the same camera animator and credits animator.
			creditsButton.cameraAnimator = cameraAnimator;
			creditsButton.creditsAnimator = creditsAnimator;
			CreditsOptionsButton closeCredits = Button<CreditsOptionsButton>("Close Credits", credits.transform, -5.8f, 3.8f, 1.2f, 1.2f);
			closeCredits.cameraAnimator = cameraAnimator;
			closeCredits.creditsAnimator = creditsAnimator;

			// The high scores: a scroll view whose child(0).child(0) holds the cells.
			GameObject scores = Kit.Obj("Scores", highscores.transform, 0f, -0.5f);
			// The touch area is 10.2 wide on a tablet and 9 on a phone, and 5.2 high in both
			// cases.
			scores.AddComponent<Collider2D>().size = new Vector2(tablet ? 10.2f : 9f, 5.2f);
			VerticalScrollView scrollView = scores.AddComponent<VerticalScrollView>();
			scrollView.viewCamera = camera;
			// Cells are 1.2 high, so a 1.3 step leaves a 0.1 gap between rows.
			scrollView.cellSize = 1.3f;
			// Viewport must remain the first child made under Scores, and Offset the first under
			// Viewport, to match the child(0).child(0) path the scroll view uses for the cells.
			GameObject viewport = Kit.Obj("Viewport", scores.transform, tablet ? -2.46f : 0f, 1.9f);
			Kit.Obj("Offset", viewport.transform);
			// Both login buttons below reach this component through GetComponent on the same
			// object.
			scores.AddComponent<GetFacebookScores>().highScoreCellPrefab = HighScoreCellPrefab(tablet);
			if (tablet)
			{
				HighScoreLogInFacebookIpad logIn = Button<HighScoreLogInFacebookIpad>("Facebook Login", highscores.transform, 4.5f, 3.8f, 2.4f, 1f);
				// The four sprites are 2.4 by 1, the size of the tablet login button.
				logIn.logIn = Kit.Sprite("Log In", 2.4f, 1f);
				logIn.logInPressed = Kit.Sprite("Log In pressed", 2.4f, 1f);
				logIn.logOut = Kit.Sprite("Log Out", 2.4f, 1f);
				logIn.logOutPressed = Kit.Sprite("Log Out pressed", 2.4f, 1f);
				logIn.scoreManager = scores.GetComponent<GetFacebookScores>();
			}
			else
			{
				Button<HighScoreLogInFacebook>("Facebook Login", highscores.transform, 4.5f, 3.8f, 2.4f, 1f).scoreManager = scores.GetComponent<GetFacebookScores>();
			}

			// The three submenu buttons share the ship parent and swipe indicator; only the type
			// and screen differ.
			WireSubmenu(shopButton, SubmenuButton.Shop, shop, shipParent, swipeIndicator);
			WireSubmenu(optionsButton, SubmenuButton.Options, options, shipParent, swipeIndicator);
			WireSubmenu(highscoresButton, SubmenuButton.Highscores, highscores, shipParent, swipeIndicator);
			// The submenus are hidden only after everything is wired, so they start out hidden.
			shop.SetActive(false);
			options.SetActive(false);
			highscores.SetActive(false);

			// The level list, where Play takes the camera.
			GameObject levels = Screen("Levels Screen", LevelsPosition, shipParent);
			// All the level buttons, the Play button and the serpent button drive this one
			// animator.
			SpriteRenderer levelShip = Kit.Image("Level Ship", levels.transform, -5f, 2.5f, 2.4f, 1.6f);
			Animator levelShipAnimator = levelShip.gameObject.AddComponent<Animator>();
			playButton.shipSpritesAnimator = levelShipAnimator;
			for (int i = 0; i < Scenes.Levels.Length; i++)
			{
				// Buttons are 2 wide and spaced 2.4 apart starting at x = -4.8, leaving a 0.4 gap;
				// the name counts from 1 while levelIndex counts from 0.
				LevelLoadButton level = Button<LevelLoadButton>("Level " + (i + 1), levels.transform, -4.8f + i * 2.4f, 0f, 2f, 2f);
				level.levelIndex = i;
				level.audioManager = audio.gameObject;
				level.music = music;
				level.soundFX = ambience;
				level.glideSound = glideSound;
				level.shipSpritesAnimator = levelShipAnimator;
			}
			// The serpent level sits below the row, centred at (0, -3).
			Button<LoadSnakeLevelButton>("Serpent Level", levels.transform, 0f, -3f, 3f, 1.4f).shipSpritesAnimator = levelShipAnimator;
		}

		/// <summary>
		/// Carries the parts of the purchase popup that Build hands out to the shop items and the
		/// map button.
		/// </summary>
		private class Purchase
		{
			public GameObject popup;
			public GameObject navigation;
			public CharactersForPurchaseContainer board;
			public SpriteRenderer character;
			public ShopBuyButton buy;
		}

		// The purchase popup the shop items and the map button open: the item's picture, name and
		// price, Buy and Close, and the arrows that page through the store's items.
		private static Purchase BuildPurchasePopup(ButtonTouchHandler touchHandler, Camera popupCamera)
		{
			Purchase purchase = new Purchase();
			purchase.popup = Kit.Obj("Purchase", null, PopupPosition.x, PopupPosition.y);
			Transform popup = purchase.popup.transform;
			// The name and price labels are children of the board, while the character image is a
			// sibling of the board directly under the popup.
			SpriteRenderer board = Kit.Image("Board", popup, 0f, 0f, 10f, 8f);
			// The board maps each store item to a sprite named "Purchase " plus the item.
			purchase.board = Board(board.gameObject, Products, "Purchase ");
			TextMesh nameText = Label("Name", board.transform, 0f, 2.8f);
			TextMesh priceText = Label("Price", board.transform, 0f, -2f);
			purchase.character = Kit.Image("Character", popup, 0f, 0.4f, 3f, 2.5f);
			ShipSelectionCharacterObjectScript characterObject = purchase.character.gameObject.AddComponent<ShipSelectionCharacterObjectScript>();

			// Buy gets the popup and both labels from its own popup's parts.
			purchase.buy = Button<ShopBuyButton>("Buy", popup, 0f, -3f, 2f, 1f);
			purchase.buy.popup = purchase.popup;
			purchase.buy.nameText = nameText;
			purchase.buy.priceText = priceText;
			purchase.buy.buttonTouchHandler = touchHandler;

			purchase.navigation = Kit.Obj("Navigation", popup);
			foreach (NavigationButtonType type in new[] { NavigationButtonType.Previous, NavigationButtonType.Next })
			{
				// Next goes at x = 4 and Previous at x = -4, both level with the character image
				// at y = 0.4.
				ShipSelectionNavigationButton arrow = Button<ShipSelectionNavigationButton>(type.ToString(), purchase.navigation.transform, type == NavigationButtonType.Next ? 4f : -4f, 0.4f, 1.2f, 1.2f);
				arrow.type = type;
				arrow.characterSpriteRenderer = purchase.character;
				arrow.shipSelectionContainer = purchase.board;
				arrow.shipSelectionCharacterObjectScript = characterObject;
				arrow.shopBuyButton = purchase.buy;
			}
			// The arrows start hidden; the shop items and this popup's Close button hold the
			// navigation object.
			purchase.navigation.SetActive(false);

			// Only this popup passes its navigation to Close; the other two pass null.
			CloseButton(popup, purchase.popup, purchase.navigation, touchHandler, popupCamera);
			purchase.popup.SetActive(false);
			return purchase;
		}

		// Android's choice between the Play Games leaderboard and achievements.
		private static GameObject BuildPlayGamesPopup(ButtonTouchHandler touchHandler, Camera popupCamera)
		{
			GameObject popup = Kit.Obj("Play Games", null, PopupPosition.x, PopupPosition.y);
			Kit.Image("Board", popup.transform, 0f, 0f, 8f, 5f);
			// Both choices are 2.4 square and placed 1.8 either side of the centre.
			Button<GooglePlaySelectionButton>("Leaderboards", popup.transform, -1.8f, 0f, 2.4f, 2.4f).option = GooglePlayOption.Leaderboard;
			Button<GooglePlaySelectionButton>("Achievements", popup.transform, 1.8f, 0f, 2.4f, 2.4f).option = GooglePlayOption.Achievements;
			CloseButton(popup.transform, popup, null, touchHandler, popupCamera);
			popup.SetActive(false);
			return popup;
		}

		// The options' ship selection: the ships' pictures to page through and Choose.
		private static GameObject BuildShipSelectionPopup(ButtonTouchHandler touchHandler, Camera popupCamera, AudioSource chooseSound)
		{
			GameObject popup = Kit.Obj("Ship Selection Popup", null, PopupPosition.x, PopupPosition.y);
			// The board is built from Ships, so index 0 is OceanDrake and its "Select OceanDrake"
			// picture is shown first.
			CharactersForPurchaseContainer board = Board(Kit.Image("Board", popup.transform, 0f, 0f, 10f, 8f).gameObject, Ships, "Select ");
			SpriteRenderer character = Kit.Image("Character", popup.transform, 0f, 0.4f, 3f, 2.5f);
			character.sprite = board.characterSprites[0].sprite;
			ShipSelectionCharacterObjectScript characterObject = character.gameObject.AddComponent<ShipSelectionCharacterObjectScript>();
			foreach (NavigationButtonType type in new[] { NavigationButtonType.Previous, NavigationButtonType.Next })
			{
				// These arrows get no Buy button, unlike the purchase popup's arrows.
				ShipSelectionNavigationButton arrow = Button<ShipSelectionNavigationButton>(type.ToString(), popup.transform, type == NavigationButtonType.Next ? 4f : -4f, 0.4f, 1.2f, 1.2f);
				arrow.type = type;
				arrow.characterSpriteRenderer = character;
				arrow.shipSelectionContainer = board;
				arrow.shipSelectionCharacterObjectScript = characterObject;
			}
			ShipSelectionChooseButton choose = Button<ShipSelectionChooseButton>("Choose", popup.transform, 0f, -3f, 2f, 1f);
			choose.popup = popup;
			choose.buttonTouchHandler = touchHandler;
			choose.character = character.gameObject;
			choose.chooseButtonAudioSource = chooseSound;
			// Choose gets one entry per ship in Ships order, with only the character set.
			List<ShipSelectionChooseButton.CharacterSprites> sprites = new List<ShipSelectionChooseButton.CharacterSprites>();
			foreach (Character ship in Ships)
				sprites.Add(new ShipSelectionChooseButton.CharacterSprites { character = ship });
			choose.characterSprites = sprites.ToArray();
			CloseButton(popup.transform, popup, null, touchHandler, popupCamera);
			popup.SetActive(false);
			return popup;
		}

		/// <summary>A board that maps each character to its picture, named prefix + character.</summary>
		private static CharactersForPurchaseContainer Board(GameObject go, Character[] characters, string prefix)
		{
			// Sprites are 3 by 2.5, the size of the character image that shows them. For example,
			// prefix "Purchase " and SpaceGriffin give "Purchase SpaceGriffin".
			CharactersForPurchaseContainer board = go.AddComponent<CharactersForPurchaseContainer>();
			List<CharactersForPurchaseContainer.CharacterSprites> sprites = new List<CharactersForPurchaseContainer.CharacterSprites>();
			foreach (Character character in characters)
				sprites.Add(new CharactersForPurchaseContainer.CharacterSprites { character = character, sprite = Kit.Sprite(prefix + character, 3f, 2.5f) });
			board.characterSprites = sprites.ToArray();
			return board;
		}

		// A popup's Close, anchored to the popup camera's top right corner.
		private static void CloseButton(Transform parent, GameObject popup, GameObject navigation, ButtonTouchHandler touchHandler, Camera popupCamera)
		{
			// The button starts at local (4, 3) and AnchorToScreenEdge then ties it to the popup
			// camera's top right corner, 4 and 6 percent in from the edges.
			PopupCloseButton close = Button<PopupCloseButton>("Close", parent, 4f, 3f, 1f, 1f);
			close.popup = popup;
			close.popupNavigationButtons = navigation;
			close.buttonTouchHandler = touchHandler;
			AnchorToScreenEdge anchor = close.gameObject.AddComponent<AnchorToScreenEdge>();
			anchor.cam = popupCamera;
			anchor.edge = AnchorToScreenEdge.ScreenEdge.TopRight;
			anchor.xPercent = 4f;
			anchor.yPercent = 6f;
		}

		/// <summary>A screen the camera visits, with its Back button in the top left corner.</summary>
		private static GameObject Screen(string name, Vector2 position, GameObject shipParent)
		{
			GameObject screen = Kit.Obj(name, null, position.x, position.y);
			// The background is 14 by 10, the same size as the main menu's frame.
			Kit.Image(name + " Background", screen.transform, 0f, 0f, 14f, 10f);
			// Back sits at (-5.8, 3.8), the same corner as the credits' close button.
			Button<BackButton>("Back", screen.transform, -5.8f, 3.8f, 1.2f, 1.2f).shipParent = shipParent;
			return screen;
		}

		/// <summary>
		/// Gives a main-menu submenu button its type, its screen, the ship parent and the swipe
		/// indicator.
		/// </summary>
		private static void WireSubmenu(MenuSubmenuButton button, SubmenuButton type, GameObject screen, GameObject shipParent, GameObject swipeIndicator)
		{
			button.submenuButton = type;
			button.submenuScreen = screen;
			button.shipParent = shipParent;
			button.shipSwipeIndicator = swipeIndicator;
		}

		// A menu ship: swiped to the next one, sailing to the submenus and back by its animator.
		private static GameObject ShipPrefab(Character character)
		{
			GameObject ship = Kit.Obj("Ship", null, ShipPosition.x, ShipPosition.y);
			// The sprite's name is the Character value's name, made 3 by 2.
			ship.AddComponent<SpriteRenderer>().sprite = Kit.Sprite(character.ToString(), 3f, 2f);
			ship.AddComponent<Collider2D>();
			Animator animator = ship.AddComponent<Animator>();
			// The rocking clip rows from the start; the clips to a submenu and back fire these.
			animator.AddClipEvent(string.Empty, true, 0.5f, "PlayOarsSound");
			// On the way to a submenu, rocking stops at 0, the glide starts at 0.3, and at 1 the
			// ship marks its animation as ended and resets its triggers.
			animator.AddClipEvent("menuButtonPressed", true, 0f, "ShipNotRockingInMain");
			animator.AddClipEvent("menuButtonPressed", true, 0.3f, "PlayGlideAnimation");
			animator.AddClipEvent("menuButtonPressed", true, 1f, "ShipAnimationEndedTrue");
			animator.AddClipEvent("menuButtonPressed", true, 1f, "ResetTriggers");
			// On the way back, the ended flag is cleared at 1, rowing resumes at 1.2, and the
			// state exits at 1.5.
			animator.AddClipEvent("backButtonPressed", true, 1f, "ShipAnimationEndedFalse");
			animator.AddClipEvent("backButtonPressed", true, 1.2f, "Row");
			animator.AddStateExit("backButtonPressed", true, 1.5f, "Base Layer.Move From Pressed To Main");
			animator.AddClipEvent("row", true, 0f, "PlayOarsSound");
			// The two transitions can interrupt each other in both directions.
			animator.AddInterrupt("menuButtonPressed", true, "backButtonPressed");
			animator.AddInterrupt("backButtonPressed", true, "menuButtonPressed");
			animator.behaviours.Add(new ShipSwapHelper());
			ship.AddComponent<CharacterScript>().characterName = character;
			ship.AddComponent<ShipSwap>();
			ShipAndCameraSync sync = ship.AddComponent<ShipAndCameraSync>();
			ship.AddComponent<MenuOarsAudio>();
			Kit.Image("Padlock", ship.transform, 0.9f, 0.5f, 0.6f, 0.6f);
			// The glide animator sits 1 below the ship, and ShipAndCameraSync is the one that
			// holds it.
			sync.glideAnimator = Kit.Obj("Glide", ship.transform, 0f, -1f).AddComponent<Animator>();
			// The built ship serves only as the source for the prefab that the menu manager is
			// given.
			return Kit.Prefab(ship);
		}

		// A row of the high-score list; the tablet's rows are half as wide, two to a line.
		private static GameObject HighScoreCellPrefab(bool tablet)
		{
			// The phone's cell is 8.8 wide, and the tablet's is 4.8.
			float width = tablet ? 4.8f : 8.8f;
			SpriteRenderer background = Kit.Image("Cell", null, 0f, 0f, width, 1.2f);
			background.sprite = Kit.Sprite("Cell Gray", width, 1.2f);
			HighScoreCell cell = background.gameObject.AddComponent<HighScoreCell>();
			cell.background = background;
			cell.redBackgroundSprite = Kit.Sprite("Cell Red", width, 1.2f);
			cell.playerRedBackgroundSprite = Kit.Sprite("Cell Player Red", width, 1.2f);
			cell.playerGrayBackgroundSprite = Kit.Sprite("Cell Player Gray", width, 1.2f);
			// Offsets come from the cell's left edge: for the tablet, -2.4 + 0.4 = -2.0 for the
			// number and -2.4 + 1.3 = -1.1 for the picture; for the phone they are -4.0 and -3.1.
			cell.number = Label("Number", background.transform, -width / 2f + 0.4f, 0f);
			cell.profilePicture = Kit.Image("Picture", background.transform, -width / 2f + 1.3f, 0f, 0.97f, 0.98f);
			cell.facebookName = Label("Name", background.transform, tablet ? 0.2f : -0.5f, 0f);
			// Points go 1 in from the right edge: 1.4 on a tablet, 3.4 on a phone.
			cell.points = Label("Points", background.transform, width / 2f - 1f, 0f);
			return Kit.Prefab(background.gameObject);
		}

		// A text drawn just above the sprite it sits on.
		private static TextMesh Label(string name, Transform parent, float x, float y)
		{
			TextMesh text = Kit.Text(name, parent, x, y);
			// Every label gets a MeshRenderer and a SortingLayerExposer, unlike the bare Kit.Text
			// used for the options message.
			text.gameObject.AddComponent<MeshRenderer>();
			text.gameObject.AddComponent<SortingLayerExposer>();
			return text;
		}

		private static T Button<T>(string name, Transform parent, float x, float y, float width, float height) where T : UIButton, new()
		{
			// Every button made through here gets the shared click sound, so it must not be called
			// before Build sets _click.
			T button = Kit.Button<T>(name, parent, x, y, width, height);
			button.clickSound = _click;
			return button;
		}

		private static AudioSource Sound(string name, Transform parent, float seconds, bool loop, AudioType type)
		{
			AudioSource source = Kit.Audio(name, parent, seconds, loop);
			// The handler's audio type puts music and sound effects in separate groups: only the
			// menu music uses Music.
			source.gameObject.AddComponent<MusicAndSoundHandler>().audioType = type;
			return source;
		}
	}
}
