/*
 * Slides a door rigidbody between recorded positions when a laser receiver sends triggerthing or
 * triggerback. The door moves a bounded step each physics tick until it arrives. Start copies the
 * target positions and gives the door's physic material to its child colliders. rebuild replaces
 * each child's contents with a fresh model tinted with refmat.
 */
using System.Collections.Generic;
using UnityEngine;

public class gate : MonoBehaviour
{
	public GameObject gatedoor;
	public GameObject[] targetpos;
	public GameObject gate3dmodel;
	public Material refmat;
	public float speed;

	int nextnumber;
	Vector3 goal;
	bool go;
	Rigidbody rb;
	/// <summary>
	/// Target world positions are copied once in Start, so moving the target objects later does not
	/// change the goals.
	/// </summary>
	List<Vector3> targetposlist = new List<Vector3>();

    void Start()
	{
		for(int i = 0; i < targetpos.Length; i++)
		{
			targetposlist.Add(targetpos[i].transform.position);
		}

		rb = gatedoor.GetComponent<Rigidbody>();
		// nextnumber starts at 0, so the goal is the first target, but the door stays still until
		// a trigger sets go.
		goal = targetpos[nextnumber].transform.position;

		foreach (Transform child in gatedoor.transform) {
			if (child.GetComponent<Collider>())
			{
				child.GetComponent<Collider>().material = gatedoor.GetComponent<Collider>().material;
			}
		}
	}
	
	void FixedUpdate()
	{
		if (go)
		{
			// Movement ends once the door is within 0.01 units of goal; the last step stops at goal.
			if (Vector3.Distance(goal, gatedoor.transform.position) > 0.01f)
			{
				rb.MovePosition(Vector3.MoveTowards(gatedoor.transform.position, goal, speed * Time.deltaTime));
			}
			else
			{
				go = false;
			}
		}
	}

	void triggerthing()
	{
		// nextnumber cycles through the indices, but goal always uses index 1 here and index 0 in
		// triggerback, so at least two targets are needed.
		nextnumber++;
		nextnumber %= targetpos.Length;

		goal = targetposlist[1];
		go = true;
	}

	void triggerback()
	{
		nextnumber++;
		nextnumber %= targetpos.Length;

		goal = targetposlist[0];
		go = true;
	}

	public void rebuild()
	{
		for (int y = 0; y < gatedoor.transform.childCount; y++) {
			// Each child is destroyed immediately, so childCount drops on every pass and the while
			// loop ends. A deferred destroy would leave the count unchanged within the loop.
			while (gatedoor.transform.GetChild(y).childCount > 0) {
				DestroyImmediate(gatedoor.transform.GetChild(y).GetChild(0).gameObject);
			}
			GameObject tmpbrick = Instantiate (gate3dmodel, gatedoor.transform.GetChild(y));
			// The model must contain a child named "refcolor" that has a MeshRenderer.
			tmpbrick.transform.Find ("refcolor").GetComponent<MeshRenderer> ().material = refmat;
		}
	}
}
