// Stand-in for the Unity engine's Android Java bridge (AndroidJavaObject, AndroidJavaClass), written
// for this project (not Unity's source). UnityPlayer.currentActivity is the device-side activity
// stand-in (DeviceActivity.cs).
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string className;

		protected AndroidJavaObject(string className)
		{
			this.className = className;
		}

		public virtual void Call(string methodName, params object[] args)
		{
		}

		public virtual ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return default(ReturnType);
		}

		// The static field of the Java class; only UnityPlayer.currentActivity exists here.
		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
			{
				object activity = DeviceActivity.current;
				if (activity is FieldType) return (FieldType)activity;
			}
			return default(FieldType);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
