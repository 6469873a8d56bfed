// Stand-in for the uLink networking library: the wire between peers. Each peer (the server, a client) has an inbox
// found by its address in one table that every copy of this library in the process shares (a second game client runs
// on a copy of its own, loaded apart). Messages hold plain values only: what is sent is written out field by field
// and read back as the type the receiver asks for.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace uLink
{
	internal static class Wire
	{
		private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private const string PlayerKey = "uLink.NetworkPlayer";

		private static Dictionary<string, List<object[]>> Table
		{
			get
			{
				lock (AppDomain.CurrentDomain)
				{
					Dictionary<string, List<object[]>> table = AppDomain.CurrentDomain.GetData("uLink.Wire") as Dictionary<string, List<object[]>>;
					if (table == null)
					{
						table = new Dictionary<string, List<object[]>>();
						AppDomain.CurrentDomain.SetData("uLink.Wire", table);
					}
					return table;
				}
			}
		}

		// False if the address is taken.
		internal static bool Open(string address)
		{
			Dictionary<string, List<object[]>> table = Table;
			lock (table)
			{
				if (table.ContainsKey(address))
					return false;
				table[address] = new List<object[]>();
				return true;
			}
		}

		internal static void Close(string address)
		{
			Dictionary<string, List<object[]>> table = Table;
			lock (table)
				table.Remove(address);
		}

		// False if nobody listens at the address.
		internal static bool Send(string address, params object[] message)
		{
			Dictionary<string, List<object[]>> table = Table;
			lock (table)
			{
				List<object[]> inbox;
				if (address == null || !table.TryGetValue(address, out inbox))
					return false;
				inbox.Add(message);
				return true;
			}
		}

		// What came to the address since the last call, in order.
		internal static object[][] Take(string address)
		{
			Dictionary<string, List<object[]>> table = Table;
			lock (table)
			{
				List<object[]> inbox;
				if (address == null || !table.TryGetValue(address, out inbox) || inbox.Count == 0)
					return new object[0][];
				object[][] due = inbox.ToArray();
				inbox.Clear();
				return due;
			}
		}

		// A value as plain data: numbers and strings as they are, enums as numbers, arrays element by element,
		// a NetworkPlayer by its id, anything else as the table of its fields.
		internal static object Write(object value)
		{
			if (value == null || value is string || value.GetType().IsPrimitive)
				return value;
			Type type = value.GetType();
			if (type.IsEnum)
				return Convert.ToInt64(value, CultureInfo.InvariantCulture);
			if (value is NetworkPlayer)
				return new Dictionary<string, object> { { PlayerKey, ((NetworkPlayer)value).id } };
			Array array = value as Array;
			if (array != null)
			{
				object[] items = new object[array.Length];
				for (int i = 0; i < items.Length; i++)
					items[i] = Write(array.GetValue(i));
				return items;
			}
			Dictionary<string, object> fields = new Dictionary<string, object>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(FieldFlags))
					fields[f.Name] = Write(f.GetValue(value));
			}
			return fields;
		}

		// Plain data read back as the type asked for.
		internal static object Read(object data, Type type)
		{
			if (data == null)
			{
				if (type.IsValueType)
					throw new InvalidCastException("uLink: read " + type.Name + " where null was written");
				return null;
			}
			if (type == typeof(object) || (!(data is Dictionary<string, object> || data is object[]) && type.IsInstanceOfType(data)))
				return data;
			Dictionary<string, object> fields = data as Dictionary<string, object>;
			if (fields != null && fields.ContainsKey(PlayerKey))
				return new NetworkPlayer(Convert.ToInt32(fields[PlayerKey], CultureInfo.InvariantCulture));
			if (fields != null)
			{
				object value = RuntimeHelpers.GetUninitializedObject(type);
				for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(FieldFlags))
					{
						object field;
						if (fields.TryGetValue(f.Name, out field))
							f.SetValue(value, Read(field, f.FieldType));
					}
				}
				return value;
			}
			object[] items = data as object[];
			if (items != null && type.IsArray)
			{
				Array array = Array.CreateInstance(type.GetElementType(), items.Length);
				for (int i = 0; i < items.Length; i++)
					array.SetValue(Read(items[i], type.GetElementType()), i);
				return array;
			}
			if (type.IsEnum)
				return data is string ? Enum.Parse(type, (string)data, true) : Enum.ToObject(type, data);
			return Convert.ChangeType(data, type, CultureInfo.InvariantCulture);
		}
	}
}
