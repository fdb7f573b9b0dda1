// Stand-in for the 2D sprite library (PackedSprite), written for this project; not the vendor's code.

// A sprite whose frames come from a packed atlas; here it plays like SpriteBase.
public class PackedSprite : SpriteBase
{
}
