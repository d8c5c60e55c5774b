// Scenes 2 and 3, the level: the sea and its spawners, the ship wheel and the ship that
// ApplicationManager swaps in, the serpent, the game camera, the HUD on its own camera and the
// managers, created in the project's script execution order.
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Builds both level scenes from code in a single pass. Objects are created first, and most
	/// cross-references are assigned at the end of BuildLevel once every piece exists. Scene 2 and
	/// scene 3 differ only where the serpent flag chooses the sky, sea sound, backgrounds and
	/// slime.
	/// </summary>
	public static class LevelScene
	{
		/// <summary>Scene 2: ApplicationManager dresses it with the chosen LevelObject and ship.</summary>
		public static void Build()
		{
			BuildLevel(false);
		}

		/// <summary>Scene 3: the serpent's belly, with its own scenery and dripping slime.</summary>
		public static void BuildSerpent()
		{
			BuildLevel(true);
		}

		// Where the HUD lives, far from the sea, seen only by the HUD camera.
		private static readonly Vector3 HudOrigin = new Vector3(-1000f, -1000f, 0f);

		/// <summary>
		/// Creation order matters because later steps read objects made earlier. The wheel must
		/// exist before BuildSnake and the game camera. BuildSnake must run before BuildHud, and
		/// BuildHud's results must exist before the wiring at the end.
		/// </summary>
		private static void BuildLevel(bool serpent)
		{
			Kit.Obj("UnlockingManager").AddComponent<UnlockingManager>();
			Kit.Obj("AudioController").AddComponent<AudioController>();

			// The sea, before everything that asks it for heights.
			GameObject seaObject = Kit.Obj("Sea");
			EndlessRotator seaRotator = seaObject.AddComponent<EndlessRotator>();
			GameObject levelManager = Kit.Obj("LevelSpawner");
			LevelSpawner spawner = levelManager.AddComponent<LevelSpawner>();
			spawner.seaFragment = LevelAssets.SeaFragment;
			spawner.seaBottomPrefab = LevelAssets.SeaBottom;
			spawner.foamPrefab = LevelAssets.Foam;
			spawner.keg = LevelAssets.Keg;
			spawner.beerMug = LevelAssets.BeerMug;
			spawner.kegsParent = Kit.Obj("Kegs");
			spawner.beerMugsParent = Kit.Obj("BeerMugs");
			spawner.howOftenToSpawnKegs = 4;
			spawner.howOftenToSpawnMugs = 2;
			// Index 0 selects LevelAssets.Waves[0], the wave read from waves_start.
			spawner.indexOfFirstWaves = 0;
			spawner.levelObjects = LevelAssets.Waves;
			// One rotator serves the sea. The placeholder's ShipMovement, the game camera,
			// ShipCollider and both background spawners all receive this same instance.
			spawner.seaFragmentRotator = seaRotator;

			// The audio sources are made here and handed out at the end to LevelBeginning,
			// PickupItems and SnakeEvents.
			AudioSources audio = BuildAudio(serpent);

			// The HUD's root and camera, and the first-run tutorial (GameManager shows it).
			Transform hud = Kit.Obj("HUD", null, HudOrigin.x, HudOrigin.y).transform;
			// ButtonTouchHandler takes this camera, and Commands.ScreenPoint reads it back from
			// there. Scripted taps on HUD objects are therefore projected through it.
			Camera uiCamera = Kit.Camera("UICamera", 5f, HudOrigin.x, HudOrigin.y);
			GameObject tutorial = Kit.Image("Tutorial", hud, 0f, 0f, 16f, 9f).gameObject;
			// The tutorial starts inactive; both GameManager and the Next button below receive it.
			tutorial.SetActive(false);
			GameObject gameScreen = Kit.Obj("GameScreen", hud);

			GameObject managerObject = Kit.Obj("GameManager");
			GameManager gameManager = managerObject.AddComponent<GameManager>();
			// GameManager and ButtonTouchHandler share one object, the one the touch handler's
			// camera is set on.
			ButtonTouchHandler touchHandler = managerObject.AddComponent<ButtonTouchHandler>();
			touchHandler.uiCamera = uiCamera;

			// The ship wheel: the body that rides the waves; the ship's sprites follow it.
			GameObject wheel = Kit.Obj("ShipWheel", null, 0f, 0f);
			Rigidbody2D wheelBody = wheel.AddComponent<Rigidbody2D>();
			// The wheel's collider is a 1.5 by 1.5 square.
			wheel.AddComponent<Collider2D>().size = new Vector2(1.5f, 1.5f);
			ShipCollider shipCollider = wheel.AddComponent<ShipCollider>();
			ShipControl control = wheel.AddComponent<ShipControl>();
			control.gravityScaleNormal = 2.5f;
			control.gravityScaleShoot = 9f;
			PickupItems pickups = wheel.AddComponent<PickupItems>();
			pickups.forceMagnitude = 12f;
			// The sea rotator follows the wheel's transform, not the ship sprites, so it keeps
			// working when the sprites are swapped.
			seaRotator.ship = wheel.transform;

			// The placeholder ship ApplicationManager.ReplaceShip swaps for the chosen one.
			GameObject placeholder = Kit.Image("ShipSprites", null, 0f, 0.2f, 3f, 2.4f).gameObject;
			ShipMovement placeholderMovement = placeholder.AddComponent<ShipMovement>();
			placeholderMovement.seaRotator = seaRotator;
			placeholderMovement.shipWheel = wheel;

			// The snake is built after the wheel because its script holds the wheel's transform
			// and object.
			SnakeParts snake = BuildSnake(wheel);

			// The game camera, with the sky the level replaces.
			Camera gameCamera = Kit.Camera("GameCamera", 7f, 0f, 0f, true);
			// smallestCameraSize is set to the same 7 that is passed to Kit.Camera.
			GameCamera cameraScript = gameCamera.gameObject.AddComponent<GameCamera>();
			cameraScript.sky = Kit.Image(serpent ? "Belly Sky" : "Sky", gameCamera.transform, 0f, 0f, 26f, 14f).transform;
			// The sky is a child of the game camera, pushed 10 units along z, so it moves with the
			// view.
			cameraScript.sky.localPosition = new Vector3(0f, 0f, 10f);
			cameraScript.shipTrans = wheel.transform;
			cameraScript.snakeHead = snake.head;
			cameraScript.snakeShip = snake.shipForSnake;
			cameraScript.shipCollider = shipCollider;
			cameraScript.seaRotator = seaRotator;
			cameraScript.shipWheel = wheel;
			cameraScript.levelManager = levelManager;
			cameraScript.shipSprites = placeholder;
			cameraScript.smallestCameraSize = 7f;

			// The spawners come after the game camera because the parallax layers take its
			// transform.
			BuildSpawners(serpent, seaRotator, wheel.transform, gameCamera.transform);

			VolumetricSphereFollow sphere = Kit.Obj("VolumetricSphere").AddComponent<VolumetricSphereFollow>();
			sphere.ship = wheel.transform;
			sphere.shipForSnake = snake.shipForSnake;
			sphere.snakeHead = snake.head;

			GameObject beginning = Kit.Obj("LevelBeginning");
			LevelBeginning levelBeginning = beginning.AddComponent<LevelBeginning>();
			levelBeginning.snake = snake.script;
			levelBeginning.shipSprites = placeholder;
			levelBeginning.shipWheel = wheel;
			// One physics step of this force kicks the wheel off at (18, 6) units a second.
			levelBeginning.initialForceX = 900f;
			levelBeginning.initialForceY = 300f;
			levelBeginning.snakeAnimator = snake.animator;
			levelBeginning.backgroundMusicAudioSource = audio.music;
			levelBeginning.seaAudioSource = audio.sea;
			levelBeginning.levelStartAudioSource = audio.levelStart;

			// BuildHud runs after BuildSnake because its UIHandler takes the snake script's
			// object.
			Hud ui = BuildHud(hud, gameScreen, uiCamera, wheel, snake);

			// The tutorial's only page ends with its Next button.
			TutorialNextButton next = Kit.Button<TutorialNextButton>("Next", tutorial.transform, 3f, -3.2f, 2.5f, 1f);
			// The Next button is placed at (3, -3.2) on the tutorial, and it receives both the
			// tutorial and the game screen.
			next.tutorialGroup = tutorial;
			next.gameScreen = gameScreen;

			gameManager.shipWheel = wheel;
			gameManager.pauseButton = ui.pause.gameObject;
			gameManager.tutorial = tutorial;
			gameManager.gameScreen = gameScreen;
			gameManager.gameStartMessage = ui.gameStartMessage;
			// The three HUD requirement texts map in order to requirement1 to requirement3.
			gameManager.requirement1 = ui.requirements[0];
			gameManager.requirement2 = ui.requirements[1];
			gameManager.requirement3 = ui.requirements[2];

			shipCollider.seaRotator = seaRotator;
			shipCollider.shipSplash = LevelAssets.Splash;
			shipCollider.shipSplashSmall = LevelAssets.SplashSmall;
			shipCollider.shipSplashSmallParent = Kit.Obj("SmallSplashes");
			shipCollider.shipSprites = placeholder;
			shipCollider.swooshMessageAnimator = ui.swooshMessage;
			shipCollider.snake = snake.script;
			shipCollider.minimumSpeed = 5f;

			pickups.beerMugsCollNum = ui.mugsCollected;
			pickups.kegsCollNum = ui.kegsCollected;
			pickups.beerMugAudioSource = audio.mug;
			// The controller is looked up on the mug sound's own object, where BuildAudio added
			// it.
			pickups.beerMugAudioController = audio.mug.GetComponent<BeerMugAudioController>();
			pickups.kegAudioSource = audio.keg;
			pickups.mugPickUpEffect = LevelAssets.MugEffect;
			pickups.kegPickUpEffect = LevelAssets.KegEffect;
			pickups.kegAnimator = ui.kegAnimator;
			pickups.beerMugAnimator = ui.mugAnimator;

			// SnakeEvents takes the wheel's Rigidbody2D, while the snake script and the camera
			// take its object or transform.
			snake.events.shipWheel = wheelBody;
			snake.events.shipSprites = placeholder;
			snake.events.menuTitle = ui.menuTitle;
			// The game-over title goes to SnakeEvents alongside menuTitle, the pause menu's title,
			// because that menu also serves as the game-over menu.
			snake.events.gameOverSprite = Kit.Sprite("Game Over Title", 6f, 1.5f);
			snake.events.pauseButton = ui.pause;
			snake.events.continueButton = ui.resume;
			snake.events.facebookButton = ui.share;
			snake.events.audioManager = audio.manager;
			snake.script.snakeButton = ui.snakeIndicator;
			snake.script.shipButton = ui.shipIndicator;
			snake.script.swooshMessage = ui.swooshMessage.gameObject;
		}

		/// <summary>
		/// Returned by BuildAudio so the wiring in BuildLevel can reach each source. manager is the
		/// parent of every source and is what SnakeEvents receives as audioManager.
		/// </summary>
		private class AudioSources
		{
			public GameObject manager;
			public AudioSource music, sea, levelStart, mug, keg;
		}

		private static AudioSources BuildAudio(bool serpent)
		{
			AudioSources audio = new AudioSources();
			audio.manager = Kit.Obj("AudioManager");
			Transform parent = audio.manager.transform;

			// The music source loops. BackgroundMusic holds one 90-second theme per level, plus
			// one for the serpent's belly.
			audio.music = Kit.Audio("Music", parent, 90f, true);
			BackgroundMusic music = audio.music.gameObject.AddComponent<BackgroundMusic>();
			music.greenHillsTheme = Kit.Clip("green_hills_theme", 90f);
			music.shipwreckTheme = Kit.Clip("shipwreck_theme", 90f);
			music.iceAgeTheme = Kit.Clip("ice_age_theme", 90f);
			music.snowyPeaksTheme = Kit.Clip("snowy_peaks_theme", 90f);
			music.landOfFireTheme = Kit.Clip("land_of_fire_theme", 90f);
			music.serpentBellyTheme = Kit.Clip("serpent_belly_theme", 90f);
			// The music is tagged Music, and every other source made through Sound is tagged
			// SoundFX.
			audio.music.gameObject.AddComponent<MusicAndSoundHandler>().audioType = AudioType.Music;

			// Only the sea loop's name changes with the scene.
			audio.sea = Sound(serpent ? "BellySea" : "Sea", parent, 20f, true);
			audio.levelStart = Sound("LevelStart", parent, 3f, false);
			// The glide loop plays from the start, silent until GlideAudio fades it in.
			AudioSource glide = Sound("GlideSound", parent, 4f, true);
			glide.playOnAwake = true;
			glide.volume = 0f;
			audio.mug = Sound("BeerMugSound", parent, 0.5f, false);
			audio.mug.gameObject.AddComponent<BeerMugAudioController>();
			audio.keg = Sound("KegSound", parent, 1f, false);
			return audio;
		}

		/// <summary>
		/// Wraps Kit.Audio and adds a MusicAndSoundHandler set to SoundFX.
		/// </summary>
		private static AudioSource Sound(string name, Transform parent, float seconds, bool loop)
		{
			AudioSource source = Kit.Audio(name, parent, seconds, loop);
			source.gameObject.AddComponent<MusicAndSoundHandler>().audioType = AudioType.SoundFX;
			return source;
		}

		/// <summary>
		/// Bundles the snake pieces that BuildLevel hands to the camera, VolumetricSphereFollow,
		/// LevelBeginning and ShipCollider.
		/// </summary>
		private class SnakeParts
		{
			public SnakeScript script;
			public SnakeEvents events;
			public Animator animator;
			public Transform head, shipForSnake;
		}

		/// <summary>
		/// The numbers behind the offset in the comment below: the body sits at local x 17 and the
		/// head at local x 18 under it, 35 in all. The head therefore starts at -95 + 35 = -60,
		/// with the wheel at 0.
		/// </summary>
		private static SnakeParts BuildSnake(GameObject wheel)
		{
			SnakeParts parts = new SnakeParts();
			// The serpent's root trails its head by 35 units (SnakeScript's devour offset); it starts
			// 60 units behind the ship.
			GameObject root = Kit.Obj("Serpent", null, -95f, -8f);
			Rigidbody2D body = root.AddComponent<Rigidbody2D>();
			// A gravity scale of 0 keeps the serpent from falling under gravity.
			body.gravityScale = 0f;
			AudioSource source = root.AddComponent<AudioSource>();
			SnakeAudio snakeAudio = root.AddComponent<SnakeAudio>();
			snakeAudio.growl = Kit.Clip("serpent_growl", 3f);
			snakeAudio.strike = Kit.Clip("serpent_strike", 1.5f);
			snakeAudio.devour = Kit.Clip("serpent_devour", 2.5f);
			// The source starts with the strike clip; SnakeAudio holds growl, strike and devour.
			source.clip = snakeAudio.strike;
			root.AddComponent<MusicAndSoundHandler>().audioType = AudioType.SoundFX;
			parts.script = root.AddComponent<SnakeScript>();
			parts.script.ship = wheel.transform;
			parts.script.shipWheel = wheel;
			parts.script.maximumSpeed = 24f;
			parts.script.timeToAchieveHalfSpeed = 10f;
			parts.script.timeToPauseAcceleration = 10f;
			parts.script.timeToAchieveMaxSpeed = 50f;
			parts.script.distanceForGrowl = 150f;

			SpriteRenderer bodySprite = Kit.Image("SerpentBody", root.transform, 17f, 0f, 36f, 6f);
			parts.animator = bodySprite.gameObject.AddComponent<Animator>();
			// The opening strike clip, and the devour clip that ends the run unless a keg or a
			// swoosh breaks the grip first (devourInterrupt).
			parts.animator.AddClipEvent("gameStarted", true, 0.3f, "PlayStrikeSound");
			parts.animator.AddClipEvent("gameStarted", true, 1.5f, "SetStrikeToFinished");
			parts.animator.AddClipEvent("devour", true, 0.2f, "PlayDevourSound");
			parts.animator.AddClipEvent("devour", true, 1f, "CreatePseudoShip");
			parts.animator.AddClipEvent("devour", true, 2f, "DestroyPseudoShip");
			parts.animator.AddClipEvent("devour", true, 3f, "AnimationEnd");
			parts.animator.AddClipEvent("devour", true, 3f, "FadeOut");
			parts.animator.AddInterrupt("devourInterrupt", true, "devour");
			parts.events = bodySprite.gameObject.AddComponent<SnakeEvents>();
			parts.head = Kit.Image("SerpentHead", bodySprite.transform, 18f, 1f, 6f, 5f).transform;
			// This object sits at local (18, 2) under the body, the same x as the head, and gets
			// an empty child of the same name.
			parts.shipForSnake = Kit.Obj("ShipSpritesForSnake", bodySprite.transform, 18f, 2f).transform;
			Kit.Obj("ShipSpritesForSnake", parts.shipForSnake);
			return parts;
		}

		/// <summary>
		/// Every layer gets its own EndlessRotator following the ship. The serpent scene stops
		/// after the slime, while scene 2 adds clouds, fog, snow, leaves and scenery.
		/// </summary>
		private static void BuildSpawners(bool serpent, EndlessRotator seaRotator, Transform ship, Transform camera)
		{
			// The deep water behind the waves, following the highest wave.
			GameObject seaBack = Kit.Obj("SeaBackgrounds");
			seaBack.AddComponent<FollowHighestSeaPoint>();
			EndlessRotator seaBackRotator = Rotator(seaBack, ship);
			SeaBackgroundSpawner seaBackSpawner = seaBack.AddComponent<SeaBackgroundSpawner>();
			seaBackSpawner.seaBackgroundPrefab = LevelAssets.SeaBackground;
			seaBackSpawner.seaBackgroundRotator = seaBackRotator;
			seaBackSpawner.seaMask = Kit.Obj("SeaMask", seaBack.transform).AddComponent<SpriteMask>();
			seaBackSpawner.seaBackgroundSprite = Kit.Sprite(serpent ? "Belly sea" : "sea", 200f, 40f);

			// The parallax layers differ only by intensity: clouds 0.95, far 0.85 and close 0.5.
			GameObject far = Parallax("FarBackgrounds", ship, camera, 0.85f);
			FarBackgroundSpawner farSpawner = far.AddComponent<FarBackgroundSpawner>();
			farSpawner.seaRotator = seaRotator;
			// Parallax returns only the object, so the spawner reads back the rotator Parallax
			// added through GetComponent.
			farSpawner.backgroundRotator = far.GetComponent<EndlessRotator>();
			farSpawner.backgroundPrefab = LevelAssets.FarBackground;
			farSpawner.backgrounds = serpent
				? new[] { Kit.Sprite("Belly far 1", 50f, 14f), Kit.Sprite("Belly far 2", 50f, 12f) }
				: new[] { Kit.Sprite("far 1", 50f, 14f), Kit.Sprite("far 2", 50f, 12f) };

			GameObject close = Parallax("CloseBackgrounds", ship, camera, 0.5f);
			CloseBackgroundSpawner closeSpawner = close.AddComponent<CloseBackgroundSpawner>();
			closeSpawner.seaRotator = seaRotator;
			closeSpawner.backgroundRotator = close.GetComponent<EndlessRotator>();
			closeSpawner.backgroundPrefab = LevelAssets.CloseBackground;
			closeSpawner.backgrounds = serpent
				? new[] { Kit.Sprite("Belly ribs 1", 24f, 8f), Kit.Sprite("Belly ribs 2", 20f, 7f) }
				: new[] { Kit.Sprite("close 1", 24f, 8f), Kit.Sprite("close 2", 20f, 7f) };

			// Clouds, fog, snow, leaves and scenery are never built in scene 3.
			if (serpent)
			{
				GameObject slimes = Kit.Obj("Slimes");
				SlimeSpawner slimeSpawner = slimes.AddComponent<SlimeSpawner>();
				slimeSpawner.slimePrefab = LevelAssets.Slime;
				slimeSpawner.slimeSprites = new[] { Kit.Sprite("slime 1", 3f, 6f), Kit.Sprite("slime 2", 2f, 9f), Kit.Sprite("slime 3", 4f, 5f) };
				slimeSpawner.slimeRotator = Rotator(slimes, ship);
				slimeSpawner.distanceX = 25f;
				slimeSpawner.howMuchToSpawn = 6;
				return;
			}

			GameObject clouds = Parallax("Clouds", ship, camera, 0.95f);
			CloudSpawner cloudSpawner = clouds.AddComponent<CloudSpawner>();
			cloudSpawner.cloudPrefab = LevelAssets.Cloud;
			cloudSpawner.cloudSprite = Kit.Sprite("clouds", 30f, 6f);
			cloudSpawner.cloudRotator = clouds.GetComponent<EndlessRotator>();
			cloudSpawner.height = 50f;
			cloudSpawner.howMuchToSpawn = 4;

			GameObject fog = Kit.Obj("Fog");
			FogSpawner fogSpawner = fog.AddComponent<FogSpawner>();
			fogSpawner.fogPrefab = LevelAssets.Fog;
			fogSpawner.fogRotator = Rotator(fog, ship);
			fogSpawner.height = 2f;
			fogSpawner.howMuchToSpawn = 4;

			// Snow and leaf layers are built in every scene 2 level, whatever the LevelObject, and
			// their rotators measure particle systems.
			GameObject snow = Kit.Obj("Snowfall");
			SnowSpawner snowSpawner = snow.AddComponent<SnowSpawner>();
			snowSpawner.snowPrefab = LevelAssets.Snow;
			snowSpawner.snowRotator = Rotator(snow, ship, PrefabComponentType.ParticleSystem);
			snowSpawner.height = 43f;

			GameObject leaves = Kit.Obj("Leaffall");
			LeavesSpawner leavesSpawner = leaves.AddComponent<LeavesSpawner>();
			leavesSpawner.leavesPrefab = LevelAssets.Leaves;
			leavesSpawner.leavesRotator = Rotator(leaves, ship, PrefabComponentType.ParticleSystem);
			leavesSpawner.height = 43f;

			// Rocks and drifting barrels on the sea between the waves and the close backgrounds.
			GameObject scenery = Kit.Obj("Scenery");
			scenery.AddComponent<FollowHighestSeaPoint>().lerpIntensity = 0.05f;
			GenericPrefabSpawner generic = scenery.AddComponent<GenericPrefabSpawner>();
			generic.parent = scenery.transform;
			// MultipleSprites matches the scenery prefabs, each a parent sprite with a child
			// sprite.
			generic.rotator = Rotator(scenery, ship, PrefabComponentType.MultipleSprites);
			generic.localY = 1f;
			generic.prefabs = LevelAssets.Scenery;
			generic.howMuchToSpawn = 6;
			generic.defaultDistanceX = 40f;
			generic.randomDistanceX = 60f;
		}

		// The rotator measures its pieces by prefabType, which must match what its spawner hands it.
		private static EndlessRotator Rotator(GameObject go, Transform ship, PrefabComponentType type = PrefabComponentType.Sprite)
		{
			EndlessRotator rotator = go.AddComponent<EndlessRotator>();
			rotator.ship = ship;
			rotator.prefabType = type;
			// Every rotator built here is given 1 for this setting.
			rotator.numberOfObjectsToLeaveBeforePlayer = 1;
			return rotator;
		}

		private static GameObject Parallax(string name, Transform ship, Transform camera, float intensity)
		{
			GameObject go = Kit.Obj(name);
			Rotator(go, ship);
			Parallaxing parallax = go.AddComponent<Parallaxing>();
			// The field is spelled paralaxIntensity on Parallaxing.
			parallax.paralaxIntensity = intensity;
			parallax.cameraTransform = camera;
			return go;
		}

		/// <summary>
		/// Collects the HUD pieces BuildHud makes, so BuildLevel can hand them to GameManager,
		/// ShipCollider, PickupItems and the snake.
		/// </summary>
		private class Hud
		{
			public ButtonGamePause pause;
			public GameObject resume, share, gameStartMessage, snakeIndicator, shipIndicator;
			public SpriteRenderer menuTitle;
			public TextMesh[] requirements;
			public Animator swooshMessage, kegAnimator, mugAnimator;
			public SpriteNumber mugsCollected, kegsCollected;
		}

		private static Hud BuildHud(Transform hud, GameObject gameScreen, Camera uiCamera, GameObject wheel, SnakeParts snake)
		{
			Hud ui = new Hud();
			Transform screen = gameScreen.transform;
			// On the HUD's root, so the distance counts from the scene's start as GameManager's does,
			// whether or not the tutorial is open.
			UIHandler handler = hud.gameObject.AddComponent<UIHandler>();
			handler.shipWheel = wheel;
			handler.snakeContainer = snake.script.gameObject;
			handler.uiCamera = uiCamera;

			// UIHandler places these by the screen's edges.
			ui.pause = Kit.Button<ButtonGamePause>("Pause", screen, 0f, 0f, 1.2f, 1.2f);
			ui.snakeIndicator = Kit.Image("SnakeIndicator", screen, 0f, 0f, 0.8f, 0.8f).gameObject;
			ui.shipIndicator = Kit.Image("ShipIndicator", screen, 0f, 0f, 0.8f, 0.8f).gameObject;
			TextMesh distance = Kit.Text("Distance", screen, 0f, 0f, "0");
			SpriteRenderer kegIcon = Kit.Image("KegCounter", screen, 0f, 0f, 0.8f, 0.8f);
			ui.kegAnimator = kegIcon.gameObject.AddComponent<Animator>();
			TextMesh kegs = CounterText("KegCount", kegIcon.transform);
			SpriteRenderer mugIcon = Kit.Image("MugCounter", screen, 0f, 0f, 0.8f, 0.8f);
			ui.mugAnimator = mugIcon.gameObject.AddComponent<Animator>();
			TextMesh mugs = CounterText("MugCount", mugIcon.transform);
			// The timer keeps a fixed place at (-4, 4.5) and starts as "00:00:00".
			TextMesh timer = Kit.Text("Timer", screen, -4f, 4.5f, "00:00:00");
			handler.pauseButton = ui.pause.gameObject;
			handler.snakeButton = ui.snakeIndicator;
			handler.shipButton = ui.shipIndicator;
			handler.distanceCounter = distance;
			handler.kegCounterTextMesh = kegs;
			handler.beerMugCounterTextMesh = mugs;
			handler.timerText = timer;

			// "Swoosh!" when a landing catches the wave.
			SpriteRenderer swoosh = Kit.Image("SwooshMessage", screen, 0f, 2.5f, 4f, 1.2f);
			ui.swooshMessage = swoosh.gameObject.AddComponent<Animator>();
			// The message's events fire at 0.8 and 1 second into playMessage.
			ui.swooshMessage.AddClipEvent("playMessage", true, 0.8f, "SetAnimationFinishedToTrue");
			ui.swooshMessage.AddClipEvent("playMessage", true, 1f, "SetAnimationFinishedToFalse");
			swoosh.gameObject.AddComponent<SwooshMessageScript>();

			// The message shown until the kick-off; child 0 is the active one.
			ui.gameStartMessage = Kit.Obj("GameStartMessage", screen, 0f, 1f);
			GameObject tapToStart = Kit.Obj("TapToStart", ui.gameStartMessage.transform);
			Kit.Image("HoldToStart", tapToStart.transform, 0f, 0f, 8f, 1.2f);
			ui.requirements = new TextMesh[3];
			for (int i = 0; i < ui.requirements.Length; i++)
				ui.requirements[i] = Kit.Text("Requirement" + (i + 1), tapToStart.transform, 0f, -1f - 0.6f * i);
			// TapToStart is deactivated after its children exist, so the requirement texts start
			// hidden with it.
			tapToStart.SetActive(false);

			// The pause menu, also the game-over menu.
			GameObject pauseMenu = Kit.Obj("PauseMenu", screen, 0f, 0f);
			Transform menu = pauseMenu.transform;
			ui.menuTitle = Kit.Image("PauseTitle", menu, 0f, 3.5f, 6f, 1.5f);
			// The distance shows six digits, and the mug and keg counts four each.
			SpriteNumber distancePassed = Number("DistancePassed", menu, 0f, 2.3f, 6);
			ui.mugsCollected = Number("MugsCollected", menu, -2f, 1.5f, 4);
			ui.kegsCollected = Number("KegsCollected", menu, 2f, 1.5f, 4);
			ButtonGameResume resume = Kit.Button<ButtonGameResume>("Resume", menu, 0f, 0f, 3f, 1.2f);
			resume.pauseButton = ui.pause;
			ui.resume = resume.gameObject;
			ButtonRestartGame restart = Kit.Button<ButtonRestartGame>("Restart", menu, -3.5f, -2f, 3f, 1.2f);
			// Restart and Menu both receive the same distance counter that UIHandler updates.
			restart.distanceCounter = distance;
			ButtonGameGoMenu goMenu = Kit.Button<ButtonGameGoMenu>("Menu", menu, 0f, -2f, 3f, 1.2f);
			goMenu.distanceCounter = distance;
			goMenu.pausePopup = pauseMenu;
			ShareScoreButton share = Kit.Button<ShareScoreButton>("Share", menu, 3.5f, -2f, 3f, 1.2f);
			share.shareIOS = Kit.Sprite("Share iOS", 3f, 1.2f);
			share.shareIOSPressed = Kit.Sprite("Share iOS pressed", 3f, 1.2f);
			share.shareAndroid = Kit.Sprite("Share Android", 3f, 1.2f);
			share.shareAndroidPressed = Kit.Sprite("Share Android pressed", 3f, 1.2f);
			// The share image is a new 1200 by 630 texture.
			share.shareImage = new Texture2D(1200, 630);
			ui.share = share.gameObject;
			// The share button starts hidden, and SnakeEvents receives it.
			ui.share.SetActive(false);

			GameObject sharePopup = Kit.Image("SharePopup", screen, 0f, -3.8f, 7f, 1.2f).gameObject;
			Kit.Text("ShareMessage", sharePopup.transform, 0f, 0f);
			sharePopup.SetActive(false);
			share.facebookSharePopup = sharePopup;

			// The loading message hangs from the HUD root rather than the game screen, and it
			// starts inactive.
			TextMesh loading = Kit.Text("Loading", hud, 0f, 0f, "Loading");
			goMenu.loadingMessageScript = loading.gameObject.AddComponent<LoadingMessageScript>();
			goMenu.loadingMessage = loading.gameObject;
			loading.gameObject.SetActive(false);

			// The pause button receives the menu, both counters, the start message, the distance
			// readouts and the wheel.
			ui.pause.pauseMenu = menu;
			ui.pause.kegCounter = kegIcon.gameObject;
			ui.pause.mugCounter = mugIcon.gameObject;
			ui.pause.gameStartMessage = ui.gameStartMessage;
			ui.pause.distancePassed = distancePassed;
			ui.pause.shipWheel = wheel;
			ui.pause.distanceCounter = distance;
			return ui;
		}

		private static TextMesh CounterText(string name, Transform icon)
		{
			TextMesh text = Kit.Text(name, icon, 0.9f, 0f, "0");
			// The counter text's object gets a MeshRenderer and a SortingLayerExposer.
			text.gameObject.AddComponent<MeshRenderer>();
			text.gameObject.AddComponent<SortingLayerExposer>();
			return text;
		}

		private static SpriteNumber Number(string name, Transform parent, float x, float y, int digits)
		{
			SpriteNumber number = Kit.Obj(name, parent, x, y).AddComponent<SpriteNumber>();
			number.digitSprites = LevelAssets.Digits;
			number.myDigits = new SpriteRenderer[digits];
			for (int i = 0; i < digits; i++)
			{
				// Slot 0 is the rightmost digit.
				number.myDigits[i] = Kit.Obj(name + " digit " + i, number.transform, 0.45f * (digits / 2f - i), 0f).AddComponent<SpriteRenderer>();
			}
			// The number is set to 0 once all its slots exist.
			number.SetNumber(0);
			return number;
		}
	}
}
