// Stand-in for the Colorful image effect CC_HueSaturationValue (package not available here): the
// brightness value it is given, held; nothing is drawn.
public class CC_HueSaturationValue : CC_Base
{
	public float value = 0f;
}
