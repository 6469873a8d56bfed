// Stand-in for the Facebook Unity SDK's answer delivery (Facebook.FBCallbackQueue): answers reach the game on the next frame, as the SDK's do.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
	public class FBCallbackQueue : MonoBehaviour
	{
		static readonly List<Action> pending = new List<Action>();

		public static void Enqueue(Action answer)
		{
			FBComponentFactory.GetComponent<FBCallbackQueue>(IfNotExist.AddNew);
			pending.Add(answer);
		}

		public static void Clear()
		{
			pending.Clear();
		}

		void Update()
		{
			if (pending.Count == 0)
				return;
			Action[] answers = pending.ToArray();
			pending.Clear();
			foreach (Action answer in answers)
			{
				try
				{
					answer();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}
	}
}
