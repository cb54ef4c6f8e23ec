/*
 * Trigger zone that calls ApplySpeedBoost on any player, ghost or AI runner entering it, with no
 * cooldown or state of its own.
 */
using UnityEngine;

public class SpeedBoost : MonoBehaviour
{

    void Awake()
    {

    }
    void Start()
    {

    }

    void OnTriggerEnter(Collider collision)
    {
        GameObject collidedObject = collision.gameObject;
        if (collision.tag == "Player" || collision.tag == "Ghost" || collision.tag == "AIPlayer")
        {
            PlayerController collidedController = collidedObject.GetComponent<PlayerController>();
            collidedController.ApplySpeedBoost();
            
        }
    } 
}
