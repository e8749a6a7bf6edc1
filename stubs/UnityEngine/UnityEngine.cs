// Plain stand-in for the Unity engine, which can't run here and is not rebuilt. It holds only the
// members that src/oreGUI3.cs and the host's part (example, tests) call, each doing the real work.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		// Unity lets an object stand as a condition: true when it exists.
		public static implicit operator bool(Object o) {
			return o is not null;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
	}

	public class MonoBehaviour : Component {
	}

	public class GameObject : Object {
		readonly List<Component> components = new List<Component>();

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component {
			foreach(Component c in components) {
				if(c is T t) {
					return t;
				}
			}
			return null;
		}

		// Calls the method of that name on every component, private ones too, as the engine does.
		public void SendMessage(string methodName) {
			foreach(Component c in components.ToArray()) {
				MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				m?.Invoke(c, null);
			}
		}
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	// Each array set here is stored as a copy, so a frame reaches the mesh only when it is assigned.
	public class Mesh : Object {
		Vector3[] _vertices = new Vector3[0];
		int[] _triangles = new int[0];
		Vector2[] _uv = new Vector2[0];
		Color[] _colors = new Color[0];

		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }
		public int[] triangles { get { return (int[])_triangles.Clone(); } set { _triangles = (int[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = (Vector2[])value.Clone(); } }
		public Color[] colors { get { return (Color[])_colors.Clone(); } set { _colors = (Color[])value.Clone(); } }

		// Nothing reads normals or bounds here.
		public void RecalculateNormals() {
		}

		public void RecalculateBounds() {
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3(float x, float y) : this(x, y, 0f) {
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b) : this(r, g, b, 1f) {
		}

		public static Color operator *(Color c, float f) {
			return new Color(c.r * f, c.g * f, c.b * f, c.a * f);
		}

		public static bool operator ==(Color p, Color q) {
			return p.r == q.r && p.g == q.g && p.b == q.b && p.a == q.a;
		}

		public static bool operator !=(Color p, Color q) {
			return !(p == q);
		}

		public override bool Equals(object o) {
			return o is Color c && this == c;
		}

		public override int GetHashCode() {
			return HashCode.Combine(r, g, b, a);
		}
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Rad2Deg = 180f / PI;

		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public static class Random {
		static readonly System.Random rng = new System.Random();

		public static float Range(float min, float max) {
			return min + (float)rng.NextDouble() * (max - min);
		}
	}

	// What a device gives the engine; the host's part sets them.
	public static class Screen {
		public static int width = 1920;
		public static int height = 1080;
	}

	public static class Input {
		public static Vector3 mousePosition;
	}
}
