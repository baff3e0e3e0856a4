/*
 * Wraps UnityEngine.Debug logging and drawing calls so that each forwards only when
 * Debug.isDebugBuild is true, as it is in the editor and in development builds.
 */
using UnityEngine;

/// <summary>
/// In release mode this class kill all Debug output
/// </summary>
public static class CDebug {
	
	/// <summary>
	/// The caller still builds the message even when nothing is logged.
	/// </summary>
	public static void Log(object message, Object context = null){
        if (Debug.isDebugBuild) {
        	Debug.Log(message, context);
        }
	}
	
	public static void LogWarning(object message, Object context = null){
        if (Debug.isDebugBuild) {
        	Debug.LogWarning(message, context);
        }
	}
	
	public static void LogError(object message, Object context = null){
        if (Debug.isDebugBuild) {
        	Debug.LogError(message, context);
        }
	}
	
	/// <summary>
	/// The default Color has every component zero, so lines drawn without a colour are transparent
	/// black.
	/// </summary>
	public static void DrawLine(Vector3 start, Vector3 end, Color color = new Color(), float duration = 0.0f, bool depthTest = false){
        if (Debug.isDebugBuild) {
        	Debug.DrawLine(start, end, color, duration, depthTest);
        }
	}
	
	public static void DrawRay(Vector3 start, Vector3 dir, Color color = new Color(), float duration = 0.0f, bool depthTest = false){
        if (Debug.isDebugBuild) {
        	Debug.DrawRay(start, dir, color, duration, depthTest);
        }
	}
}
