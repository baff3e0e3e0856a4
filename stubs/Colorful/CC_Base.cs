// Stand-in for the Colorful camera image-effects package's CC_Base (package not available here):
// the base of the effect behaviours; no image is rendered, so effects only hold their settings.
using UnityEngine;

public abstract class CC_Base : MonoBehaviour
{
}
