/*
 * Two test behaviours. Test sets AppraterScript.SharedController().AppId at Start and draws a
 * button that calls AppraterScript.ShowRaterPopup. Test2 loads TestScene two seconds after it
 * starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Test : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
   
            //iOS app Id
            AppraterScript.SharedController().AppId = "YOUR_IOS_APP_ID";
    }

    void OnGUI()
    {
        // A 100 by 60 pixel IMGUI button at (10, 70); it returns true only for the frame in which
        // it is clicked.
        if (GUI.Button(new Rect(10, 70, 100, 60), "ShowPopup"))
        {
            AppraterScript.ShowRaterPopup();
        }
    }
}

public class Test2 : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        StartCoroutine(replace());
    }

    IEnumerator replace()
    {
        // Scaled game time, so a timeScale of 0 delays the scene load indefinitely.
        yield return new WaitForSeconds(2.0f);
        UnityEngine.SceneManagement.SceneManager.LoadScene("TestScene");
    }
}
