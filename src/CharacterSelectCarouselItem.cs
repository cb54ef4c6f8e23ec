/*
 * Empty component with no fields or behavior yet defined.
 */
using UnityEngine;

public class CharacterSelectCarouselItem : MonoBehaviour
{
}
