// Scene 1, the menu's tutorial, loaded additively over the menu: ConnectTutorialScene hands its first
// child, the tutorial screen (off until the menu's Tutorial button shows it), to that button.
using UnityEngine;

namespace Example
{
	public static class TutorialScene
	{
		private const int Pages = 4;

		public static void Build()
		{
			GameObject root = Kit.Obj("Tutorial Scene");
			root.AddComponent<ConnectTutorialScene>();
			GameObject screen = Kit.Obj("Tutorial", root.transform);
			Kit.Image("Tutorial Background", screen.transform, 0f, 0f, 14f, 10f);

			// The pages are the pager's only children; the first one shows at the start.
			TutorialScript pager = Kit.Obj("Pages", screen.transform).AddComponent<TutorialScript>();
			for (int i = 0; i < Pages; i++)
			{
				GameObject page = Kit.Image("Page " + (i + 1), pager.transform, 0f, 0.5f, 9f, 6f).gameObject;
				page.SetActive(i == 0);
			}

			TutorialNavigationButton next = Kit.Button<TutorialNavigationButton>("Next", screen.transform, 4.5f, -3.8f, 1.2f, 1.2f);
			next.tutorialScript = pager;
			next.navigationButtonType = NavigationButtonType.Next;
			TutorialNavigationButton previous = Kit.Button<TutorialNavigationButton>("Previous", screen.transform, -4.5f, -3.8f, 1.2f, 1.2f);
			previous.tutorialScript = pager;
			previous.navigationButtonType = NavigationButtonType.Previous;
			// The menu's Tutorial button gives Close the main menu and the ship to show again.
			Kit.Button<TutorialCloseButton>("Close", screen.transform, 4.5f, 4.2f, 1f, 1f).tutorialScreen = screen;
			Kit.Button<TutorialMenuButton>("Menu", screen.transform, -4.5f, 4.2f, 1.2f, 1f);
			screen.SetActive(false);
		}
	}
}
