// Scenes 6 (phone) and 7 (tablet), the world map, loaded additively on top of the menu: the level
// buttons with their clouds, the ship that sails to the chosen level, the requirements parchment, the
// serpent level's purchase popup and the way back to the menu.
using UnityEngine;

namespace Example
{
	public static class MapScene
	{
		// The map lies away from the menu, whose colliders stay live under it.
		private const float OriginX = 100f;
		private const float OriginY = 100f;

		private const float CloudsClearSeconds = 2f;
		private const float ShipSailSeconds = 1f;

		public static void Build(bool tablet)
		{
			// The tablet screen is narrower (4:3), so the map is drawn closer together.
			float spread = tablet ? 0.75f : 1f;

			Kit.Obj("Unlocking Manager").AddComponent<UnlockingManager>();
			MapManager mapManager = Kit.Obj("Map Manager").AddComponent<MapManager>();

			Camera camera = Kit.Camera("Map Camera", 5f, OriginX, OriginY, true);
			ButtonTouchHandler touchHandler = camera.gameObject.AddComponent<ButtonTouchHandler>();
			touchHandler.uiCamera = camera;

			// Audio and the message the clouds show when a level opens.
			AudioSource wind = Kit.Audio("Wind", null, 10f, true);
			Animator levelUnlockedMessage = Kit.Obj("Level Unlocked Message", null, OriginX, OriginY + 3.5f).AddComponent<Animator>();

			// The ship: its sprite follows the saved ship; each level has a sailing clip that shows
			// the loading message before the level loads.
			TextMesh loadingText = Kit.Text("Loading", null, OriginX, OriginY - 4.3f, "Loading");
			LoadingMessageScript loadingMessage = loadingText.gameObject.AddComponent<LoadingMessageScript>();
			loadingText.gameObject.SetActive(false);

			Sprite oceanDrake = Kit.Sprite("Map Ship OceanDrake", 1.2f, 1f);
			SpriteRenderer shipRenderer = Kit.Obj("Ship", null, OriginX - 3.8f * spread, OriginY - 3.5f).AddComponent<SpriteRenderer>();
			shipRenderer.sprite = oceanDrake;
			Animator ship = shipRenderer.gameObject.AddComponent<Animator>();
			MapShipAnimationScript shipAnimation = shipRenderer.gameObject.AddComponent<MapShipAnimationScript>();
			shipAnimation.loadingMessage = loadingText.gameObject;
			shipAnimation.loadingMessageScript = loadingMessage;

			mapManager.shipSpriteRenderer = shipRenderer;
			mapManager.oceanDrakeSprite = oceanDrake;
			mapManager.skeletonSprite = Kit.Sprite("Map Ship SkeletonDrakkar", 1.2f, 1f);
			mapManager.rocketShipSprite = Kit.Sprite("Map Ship SpaceGriffin", 1.2f, 1f);
			mapManager.surferSprite = Kit.Sprite("Map Ship SvenSurfer", 1.2f, 1f);
			mapManager.jetSkierSprite = Kit.Sprite("Map Ship JetmundJetskier", 1.2f, 1f);
			mapManager.narwhalRiderSprite = Kit.Sprite("Map Ship NarwhalRider", 1.2f, 1f);
			mapManager.specialShipSprite = Kit.Sprite("Map Ship FireEater", 1.2f, 1f);

			// The map; its intro clip starts the wind.
			SpriteRenderer mapImage = Kit.Image("World Map", null, OriginX, OriginY, 17.8f * spread, 10f);
			GameObject map = mapImage.gameObject;
			Animator mapAnimator = map.AddComponent<Animator>();
			mapAnimator.AddClipEvent(string.Empty, true, 0f, "PlayWindSound");
			MapAudio mapAudio = map.AddComponent<MapAudio>();
			mapAudio.windAudioSource = wind;
			mapAudio.levelUnlockedMessageAnimator = levelUnlockedMessage;
			GameObject levels = Kit.Obj("Levels", map.transform);

			// The parchment with a level's (or the special ship's) goals, above the map.
			GameObject parchment = Kit.Image("Parchment", null, OriginX, OriginY, 8f, 7f).gameObject;
			parchment.transform.position = new Vector3(OriginX, OriginY, -1f);
			Transform parchmentTransform = parchment.transform;
			TextMesh title = Kit.Text("Title", parchmentTransform, 0f, 2.5f, "To unlock this level");
			TextMesh[] requirementTexts = new TextMesh[4];
			GameObject[] checkboxes = new GameObject[4];
			Sprite done = Kit.Sprite("Checkbox Done", 0.5f, 0.5f);
			Sprite notDone = Kit.Sprite("Checkbox Not Done", 0.5f, 0.5f);
			for (int i = 0; i < 4; i++)
			{
				float y = 1.4f - i * 0.9f;
				requirementTexts[i] = Kit.Text("Requirement " + (i + 1), parchmentTransform, 0.5f, y);
				SpriteRenderer checkbox = Kit.Obj("Checkbox " + (i + 1), parchmentTransform, -3f, y).AddComponent<SpriteRenderer>();
				checkbox.sprite = notDone;
				MapParchmentRequirementState requirementState = checkbox.gameObject.AddComponent<MapParchmentRequirementState>();
				requirementState.done = done;
				requirementState.notDone = notDone;
				checkboxes[i] = checkbox.gameObject;
			}
			Kit.Button<MapParchmentCloseButton>("Close", parchmentTransform, 3.5f, 3f).parchment = parchment;
			parchment.SetActive(false);

			// The serpent level's purchase popup, above the parchment.
			GameObject popup = Kit.Image("Popup", null, OriginX, OriginY, 8f, 6f).gameObject;
			popup.transform.position = new Vector3(OriginX, OriginY, -2f);
			SpriteRenderer characterContainer = Kit.Image("Character Container", popup.transform, 0f, 1f, 3f, 2f);
			TextMesh priceText = Kit.Text("Price", popup.transform, 0f, -1f);
			MapBuyButton buy = Kit.Button<MapBuyButton>("Buy", popup.transform, 0f, -2f, 2.5f, 1f);
			buy.popup = popup;
			buy.buttonTouchHandler = touchHandler;
			buy.priceText = priceText;
			MapPopupCloseButton popupClose = Kit.Button<MapPopupCloseButton>("Close", popup.transform, -3.5f, 2.5f);
			popupClose.popup = popup;
			popupClose.buttonTouchHandler = touchHandler;
			popup.SetActive(false);

			// One button per level in map order, then the serpent level; the ship sails to each.
			Vector2[] places = { new Vector2(-5.5f, -2.5f), new Vector2(-2.5f, -0.8f), new Vector2(0f, 1.8f), new Vector2(2.8f, -0.5f), new Vector2(5.5f, -2.8f) };
			for (int i = 0; i < Scenes.Levels.Length; i++)
			{
				Level level = (Level)System.Enum.Parse(typeof(Level), Scenes.Levels[i]);
				MapSceneLevelButton button = LevelButton<MapSceneLevelButton>(Scenes.Levels[i], levels.transform, places[i].x * spread, places[i].y, wind, levelUnlockedMessage);
				button.levelIndex = i;
				button.levelName = level;
				button.ship = ship;
				button.animationTriggerName = "sailTo" + level;
				button.parchment = parchment;
				button.requirement1Text = requirementTexts[0];
				button.requirement2Text = requirementTexts[1];
				button.requirement3Text = requirementTexts[2];
				button.requirement4Text = requirementTexts[3];
				button.requirement1Checkbox = checkboxes[0];
				button.requirement2Checkbox = checkboxes[1];
				button.requirement3Checkbox = checkboxes[2];
				button.requirement4Checkbox = checkboxes[3];
				button.levels = levels;
				ship.AddClipEvent(button.animationTriggerName, true, ShipSailSeconds, "ShowLoadingMessage");
			}

			MapSerpentButton serpent = LevelButton<MapSerpentButton>("Serpent", levels.transform, 5.5f * spread, 2.5f, wind, levelUnlockedMessage);
			serpent.levelName = Level.Serpent;
			serpent.ship = ship;
			serpent.animationTriggerName = "sailToSerpent";
			serpent.extraLevel = Kit.Sprite("Extra Level", 3f, 2f);
			serpent.popup = popup;
			serpent.characterContainer = characterContainer.gameObject;
			serpent.buttonTouchHandler = touchHandler;
			serpent.mapMainCamera = camera;
			serpent.serpentAnimator = serpent.GetComponent<Animator>();
			// Bought on the map, the serpent's clouds clear and its button opens the level.
			serpent.GetComponent<Animator>().AddClipEvent("firstUnlock", true, CloudsClearSeconds, "SetLevelStateToUnlocked");
			ship.AddClipEvent(serpent.animationTriggerName, true, ShipSailSeconds, "ShowLoadingMessage");

			mapManager.levels = levels;
			mapManager.map = map;
			mapManager.parchment = parchment;
			mapManager.parchmentTitle = title;
			mapManager.requirement1Text = requirementTexts[0];
			mapManager.requirement2Text = requirementTexts[1];
			mapManager.requirement3Text = requirementTexts[2];
			mapManager.requirement4Text = requirementTexts[3];
			mapManager.requirement1Checkbox = checkboxes[0];
			mapManager.requirement2Checkbox = checkboxes[1];
			mapManager.requirement3Checkbox = checkboxes[2];
			mapManager.requirement4Checkbox = checkboxes[3];

			Kit.Button<MapGoToMenuButton>("Menu", null, OriginX - 7.6f * spread, OriginY + 4.2f, 1.5f, 1f);
		}

		/// <summary>A map button: its picture, its clickable polygon and the animator of its clouds,
		/// whose first-unlock clip plays the level-unlocked message and saves the level as unlocked.</summary>
		private static T LevelButton<T>(string name, Transform parent, float x, float y, AudioSource wind, Animator levelUnlockedMessage) where T : UIButton, new()
		{
			SpriteRenderer renderer = Kit.Image(name, parent, x, y, 2f, 1.6f);
			GameObject go = renderer.gameObject;
			go.AddComponent<PolygonCollider2D>();
			Animator clouds = go.AddComponent<Animator>();
			clouds.AddClipEvent("firstUnlock", true, CloudsClearSeconds / 2f, "PlayLevelUnlockedMessage");
			clouds.AddClipEvent("firstUnlock", true, CloudsClearSeconds, "UnlockLevel");
			MapAudio audio = go.AddComponent<MapAudio>();
			audio.windAudioSource = wind;
			audio.levelUnlockedMessageAnimator = levelUnlockedMessage;
			// A map region has no pressed look: the level buttons never restore their image.
			T button = go.AddComponent<T>();
			button.originalImage = renderer.sprite;
			button.alternateImage = renderer.sprite;
			return button;
		}
	}
}
