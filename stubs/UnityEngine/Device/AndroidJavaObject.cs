// Stand-in for the Unity engine: AndroidJavaObject/AndroidJavaClass, answering the few Java calls the game makes on a device.
using System;
using System.IO;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		const long BlockSize = 4096;
		readonly string m_ClassName;
		readonly object[] m_Args;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_ClassName = className;
			m_Args = args;
		}

		public void Call(string methodName, params object[] args) => Answer(methodName, args);

		public T Call<T>(string methodName, params object[] args)
		{
			object result = Answer(methodName, args);
			return result == null ? default(T) : (T)result;
		}

		public T GetStatic<T>(string fieldName)
		{
			if (m_ClassName == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
				return (T)(object)new AndroidJavaObject("android.app.Activity");
			EngineHost.Log("AndroidJavaObject: " + m_ClassName + "." + fieldName);
			return default(T);
		}

		// The calls a device answers here; any other is written to the log and answers nothing.
		object Answer(string methodName, object[] args)
		{
			switch (m_ClassName + "." + methodName)
			{
				case "android.os.StatFs.getBlockSize": return (int)BlockSize;
				case "android.os.StatFs.getBlockSizeLong": return BlockSize;
				case "android.os.StatFs.getAvailableBlocks": return (int)Math.Min(int.MaxValue, FreeBlocks());
				case "android.os.StatFs.getAvailableBlocksLong": return FreeBlocks();
				case "android.app.Activity.getPackageManager": return new AndroidJavaObject("android.content.pm.PackageManager");
				case "android.content.pm.PackageManager.getLaunchIntentForPackage":
					return EngineHost.InstalledPackages.Contains((string)args[0]) ? new AndroidJavaObject("android.content.Intent", args[0]) : null;
			}
			EngineHost.Log("AndroidJavaObject: " + m_ClassName + "." + methodName + "(" + string.Join(", ", args) + ")");
			return null;
		}

		/// <summary>
		/// Free blocks come from the host drive holding the path passed to the constructor, at a
		/// fixed 4096-byte block size, not from a device's storage.
		/// </summary>
		long FreeBlocks() => new DriveInfo(Path.GetFullPath((string)m_Args[0])).AvailableFreeSpace / BlockSize;

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
