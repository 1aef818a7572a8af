/*
 * Plays an ordered list of MegaAction steps on one object, with id as the index of the step in
 * play. CreateStateSeq starts every step: it stops what the previous step left running, then sets
 * animator bools, plays clips, schedules timed object changes as DOTween sequences, and starts
 * either the global path walked in FixedUpdate or per-character DOPath tweens. When _strip is set,
 * a timer tween calls EndActionEvent after the step's _time to advance, repeat or load the next
 * level. Nothing plays until start_action is true, whether set on the component or by
 * FreeMegaTrigger.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Audio;
using DG.Tweening;

[System.Serializable]
public class MegaTrigger : MonoBehaviour 
{
	/// <summary>
	/// Index into actions of the step in play; every method reads actions[id], so it must stay
	/// within 0 to actions.Count - 1.
	/// </summary>
	public int id;
	public int r_id;
    public bool _strip;
	public Tween timer;

	/// <summary>
	/// g_loop restarts the list at step 0 after the last step; r_loop is read only when g_loop and
	/// load_level_on_end are both off.
	/// </summary>
	public bool g_loop;
	public bool r_loop;

	public List<MegaAction> actions = new List<MegaAction>();

	/// <summary>
	/// Holds one pending sequence per scheduled object change of the current step.
	/// </summary>
	public List<Sequence> obj_seq = new List<Sequence>();

	/// <summary>
	/// Audio source i plays clip i of the current step, so this list needs at least as many entries
	/// as each step's a_clip.
	/// </summary>
	public List<AudioSource> a_src = new List<AudioSource>();

	public bool load_level_on_end;
	public string lvl;
	/// <summary>
	/// Optional overlay, faded out before the first step and faded in before a level load.
	/// </summary>
	public CanvasGroup ztm;
	public float ztm_time = .5f;

	public bool global_path_flag;
	/// <summary>
	/// When true, FixedUpdate walks global_character_trans along the children of global_path_trans
	/// and local paths are skipped; global_path_move turns false when a non-looping path ends.
	/// </summary>
	public bool global_path;
	public bool global_path_loop;
	public bool global_path_move;
	public Transform global_path_trans;
	public Transform global_character_trans;
	public Puppet2D_GlobalControl g_ppx;
	public Transform curPoint;
	/// <summary>
	/// Child index of global_path_trans the character is heading to; CreateStateSeq does not reset
	/// it.
	/// </summary>
	public int curPoint_index;

	public List<Tween> path_tween = new List<Tween>();
	/// <summary>
	/// Only the last lip-sync tween created in a step is kept here, and only that one is killed
	/// when the next step starts.
	/// </summary>
	public Tween lipsync_tween;
	public int cur_lipsunc_index;

	/// <summary>
	/// Lets a click restart from step 0 when the current step does not advance on click.
	/// </summary>
	public bool click_to_begin;

	public bool start_action;

	private int cur_lp = 0;

	/// <summary>
	/// Inverts the facing rule used for local-path characters.
	/// </summary>
	public bool mirror;

	/// <summary>
	/// The step waits until ztm has faded from opaque to clear over ztm_time; without ztm it starts
	/// at once.
	/// </summary>
	void Start () 
	{
		if(ztm != null)
		{
			ztm.alpha = 1;

			ztm.DOFade(0, ztm_time).OnComplete(CreateStateSeq);
		}
		else
		{
			CreateStateSeq();
		}
	}
	
	/// <summary>
	/// A click advances only when the current step has _trans_click and is not the last; otherwise
	/// click_to_begin restarts at step 0. Animations are cleared before id changes because
	/// DisablePrevAnimations reads actions[id].
	/// </summary>
	void OnMouseDown()
	{
		if(actions[id]._trans_click && id < actions.Count - 1)
		{
			DisablePrevAnimations();
			id++;
			CreateStateSeq();
			Debug.Log("Clicked");
		}
		else if(click_to_begin)
		{
			DisablePrevAnimations();
			id = 0;
			CreateStateSeq();
			Debug.Log("Clicked");
		}
	}

	public void CreateStateSeq()
	{
		if(start_action)
		{
			// Resets every state bool of this step's animators, so a step replayed by _loop or a
			// FreeMegaTrigger hit starts clean.
			DisablePrevAnimations();

			// Killing without completing keeps the old timer's OnComplete from firing, so a
			// restarted step cannot also trigger EndActionEvent.
			timer.Kill(false);
			if(lipsync_tween != null)
			{
				lipsync_tween.Kill(false);
			}

			foreach(AudioSource a in a_src)
			{
				a.Stop();
			}
			
			if(actions[id].animations.Count > 0)
			{
				for(int i = 0; i < actions[id].animations.Count; i++)
				{
					// Each entry sets the bool named by anim_state_id to true; lip-sync entries
					// also start a tween lasting as long as their clip.
					if(!actions[id].animations[i].anim_snd)
					{
						string _animvar = actions[id].animations[i]._anim_state[actions[id].animations[i].anim_state_id];
						actions[id].animations[i]._animator.SetBool(_animvar, true);
						Debug.Log ("Playing animation : " + _animvar);
					}
					else if(actions[id].animations[i].anim_snd)
					{
						string _animvar = actions[id].animations[i]._anim_state[actions[id].animations[i].anim_state_id];
						actions[id].animations[i]._animator.SetBool(_animvar, true);
						Debug.Log ("Playing lypsinc animation : " + _animvar);

						// Scaling to the current scale changes nothing visible; the tween only
						// waits the clip's length, e.g. 2.4 s for a 2.4 s clip, before
						// EndLipsEvent clears the lip-sync bools.
						lipsync_tween = transform.DOScale(transform.localScale, actions[id].a_clip[actions[id].animations[i].anim_snd_id].length).OnComplete(EndLipsEvent);
					}
				}
			}

			if(actions[id].a_clip.Count > 0)
			{
				for(int i = 0; i < actions[id].a_clip.Count; i++)
				{
					// A null slot clears the matching source's clip, and since every source was
					// stopped above, that source stays silent.
					if(actions[id].a_clip[i] != null)
					{
						a_src[i].clip = actions[id].a_clip[i];
						a_src[i].Play();
					}
					else
					{
						a_src[i].clip = null;
					}
				}
			}

			// Pending changes from the previous step are killed before new ones are scheduled, so
			// a stale change never runs against the new id.
			if(obj_seq.Count > 0)
			{
				for(int i = 0; i < obj_seq.Count; i++)
				{
					obj_seq[i].Kill(false);
				}
			}
			obj_seq.Clear();

			if(actions[id].obj_param.Count > 0)
			{
				for(int i = 0; i < actions[id].obj_param.Count; i++)
				{
					// The loop variables are copied into locals so each callback keeps its own
					// object index, state and step index rather than the loop's final values.
					int index = i;
					for(int p = 0; p < actions[id].obj_param[i].c_state.Count; p++)
					{
						int state = actions[id].obj_param[i].c_state[p];
						int p_index = p;
						// Every change gets its own sequence and all start now, so c_state_time
						// values are delays from the step's start, not from each other: times [1,
						// 2.5] with states [0, 1] enable the object at 1 s and disable it at 2.5
						// s.
						Sequence obj_sequence = DOTween.Sequence();
						obj_sequence.AppendInterval(actions[id].obj_param[i].c_state_time[p]);
						obj_sequence.AppendCallback(()=>{EnableObj(index, state, p_index);});
						obj_seq.Add(obj_sequence);
					}
				}
			}

			if(global_path && global_path_trans != null)
			{
				// Faces the puppet toward the current target node before FixedUpdate starts moving
				// it.
				LookAtPath();
				global_path_move = true;
			}
			else
			{
				global_path_move = false;
			}

			if(path_tween.Count > 0)
			{
				for (int i = 0; i < path_tween.Count; i++) 
				{
					if(path_tween[i] != null)
					{
						path_tween[i].Kill();
					}
				}
			}
			path_tween.Clear();
			// Local paths run only when the global path is off. The first four entries each get a
			// tween with their own facing callback; entries from index 4 on are rebuilt and may be
			// teleported but are not moved.
			if(!global_path)
			{
				for(int lp = 0; lp < actions[id].local_path_list.Count; lp++)
				{
					GeneratePathMap(lp);

					if(actions[id].local_path_list[lp].local_ch != null && actions[id].local_path_list[lp].local_path != null)
					{
						if(actions[id].local_path_list[lp].local_path_teleport)
						{
							// Teleporting puts the character on the first waypoint so the path
							// starts there instead of from where it stood.
							actions[id].local_path_list[lp].local_ch.position = actions[id].local_path_list[lp].local_path_map[0];
						}

						if(lp == 0)
						{
							// Each path lasts the step's _time whatever its length, with a linear
							// ease over the whole route.
							path_tween.Add(actions[id].local_path_list[lp].local_ch.DOPath(actions[id].local_path_list[lp].local_path_map.ToArray(), actions[id]._time, PathType.Linear, PathMode.Full3D, 5).SetEase(Ease.Linear).OnWaypointChange(FaceToLocalNode_A));
						}
						if(lp == 1)
						{

							path_tween.Add(actions[id].local_path_list[lp].local_ch.DOPath(actions[id].local_path_list[lp].local_path_map.ToArray(), actions[id]._time, PathType.Linear, PathMode.Full3D, 5).SetEase(Ease.Linear).OnWaypointChange(FaceToLocalNode_B));
						}
						if(lp == 2)
						{
							path_tween.Add(actions[id].local_path_list[lp].local_ch.DOPath(actions[id].local_path_list[lp].local_path_map.ToArray(), actions[id]._time, PathType.Linear, PathMode.Full3D, 5).SetEase(Ease.Linear).OnWaypointChange(FaceToLocalNode_C));
						}
						if(lp == 3)
						{
							path_tween.Add(actions[id].local_path_list[lp].local_ch.DOPath(actions[id].local_path_list[lp].local_path_map.ToArray(), actions[id]._time, PathType.Linear, PathMode.Full3D, 5).SetEase(Ease.Linear).OnWaypointChange(FaceToLocalNode_D));
						}
					}
				}
			}

			// Without _strip no timer is made, so the step never ends by itself; only a click or
			// another CreateStateSeq call moves on.
			if(_strip)
			{
				// Uses the same zero-change scale tween as the lip-sync: EndActionEvent runs after
				// _time seconds, 3 s by default.
				timer = transform.DOScale(transform.localScale, actions[id]._time).OnComplete(EndActionEvent);
			}
		}
	}

	/// <summary>
	/// DOTween calls this as the first local path changes waypoint. If the character's x is less
	/// than the x of the waypoint with the passed index, flip is set to mirror; otherwise flip is
	/// set to its inverse. With mirror false, a character at x 2 and a waypoint at x 5 leave the
	/// puppet unflipped. Indices past the map are ignored, and the B, C and D variants do the same
	/// for entries 1 to 3.
	/// </summary>
	void FaceToLocalNode_A(int waypointIndex)
	{
		if(actions[id].local_path_list[0].local_ch_puppet != null)
		{
			if(waypointIndex < actions[id].local_path_list[0].local_path_map.Count)
			{
				if(actions[id].local_path_list[0].local_ch.position.x < actions[id].local_path_list[0].local_path_map[waypointIndex].x)
				{
					if(mirror)
					{
						actions[id].local_path_list[0].local_ch_puppet.flip = true;
					}
					else 
					{
						actions[id].local_path_list[0].local_ch_puppet.flip = false;
					}
				}
				else
				{	
					if(mirror)
					{
						actions[id].local_path_list[0].local_ch_puppet.flip = false;
					}
					else 
					{
						actions[id].local_path_list[0].local_ch_puppet.flip = true;
					}
				}
			}
		}
		else
		{
			Debug.Log("Local PPX not set");
		}
	}

	/// <summary>
	/// Rebuilds the waypoints from the world positions of local_path's children in child order, so
	/// moving or reordering nodes changes the path at the next step; with no local_path the old map
	/// is kept.
	/// </summary>
	public void GeneratePathMap(int lp)
	{
		if(actions[id].local_path_list[lp].local_path != null)
		{
			actions[id].local_path_list[lp].local_path_map.Clear();
			for(int i = 0; i < actions[id].local_path_list[lp].local_path.childCount; i++)
			{
				actions[id].local_path_list[lp].local_path_map.Add(actions[id].local_path_list[lp].local_path.GetChild(i).position);
			}
		}
	}

	/// <summary>
	/// Moves the character toward the current node at global_path_char_speed units per second.
	/// Time.deltaTime here is the fixed step, so speed 2 with a 0.02 s step moves 0.04 units per
	/// call. Within 0.1 units the target advances, and after the last node it wraps to 0 if
	/// global_path_loop is set; otherwise movement stops.
	/// </summary>
	void FixedUpdate()
	{
		if(global_path && global_path_trans != null && global_character_trans != null && global_path_move)
		{
			float step = actions[id].global_path_char_speed * Time.deltaTime;
			global_character_trans.position = Vector3.MoveTowards(global_character_trans.position, global_path_trans.GetChild(curPoint_index).position, step);

			if(Vector3.Distance(global_character_trans.position, global_path_trans.GetChild(curPoint_index).position) < .1f)
			{
				if(curPoint_index < global_path_trans.childCount - 1)
				{
					curPoint_index++;
					LookAtPath();
				}
				else
				{
					if(global_path_loop)
					{
						curPoint_index = 0;
						LookAtPath();
					}
					else
					{
						Debug.Log("Path end event");
						global_path_move = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Leaves g_ppx unflipped when the target node lies to the right and flipped otherwise. Unlike
	/// local paths, mirror is not applied, and both global transforms must be set.
	/// </summary>
	public void LookAtPath()
	{
		if(g_ppx != null)
		{
			if(global_character_trans.position.x < global_path_trans.GetChild(curPoint_index).position.x)
			{
				g_ppx.flip = false;
			}
			else
			{
				g_ppx.flip = true;
			}
		}
	}

	/// <summary>
	/// state follows the ObjParameters.c_options order. p_index selects link_trans for the same
	/// step, so link_trans is indexed like c_state.
	/// </summary>
	public void EnableObj(int index_, int state, int p_index)
	{
		//0 - Включить
		//1 - Выключить
		//2 - Привязать
		//3 - Отвязать
		//4 - Вкл.физику
		//5 - Выкл.физику

		switch(state)
		{
			// index_ and p_index read actions[id], which is still the step that scheduled them
			// because each new step kills pending sequences first.
			case 0:
			Debug.Log("Включить");
			actions[id].obj_param[index_].c_object.SetActive(true);
			break;
			
			case 1:
			Debug.Log("Выключить");
			actions[id].obj_param[index_].c_object.SetActive(false);
			break;
			
			// When this step's link is null, parenting is skipped and the object stays where it
			// is.
			case 2:
			Debug.Log("Привязать");
			if(actions[id].obj_param[index_].link_trans[p_index] != null)
			{
				actions[id].obj_param[index_].c_object.transform.SetParent(actions[id].obj_param[index_].link_trans[p_index]);
			}

			break;

			// SetParent(null) moves the object to the scene root, keeping its world position by
			// default.
			case 3:
			Debug.Log("Отвязать");
			actions[id].obj_param[index_].c_object.transform.SetParent(null);
			break;

			// Enabling physics clears isKinematic on the object's Rigidbody2D so forces and
			// gravity act on it; case 5 sets it again. Without a Rigidbody2D, only a log line is
			// written.
			case 4:
			Debug.Log("Вкл. физику");
			Rigidbody2D _rg = actions[id].obj_param[index_].c_object.transform.GetComponent<Rigidbody2D>();
			
			if(_rg != null)
			{
				_rg.isKinematic = false;
			}
			else
			{
				Debug.Log("RigidBody2D not set");
			}
			break;

			case 5:
			Debug.Log("Выкл. физику");
			Rigidbody2D _rb = actions[id].obj_param[index_].c_object.transform.GetComponent<Rigidbody2D>();
			
			if(_rb != null)
			{
				_rb.isKinematic = true;
			}
			else
			{
				Debug.Log("RigidBody2D not set");
			}
			break;
		}
	}

	/// <summary>
	/// Turns off every state bool of the current step's lip-sync entries, while other animations
	/// keep playing.
	/// </summary>
	public void EndLipsEvent()
	{
		Debug.Log("Lips ended");

		for (int n = 0; n < actions[id].animations.Count; n++) 
		{
			for(int i = 0; i < actions[id].animations[n]._anim_state.Count; i++)
			{ 
				if(actions[id].animations[n].anim_snd)
				{
					actions[id].animations[n]._animator.SetBool(actions[id].animations[n]._anim_state[i], false);
				}
			}
		}
	}

	/// <summary>
	/// Runs when a step's timer completes. Before the last step, _loop replays the same step and
	/// otherwise the next one starts; on the last step _loop is not read. After the last step,
	/// g_loop restarts at 0, load_level_on_end fades to the next level, and otherwise r_loop
	/// applies.
	/// </summary>
	public void EndActionEvent()
	{
		if(id < actions.Count - 1)//если в списке есть еще айтемы
		{
			if(!actions[id]._loop)//проверка не выствлен ли повтор последнего действия
			{
				DisablePrevAnimations();
				id++;
				CreateStateSeq();
			}
			else
			{
				Debug.Log("Looping ... " + id);
				CreateStateSeq();
			}
		}
		else
		{
			if(g_loop)//глобальный повтор
			{
				DisablePrevAnimations();
				id = 0;
				CreateStateSeq();
			}
			else
			{
				Debug.Log("End of list : " + actions.Count + " actions;");
				if(!load_level_on_end)
				{
					if(r_loop)
					{
						// r_loop stops sound, the timer, the lip-sync tween and the pending object
						// steps, then sets only action 0's animator bools. No clips, object steps,
						// paths or timer restart, so the list does not continue.
						DisablePrevAnimations();
						timer.Kill(false);
						lipsync_tween.Kill(false);
						foreach(Sequence s in obj_seq)
						{
							s.Kill(false);
						}

						foreach(AudioSource a in a_src)
						{
							a.Stop();
						}

						id = 0;
						SimplePlayAnimation();
					}
				}
				else
				{
					LoadNextLevel();
				}
			}
		}
	}

	/// <summary>
	/// Fades ztm to opaque over ztm_time and then loads lvl by name; when no ztm is set, no level
	/// is loaded.
	/// </summary>
	public void LoadNextLevel()
	{
		if(ztm != null)
		{
			ztm.DOFade(1, ztm_time).OnComplete(LoadLVL);
		}
	}

	public void LoadLVL()
	{
		Application.LoadLevel(lvl);
	}

	/// <summary>
	/// Sets every listed state bool of the current step's animators to false, not only the selected
	/// ones, so callers run it before changing id.
	/// </summary>
	public void DisablePrevAnimations()
	{
		for(int i = 0; i < actions[id].animations.Count; i++)
		{
			for(int n = 0; n < actions[id].animations[i]._anim_state.Count; n++)
			{
				actions[id].animations[i]._animator.SetBool(actions[id].animations[i]._anim_state[n], false);
			}
		}
	}

	/// <summary>
	/// Sets only the selected bool of each animation of the current step, with no sound, lip-sync
	/// tween or timer.
	/// </summary>
	public void SimplePlayAnimation()
	{
		if(actions[id].animations.Count > 0)
		{
			for(int i = 0; i < actions[id].animations.Count; i++)
			{
				string _animvar = actions[id].animations[i]._anim_state[actions[id].animations[i].anim_state_id];
				actions[id].animations[i]._animator.SetBool(_animvar, true);
				Debug.Log ("Playing animation : " + _animvar);
			}
		}
	}

	void FaceToLocalNode_B(int waypointIndex)
	{
		if(actions[id].local_path_list[1].local_ch_puppet != null)
		{
			if(waypointIndex < actions[id].local_path_list[1].local_path_map.Count)
			{
				if(actions[id].local_path_list[1].local_ch.position.x < actions[id].local_path_list[1].local_path_map[waypointIndex].x)
				{
					if(mirror)
					{
						actions[id].local_path_list[1].local_ch_puppet.flip = true;
					}
					else 
					{
						actions[id].local_path_list[1].local_ch_puppet.flip = false;
					}
				}
				else
				{	
					if(mirror)
					{
						actions[id].local_path_list[1].local_ch_puppet.flip = false;
					}
					else 
					{
						actions[id].local_path_list[1].local_ch_puppet.flip = true;
					}
				}
			}
		}
		else
		{
			Debug.Log("Local PPX not set");
		}
	}

	void FaceToLocalNode_C(int waypointIndex)
	{
		if(actions[id].local_path_list[2].local_ch_puppet != null)
		{
			if(waypointIndex < actions[id].local_path_list[2].local_path_map.Count)
			{
				if(actions[id].local_path_list[2].local_ch.position.x < actions[id].local_path_list[2].local_path_map[waypointIndex].x)
				{
					Debug.Log("forward : " + waypointIndex);

					if(mirror)
					{
						actions[id].local_path_list[2].local_ch_puppet.flip = true;
					}
					else 
					{
						actions[id].local_path_list[2].local_ch_puppet.flip = false;
					}
				}
				else
				{	
					Debug.Log("back" + waypointIndex);

					if(mirror)
					{
						actions[id].local_path_list[2].local_ch_puppet.flip = false;
					}
					else 
					{
						actions[id].local_path_list[2].local_ch_puppet.flip = true;
					}
				}
			}
		}
		else
		{
			Debug.Log("Local PPX not set");
		}
	}

	void FaceToLocalNode_D(int waypointIndex)
	{
		if(actions[id].local_path_list[3].local_ch_puppet != null)
		{
			if(waypointIndex < actions[id].local_path_list[3].local_path_map.Count)
			{
				if(actions[id].local_path_list[3].local_ch.position.x < actions[id].local_path_list[3].local_path_map[waypointIndex].x)
				{
					Debug.Log("forward : " + waypointIndex);

					if(mirror)
					{
						actions[id].local_path_list[3].local_ch_puppet.flip = true;
					}
					else 
					{
						actions[id].local_path_list[3].local_ch_puppet.flip = false;
					}
				}
				else
				{	
					Debug.Log("back" + waypointIndex);

					if(mirror)
					{
						actions[id].local_path_list[3].local_ch_puppet.flip = false;
					}
					else 
					{
						actions[id].local_path_list[3].local_ch_puppet.flip = true;
					}
				}
			}
		}
		else
		{
			Debug.Log("Local PPX not set");
		}
	}
}
