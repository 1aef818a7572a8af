/*
 * Lets the player drag an object with the mouse and, when it touches a listed collider, starts a
 * MegaTrigger step. The four m_ lists are parallel: entry i pairs a collider name with a trigger,
 * the step id to jump to, and whether this object's BoxCollider is disabled afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class FreeMegaTrigger : MonoBehaviour 
{
	private Vector3 screenPoint;
	private Vector3 offset;

	public int action_id;
	public string[] actions = new string[]{"Выберите действие", "MegaTrigger"};

	public List<int> m_id = new List<int>();
	public List<Collider> m_collider = new List<Collider>();
	public List<MegaTrigger> m_trigger = new List<MegaTrigger>();
	public List<bool> m_autoDisable = new List<bool>();
		
	void OnMouseDown() //нажатие на объект
	{
		screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
		// The offset between the object and the cursor's world point at the object's depth keeps
		// the grab point under the cursor while dragging.
		offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,     Input.mousePosition.y, screenPoint.z));
	}
	
	void OnMouseDrag() //перетаскивание объекта
	{
		Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
		
		transform.position = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
	}
	
	void OnTriggerEnter(Collider other)
	{
		switch(action_id)
		{
			case 1:
			for(int i = 0; i < m_trigger.Count; i++)
			{
				// Matching is by object name only, and every entry is checked, so one hit can
				// start several triggers.
				if(other.name == m_collider[i].name && m_trigger[i] != null)
				{
					// Setting id and start_action before CreateStateSeq matters, because that
					// method plays nothing while start_action is false.
					m_trigger[i].id = m_id[i];
					m_trigger[i].start_action = true;
					m_trigger[i].CreateStateSeq();

					if(m_autoDisable[i])
					{
						GetComponent<BoxCollider>().enabled = false;
					}
				}
			}
			break;

		}
	}
}
