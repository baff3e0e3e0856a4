/*
 * Keeps a Text label translated through Translator.
 */
using UnityEngine.UI;
using UnityEngine;

public class TransScript : MonoBehaviour {
    Text tm;

    // Use this for initialization
    void Start () {
        tm = GetComponent<Text>();
        // Text present at start is translated only if Translator has already started; otherwise it
        // stays as written.
        if(Translator.Started)tm.text = Translator.Trans(tm.text);
    }

    public string Text
    {
        get
        {
            return tm.text;
        }
        set
        {
            // The setter fetches the Text component itself, so it works even when called before
            // Start.
            if (tm == null) tm = GetComponent<Text>();
            tm.text = Translator.Trans(value);
        }
    }
}
