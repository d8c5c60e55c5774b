/*
 * On release this button only restores its normal image; whatScene and sceens are not read here.
 */
using UnityEngine;

public class ButtonMenuChangeScene : UIButton
{
    public int whatScene;

    public GameObject sceens;


    public override void OnTouchUp()
    {
        SetOriginalImage();
    }
}
