// Replacement of the iTween library's MoveTo: a component on the moved object that moves it there
// over the frames of the given time, after the delay, then removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 from, to;
	float? onlyX;
	float begin, time;
	bool moving;

	public static void MoveTo(GameObject target, Vector3 position, float time) { Add(target, position, null, time, 0); }

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Add(target, target.transform.position, Convert.ToSingle(args["x"]), Convert.ToSingle(args["time"]),
			args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0);
	}

	static void Add(GameObject target, Vector3 position, float? x, float time, float delay)
	{
		var tween = target.AddComponent<iTween>();
		tween.to = position;
		tween.onlyX = x;
		tween.time = time;
		tween.begin = Time.time + delay;
	}

	void Update()
	{
		if (Time.time < begin) return;
		if (!moving)
		{
			// The start is read when the move begins, after any earlier move has ended.
			moving = true;
			from = transform.position;
			if (onlyX.HasValue) to = new Vector3(onlyX.Value, from.y, from.z);
		}
		var t = time <= 0 ? 1 : Math.Min(1, (Time.time - begin) / time);
		transform.position = from + (to - from) * t;
		if (t >= 1) Destroy(this);
	}
}
