/*
 * On release, restores the normal image and opens a fixed Facebook page URL in the browser; a
 * cancel only restores the image.
 */
using UnityEngine;

public class MenuFacebookButton : UIButton {

	public override void OnTouchDown()
	{
		base.OnTouchDown();
	}
	
	public override void OnTouchCancel()
	{
		SetOriginalImage();
	}
	
	public override void OnTouchUp()
	{
		SetOriginalImage();
		OpenFacebook();
	}
	
	
	
	private void OpenFacebook(){
		Application.OpenURL("https://www.facebook.com/Example-Studio-0000000000000000/");
	}
}
