// Stand-in for the Colorful image effect CC_AnalogTV (package not available here): the analog TV
// look's settings, held as values; nothing is drawn.
public class CC_AnalogTV : CC_Base
{
	public float noiseIntensity = 0.5f;
	public float scanlinesIntensity = 2f;
	public int scanlinesCount = 768;
	public float scanlinesOffset = 0f;
}
