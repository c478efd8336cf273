/*
 * When any Vehicle enters this trigger, calls OnMissingRoadEntered on the game mode's vehicle.
 */
using UnityEngine;

public class MissingRoadTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.GetComponent<Vehicle>() != null)
        {
            Gamelogic.Instance.gameMode.vehicle.OnMissingRoadEntered();
        }
    }
}
