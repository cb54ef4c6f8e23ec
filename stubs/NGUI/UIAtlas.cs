// Stand-in for NGUI's UIAtlas: the sprite atlas a UISprite refers to (no sprite data).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
