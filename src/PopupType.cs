/// <summary>
/// Seven popup kinds, named as they stand.
/// </summary>
public enum PopupType
{
	APIN1,
	APIN2,
	APIN3,
	VPIN1,
	VPIN2,
	VPIN3,
	VPINPLAY
}
