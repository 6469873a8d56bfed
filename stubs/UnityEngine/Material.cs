// Stand-in for the Unity engine (UnityEngine): Material, a shader plus named properties kept in a dictionary.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private Dictionary<string, object> m_Properties = new Dictionary<string, object>();
		// Instance ID of the material the dictionary belongs to: a field-by-field copy (Instantiate) takes its own before its first change.
		private int m_PropertiesOwnerID;

		public Material(Shader shader)
		{
			m_PropertiesOwnerID = GetInstanceID();
			this.shader = shader;
			name = "";
		}

		public Material(Material source)
		{
			m_PropertiesOwnerID = GetInstanceID();
			m_Properties = new Dictionary<string, object>(source.m_Properties);
			shader = source.shader;
			name = source.name;
		}

		public Shader shader { get; set; }

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetColor(string propertyName, Color color)
		{
			Set(propertyName, color);
		}

		// A property never set reads as all zeros (there is no shader to give defaults).
		public Color GetColor(string propertyName)
		{
			return Get<Color>(propertyName);
		}

		public void SetFloat(string propertyName, float value)
		{
			Set(propertyName, value);
		}

		public float GetFloat(string propertyName)
		{
			return Get<float>(propertyName);
		}

		public void SetVector(string propertyName, Vector4 vector)
		{
			Set(propertyName, vector);
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			Set(propertyName, texture);
		}

		public Texture GetTexture(string propertyName)
		{
			return Get<Texture>(propertyName);
		}

		private void Set(string propertyName, object value)
		{
			if (m_PropertiesOwnerID != GetInstanceID())
			{
				m_Properties = new Dictionary<string, object>(m_Properties);
				m_PropertiesOwnerID = GetInstanceID();
			}
			m_Properties[propertyName] = value;
		}

		private T Get<T>(string propertyName)
		{
			object value;
			if (m_Properties.TryGetValue(propertyName, out value) && value is T)
				return (T)value;
			return default(T);
		}
	}
}
