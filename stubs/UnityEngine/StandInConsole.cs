// Stand-in for the touch screen and the display: typed commands (click, press, move, release,
// drag, key, wait, message, show, prefs, quit) drive the player loop, and what the player would
// see is printed as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class StandInConsole
	{
		/// <summary>Opens the scene, runs a first frame, then one command a line until quit or the end of input; prefs are loaded from and saved to prefsFile.</summary>
		public static void Run(string scene, TextReader input, string prefsFile)
		{
			if (prefsFile != null) PlayerPrefs.Load(prefsFile);
			Engine.LoadScene(scene);
			Engine.Frame();
			string line;
			while (!Engine.quit && (line = input.ReadLine()) != null)
				Execute(line);
			if (Engine.quit) Engine.output("quit");
			if (prefsFile != null) PlayerPrefs.Write(prefsFile);
		}

		/// <summary>Carries out one command; false once the run has ended.</summary>
		public static bool Execute(string line)
		{
			string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) return !Engine.quit;
			Vector3 p;
			switch (w[0])
			{
				case "click":
					if (!Point(w, 1, out p)) break;
					Input.Press(p); Engine.Frame();
					Input.Release(p); Engine.Frame();
					break;
				case "press": if (Point(w, 1, out p)) { Input.Press(p); Engine.Frame(); } break;
				case "move": if (Point(w, 1, out p)) { Input.Move(p); Engine.Frame(); } break;
				case "release": if (Point(w, 1, out p)) { Input.Release(p); Engine.Frame(); } break;
				case "drag":
					var points = new List<Vector3>();
					for (int i = 1; i < w.Length; i++) { if (!Point(w, i, out p)) return !Engine.quit; points.Add(p); }
					if (points.Count == 0) break;
					Input.Press(points[0]); Engine.Frame();
					for (int i = 1; i < points.Count; i++) { Input.Move(points[i]); Engine.Frame(); }
					Input.Release(points[points.Count - 1]); Engine.Frame();
					break;
				case "key":
					KeyCode k;
					if (w.Length < 2 || !Enum.TryParse(w[1], out k)) { Engine.output("error: unknown key"); break; }
					Input.Key(k); Engine.Frame();
					break;
				case "wait":
					float s;
					if (w.Length < 2 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out s)) { Engine.output("error: wait takes seconds"); break; }
					Engine.Wait(s);
					break;
				case "message":
					if (w.Length < 3) { Engine.output("error: message OBJECT METHOD [ARG]"); break; }
					GameObject g = GameObject.Find(w[1]);
					if (g == null) { Engine.output("error: no active object " + w[1]); break; }
					g.SendMessage(w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null, SendMessageOptions.RequireReceiver);
					Engine.Frame();
					break;
				case "show": Show(); break;
				case "prefs":
					foreach (var pref in PlayerPrefs.All()) Engine.output(pref.Key + " = " + Quote(pref.Value));
					break;
				case "quit": Engine.quit = true; break;
				default: Engine.output("error: unknown command " + w[0]); break;
			}
			return !Engine.quit;
		}

		static string Quote(object v)
		{
			if (v is float) return ((float)v).ToString(CultureInfo.InvariantCulture);
			if (v is string) return "\"" + ((string)v).Replace("\n", "\\n") + "\"";
			return "" + v;
		}

		/// <summary>The scene, its texts on screen, what a click can hit and the pictures of those.</summary>
		public static void Show()
		{
			Engine.output("scene: " + Engine.sceneName);
			var live = Engine.All().Where(g => g.activeInHierarchy).ToList();
			foreach (GameObject g in live)
			{
				GUIText t = g.guiText;
				Vector3 p = g.transform.position;
				if (t != null && t.enabled && OnScreen(new Vector3(p.x * Screen.width, p.y * Screen.height, 0))) Engine.output(g.name + ": " + Quote(t.text ?? ""));
				TextMesh m = g.GetComponent<TextMesh>();
				if (m != null && Camera.main != null && OnScreen(Camera.main.WorldToScreenPoint(p))) Engine.output(g.name + ": " + Quote(m.text ?? ""));
			}
			Engine.output("clickable: " + string.Join(" ", live.Where(Clickable).Select(g => g.name).Distinct()));
			Engine.output("pictures: " + string.Join(" ", live.Where(Clickable).GroupBy(g => g.name).Select(n => Picture(n.First())).Where(s => s != null)));
		}

		static bool OnScreen(Vector3 p) { return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height; }

		/// <summary>NAME=TEXTURE: the texture of its GUITexture, or of the renderer of a 3D object; null without one.</summary>
		static string Picture(GameObject g)
		{
			GUITexture t = g.guiTexture;
			Texture x = t != null && t.enabled && t.color.a > 0 ? t.texture : g.renderer != null ? g.renderer.material.mainTexture : null;
			return x == null ? null : g.name + "=" + x.name;
		}

		static bool Clickable(GameObject g)
		{
			GUITexture t = g.guiTexture;
			if (t != null && t.enabled && t.color.a > 0)
			{
				Rect r = t.GetScreenRect();
				return r.width != 0 && r.height != 0 && r.xMax > 0 && r.x < Screen.width && r.yMax > 0 && r.y < Screen.height;
			}
			BoxCollider b = g.GetComponent<BoxCollider>();
			if (b == null || !b.enabled || Camera.main == null) return false;
			Vector3 p = Camera.main.WorldToScreenPoint(b.transform.TransformPoint(b.center));
			return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
		}

		/// <summary>The screen point of NAME (the centre of its GUITexture rect, or of its BoxCollider seen by the main camera) or of "X,Y".</summary>
		public static bool Point(string[] w, int i, out Vector3 p)
		{
			p = Vector3.zero;
			if (i >= w.Length) { Engine.output("error: a NAME or X,Y is needed"); return false; }
			string[] xy = w[i].Split(',');
			float x, y;
			if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
			{
				p = new Vector3(x, y, 0);
				return true;
			}
			var named = Engine.All().Where(g => g.name == w[i] && g.activeInHierarchy).ToList();
			// Of several objects of that name, the first one shown on screen.
			GameObject hit = named.FirstOrDefault(Clickable) ?? named.FirstOrDefault(g => g.guiTexture != null && g.guiTexture.enabled) ?? named.FirstOrDefault(g => g.GetComponent<BoxCollider>() != null);
			if (hit == null) { Engine.output("error: nothing named " + w[i] + " can be clicked"); return false; }
			if (hit.guiTexture != null && hit.guiTexture.enabled)
			{
				Rect r = hit.guiTexture.GetScreenRect();
				p = new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0);
			}
			else
			{
				BoxCollider b = hit.GetComponent<BoxCollider>();
				Camera c = Camera.main;
				if (c == null) { Engine.output("error: no main camera"); return false; }
				p = c.WorldToScreenPoint(b.transform.TransformPoint(b.center));
				p.z = 0;
			}
			// A finger can only touch the screen.
			if (p.x < 0 || p.x > Screen.width || p.y < 0 || p.y > Screen.height) { Engine.output("error: " + w[i] + " is off screen"); return false; }
			return true;
		}
	}
}
