// Scene 0, the splash: the logo's AspectRatioSceneScript picks the tablet or phone menu by aspect.
using UnityEngine;

namespace Example
{
	public static class SplashScene
	{
		public static void Build()
		{
			Kit.Camera("Main Camera", 5f, main: true);
			SpriteRenderer splash = Kit.Image("Splash", null, 0f, 0f, 17.8f, 10f);
			splash.gameObject.AddComponent<AspectRatioSceneScript>().iPadSprite = Kit.Sprite("Splash iPad", 13.3f, 10f);
		}
	}
}
