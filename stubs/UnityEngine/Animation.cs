// Stand-in for the Unity engine (UnityEngine): Animation, the legacy animation player (states by name, created when first named; play state only, nothing moves).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		private List<AnimationState> m_States = new List<AnimationState>();
		// Instance ID of the Animation the states belong to: a copied Animation (Instantiate) takes copies of them, stopped.
		private int m_StatesOwnerID;

		private List<AnimationState> states
		{
			get
			{
				if (m_StatesOwnerID != GetInstanceID())
				{
					List<AnimationState> own = new List<AnimationState>();
					foreach (AnimationState state in m_States)
						own.Add(new AnimationState(state));
					m_States = own;
					m_StatesOwnerID = GetInstanceID();
				}
				return m_States;
			}
		}

		// The default clip, played by Play().
		public AnimationClip clip { get; set; }

		public AnimationState this[string name]
		{
			get { return GetState(name); }
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState state in states)
					if (state.playing)
						return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = FindState(name);
			return state != null && state.playing;
		}

		public bool Play()
		{
			if (clip == null)
				return false;
			return Play(clip.name);
		}

		public bool Play(string animation)
		{
			AnimationState target = GetState(animation);
			foreach (AnimationState state in states)
				if (state != target)
					state.Stop();
			target.Start();
			return true;
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public void Stop()
		{
			foreach (AnimationState state in states)
				state.Stop();
		}

		public void Stop(string name)
		{
			AnimationState state = FindState(name);
			if (state != null)
				state.Stop();
		}

		// Every state named so far, the default clip's first.
		public IEnumerator GetEnumerator()
		{
			if (clip != null)
				GetState(clip.name);
			return new List<AnimationState>(states).GetEnumerator();
		}

		private AnimationState FindState(string name)
		{
			foreach (AnimationState state in states)
				if (state.name == name)
					return state;
			return null;
		}

		private AnimationState GetState(string name)
		{
			AnimationState state = FindState(name);
			if (state == null)
			{
				AnimationClip stateClip = clip != null && clip.name == name ? clip : new AnimationClip(name, 0f);
				state = new AnimationState(name, stateClip);
				states.Add(state);
			}
			return state;
		}
	}
}
