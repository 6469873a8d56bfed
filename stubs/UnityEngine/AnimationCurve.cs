// Stand-in for the Unity engine (UnityEngine): AnimationCurve, keys evaluated by linear interpolation, wrapped by pre/postWrapMode.
using System;

namespace UnityEngine
{
	[Serializable]
	public class AnimationCurve
	{
		private Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			m_Keys = keys == null ? new Keyframe[0] : SortedCopy(keys);
		}

		public AnimationCurve()
		{
			m_Keys = new Keyframe[0];
		}

		public WrapMode preWrapMode { get; set; }

		public WrapMode postWrapMode { get; set; }

		public Keyframe[] keys
		{
			get { return (Keyframe[])m_Keys.Clone(); }
			set { m_Keys = value == null ? new Keyframe[0] : SortedCopy(value); }
		}

		public int length { get { return m_Keys.Length; } }

		public float Evaluate(float time)
		{
			if (m_Keys.Length == 0)
				return 0f;
			if (m_Keys.Length == 1)
				return m_Keys[0].value;
			float start = m_Keys[0].time;
			float end = m_Keys[m_Keys.Length - 1].time;
			float span = end - start;
			if (time < start)
				time = Wrap(preWrapMode, time, start, span);
			else if (time > end)
				time = Wrap(postWrapMode, time, start, span);
			if (time <= start)
				return m_Keys[0].value;
			if (time >= end)
				return m_Keys[m_Keys.Length - 1].value;
			for (int i = 1; i < m_Keys.Length; i++)
			{
				Keyframe b = m_Keys[i];
				if (time <= b.time)
				{
					Keyframe a = m_Keys[i - 1];
					float dt = b.time - a.time;
					if (dt <= 0f)
						return b.value;
					// Tangents of each key are ignored here: values run in straight lines between
					// keys, where Unity's curve is a smooth spline shaped by the keys' tangents.
					return a.value + (b.value - a.value) * ((time - a.time) / dt);
				}
			}
			return m_Keys[m_Keys.Length - 1].value;
		}

		private static float Wrap(WrapMode mode, float time, float start, float span)
		{
			if (span <= 0f)
				return start;
			switch (mode)
			{
				case WrapMode.Loop:
					return start + Mathf.Repeat(time - start, span);
				case WrapMode.PingPong:
					return start + Mathf.PingPong(time - start, span);
				default:
					return time;
			}
		}

		private static Keyframe[] SortedCopy(Keyframe[] keys)
		{
			Keyframe[] copy = (Keyframe[])keys.Clone();
			Array.Sort(copy, (p, q) => p.time.CompareTo(q.time));
			return copy;
		}
	}
}
