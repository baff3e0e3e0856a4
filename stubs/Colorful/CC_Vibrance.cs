// Stand-in for the Colorful image effect CC_Vibrance (package not available here): only switched
// on and off by the game; nothing is drawn.
public class CC_Vibrance : CC_Base
{
}
