// Stand-in of the iTween animation plug-in: a tween waits for its delay and time on game time, then applies its
// end value at once and sends "oncomplete" to "oncompletetarget" (the tweened object by default).
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInSine,
		easeOutSine,
		easeInCubic,
		easeInQuint,
		easeInBack,
		easeOutBack
	}

	enum Kind
	{
		Move,
		Scale,
		Rotate,
		Fade
	}

	Kind kind;
	Hashtable args;
	float remaining;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		// A trailing odd argument is dropped here, whereas iTween.Hash logs an error and returns
		// null for an odd count.
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Move, args);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Scale, args);
	}

	public static void ScaleFrom(GameObject target, Vector3 scale, float time)
	{
		Launch(target, Kind.Scale, Hash("scale", target.transform.localScale, "time", time));
		target.transform.localScale = scale;
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Rotate, args);
	}

	public static void FadeTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Fade, args);
	}

	public static void FadeTo(GameObject target, float alpha, float time)
	{
		Launch(target, Kind.Fade, Hash("amount", alpha, "time", time));
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.enabled = false;
			Destroy(tween);
		}
	}

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		// Only delay and time shape the timing, so easetype, speed, looptype, onstart and onupdate
		// have no effect, unlike in iTween.
		tween.remaining = Number("delay", args, 0f) + Number("time", args, 1f);
	}

	static float Number(string key, Hashtable args, float otherwise)
	{
		return args.Contains(key) ? System.Convert.ToSingle(args[key]) : otherwise;
	}

	void Update()
	{
		remaining -= Time.deltaTime;
		if (remaining > 0f)
			return;
		Apply();
		enabled = false;
		Destroy(this);
		if (args.Contains("oncomplete"))
		{
			GameObject target = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			target.SendMessage((string)args["oncomplete"], SendMessageOptions.DontRequireReceiver);
		}
	}

	void Apply()
	{
		Transform t = transform;
		bool local = args.Contains("islocal") && (bool)args["islocal"];
		switch (kind)
		{
			case Kind.Move:
				if (local)
					t.localPosition = EndVector("position", t.localPosition);
				else
					t.position = EndVector("position", t.position);
				break;
			case Kind.Scale:
				t.localScale = EndVector("scale", t.localScale);
				break;
			case Kind.Rotate:
				if (local)
					t.localEulerAngles = EndVector("rotation", t.localEulerAngles);
				else
					t.eulerAngles = EndVector("rotation", t.eulerAngles);
				break;
			case Kind.Fade:
				foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
				{
					Color c = r.material.color;
					c.a = Number("amount", args, 0f);
					r.material.color = c;
				}
				break;
		}
	}

	Vector3 EndVector(string key, Vector3 current)
	{
		// A Transform given as the target would fail this cast, whereas iTween accepts a Transform
		// or a Vector3.
		Vector3 end = args.Contains(key) ? (Vector3)args[key] : current;
		end.x = Number("x", args, end.x);
		end.y = Number("y", args, end.y);
		end.z = Number("z", args, end.z);
		return end;
	}
}
