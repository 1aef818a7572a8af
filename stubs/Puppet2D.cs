// Stand-in for Puppet2D's global control, the rig that draws a character: only the flip that the
// scripts set, which here draws nothing.
using UnityEngine;

public class Puppet2D_GlobalControl : MonoBehaviour
{
	public bool flip;
}
