/*
 * Cycles a TextMesh label through one, two and three dots and then none, changing every 0.2
 * seconds in an endless loop. A caller must start ChangeText as a coroutine after Start has cached
 * the TextMesh.
 */
using System.Collections;
using UnityEngine;

public class LoadingMessageScript : MonoBehaviour
{
    private TextMesh _loadingMessageTextMesh;

    private void Start()
    {
        _loadingMessageTextMesh = GetComponent<TextMesh>();
    }

    public IEnumerator ChangeText()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            _loadingMessageTextMesh.text = "Loading.";
            yield return new WaitForSeconds(0.2f);
            _loadingMessageTextMesh.text = "Loading..";
            yield return new WaitForSeconds(0.2f);
            _loadingMessageTextMesh.text = "Loading...";
            yield return new WaitForSeconds(0.2f);
            _loadingMessageTextMesh.text = "Loading";
        }
    }
}
