// Stand-in for part of Unity's UnityEngine: the Android bridge (AndroidJavaClass/AndroidJavaObject). Here it is the billing
// SDK of this build: Call(productCode) is answered one frame later with SendMessage("msg", answer) to the asking GUI.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal string className;
		internal AndroidJavaObject(string className, bool unused) { this.className = className; }
		public T GetStatic<T>(string fieldName)
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName, false) : default(T);
		}
		public void Call(string methodName, params object[] args) { Engine.AndroidCall(methodName, args ?? new object[0]); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, false) { }
	}
}
