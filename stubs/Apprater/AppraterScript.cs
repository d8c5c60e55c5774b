// Stand-in for the rating-popup plug-in (AppraterScript): one shared controller holding the app id;
// showing the popup prints that it showed.
using UnityEngine;

public class AppraterScript
{
	private static readonly AppraterScript _controller = new AppraterScript();

	public string AppId { get; set; }

	private AppraterScript()
	{
	}

	public static AppraterScript SharedController()
	{
		return _controller;
	}

	public static void ShowRaterPopup()
	{
		Debug.Log("Rating popup shown for app " + _controller.AppId);
	}
}
