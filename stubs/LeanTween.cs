// Stand-in for the LeanTween tween library (no registry here serves it): tweens run linearly on the
// stand-in's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each tween advances by deltaTime in LeanTween.Update, applying from + (to - from) * t, running
/// backwards on odd passes when ping-ponging, and completes after passes runs of time.
/// </summary>
public class LTDescr
{
	public int id;
	public Vector3 from, to;
	public Action<Vector3> apply;
	public float time, elapsed;
	public int passes = 1;
	public bool pingPong;
	public Action onComplete;

	public LTDescr setRepeat (int repeat)
	{
		passes = repeat;
		return this;
	}

	public LTDescr setLoopPingPong ()
	{
		pingPong = true;
		return this;
	}

	public LTDescr setOnComplete (Action action)
	{
		onComplete = action;
		return this;
	}
}

public class LeanTween : MonoBehaviour
{
	static LeanTween instance;
	static int lastId;
	List<LTDescr> tweens = new List<LTDescr> ();

	static LTDescr Add (float time, Vector3 from, Vector3 to, Action<Vector3> apply)
	{
		if (instance == null)
			instance = new GameObject ("~LeanTween").AddComponent<LeanTween> ();
		LTDescr tween = new LTDescr { id = ++lastId, time = time, from = from, to = to, apply = apply };
		instance.tweens.Add (tween);
		return tween;
	}

	public static LTDescr delayedCall (float delay, Action action)
	{
		return Add (delay, Vector3.zero, Vector3.zero, value => { }).setOnComplete (action);
	}

	public static LTDescr move (GameObject gameObject, Vector3 to, float time)
	{
		return Add (time, gameObject.transform.position, to, value => gameObject.transform.position = value);
	}

	public static LTDescr scale (GameObject gameObject, Vector3 to, float time)
	{
		return Add (time, gameObject.transform.localScale, to, value => gameObject.transform.localScale = value);
	}

	public static LTDescr rotateAround (GameObject gameObject, Vector3 axis, float degrees, float time)
	{
		Vector3 from = gameObject.transform.eulerAngles;
		return Add (time, from, from + axis * degrees, value => gameObject.transform.eulerAngles = value);
	}

	public static void cancel (GameObject gameObject, int id)
	{
		if (instance != null)
			instance.tweens.RemoveAll (tween => tween.id == id);
	}

	void Update ()
	{
		foreach (LTDescr tween in tweens.ToArray ()) {
			if (!tweens.Contains (tween))
				continue;
			tween.elapsed += Time.deltaTime;
			int pass = tween.time > 0 ? (int)(tween.elapsed / tween.time) : tween.passes;
			bool done = tween.passes >= 0 && pass >= tween.passes;
			if (done)
				pass = tween.passes - 1;
			float t = done ? 1 : tween.elapsed / tween.time - pass;
			if (tween.pingPong && pass % 2 == 1)
				t = 1 - t;
			tween.apply (tween.from + (tween.to - tween.from) * t);
			if (done) {
				tweens.Remove (tween);
				tween.onComplete?.Invoke ();
			}
		}
	}
}
