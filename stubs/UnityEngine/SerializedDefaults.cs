// Stand-in for the Unity engine (UnityEngine): the values Unity's serializer gives a new component's inspector fields.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	// Unity never hands a script a null serialized field: strings are empty, arrays and lists are empty,
	// and [Serializable] classes (AnimationCurve, the game's own data rows) are constructed.
	internal static class SerializedDefaults
	{
		internal static void Fill(object target, int depth = 0)
		{
			if (target == null || depth > 6)
				return;
			for (Type t = target.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || f.GetValue(target) != null)
						continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
						continue;
					object value = DefaultFor(f.FieldType);
					if (value == null)
						continue;
					f.SetValue(target, value);
					if (!(value is IList) && !(value is string))
						Fill(value, depth + 1);
				}
			}
		}

		private static object DefaultFor(Type type)
		{
			if (type == typeof(string))
				return string.Empty;
			if (type.IsArray && type.GetArrayRank() == 1)
				return Array.CreateInstance(type.GetElementType(), 0);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
				return Activator.CreateInstance(type);
			if (type.IsClass && !type.IsAbstract && type.IsSerializable && !typeof(Object).IsAssignableFrom(type)
				&& !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
				return Activator.CreateInstance(type);
			return null;
		}
	}
}
