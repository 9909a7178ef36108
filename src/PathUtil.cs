/*
 * Maps the running platform to the base folder and platform folder name used to locate asset
 * bundles and streamed files.
 */
using UnityEngine;

public static class PathUtil
{
	/// <summary>
	/// 获取AssetBundle包路径
	/// </summary>
	public static string GetBundlePath()
	{
		// Joins the base path and the platform name; on Android, for example, this gives dataPath
		// followed by !assets/Android.
		return GetPathByPlatform()+GetPlatform ();
	}
	
	/// <summary>
	/// 得到平台下的运行平台
	/// </summary>
	public static string GetPlatform()
	{
		switch (Application.platform) {
		case RuntimePlatform.Android:
			return "Android";
		case RuntimePlatform.IPhonePlayer:
			return "IOS";
		case RuntimePlatform.WindowsEditor:
			return "Windows";
		// The macOS editor shares the IOS bundle folder.
		case RuntimePlatform.OSXEditor:
			return "IOS";
		default:Debug.LogError (Application.platform +" 该平台不存在");return "";
		}
	}
	
	/// <summary>
	/// 得到平台下的运行路径
	/// </summary>
	public static string GetPathByPlatform()
	{
		switch (Application.platform) {
		case RuntimePlatform.Android:
			return Application.dataPath+"!assets/";
		case RuntimePlatform.IPhonePlayer:
			return Application.persistentDataPath+"/";
		case RuntimePlatform.WindowsEditor:
			return Application.streamingAssetsPath+"/";
		case RuntimePlatform.OSXEditor:
			return Application.streamingAssetsPath+"/";
		default:Debug.LogError (Application.platform +" 该平台不存在");return "";
		}
	}
	
	/// <summary>
	/// 得到流的路径
	/// </summary>
	public static string GetStreamPath()
	{
		switch (Application.platform) {
		case RuntimePlatform.WindowsEditor:
			return Application.streamingAssetsPath+"/";
		case RuntimePlatform.IPhonePlayer:
			return Application.streamingAssetsPath+"/";
		case RuntimePlatform.Android:
			return Application.dataPath+"!assets/";
		// Unlike the two methods above, an unlisted platform falls back to the streaming-assets
		// folder without logging an error.
		default:
			return Application.streamingAssetsPath+"/";
		}
	}
}
