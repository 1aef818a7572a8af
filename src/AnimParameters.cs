/*
 * One animator's settings for a step: anim_state_id picks the bool to set, and lip-sync entries
 * use anim_snd_id to pick the clip that times them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class AnimParameters
{	
	public Animator _animator;
	
	public List<string> _anim_state = new List<string>();
	public int anim_state_id;
	public bool anim_snd;
	public List<string> snd_anim_state = new List<string>();
	public int anim_snd_id;
}
