/*
 * Abstract base for sprite buttons. Touch down swaps to the alternate sprite and plays the click
 * sound if one is set, and touch up or cancel restores the original sprite. Subclasses may
 * override these three handlers.
 */
using UnityEngine;

//extend MonoBehaviour
public abstract class UIButton : MonoBehaviour
{
    public AudioSource clickSound;
    public Sprite originalImage;
    public Sprite alternateImage;

    public void SetAlternateImage()
    {
        GetComponent<SpriteRenderer>().sprite = alternateImage;
    }

    public void SetOriginalImage()
    {
        GetComponent<SpriteRenderer>().sprite = originalImage;
    }

    public virtual void OnTouchDown()
    {
        SetAlternateImage();

        // Unity's object truth test skips an AudioSource that is unassigned or destroyed.
        if (clickSound)
            clickSound.Play();
    }

    public virtual void OnTouchUp()
    {
        SetOriginalImage();
    }

    public virtual void OnTouchCancel()
    {
        SetOriginalImage();
    }

    public override string ToString()
    {
        return gameObject.name;
    }

    public string GAAction()
    {
        return "Button Clicked";
    }
}
