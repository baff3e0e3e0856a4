/*
 * Keeps a single persistent object alive only in macOS player builds, destroying itself on other
 * platforms and when a duplicate exists, and draws a label from OnGUI.
 */
using UnityEngine;

public class OSXHandler : MonoBehaviour
{
    public static OSXHandler Instance;
    GUIStyle style;
    string text = "OS X Build";
    Rect rect = new Rect(0, 0, 100, 100);
    /// <summary>
    /// Zero alpha makes the drawn label text invisible.
    /// </summary>
    Color color = new Color(0f, 0f, 0f, 0f);


    void Awake()
    {
        if (Application.platform != RuntimePlatform.OSXPlayer)
        {
            Destroy(gameObject);
            return;
        }

        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            transform.parent = null;

            style = new GUIStyle();
            style.normal.textColor = color;
        }
        else
            Destroy(gameObject);
    }

    void OnGUI()
    {
        GUI.Label(rect, text, style);
    }
}
