// Stand-in for iTween, the tweening library: MoveTo puts the object straight at the x, y and z it
// is given, with no tween in between.
using System.Collections;
using UnityEngine;

public class iTween
{
	public enum EaseType { easeInOutSine }

	public static Hashtable Hash (params object[] args)
	{
		Hashtable table = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2) table [args [i]] = args [i + 1];
		return table;
	}

	public static void MoveTo (GameObject target, Hashtable args)
	{
		Vector3 p = target.transform.position;
		if (args.Contains ("x")) p.x = (float)args ["x"];
		if (args.Contains ("y")) p.y = (float)args ["y"];
		if (args.Contains ("z")) p.z = (float)args ["z"];
		target.transform.position = p;
	}
}
