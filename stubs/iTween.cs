// Stand-in for iTween (a tween library that no package serves): a small working replacement, written
// from its callers. Each tween is a component on its target that runs frame by frame, on scaled or on
// real time, eased, looping or ping-ponging, and sends its onupdate and oncomplete messages.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInCubic, easeOutCubic, easeInExpo, easeOutExpo, easeInOutSine, easeOutElastic }
	public enum LoopType { none, loop, pingPong }

	enum Kind { Value, MoveTo, MoveBy, MoveAdd, ScaleTo, ScaleBy, Punch, PunchRotation, RotateBy, Audio }

	Kind kind;
	Hashtable args;
	float duration, delay, elapsed, last;
	EaseType ease;
	LoopType loop;
	bool realtime, begun, stopped, backwards;
	float lastRealtime;
	Vector3 from, to;
	Quaternion baseRotation;
	AudioSource source;

	public static Hashtable Hash(params object[] pairs) {
		Hashtable table = new Hashtable();
		// An odd last key with no value is dropped silently in this stub, while iTween's Hash logs
		// an error and returns null.
		for (int i = 0; i + 1 < pairs.Length; i += 2)
			table[pairs[i]] = pairs[i + 1];
		return table;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.MoveTo, args); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, Kind.MoveBy, args); }
	public static void MoveBy(GameObject target, Vector3 amount, float time) { MoveBy(target, Hash("amount", amount, "time", time)); }
	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, Kind.MoveAdd, args); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, Kind.ScaleTo, Hash("scale", scale, "time", time)); }
	public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, Kind.ScaleBy, args); }
	public static void ScaleBy(GameObject target, Vector3 amount, float time) { ScaleBy(target, Hash("amount", amount, "time", time)); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, Kind.Punch, args); }
	public static void PunchScale(GameObject target, Vector3 amount, float time) { PunchScale(target, Hash("amount", amount, "time", time)); }
	public static void PunchRotation(GameObject target, Vector3 amount, float time) { Launch(target, Kind.PunchRotation, Hash("amount", amount, "time", time)); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, Kind.RotateBy, args); }
	public static void RotateBy(GameObject target, Vector3 amount, float time) { RotateBy(target, Hash("amount", amount, "time", time)); }
	public static void AudioTo(GameObject target, Hashtable args) { Launch(target, Kind.Audio, args); }
	public static void AudioTo(GameObject target, float volume, float pitch, float time) { AudioTo(target, Hash("volume", volume, "pitch", pitch, "time", time)); }

	public static void Stop(GameObject target) {
		foreach (Component c in target.components.ToArray()) {
			if (c is iTween) {
				((iTween)c).stopped = true;
				Destroy(c);
			}
		}
	}

	static void Launch(GameObject target, Kind kind, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = new Hashtable();
		foreach (DictionaryEntry e in args)
			tween.args[e.Key.ToString().ToLowerInvariant()] = e.Value;
		tween.duration = tween.Float("time", 1);
		tween.delay = tween.Float("delay", 0);
		tween.ease = tween.args.Contains("easetype") ? (EaseType)tween.args["easetype"] : EaseType.easeOutExpo;
		tween.loop = tween.args.Contains("looptype") ? (LoopType)tween.args["looptype"] : LoopType.none;
		tween.realtime = tween.args.Contains("ignoretimescale") && (bool)tween.args["ignoretimescale"];
		tween.lastRealtime = Time.realtimeSinceStartup;
	}

	float Float(string key, float otherwise) {
		return args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	Vector3 Amount() {
		if (args.Contains("amount"))
			return (Vector3)args["amount"];
		return new Vector3(Float("x", 0), Float("y", 0), Float("z", 0));
	}

	void Begin() {
		begun = true;
		Transform t = transform;
		switch (kind) {
			// This stub tweens only numeric from and to values, while iTween's ValueTo also tweens
			// Vector3, Color and Rect values.
			case Kind.Value: from = new Vector3(Float("from", 0), 0, 0); to = new Vector3(Float("to", 0), 0, 0); break;
			case Kind.MoveTo: from = t.position; to = (Vector3)args["position"]; break;
			case Kind.ScaleTo: from = t.localScale; to = (Vector3)args["scale"]; break;
			case Kind.ScaleBy: from = t.localScale; to = Vector3.Scale(from, Amount()); break;
			case Kind.Punch: from = t.localScale; to = Amount(); break;
			case Kind.PunchRotation: baseRotation = t.localRotation; to = Amount(); break;
			case Kind.RotateBy: to = Amount() * 360; break;
			case Kind.Audio:
				source = GetComponent<AudioSource>();
				from = new Vector3(source.volume, source.pitch, 0);
				to = new Vector3(Float("volume", source.volume), Float("pitch", source.pitch), 0);
				break;
			default: to = Amount(); break;
		}
	}

	void Update() {
		float now = Time.realtimeSinceStartup;
		float dt = realtime ? now - lastRealtime : Time.deltaTime;
		lastRealtime = now;
		if (stopped)
			return;
		if (delay > 0) {
			delay -= dt;
			return;
		}
		if (!begun)
			Begin();
		elapsed += dt;
		bool ended = elapsed >= duration;
		float p = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
		Apply(backwards ? 1 - p : p);
		if (!ended)
			return;
		if (loop == LoopType.none) {
			Destroy(this);
			// The message goes out with no argument here, since this stub ignores
			// oncompleteparams, which iTween passes along with oncomplete.
			if (args.Contains("oncomplete"))
				((args["oncompletetarget"] as GameObject) ?? gameObject).SendMessage((string)args["oncomplete"]);
		} else {
			elapsed = 0;
			if (loop == LoopType.pingPong)
				backwards = !backwards;
			else
				last = 0;
		}
	}

	void Apply(float p) {
		float e = Ease(p);
		Transform t = transform;
		float step = e - last;
		last = e;
		switch (kind) {
			case Kind.Value:
				float value = from.x + (to.x - from.x) * e;
				if (args.Contains("onupdate"))
					((args["onupdatetarget"] as GameObject) ?? gameObject).SendMessage((string)args["onupdate"], value);
				break;
			case Kind.MoveTo: t.position = from + (to - from) * e; break;
			case Kind.MoveBy: t.Translate(to * step); break;
			case Kind.MoveAdd: t.position += to * step; break;
			case Kind.ScaleTo:
			case Kind.ScaleBy: t.localScale = from + (to - from) * e; break;
			case Kind.Punch: t.localScale = from + to * Punch(p); break;
			case Kind.PunchRotation: t.localRotation = baseRotation * Quaternion.Euler(to * Punch(p)); break;
			case Kind.RotateBy: t.Rotate(to * step); break;
			case Kind.Audio:
				if (source) {
					source.volume = from.x + (to.x - from.x) * e;
					source.pitch = from.y + (to.y - from.y) * e;
				}
				break;
		}
	}

	// swings out and settles back
	static float Punch(float p) {
		return p >= 1 ? 0 : (float)Math.Sin(p * Math.PI * 6) * (1 - p);
	}

	float Ease(float p) {
		if (kind == Kind.Punch || kind == Kind.PunchRotation)
			return p;
		switch (ease) {
			case EaseType.easeInCubic: return p * p * p;
			case EaseType.easeOutCubic: return (p - 1) * (p - 1) * (p - 1) + 1;
			case EaseType.easeInExpo: return p <= 0 ? 0 : (float)Math.Pow(2, 10 * (p - 1));
			case EaseType.easeOutExpo: return p >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * p);
			case EaseType.easeInOutSine: return -((float)Math.Cos(Math.PI * p) - 1) / 2;
			case EaseType.easeOutElastic: return p <= 0 ? 0 : p >= 1 ? 1 : (float)(Math.Pow(2, -10 * p) * Math.Sin((p * 10 - 0.75) * 2 * Math.PI / 3) + 1);
			default: return p;
		}
	}
}
