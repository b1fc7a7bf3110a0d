/*
 * Logging wrapper in which only errors and breaks reach Unity; Log and LogWarning discard their
 * messages.
 */
using UnityEngine;

public class EGDebug
{
	public static void LogError( string msg )
	{
		Debug.LogError(msg);
	}
	public static void Log( string msg )
	{
	}
	public static void LogWarning( string msg )
	{
	}
	public static void Break()
	{
		Debug.Break();
	}
}
