// Stand-in for the Unity engine: AndroidJavaClass and AndroidJavaObject. This host is not
// Android, so no Java object can be made, as in a Unity player on another platform.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args)
		{
			throw new Exception("AndroidJavaObject: not on Android");
		}

		protected AndroidJavaObject()
		{
		}

		public void Call(string methodName, params object[] args)
		{
			throw new Exception("AndroidJavaObject: not on Android");
		}

		public T Call<T>(string methodName, params object[] args)
		{
			throw new Exception("AndroidJavaObject: not on Android");
		}

		public T GetStatic<T>(string fieldName)
		{
			throw new Exception("AndroidJavaObject: not on Android");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			throw new Exception("AndroidJavaClass: not on Android");
		}
	}
}
