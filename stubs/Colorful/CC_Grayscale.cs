// Stand-in for the Colorful image effect CC_Grayscale (package not available here): the grey
// amount 0..1, held; nothing is drawn.
public class CC_Grayscale : CC_Base
{
	public float amount = 1f;
}
