/*
 * Activates the loading message and runs its ChangeText coroutine on this behaviour, so
 * deactivating this object stops that coroutine.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Stores;

public class MapShipAnimationScript : MonoBehaviour
{
    public GameObject loadingMessage;

    public LoadingMessageScript loadingMessageScript;
    void ShowLoadingMessage()
    {
        loadingMessage.SetActive(true);
        StartCoroutine(loadingMessageScript.ChangeText());
    }
}
