// Stand-in for the Android native-functions plug-in: the device's activity, its installed apps,
// its system version and this app's package information.
using UnityEngine;

public static class AndroidNativeFunctions
{
	public static AndroidJavaObject currentActivity
	{
		get { return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"); }
	}

	public static bool isInstalledApp(string package)
	{
		return EngineHost.InstalledPackages.Contains(package);
	}

	public static DeviceInfo GetDeviceInfo()
	{
		return new DeviceInfo { SDK = 26 };
	}

	public static PackageInfo GetAppInfo()
	{
		return new PackageInfo { packageName = "com.lanredor." + GeneralSettings.GameName };
	}
}
