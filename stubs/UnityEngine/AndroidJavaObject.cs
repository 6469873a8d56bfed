// Stand-in for the Unity engine (UnityEngine): AndroidJavaObject, the device's Java side; calls are recorded (Host.JavaCalls) and answered plainly.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		private readonly string m_ClassName;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_ClassName = className;
			Record("new", args);
		}

		public void Call(string methodName, params object[] args)
		{
			Record(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			Record(methodName, args);
			return (T)Answer(methodName, typeof(T));
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Record(methodName, args);
		}

		private void Record(string methodName, object[] args)
		{
			Host.s_JavaCalls.Add(m_ClassName + "." + methodName + "(" + string.Join(", ", args ?? new object[0]) + ")");
		}

		// checkNetwork: 1 (wifi). Other questions get a plain answer: false, 0, or a short device description.
		private static object Answer(string methodName, Type type)
		{
			if (methodName == "checkNetwork")
				return Convert.ChangeType(1, type);
			if (type == typeof(string))
			{
				if (methodName == "GetDeviceInfo")
					return "Android Device";
				if (methodName == "GetOSVersionInfo")
					return "Android OS";
				return "";
			}
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}
	}
}
