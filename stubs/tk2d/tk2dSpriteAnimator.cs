// Stand-in for 2D Toolkit's tk2dSpriteAnimator: plays clips on the player loop and reports the end of a non-looping one.
using System;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimation Library;
	public int DefaultClipId;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	private tk2dSpriteAnimationClip m_Clip;
	private float m_Time;
	private bool m_Playing;

	public tk2dSpriteAnimationClip CurrentClip
	{
		get { return m_Clip; }
	}

	public bool Playing
	{
		get { return m_Playing; }
	}

	// Plays the current clip again, or the library's default clip.
	public void Play()
	{
		if (m_Clip == null && Library != null && DefaultClipId >= 0 && DefaultClipId < Library.clips.Length)
			m_Clip = Library.clips[DefaultClipId];
		if (m_Clip != null)
			Play(m_Clip);
	}

	// A name missing from the library (its data is not here) plays as a looping clip of that name.
	public void Play(string name)
	{
		tk2dSpriteAnimationClip clip = Library != null ? Library.GetClipByName(name) : null;
		if (clip == null)
		{
			clip = new tk2dSpriteAnimationClip();
			clip.name = name;
		}
		Play(clip);
	}

	private void Play(tk2dSpriteAnimationClip clip)
	{
		m_Clip = clip;
		m_Time = 0f;
		m_Playing = true;
	}

	void Update()
	{
		if (!m_Playing || m_Clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop)
			return;
		m_Time += Time.deltaTime;
		if (m_Time >= m_Clip.frameCount / m_Clip.fps)
		{
			m_Playing = false;
			if (AnimationCompleted != null)
				AnimationCompleted(this, m_Clip);
		}
	}
}
