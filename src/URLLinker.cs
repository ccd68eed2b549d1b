/*
 * Exposes Application.OpenURL as an instance method taking the URL to open.
 */
using UnityEngine;

public class URLLinker : MonoBehaviour
{
    public void OpenLink(string url)
    {
        Application.OpenURL(url);
    }
}
