/*
 * Drives one panda's legacy Animation component in PvP. Play clears the pending list and starts a
 * clip at once. PlayQueued and CrossFadeQueued append entries, which Update starts as soon as no
 * one-shot clip is still running. A non-looping clip is timed by its clip length. When that
 * countdown ends with nothing queued, PlayLoop falls back to the fever dance or to the default
 * loop set by SetDefualt. The Transform properties wrap the local position, rotation and scale.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// PvP 에서 춤추는 판다 하나. 애니메이션을 차례로 틀고, 위치/크기/회전을 정합니다.
/// 차례(queue)가 비면 기본 춤(피버 중이면 피버 춤)을 반복합니다.
/// </summary>
public class PvPPanda : MonoBehaviour
{
	/// <summary>
	/// One pending request: a fadeLength of 0 makes PlayNow use Play, and anything above 0 makes it
	/// CrossFade.
	/// </summary>
	class QueuedAnim
	{
		public string name;
		public WrapMode wrapMode;
		public float fadeLength;
	}
	
	public string feverDanceName = "Disco";
	
	private string defaultAnimName = string.Empty;
	private bool feverDancing = false;
	
	private List<QueuedAnim> queue = new List<QueuedAnim>();
	private bool playingOnce = false;
	/// <summary>
	/// Seconds left of the current one-shot clip, counted down in Update; it is 0 for loops.
	/// </summary>
	private float onceTimeLeft;
	
	#region Transform
	public Transform Parent {
		get { return transform.parent; }
		set { transform.parent = value; }
	}
	
	public Vector3 Position {
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}
	
	public Vector3 Rotation {
		get { return transform.localEulerAngles; }
		set { transform.localEulerAngles = value; }
	}
	
	public Vector3 Scale {
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}
	#endregion
	
	#region Animation
	public void SetDefualt(string animName)
	{
		defaultAnimName = animName;
		Play(animName, WrapMode.Loop);
	}
	
	public void Play(string animName, WrapMode wrapMode)
	{
		queue.Clear();
		PlayNow(animName, wrapMode, 0.0f);
	}
	
	public void PlayQueued(string animName, WrapMode wrapMode)
	{
		Enqueue(animName, wrapMode, 0.0f);
	}
	
	public void CrossFadeQueued(string animName, WrapMode wrapMode, float fadeLength)
	{
		Enqueue(animName, wrapMode, fadeLength);
	}
	
	public float GetAnimationLength(string animName)
	{
		// Returns 0 when the component or clip is missing, so a one-shot with an unknown name ends
		// on the next Update.
		if(animation == null || animation[animName] == null)
			return 0.0f;
		
		return animation[animName].length;
	}
	
	public void StopAnim()
	{
		queue.Clear();
		playingOnce = false;
		if(animation != null)
			animation.Stop();
	}
	
	public void OnFeverDance()
	{
		feverDancing = true;
		Play(feverDanceName, WrapMode.Loop);
	}
	
	/// <summary>
	/// The default loop is restored only if SetDefualt gave one; otherwise the fever clip keeps
	/// looping.
	/// </summary>
	public void OffFeverDance()
	{
		feverDancing = false;
		if(!string.IsNullOrEmpty(defaultAnimName))
			Play(defaultAnimName, WrapMode.Loop);
	}
	
	public void SetVisibility(bool visible)
	{
		foreach(Renderer r in GetComponentsInChildren<Renderer>())
		{
			r.enabled = visible;
		}
	}
	#endregion
	
	/// <summary>
	/// Example: a 1.2 s Once clip with nothing queued counts down 1.2 s, then PlayLoop restarts the
	/// loop with a 0.2 s crossfade. A running loop is replaced by the next queued entry on the same
	/// frame.
	/// </summary>
	void Update()
	{
		if(playingOnce)
		{
			onceTimeLeft -= Time.deltaTime;
			if(onceTimeLeft > 0.0f)
				return;
			
			//한 번 트는 애니메이션이 끝났다. 차례가 없으면 반복하던 춤으로 돌아간다.
			playingOnce = false;
			if(queue.Count == 0)
				PlayLoop();
		}
		
		//반복 중인 춤은 차례가 오면 바로 넘긴다.
		if(queue.Count > 0)
		{
			QueuedAnim next = queue[0];
			queue.RemoveAt(0);
			PlayNow(next.name, next.wrapMode, next.fadeLength);
		}
	}
	
	void PlayLoop()
	{
		string loopName = feverDancing ? feverDanceName : defaultAnimName;
		if(!string.IsNullOrEmpty(loopName))
			PlayNow(loopName, WrapMode.Loop, 0.2f);
	}
	
	void Enqueue(string animName, WrapMode wrapMode, float fadeLength)
	{
		QueuedAnim anim = new QueuedAnim();
		anim.name = animName;
		anim.wrapMode = wrapMode;
		anim.fadeLength = fadeLength;
		queue.Add(anim);
	}
	
	void PlayNow(string animName, WrapMode wrapMode, float fadeLength)
	{
		// Every wrap mode other than Loop, ClampForever included, is treated as one-shot and timed
		// by the clip length.
		playingOnce = wrapMode != WrapMode.Loop;
		onceTimeLeft = playingOnce ? GetAnimationLength(animName) : 0.0f;
		
		if(animation == null || animation[animName] == null)
			return;
		
		animation[animName].wrapMode = wrapMode;
		if(fadeLength > 0.0f)
			animation.CrossFade(animName, fadeLength);
		else
			animation.Play(animName);
	}
}
