// The build settings: every scene the scripts load, by build index and name, each built in code by
// its builder, and the assets the scripts load from Resources.
using UnityEngine;

namespace Example
{
	public static class Scenes
	{
		/// <summary>The level names ApplicationManager.levels holds, in map order; each is a resource
		/// "Levels/name".</summary>
		public static readonly string[] Levels = { "GreenHills", "Shipwreck", "SnowyPeaks", "IceAge", "LandOfFire" };

		public static void Register()
		{
			Engine.AddScene(0, "Splash", SplashScene.Build);
			Engine.AddScene(1, "Tutorial", TutorialScene.Build);
			Engine.AddScene(2, "Level", LevelScene.Build);
			Engine.AddScene(3, "SerpentLevel", LevelScene.BuildSerpent);
			Engine.AddScene(4, "Menu", () => MenuScene.Build(false));
			Engine.AddScene(5, "MenuTablet", () => MenuScene.Build(true));
			Engine.AddScene(6, "Map", () => MapScene.Build(false));
			Engine.AddScene(7, "MapTablet", () => MapScene.Build(true));
			Engine.AddScene(8, "TestScene", TestScenes.BuildTest);
			Engine.AddScene(9, "TestLoader", TestScenes.BuildLoader);
			Engine.Build(LevelAssets.Register);
		}
	}
}
