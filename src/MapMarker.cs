/*
 * Keeps one marker object and hides it by deactivating it.
 */
using UnityEngine;

public class MapMarker : MonoBehaviour
{
    public GameObject marker;

    public void hide()
    {
        marker.SetActive(false);
    }
}
