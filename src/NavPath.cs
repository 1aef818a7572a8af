/*
 * Runs in the editor as well as in play mode. Each frame it renames root's children node_0, node_1
 * and so on in child order, and draws lines between consecutive nodes, yellow for local paths and
 * green otherwise.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NavPath : MonoBehaviour {

	public Transform root;

	public bool isLocal;
	
	void Update () 
	{
		for(int i = 0; i < root.childCount; i++)
		{
			root.GetChild(i).name = "node_" + i;

			if(i + 1 < root.childCount)
			{
				if(!isLocal)
				{
					Debug.DrawLine(root.GetChild(i).position, root.GetChild(i + 1).position, Color.green);
				}
				else
				{
					Debug.DrawLine(root.GetChild(i).position, root.GetChild(i + 1).position, Color.yellow);
				}
			}
			
		}
	}
}
