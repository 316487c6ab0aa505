// Stand-in for iTween, the Unity tweening plug-in (outside code): MoveTo, ScaleTo, FadeTo, ColorTo,
// ValueTo, AudioTo, ShakePosition and Stop really tween over the stand-in's time, with the ease
// types src names, "islocal", loopType pingPong, and "onupdate"/"oncomplete" sent as messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween
{
	GameObject target;
	float time = 1, delay, elapsed;
	string ease = "easeoutexpo", loop = "none";
	bool forward = true;
	Action<float> apply;
	string onupdate, oncomplete, kind;
	Func<float, object> value;
	static List<iTween> running = new List<iTween>();

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		return h;
	}

	static float F(object o) { return Convert.ToSingle(o, System.Globalization.CultureInfo.InvariantCulture); }
	static float Get(Hashtable h, string k, float d) { return h.ContainsKey(k) ? F(h[k]) : d; }

	static iTween Launch(GameObject g, Hashtable h)
	{
		iTween t = new iTween { target = g };
		t.time = Get(h, "time", 1);
		// A speed key only sets the duration to one second here; iTween derives the duration from
		// the distance to cover divided by the speed.
		if (h.ContainsKey("speed")) t.time = 1;
		t.delay = Get(h, "delay", 0);
		if (h.ContainsKey("easetype")) t.ease = h["easetype"].ToString().ToLowerInvariant();
		if (h.ContainsKey("looptype")) t.loop = h["looptype"].ToString().ToLowerInvariant();
		t.onupdate = h["onupdate"] as string;
		t.oncomplete = h["oncomplete"] as string;
		return t;
	}

	static Vector3 Target(Hashtable h, Vector3 from)
	{
		Vector3 to = from;
		foreach (string k in new[] { "position", "scale", "amount" }) if (h[k] is Vector3) to = (Vector3)h[k];
		if (h.ContainsKey("x")) to.x = F(h["x"]);
		if (h.ContainsKey("y")) to.y = F(h["y"]);
		if (h.ContainsKey("z")) to.z = F(h["z"]);
		return to;
	}

	/// <summary>A new tween replaces a running one of the same kind on the same object, as iTween's conflict check does.</summary>
	static void Start(iTween t, [System.Runtime.CompilerServices.CallerMemberName] string kind = "")
	{
		t.kind = kind;
		running.RemoveAll(r => r.target == (object)t.target && r.kind == kind);
		running.Add(t);
	}

	public static void MoveTo(GameObject g, Hashtable h)
	{
		iTween t = Launch(g, h);
		bool local = h.ContainsKey("islocal") && Convert.ToBoolean(h["islocal"]);
		Vector3 from = Vector3.zero, to = Vector3.zero;
		bool set = false;
		t.apply = k =>
		{
			if (!set) { from = local ? g.transform.localPosition : g.transform.position; to = Target(h, from); set = true; }
			Vector3 p = from + (to - from) * k;
			if (local) g.transform.localPosition = p; else g.transform.position = p;
		};
		Start(t);
	}
	public static void MoveTo(GameObject g, Vector3 p, float time) { MoveTo(g, Hash("position", p, "time", time)); }

	public static void ScaleTo(GameObject g, Hashtable h)
	{
		iTween t = Launch(g, h);
		Vector3 from = Vector3.zero, to = Vector3.zero; bool set = false;
		t.apply = k =>
		{
			if (!set) { from = g.transform.localScale; to = Target(h, from); set = true; }
			g.transform.localScale = from + (to - from) * k;
		};
		Start(t);
	}
	public static void ScaleTo(GameObject g, Vector3 s, float time) { ScaleTo(g, Hash("scale", s, "time", time)); }

	static IEnumerable<GameObject> Faded(GameObject g, Hashtable h)
	{
		bool children = !h.ContainsKey("includechildren") || Convert.ToBoolean(h["includechildren"]);
		return children ? g.transform.Descendants().Select(x => x.gameObject).ToList() : new List<GameObject> { g };
	}
	static Color GetColor(GameObject g)
	{
		if (g.guiTexture != null) return g.guiTexture.color;
		if (g.guiText != null) return g.guiText.material.color;
		if (g.renderer != null) return g.renderer.material.color;
		return Color.white;
	}
	static void SetColor(GameObject g, Color c)
	{
		if (g.guiTexture != null) g.guiTexture.color = c;
		if (g.guiText != null) g.guiText.material.color = c;
		if (g.renderer != null) g.renderer.material.color = c;
	}

	public static void ColorTo(GameObject g, Hashtable h)
	{
		iTween t = Launch(g, h);
		var from = new Dictionary<GameObject, Color>();
		t.apply = k =>
		{
			foreach (GameObject o in Faded(g, h))
			{
				if (!from.ContainsKey(o)) from[o] = GetColor(o);
				Color f = from[o], to = h["color"] is Color ? (Color)h["color"] : f;
				if (h.ContainsKey("r")) to.r = F(h["r"]);
				if (h.ContainsKey("g")) to.g = F(h["g"]);
				if (h.ContainsKey("b")) to.b = F(h["b"]);
				if (h.ContainsKey("a") || h.ContainsKey("alpha")) to.a = F(h.ContainsKey("a") ? h["a"] : h["alpha"]);
				SetColor(o, new Color(f.r + (to.r - f.r) * k, f.g + (to.g - f.g) * k, f.b + (to.b - f.b) * k, f.a + (to.a - f.a) * k));
			}
		};
		Start(t);
	}

	public static void FadeTo(GameObject g, Hashtable h)
	{
		Hashtable c = (Hashtable)h.Clone();
		c["a"] = h.ContainsKey("alpha") ? h["alpha"] : h["amount"];
		c.Remove("alpha");
		ColorTo(g, c);
	}
	public static void FadeTo(GameObject g, float alpha, float time) { FadeTo(g, Hash("alpha", alpha, "time", time)); }

	public static void ValueTo(GameObject g, Hashtable h)
	{
		iTween t = Launch(g, h);
		float from = F(h["from"]), to = F(h["to"]);
		t.value = k => from + (to - from) * k;
		t.apply = k => { };
		Start(t);
	}

	public static void AudioTo(GameObject g, Hashtable h)
	{
		iTween t = Launch(g, h);
		AudioSource a = h["audiosource"] as AudioSource ?? g.audio;
		float from = 0; bool set = false;
		t.apply = k =>
		{
			if (!set) { from = a.volume; set = true; }
			if (h.ContainsKey("volume")) a.volume = from + (F(h["volume"]) - from) * k;
		};
		Start(t);
	}

	public static void ShakePosition(GameObject g, Hashtable h)
	{
		iTween t = Launch(g, h);
		t.ease = "linear";
		Vector3 start = Vector3.zero; bool set = false;
		Vector3 amount = Target(h, Vector3.zero);
		t.apply = k =>
		{
			if (!set) { start = g.transform.localPosition; set = true; }
			if (k >= 1) { g.transform.localPosition = start; return; }
			float d = 1 - k;
			g.transform.localPosition = start + new Vector3(amount.x * d * UnityEngine.Random.Range(-1f, 1f), amount.y * d * UnityEngine.Random.Range(-1f, 1f), amount.z * d * UnityEngine.Random.Range(-1f, 1f));
		};
		Start(t);
	}

	public static void Stop(GameObject g) { running.RemoveAll(t => t.target == (object)g); }
	public static void Stop() { running.Clear(); }
	public static void Forget(GameObject g) { running.RemoveAll(t => t.target == (object)g || !t.target); }

	/// <summary>Moves every tween one step of stand-in time (called by the frame loop).</summary>
	public static void Step(float dt)
	{
		foreach (iTween t in running.ToList())
		{
			if (!t.target) { running.Remove(t); continue; }
			if (!running.Contains(t)) continue;
			if (t.delay > 0) { t.delay -= dt; continue; }
			t.elapsed += dt;
			float p = t.time <= 0 ? 1 : Math.Min(1, t.elapsed / t.time);
			float q = t.forward ? p : 1 - p;
			float k = Ease(t.ease, q);
			Engine.Guard(() => t.apply(k));
			// For every tween but ValueTo the eased fraction k is sent as the argument; iTween
			// sends the onupdateparams value instead, and sends to onupdatetarget when one is
			// given.
			if (t.onupdate != null) t.target.SendMessage(t.onupdate, t.value != null ? t.value(k) : (object)k, SendMessageOptions.DontRequireReceiver);
			if (p < 1) continue;
			if (t.loop == "pingpong") { t.forward = !t.forward; t.elapsed = 0; }
			else if (t.loop == "loop") t.elapsed = 0;
			else
			{
				running.Remove(t);
				// Sent with no argument and always to the tweened object; iTween passes
				// oncompleteparams and honours oncompletetarget.
				if (t.oncomplete != null) t.target.SendMessage(t.oncomplete, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	static float Ease(string name, float t)
	{
		switch (name)
		{
			case "linear": return t;
			case "easeinsine": return 1 - (float)Math.Cos(t * Math.PI / 2);
			case "easeoutsine": return (float)Math.Sin(t * Math.PI / 2);
			case "easeinoutsine": return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
			case "easeinback": { float s = 1.70158f; return t * t * ((s + 1) * t - s); }
			case "easeoutbounce": return Bounce(t);
			case "easeoutelastic":
				if (t <= 0 || t >= 1) return t;
				return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * (2 * Math.PI) / 0.3) + 1);
			case "spring":
				return (float)((Math.Sin(t * Math.PI * (0.2f + 2.5f * t * t * t)) * Math.Pow(1f - t, 2.2f) + t) * (1f + (1.2f * (1f - t))));
			// Any ease name not listed above, easeinquad for example, gets this easeOutExpo curve
			// here, whereas iTween gives each of its ease types its own curve.
			default: return t == 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
		}
	}
	static float Bounce(float t)
	{
		if (t < 1 / 2.75f) return 7.5625f * t * t;
		if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + .75f; }
		if (t < 2.5 / 2.75) { t -= 2.25f / 2.75f; return 7.5625f * t * t + .9375f; }
		t -= 2.625f / 2.75f; return 7.5625f * t * t + .984375f;
	}
}
