// Stand-in for Unity 4's built-in components and assets: GUITexture/GUIText (GUIElement rects and
// HitTest), TextMesh, Renderer/Material, AudioSource/AudioClip, Camera, Rigidbody, colliders,
// LineRenderer, ParticleEmitter, textures and TextAsset. Art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class AudioClip : Object { }
	public class TextAsset : Object { public string text; }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material() { }
		public Material(Material m) { color = m.color; mainTexture = m.mainTexture; name = m.name; }
		public Vector2 mainTextureOffset;
		/// <summary>
		/// The property name is ignored and the offset always goes to mainTextureOffset, while
		/// Unity sets the offset of the named property.
		/// </summary>
		public void SetTextureOffset(string property, Vector2 offset) { mainTextureOffset = offset; }
	}

	public class GUIElement : Behaviour
	{
		/// <summary>Unity's GUIElement rect: position in viewport units times the screen, plus pixelInset, plus localScale times the screen.</summary>
		public Rect GetScreenRect()
		{
			Vector3 p = transform.position, s = transform.localScale;
			Rect inset = this is GUITexture ? ((GUITexture)this).pixelInset : new Rect();
			float w = s.x * Screen.width, h = s.y * Screen.height;
			return new Rect(p.x * Screen.width - w / 2 + inset.x, p.y * Screen.height - h / 2 + inset.y, w + inset.width, h + inset.height);
		}
		public bool HitTest(Vector3 screenPosition) { return gameObject.activeInHierarchy && GetScreenRect().Contains(screenPosition); }
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public Material material = new Material();
		public Color color { get { return material.color; } set { material.color = value; } }
		public Vector2 pixelOffset;
		internal override Component CopyTo(GameObject g) { GUIText c = (GUIText)base.CopyTo(g); c.material = new Material(material); return c; }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material _material = new Material();
		public Material material { get { return _material; } set { _material = value; } }
		internal override Component CopyTo(GameObject g) { Renderer c = (Renderer)base.CopyTo(g); c._material = new Material(_material); return c; }
	}
	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public List<Vector3> points = new List<Vector3>();
		public float startWidth, endWidth;
		public void SetVertexCount(int n) { while (points.Count < n) points.Add(Vector3.zero); if (points.Count > n) points.RemoveRange(n, points.Count - n); }
		public void SetPosition(int i, Vector3 p) { points[i] = p; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class ParticleEmitter : Component { public bool emit = true; public float minEmission, maxEmission; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		public bool isPlaying;
		/// <summary>What was played, newest last (Play with the clip's name, PlayOneShot with its clip's).</summary>
		public List<string> played = new List<string>();
		/// <summary>
		/// isPlaying stays true here until Stop, even for a clip that does not loop; in Unity it
		/// turns false when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; played.Add(clip == null ? "" : clip.name); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { played.Add(c == null ? "" : c.name); }
		/// <summary>
		/// volumeScale is ignored here, while Unity scales the one shot's volume by it.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }
		internal override Component CopyTo(GameObject g) { AudioSource c = (AudioSource)base.CopyTo(g); c.played = new List<string>(); return c; }
	}

	public static class AudioListener { public static float volume = 1; }

	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		/// <summary>
		/// Only the box face toward negative z is tested, and the box's extents ignore its
		/// rotation; Unity tests the whole oriented box.
		/// </summary>
		internal bool Hit(Ray ray, out float distance)
		{
			distance = 0;
			Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(transform.lossyScale, size);
			float ex = Math.Abs(s.x) / 2, ey = Math.Abs(s.y) / 2;
			if (ray.direction.z == 0) return false;
			float t = (c.z - Math.Abs(s.z) / 2 - ray.origin.z) / ray.direction.z;
			Vector3 p = ray.origin + ray.direction * Math.Max(t, 0);
			if (Math.Abs(p.x - c.x) > ex || Math.Abs(p.y - c.y) > ey) return false;
			distance = Math.Max(t, 0);
			return true;
		}
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag, angularDrag = 0.05f, maxAngularVelocity = 7;
		public bool freezeRotation;
		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
		/// <summary>
		/// Unlike Unity, this needs a BoxCollider on the object: without one, GetComponent gives
		/// null and the call throws.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			// A torque is divided by the body's inertia about each of its axes: for its box collider, mass times the other two sides squared over 12.
			Vector3 s = Vector3.Scale(transform.lossyScale, GetComponent<BoxCollider>().size), l = Quaternion.Inverse(transform.rotation) * torque;
			Vector3 perInertia = transform.rotation * new Vector3(l.x / (s.y * s.y + s.z * s.z), l.y / (s.x * s.x + s.z * s.z), l.z / (s.x * s.x + s.y * s.y)) * (12 / mass);
			Vector3 d = mode == ForceMode.Force ? perInertia * Engine.Step : mode == ForceMode.Impulse ? perInertia : mode == ForceMode.Acceleration ? torque * Engine.Step : torque;
			angularVelocity += d;
			if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
		}
		/// <summary>
		/// Only rotation is stepped here: velocity never moves the position and there is no
		/// gravity, unlike a Unity rigidbody.
		/// </summary>
		internal void Step(float dt)
		{
			if (freezeRotation) return;
			if (angularVelocity.sqrMagnitude > 0)
			{
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
				angularVelocity = angularVelocity * Math.Max(0, 1 - dt * angularDrag);
				if (angularVelocity.magnitude < 0.005f) angularVelocity = Vector3.zero;
			}
		}
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5, nearClipPlane = 0.3f;
		public Rect rect = new Rect(0, 0, 1, 1);
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public static Camera main
		{
			get { GameObject g = GameObject.FindWithTag("MainCamera"); return g == null ? null : g.camera; }
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width, ((p.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, p.z - c.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
		public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(ViewportToScreenPoint(p)); }
		/// <summary>
		/// The ray always points along world +z whatever the camera's rotation, while in Unity the
		/// ray follows the camera.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), Vector3.forward); }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			float best = distance;
			foreach (GameObject g in Engine.All())
			{
				if (!g.activeInHierarchy) continue;
				foreach (BoxCollider b in g.components.OfType<BoxCollider>())
				{
					float d;
					if (b.enabled && b.Hit(ray, out d) && d <= best) { best = d; hit = new RaycastHit { collider = b, distance = d, point = ray.origin + ray.direction * d }; }
				}
			}
			return hit.collider != null;
		}
		internal static void Step(float dt)
		{
			foreach (GameObject g in Engine.All())
				if (g.activeInHierarchy) foreach (Rigidbody r in g.components.OfType<Rigidbody>().ToList()) r.Step(dt);
		}
	}
}
