/*
 * Calls named methods on the current Android activity through Unity's Java bridge. On other
 * platforms each call returns at once, and exceptions are logged as warnings rather than thrown.
 */
using UnityEngine;

public class AndroidNative
{

	public static void ScheduleLocalNotification(string message, int seconds, int id)
	{
		CallActivityFunction ("ScheduleLocalNotification", message, seconds,id);
	}

	public static void callLoginMethod(string methodName) {
		CallActivityFunction (methodName);
	}
	static void CallActivityFunction(string methodName, params object[] args) {
		// 如果是在安卓系统上面执行
		if (Application.platform != RuntimePlatform.Android) {
			return;
		}
		try {
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			// 获取当前安卓程序正在执行的 Activity
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			// 调用 Activity 中的方法
			jo.Call(methodName, args);
		} catch (System.Exception e) {
			Debug.LogWarning(e.Message);
		}
	}
}
