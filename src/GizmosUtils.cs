using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
 
public static class GizmosUtils
{
    //--- -- - DRAW TEXT
    public static void DrawText ( GUISkin guiSkin, string text, Vector3 position, Color? color = null, int fontSize = 0,
        float yOffset = 0, float xOffset = 0 )
    {
#if UNITY_EDITOR
 
        GUIStyle myStyle = (guiSkin != null) ? new GUIStyle(guiSkin.label) : new GUIStyle();
        myStyle.normal.textColor = Color.black;
        if ( fontSize > 0 ) myStyle.fontSize = fontSize;
 
        //--- -- - Draw black background
        Handles.Label( position + new Vector3( xOffset + 1, yOffset - 1, 0 ), text, myStyle );
        Handles.Label( position + new Vector3( xOffset - 1, yOffset + 1, 0 ), text, myStyle );
        //--- -- - Draw main text
        myStyle.normal.textColor = color ?? Color.white;
        Handles.Label( position + new Vector3( xOffset, yOffset, 0 ), text, myStyle );
#endif
    }
}
