// Stand-in for the NGUI UI toolkit's sprite widgets (toolkit not available here): UIBasicSprite,
// UISprite and UITexture, widgets that draw nothing here.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
}

public class UISprite : UIBasicSprite
{
}

public class UITexture : UIBasicSprite
{
}
