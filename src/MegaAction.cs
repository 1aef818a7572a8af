/*
 * Serializable settings for one step of a MegaTrigger list: how long it lasts, whether it repeats
 * or advances on click, which clips and animations it plays, its timed object changes, and the
 * local paths and global speed for moving characters. The constructor sets defaults, including a
 * 3-second step and five empty clip slots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class MegaAction 
{	public int id;
	public string name;
	
	public bool flag_basic;
	public bool _loop;
	public float _time;
	public bool _trans_click;
	
	public bool _trans_snd;
	
	public bool flag_sound;
	public int max_snd;
	public List<AudioClip> a_clip;

	public bool flag_anima;
	public List<AnimParameters> animations;
	
	
	public bool flag_link;//привязка параметры 
	public List<ObjParameters> obj_param;
	
	public bool flag_path;
	public Puppet2D_GlobalControl ppx;
	public float global_path_char_speed;
	
	public bool flag_local_path;
	public List<LocalPathData> local_path_list = new List<LocalPathData>();
	
	public int ppx_count;
	public List<Puppet2D_GlobalControl> ppx_list = new List<Puppet2D_GlobalControl>();

	public MegaAction()
	{
		flag_basic = true;
		flag_sound = true;
		flag_anima = true;
		animations = new List<AnimParameters>();
		flag_link = true;
		obj_param = new List<ObjParameters>();
		flag_path = true;
		flag_local_path = true;
		max_snd = 1;
		global_path_char_speed = 1f;
		ppx_count = 1;

		// The five clip slots pair one-to-one with MegaTrigger's audio sources by index, so that
		// list needs at least five sources unless the slots are trimmed.
		_time = 3.0f;
		a_clip = new List<AudioClip>();
		a_clip.Add(null);
		a_clip.Add(null);
		a_clip.Add(null);
		a_clip.Add(null);
		a_clip.Add(null);
	}
}
