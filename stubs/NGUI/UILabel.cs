// Stand-in for the NGUI UI toolkit's UILabel (toolkit not available here): a text widget
// holding its text and font.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
	public Font trueTypeFont;
}
