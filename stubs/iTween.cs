// Stand-in for the iTween tweening asset (not its code): MoveTo and MoveFrom move a GameObject's
// position over "x" and "y" during "time" seconds, frame by frame, then send the "oncomplete"
// message. A new tween on an object ends the one it had.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 from;
	Vector3 to;
	float time;
	float elapsed;
	string oncomplete;

	public static Hashtable Hash (params object[] args)
	{
		Hashtable hash = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash [args [i]] = args [i + 1];
		return hash;
	}

	public static void MoveTo (GameObject target, Hashtable args)
	{
		Vector3 position = target.transform.position;
		Launch (target, args, position, Aim (position, args));
	}

	public static void MoveFrom (GameObject target, Hashtable args)
	{
		Vector3 position = target.transform.position;
		Launch (target, args, Aim (position, args), position);
	}

	static Vector3 Aim (Vector3 position, Hashtable args)
	{
		if (args.ContainsKey ("x"))
			position.x = Convert.ToSingle (args ["x"]);
		if (args.ContainsKey ("y"))
			position.y = Convert.ToSingle (args ["y"]);
		return position;
	}

	static void Launch (GameObject target, Hashtable args, Vector3 from, Vector3 to)
	{
		foreach (iTween old in target.GetComponents<iTween> ())
			Destroy (old);
		iTween tween = target.AddComponent<iTween> ();
		tween.from = from;
		tween.to = to;
		tween.time = args.ContainsKey ("time") ? Convert.ToSingle (args ["time"]) : 1f;
		tween.oncomplete = args ["oncomplete"] as string;
		target.transform.position = from;
	}

	void Update ()
	{
		elapsed += Time.deltaTime;
		transform.position = Vector3.Lerp (from, to, elapsed / time);
		if (elapsed >= time) {
			Destroy (this);
			if (oncomplete != null)
				gameObject.SendMessage (oncomplete);
		}
	}
}
