/*
 * One character's local path for a step: the node parent, the waypoints rebuilt from it, an
 * optional teleport to the first waypoint, and the puppet to flip.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class LocalPathData 
{
	public Transform local_ch;
	public Transform local_path;
	public bool local_path_teleport; 
	public Puppet2D_GlobalControl local_ch_puppet;
	public List<Vector3> local_path_map = new List<Vector3>();
}
