// Stand-in for NGUI's UIFont: a bitmap font (no glyph data).
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
