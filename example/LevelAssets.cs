// The level's assets: the prefabs and sprites the level scenes reference, the wave shapes read from
// the game's data (src/Waves), and the Resources "Levels/<name>" (LevelObject) and
// "Ships/<Character>" (ShipObject).
using System.IO;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Builds the shared assets for the level scenes. Register fills the static fields and adds the
	/// level and ship prefabs as engine resources. LevelScene's spawners and HUD read these fields,
	/// so Register has to run before a level scene is built.
	/// </summary>
	public static class LevelAssets
	{
		// Wave sprites share one size: the segments' surfaces join (LevelSpawner places each segment by
		// its centre) and the sea's rotator lays each recycled segment one width after the last.
		public const float WaveWidth = 40f;
		public const float WaveHeight = 16f;

		/// <summary>
		/// Holds the wave shapes in the order start, hill, twin, long. LevelScene passes this array
		/// with indexOfFirstWaves 0, which selects the entry read from waves_start.
		/// </summary>
		public static LevelSpawner.SeaFragmentPart[] Waves;
		public static GameObject SeaFragment, SeaBottom, Foam, Keg, BeerMug, MugEffect, KegEffect, Splash, SplashSmall;
		public static GameObject SeaBackground, Cloud, CloseBackground, FarBackground, Fog, Snow, Leaves, Slime;
		public static GameObject[] Scenery;
		/// <summary>
		/// Indexed by digit value, so Digits[7] is the sprite "digit 7". Every SpriteNumber in the
		/// HUD takes this array as its digitSprites.
		/// </summary>
		public static Sprite[] Digits;

		/// <summary>
		/// Each of these gets a resource named "Ships/" plus its enum name, for example
		/// "Ships/OceanDrake".
		/// </summary>
		private static readonly Character[] _ships =
		{
			Character.OceanDrake, Character.SkeletonDrakkar, Character.SpaceGriffin, Character.SvenSurfer,
			Character.JetmundJetskier, Character.NarwhalRider, Character.FireEater
		};

		public static void Register()
		{
			Waves = new[]
			{
				Wave("start"),
				Wave("hill"),
				Wave("twin"),
				Wave("long")
			};
			Digits = new Sprite[10];
			for (int i = 0; i < Digits.Length; i++)
				Digits[i] = Kit.Sprite("digit " + i, 0.4f, 0.6f);

			BuildScenePrefabs();
			// Every name in Scenes.Levels has to parse as a Level member, or BuildLevel's
			// Enum.Parse throws partway through Register.
			foreach (string level in Scenes.Levels)
				Engine.AddResource("Levels/" + level, BuildLevel(level));
			foreach (Character ship in _ships)
				Engine.AddResource("Ships/" + ship, BuildShip(ship));
		}

		private static LevelSpawner.SeaFragmentPart Wave(string name)
		{
			string text;
			// Reads the embedded resource "Waves/waves_<name>.txt" from the assembly that holds
			// LevelSpawner. A missing resource yields a null stream, and the StreamReader
			// constructor throws.
			using (Stream stream = typeof(LevelSpawner).Assembly.GetManifestResourceStream("Waves/waves_" + name + ".txt"))
			using (StreamReader reader = new StreamReader(stream))
				text = reader.ReadToEnd();
			// The text is wrapped as a TextAsset named like its file, such as "waves_hill", and
			// becomes the part's collider data. The wave sprite is WaveWidth by WaveHeight, and
			// the foam is as wide but one unit high.
			TextAsset collider = new TextAsset(text);
			collider.name = "waves_" + name;
			LevelSpawner.SeaFragmentPart part = new LevelSpawner.SeaFragmentPart();
			part.image = Kit.Sprite("waves " + name, WaveWidth, WaveHeight);
			part.foamImage = Kit.Sprite("foam " + name, WaveWidth, 1f);
			part.colliderFile = collider;
			return part;
		}

		private static void BuildScenePrefabs()
		{
			// The SeaSegmentCollider is added before Kit.Prefab, the same order every prefab here
			// follows: components first, then Kit.Prefab.
			SeaFragment = Kit.Image("SeaFragment", null, 0f, 0f, WaveWidth, WaveHeight).gameObject;
			SeaFragment.AddComponent<SeaSegmentCollider>();
			Kit.Prefab(SeaFragment);
			SeaBottom = Kit.Prefab(Kit.Image("SeaBottom", null, 0f, 0f, 40f, 30f).gameObject);
			Foam = Kit.Prefab(Kit.Image("Foam", null, 0f, 0f, 40f, 1f).gameObject);

			Keg = Pickup("Keg", "Keg", 1.4f, 1.4f);
			BeerMug = Pickup("BeerMug", "BeerMug", 1f, 1.2f);
			MugEffect = Effect("MugSparkle", 0.6f);
			KegEffect = Effect("KegBurst", 1f);
			Splash = SplashPrefab("Splash", 1.2f);
			SplashSmall = SplashPrefab("SplashSmall", 0.8f);

			SeaBackground = Kit.Image("SeaBackground", null, 0f, 0f, 200f, 40f).gameObject;
			SeaBackground.AddComponent<SpriteMaskingComponent>();
			Kit.Prefab(SeaBackground);
			Cloud = Kit.Prefab(Kit.Image("Cloud", null, 0f, 0f, 30f, 6f).gameObject);
			CloseBackground = Kit.Prefab(Kit.Image("CloseBackground", null, 0f, 0f, 24f, 8f).gameObject);
			FarBackground = Kit.Prefab(Kit.Image("FarBackground", null, 0f, 0f, 50f, 14f).gameObject);
			Fog = Kit.Prefab(Kit.Image("Fog", null, 0f, 0f, 60f, 8f).gameObject);
			Snow = Kit.Obj("Snow");
			// Snow and Leaves are bare particle systems with only a start lifetime set, 6 and 5
			// seconds.
			Snow.AddComponent<ParticleSystem>().startLifetime = 6f;
			Kit.Prefab(Snow);
			Leaves = Kit.Obj("Leaves");
			Leaves.AddComponent<ParticleSystem>().startLifetime = 5f;
			Kit.Prefab(Leaves);

			// Slime hangs from the serpent's gullet; its trigger reaches down to the sea, so the ship
			// passing under it sets it dripping.
			SpriteRenderer slime = Kit.Image("Slime", null, 0f, 0f, 3f, 6f);
			slime.gameObject.tag = "Slime";
			slime.gameObject.AddComponent<Collider2D>().size = new Vector2(1.5f, 140f);
			slime.gameObject.AddComponent<DrippingSlime>();
			Slime = Kit.Prefab(slime.gameObject);

			// Each scenery prefab is a parent sprite with one child sprite above it: a rock with a
			// seagull at (0.5, 2), and a barrel with a flag at (0, 1.5).
			Scenery = new GameObject[2];
			SpriteRenderer rock = Kit.Image("Rock", null, 0f, 0f, 4f, 3f);
			Kit.Image("RockSeagull", rock.transform, 0.5f, 2f, 1f, 0.6f);
			Scenery[0] = Kit.Prefab(rock.gameObject);
			SpriteRenderer buoy = Kit.Image("DriftingBarrel", null, 0f, 0f, 1.5f, 2f);
			Kit.Image("DriftingBarrelFlag", buoy.transform, 0f, 1.5f, 0.8f, 1f);
			Scenery[1] = Kit.Prefab(buoy.gameObject);
		}

		private static GameObject Pickup(string name, string tag, float width, float height)
		{
			// Each pickup is tagged with the given tag, carries a 2D collider, and has an
			// ItemDestroyScript whose minDistanceForDestroy is 30.
			SpriteRenderer item = Kit.Image(name, null, 0f, 0f, width, height);
			item.gameObject.tag = tag;
			item.gameObject.AddComponent<Collider2D>();
			item.gameObject.AddComponent<ItemDestroyScript>().minDistanceForDestroy = 30f;
			return Kit.Prefab(item.gameObject);
		}

		private static GameObject Effect(string name, float lifetime)
		{
			GameObject effect = Kit.Obj(name);
			effect.AddComponent<ParticleSystem>().startLifetime = lifetime;
			return Kit.Prefab(effect);
		}

		private static GameObject SplashPrefab(string name, float seconds)
		{
			SpriteRenderer splash = Kit.Image(name, null, 0f, 0f, 3f, 2f);
			GameObject go = splash.gameObject;
			Animator animator = go.AddComponent<Animator>();
			// The splash clip ends with the Destroy event; the script hides it when its sound is over.
			animator.AddClipEvent("splash", true, 0.5f, "Destroy");
			// The sound clip takes the lowercased prefab name, "splash" or "splashsmall", and
			// lasts 1.2 or 0.8 seconds.
			go.AddComponent<AudioSource>().clip = Kit.Clip(name.ToLowerInvariant(), seconds);
			go.AddComponent<SplashScript>();
			return Kit.Prefab(go);
		}

		/// <summary>
		/// BuildLevel indexes this array by the Level value cast to int. Entry n therefore belongs
		/// to the Level whose value is n, and every Level needs an entry or the lookup throws.
		/// </summary>
		private static readonly Color[] _cloudColors =
		{
			Color.white, new Color(0.8f, 0.8f, 0.85f), new Color(0.9f, 0.95f, 1f), new Color(0.85f, 0.95f, 1f), new Color(0.6f, 0.45f, 0.4f)
		};

		private static GameObject BuildLevel(string name)
		{
			// Enum.Parse here is case-sensitive and throws on a name that is not a Level.
			Level level = (Level)System.Enum.Parse(typeof(Level), name);
			GameObject go = Kit.Obj(name);
			LevelObject data = go.AddComponent<LevelObject>();
			data.levelName = level;
			data.skyPrefab = Kit.Prefab(Kit.Image(name + " Sky", null, 0f, 0f, 26f, 14f).gameObject);
			data.seaImage = Kit.Sprite(name + " sea", 200f, 40f);
			// Only Shipwreck and LandOfFire get fog, SnowyPeaks and IceAge snow, and GreenHills
			// leaves. Other levels leave those fields unset.
			if (level == Level.Shipwreck || level == Level.LandOfFire)
				data.fogImage = Kit.Sprite(name + " fog", 60f, 8f);
			if (level == Level.SnowyPeaks || level == Level.IceAge)
				data.snow = Weather(go, "Snow");
			if (level == Level.GreenHills)
				data.leaves = Weather(go, "Leaves");
			// For example, the Level whose int value is 2 gets the cloud colour (0.9, 0.95, 1).
			data.cloudsColor = _cloudColors[(int)level];
			data.closeBackgrounds = new[]
			{
				Kit.Sprite(name + " close 1", 24f, 8f), Kit.Sprite(name + " close 2", 20f, 7f), Kit.Sprite(name + " close 3", 28f, 9f)
			};
			data.farBackgrounds = new[]
			{
				Kit.Sprite(name + " far 1", 50f, 14f), Kit.Sprite(name + " far 2", 50f, 12f)
			};
			return Kit.Prefab(go);
		}

		private static ParticleSystem Weather(GameObject level, string name)
		{
			// The particles are made as a child of the level object, so they belong to the level
			// prefab. Their lifetime is 6 seconds for both snow and leaves.
			ParticleSystem particles = Kit.Obj(name, level.transform).AddComponent<ParticleSystem>();
			particles.startLifetime = 6f;
			return particles;
		}

		private static GameObject BuildShip(Character character)
		{
			string name = character.ToString();
			GameObject go = Kit.Obj(name);
			ShipObject ship = go.AddComponent<ShipObject>();

			// The ship prefab is the sprite object alone, with no parent. The ShipObject root
			// holds references to it and to the serpent-scene variant rather than containing them.
			SpriteRenderer sprites = Kit.Image("ShipSprites", null, 0f, 0f, 3f, 2.4f);
			sprites.sprite = Kit.Sprite(name, 3f, 2.4f);
			sprites.gameObject.AddComponent<ShipMovement>();
			Animator animator = sprites.gameObject.AddComponent<Animator>();
			// A trick shot plays while the ship flies; its end state is left when the ship lands.
			animator.behaviours.Add(new TrickshotLayersScript());
			animator.AddStateExit("didHitLastFrame", true, 0f, "Base Layer.trick_shot_end");

			SpriteRenderer glide = Kit.Image("Glide", sprites.transform, -1.5f, -0.8f, 2f, 0.6f);
			Animator glideAnimator = glide.gameObject.AddComponent<Animator>();
			// One parameter drives both glide events: the entry for true calls GlideSoundFadeIn,
			// and the entry for false calls GlideSoundFadeOut.
			glideAnimator.AddClipEvent("didHitLastFrame", true, 0f, "GlideSoundFadeIn");
			glideAnimator.AddClipEvent("didHitLastFrame", false, 0f, "GlideSoundFadeOut");
			glide.gameObject.AddComponent<GlideAudio>();

			SpriteRenderer swoosh = Kit.Image("Swoosh", sprites.transform, -2f, -0.6f, 3f, 1f);
			Animator swooshAnimator = swoosh.gameObject.AddComponent<Animator>();
			swooshAnimator.AddClipEvent("isSwooshing", true, 0f, "PlaySwooshIntro");
			swooshAnimator.AddClipEvent("isSwooshing", false, 0f, "PlaySwooshOutro");
			AudioSource swooshSource = swoosh.gameObject.AddComponent<AudioSource>();
			swooshSource.loop = true;
			// Silent until the intro fades it in.
			swooshSource.volume = 0f;
			// The swoosh loop clip lasts 2 seconds, and the swoosh's sound is filed under SoundFX.
			swoosh.gameObject.AddComponent<SwooshAudio>().swooshLoop = Kit.Clip("swoosh_loop", 2f);
			swoosh.gameObject.AddComponent<MusicAndSoundHandler>().audioType = AudioType.SoundFX;
			ship.shipPrefab = Kit.Prefab(sprites.gameObject);

			// The serpent-scene ship is a plain sprite named "<character> for snake", with no
			// movement, animator or audio.
			SpriteRenderer forSnake = Kit.Image("ShipForSnake", null, 0f, 0f, 3f, 2.4f);
			forSnake.sprite = Kit.Sprite(name + " for snake", 3f, 2.4f);
			ship.shipForSnakesPrefab = Kit.Prefab(forSnake.gameObject);
			return Kit.Prefab(go);
		}
	}
}
