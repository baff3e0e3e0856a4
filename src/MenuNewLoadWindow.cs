/*
 * Animates the new/load menu by cross-fading the virus and antidote images while the window is
 * enabled. The second pair of images mirrors the first pair in reverse, and the coroutine is
 * stopped when the window is disabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MenuNewLoadWindow : WindowsGame {
    public Image VirusImg;
    public Image AntidoteImg;
    public Image VirusImg2;
    public Image AntidoteImg2;

    private Color onecol = new Color(1f, 1f, 1f, 0f), twocol = new Color(1f, 1f, 1f, 1f);

    IEnumerator Selecting() {
        VirusImg.color = onecol;
        AntidoteImg.color = twocol;
        while (true) {
            // The virus image fades toward twocol while the antidote fades toward onecol, each 1.5
            // × smoothDeltaTime of the way per fixed step.
            VirusImg.color = Color.Lerp(VirusImg.color, twocol, Time.smoothDeltaTime * 1.5f);
            AntidoteImg.color = Color.Lerp(AntidoteImg.color, onecol, Time.smoothDeltaTime * 1.5f);
            VirusImg2.color = AntidoteImg.color;
            AntidoteImg2.color = VirusImg.color;
            // When the virus image reaches the target alpha, the colours swap so the next pass
            // fades the other way, and the loop pauses 0.3 seconds at each end.
            if (Mathf.Abs(VirusImg.color.a - twocol.a) < 0.05f) {
                Color temp = onecol;
                onecol = twocol;
                twocol = temp;
                yield return new WaitForSeconds(0.3f);
            }
            yield return new WaitForFixedUpdate();
        }
    }

    public override void OnEnable() {
        base.OnEnable();
        StartCoroutine(Selecting());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }
}
