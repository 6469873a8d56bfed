// Stand-in for the Unity engine (UnityEngine): Camera, an orthographic view that maps screen points to world points (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// Half the view height in world units, as a new orthographic camera has.
		internal float m_OrthographicSize = 5f;
		private float m_Aspect = -1f;

		// The first enabled camera tagged MainCamera, else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera fallback = null;
				foreach (Object o in Engine.FindSceneObjects(typeof(Camera), false))
				{
					Camera c = (Camera)o;
					if (!c.enabled)
						continue;
					if (c.gameObject.tag == "MainCamera")
						return c;
					if (fallback == null)
						fallback = c;
				}
				return fallback;
			}
		}

		public static Camera mainCamera { get { return main; } }

		public float aspect
		{
			get { return m_Aspect > 0f ? m_Aspect : (float)Screen.width / Screen.height; }
			set { m_Aspect = value; }
		}

		public RenderTexture targetTexture { get; set; }

		private float PixelsPerUnit { get { return Screen.height / (2f * m_OrthographicSize); } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Transform t = transform;
			Quaternion r = t.rotation;
			float ppu = PixelsPerUnit;
			return t.position
				+ r * Vector3.right * ((position.x - Screen.width / 2f) / ppu)
				+ r * Vector3.up * ((position.y - Screen.height / 2f) / ppu)
				+ r * Vector3.forward * position.z;
		}

		internal Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
			float ppu = PixelsPerUnit;
			return new Vector3(local.x * ppu + Screen.width / 2f, local.y * ppu + Screen.height / 2f, local.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.rotation * Vector3.forward);
		}
	}
}
