// Stand-in for the 2D sprite library (Sprite), written for this project; not the vendor's code.

// A sprite whose frames are laid out on one texture; here it plays like SpriteBase.
public class Sprite : SpriteBase
{
}
