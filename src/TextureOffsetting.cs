/*
 * Scrolls a renderer's material texture while on and eases it back while off. TurnOn and TurnOff
 * toggle the state and also enable or disable the collider.
 */
using UnityEngine;

public class TextureOffsetting : MonoBehaviour
{
    public float scrollSpeed;
    public float offset;
    public bool upwords;
    public bool on = true;

    private Material _material;

    private void Awake()
    {
        // Renderer.material gives this renderer its own material instance, so offsets do not
        // affect other objects sharing the material.
        _material = GetComponent<Renderer>().material;

        if (on)
        {
        }
        else
        {
            TurnOff();
        }
    }

    private void Update()
    {
        float speed = scrollSpeed * Time.deltaTime;
        if (on)
        {
            // Offset grows by scrollSpeed per second. With upwords set it moves along negative y,
            // otherwise along x.
            offset += speed;
            if (upwords == false)
            {
                _material.mainTextureOffset = new Vector2(offset, 0);
            }
            else
            {
                _material.mainTextureOffset = new Vector2(0, -offset);
            }
        }
        else if (!on && offset > 0)
        {
            // When off, the offset decays toward zero along x and stops there: from 0.5 at speed
            // 0.002, this takes 250 seconds.
            offset = Mathf.Max(0, offset - speed);
            _material.mainTextureOffset = new Vector2(offset, 0);
        }
    }

    public void TurnOn()
    {
        on = true;
        offset = 0;
        scrollSpeed = 0.3f;
        _material.mainTextureOffset = new Vector2(0, 0.5f);
        gameObject.GetComponent<Collider>().enabled = true;
    }

    public void TurnOff()
    {
        on = false;
        offset = 0.5f;
        scrollSpeed = 0.002f;
        _material.mainTextureOffset = new Vector2(0.5f, 0.5f);
        gameObject.GetComponent<Collider>().enabled = false;
    }
}
