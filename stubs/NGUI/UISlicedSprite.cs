// Stand-in for NGUI 2's UISlicedSprite: a sprite drawn nine-sliced.
public class UISlicedSprite : UISprite
{
}
