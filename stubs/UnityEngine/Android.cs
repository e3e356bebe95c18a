// Stand-in for the Unity engine's Android side, not the device: the game's Java service for ads,
// sharing and analytics is not here, so each call prints one line with the class, the method and
// every argument instead.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string _name;

		internal AndroidJavaObject(string name) {
			_name = name;
		}

		public override string ToString() {
			return _name;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) {
		}

		public void CallStatic(string methodName, params object[] args) {
			Console.WriteLine("android " + this + "." + methodName + "(" + string.Join(", ", args) + ")");
		}

		// UnityPlayer's currentActivity is the only field the game reads.
		public FieldType GetStatic<FieldType>(string fieldName) {
			return (FieldType)(object)new AndroidJavaObject(fieldName);
		}
	}
}
