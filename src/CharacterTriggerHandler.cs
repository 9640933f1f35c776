using UnityEngine;

/// <summary>
/// On every character: the player gets into the level's vehicle.
/// </summary>
public class CharacterTriggerHandler : MonoBehaviour
{
    public void PlayerTransformationWork()
    {
        GameObject vehicle = GamePlayManager.instance._currentVehicle;
        vehicle.transform.position = transform.position;
        vehicle.SetActive(true);
        gameObject.SetActive(false);
        // A character level drives an ordinary vehicle; the other levels drive their own type.
        SwitchControls.Type type = LevelParams.instance.playerType;
        if (type == SwitchControls.Type.character)
        {
            type = SwitchControls.Type.vehicle;
        }
        SwitchControls.instance.DisableAllControls();
        SwitchControls.instance.Enable(type);
    }
}
