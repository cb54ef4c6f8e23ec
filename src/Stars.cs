/*
 * Collectible star that, on contact with the human player only, plays its sound clip and sets the
 * StarAnimation trigger flag; its stat update is an empty override.
 */
using UnityEngine;

public class Stars : PickUp
{
    public AudioClip clip;

    void OnTriggerEnter(Collider collision)
    {
        GameObject collidedObject = collision.gameObject;
        if (collidedObject.tag == "Player")
        {
            UpdateStat();
            PickupAnimation();
        }
    }

    protected override void UpdateStat()
    {
    }

    protected override void PickupAnimation()
    {
        CameraControl.instance.PlaySoundEffect(clip);
        GetComponent<StarAnimation>().m_bTriggerAnimation = true;
    }
}//clas
