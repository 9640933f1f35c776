/*
 * Each player type selects one UI control object and one manager camera by its enum value, read
 * through the managers' static instances on every call; calling DisableAllControls and then Enable
 * leaves exactly one of the four pairs active.
 */
using UnityEngine;

/// <summary>
/// Shows or hides each player type's controls together with its camera.
/// </summary>
public class SwitchControls : MonoBehaviour
{
    public static SwitchControls instance;

    public enum Type { character, vehicle, bike, plane }

    void Awake()
    {
        instance = this;
    }

    public void Enable(Type type)
    {
        SetControls(type, true);
    }

    public void Disable(Type type)
    {
        SetControls(type, false);
    }

    public void DisableAllControls()
    {
        Disable(Type.character);
        Disable(Type.vehicle);
        Disable(Type.bike);
        Disable(Type.plane);
    }

    void SetControls(Type type, bool show)
    {
        GamePlayUIManager ui = GamePlayUIManager.instance;
        GamePlayManager manager = GamePlayManager.instance;
        // Both arrays follow the enum's order (character, vehicle, bike, plane): bike is 2, so it
        // toggles bikeControls and _BikeCamera.
        GameObject[] controls = { ui.tpcControls, ui.rccCanvas, ui.bikeControls, ui._airCraftCanvas };
        GameObject[] cameras = { manager._TPCCamera, manager._RccCamera, manager._BikeCamera, manager._AirCraftCamera };
        controls[(int)type].SetActive(show);
        cameras[(int)type].SetActive(show);
    }
}
