// Stand-in for the Unity engine (UnityEngine): Instantiate's copy of a GameObject hierarchy, its components' saved fields, references into the copy pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private const int MaxDepth = 7;

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (ReferenceEquals(original, null) || original.m_Destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component component = original as Component;
			if (go == null && component != null)
				go = component.gameObject;
			if (go == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> sources = new List<GameObject>();
			Collect(go, sources);
			foreach (GameObject src in sources)
			{
				GameObject dst = new GameObject(ReferenceEquals(src, go) ? src.name + "(Clone)" : src.name, false);
				dst.m_ActiveApplied = false;
				dst.SetActiveSelfSilently(src.activeSelf);
				dst.layer = src.layer;
				dst.tag = src.tag;
				map[src] = dst;
				map[src.transform] = dst.transform;
				foreach (Component c in src.m_Components)
				{
					if (c is Transform || c.m_Destroyed)
						continue;
					Component copy = Engine.CreateComponent(c.GetType());
					dst.AddClonedComponent(copy);
					map[c] = copy;
				}
			}
			foreach (GameObject src in sources)
			{
				Transform s = src.transform;
				Transform d = ((GameObject)map[src]).transform;
				d.m_LocalPosition = s.m_LocalPosition;
				d.m_LocalRotation = s.m_LocalRotation;
				d.m_LocalScale = s.m_LocalScale;
				if (!ReferenceEquals(src, go))
				{
					d.m_Parent = (Transform)map[s.m_Parent];
					d.m_Parent.m_Children.Add(d);
				}
			}
			foreach (GameObject src in sources)
			{
				foreach (Component c in src.m_Components)
				{
					if (c is Transform || c.m_Destroyed)
						continue;
					CopyComponent(c, (Component)map[c], map);
				}
			}
			GameObject root = (GameObject)map[go];
			root.transform.m_LocalPosition = position ?? go.transform.position;
			root.transform.m_LocalRotation = rotation ?? go.transform.rotation;
			Engine.UpdateActivation(root);
			return component != null ? (Object)map[component] : root;
		}

		private static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.transform.m_Children)
				Collect(child.gameObject, into);
		}

		// The engine's own components keep all their fields; a script keeps what Unity saves:
		// public fields and [SerializeField] ones, of types Unity can save.
		private static void CopyComponent(Component src, Component dst, Dictionary<object, object> map)
		{
			Behaviour sb = src as Behaviour;
			if (sb != null)
				((Behaviour)dst).SetEnabledSilently(sb.enabled);
			Assembly engine = typeof(Object).Assembly;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
			{
				bool engineType = t.Assembly == engine;
				foreach (FieldInfo f in t.GetFields(FieldFlags))
				{
					if (f.IsLiteral)
						continue;
					if (!engineType && !IsSaved(f))
						continue;
					object value = f.GetValue(src);
					f.SetValue(dst, engineType ? Remap(value, map) : CopyValue(value, f.FieldType, map, 0));
				}
			}
		}

		private static bool IsSaved(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsNotSerialized)
				return false;
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
				return false;
			return IsSavedType(f.FieldType);
		}

		private static bool IsSavedType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSavedElement(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSavedElement(t.GetGenericArguments()[0]);
			if (t.Assembly == typeof(Object).Assembly && t.Namespace == "UnityEngine")
				return !typeof(Delegate).IsAssignableFrom(t);
			if (t.IsInterface || t.IsAbstract || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t))
				return false;
			return t.IsSerializable;
		}

		private static bool IsSavedElement(Type t)
		{
			return !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSavedType(t);
		}

		private static object Remap(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value is Object && map.TryGetValue(value, out mapped))
				return mapped;
			return value;
		}

		private static object CopyValue(object value, Type declared, Dictionary<object, object> map, int depth)
		{
			// A null field stays null in the copy here, whereas Unity's serializer has no null for
			// a [Serializable] class of the game or for an array or List, so Unity's copy gets a
			// new instance or an empty collection instead.
			if (value == null)
				return null;
			if (value is Object)
				return Remap(value, map);
			// The copy takes the value's runtime type, and the declared field type goes unused, so
			// a subclass instance stays a subclass; Unity saves such a field as its declared type
			// and drops the subclass's extra fields.
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string)
				return value;
			if (t.IsArray)
			{
				Array a = (Array)value;
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					copy.SetValue(CopyValue(a.GetValue(i), t.GetElementType(), map, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
					list.Add(CopyValue(item, t.GetGenericArguments()[0], map, depth + 1));
				return list;
			}
			if (t.Assembly == typeof(Object).Assembly || t.IsValueType && !t.IsSerializable)
				return value;
			if (!t.IsSerializable || depth >= MaxDepth)
				return value;
			// A [Serializable] class or struct of the game: copied field by field.
			object obj = t.IsValueType ? value : RuntimeHelpers.GetUninitializedObject(t);
			if (!t.IsValueType)
			{
				ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (ctor != null)
				{
					try
					{
						obj = ctor.Invoke(null);
					}
					catch (TargetInvocationException)
					{
					}
				}
			}
			for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
			{
				foreach (FieldInfo f in bt.GetFields(FieldFlags))
				{
					if (f.IsLiteral || !IsSaved(f))
						continue;
					f.SetValue(obj, CopyValue(f.GetValue(value), f.FieldType, map, depth + 1));
				}
			}
			return obj;
		}
	}
}
