/*
 * Timed changes to one object within a step: c_state[p] picks an entry of c_options, fired
 * c_state_time[p] seconds after the step starts, with link_trans[p] as the parent when linking.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ObjParameters
{
	public GameObject c_object;
	public string[] c_options = new string[] {"Включить", "Выключить", "Привязать", "Отвязать", "Вкл. физику", "Выкл. физику"};

	public List<int> c_state = new List<int>();
	public List<float> c_state_time = new List<float>();

	public List<Transform> link_trans = new List<Transform>();
}
