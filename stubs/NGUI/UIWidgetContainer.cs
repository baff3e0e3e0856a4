// Stand-in for the NGUI UI toolkit's UIWidgetContainer (toolkit not available here): the base of
// NGUI's interactive controls.
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}
