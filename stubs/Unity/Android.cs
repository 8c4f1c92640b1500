// Stand-in of Unity's Android plugin bridge (AndroidJavaClass, AndroidJavaObject) for running the game here: no device, each call is printed.
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : System.IDisposable
	{
		internal readonly string className;

		internal AndroidJavaObject(string className)
		{
			this.className = className;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			string list = string.Join(", ", (args ?? new object[0]).Select(a => a is string ? "\"" + a + "\"" : (a == null ? "null" : a.ToString())));
			Debug.Log("[Android] " + className + "." + methodName + "(" + list + ")");
		}

		// No native handle here to release.
		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
