// Stand-in for the Unity engine (UnityEngine), which does not run here: a plain scene of GameObjects
// with the members that the store's scripts and its start call. It renders nothing and runs no frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine {

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public enum SystemLanguage { English, Chinese, ChineseSimplified, ChineseTraditional }

	public static class Debug {
		/// <summary>
		/// Writes to standard output, which the tests capture; Unity sends it to its log instead.
		/// </summary>
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application {
		/// <summary>
		/// These are plain settable fields, so tests can pick a platform and a language; in Unity
		/// both are read-only.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public class Object {
		public string name;

		/// <summary>
		/// The copy keeps the original's name, where Unity's ends in "(Clone)", and no Awake is
		/// called.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object { return (T)original.Copy(); }

		/// <summary>
		/// Removes the object at once, where Unity destroys it at the end of the frame, so a tag
		/// search right after no longer finds it.
		/// </summary>
		public static void Destroy(GameObject obj) {											//takes the object and its children out of the scene
			obj.transform.parent = null;
			obj.Unload();
		}

		public static T FindObjectOfType<T>() where T : Component {
			GameObject[] found = GameObject.Found(o => o.GetComponent<T>() != null);
			return found.Length > 0 ? found[0].GetComponent<T>() : null;
		}

		internal virtual Object Copy() { return (Object)MemberwiseClone(); }
	}

	public class GameObject : Object {
		static List<GameObject> objects = new List<GameObject>();								//the scene's objects, with the assets' parts
		/// <summary>
		/// Any string is accepted, where Unity throws when the tag is not defined in its tag list.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform;
		List<Component> components = new List<Component>();
		bool active = true;
		bool asset;																				//a prefab: never part of the scene

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			objects.Add(this);
		}

		public static GameObject CreateAsset(string name) { return new GameObject(name) { asset = true }; }

		public static void NewScene() { objects.Clear(); }										//unloads the scene, as loading another does

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) { active = value; }

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component component in components) {
				if (component is T) {
					return (T)component;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>
		/// Results come in creation order, which the tests index by; Unity gives no set order.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Found(o => o.tag == tag); }

		internal static GameObject[] Found(Predicate<GameObject> match) {						//active objects of the scene that match
			return objects.FindAll(o => o.activeInHierarchy && !o.Root().asset && match(o)).ToArray();
		}

		GameObject Root() { return transform.parent == null ? this : transform.parent.gameObject.Root(); }

		public void SendMessage(string methodName) {											//calls the method on each script of the object
			bool received = false;
			foreach (Component component in components.ToArray()) {
				MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (component is MonoBehaviour && method != null) {
					method.Invoke(component, null);
					received = true;
				}
			}
			if (!received) {
				Debug.Log("SendMessage " + methodName + " has no receiver!");
			}
		}

		internal void Unload() {
			objects.Remove(this);
			foreach (Transform child in transform.children) {
				child.gameObject.Unload();
			}
		}

		internal override Object Copy() {														//copies the object with its components and children
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(copies, null);
			foreach (Object part in copies.Values) {											//references to parts of the original point to their copies
				if (part is MonoBehaviour) {
					foreach (FieldInfo field in part.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
						Object value = field.GetValue(part) as Object;
						if (value != null && copies.ContainsKey(value)) {
							field.SetValue(part, copies[value]);
						}
					}
				}
			}
			return copy;
		}

		GameObject CopyTree(Dictionary<Object, Object> copies, Transform parent) {
			GameObject copy = new GameObject(name) { tag = tag, active = active };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localEulerAngles = transform.localEulerAngles;
			copies[this] = copy;
			copies[transform] = copy.transform;
			foreach (Component component in components) {
				Component part = (Component)component.Copy();
				part.gameObject = copy;
				copy.components.Add(part);
				copies[component] = part;
			}
			foreach (Transform child in transform.children) {
				child.gameObject.CopyTree(copies, copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add(this);
				}
			}
		}
	}

	public class MonoBehaviour : Component {
		/// <summary>
		/// Runs the routine to its end within this call, where Unity resumes it frame by frame
		/// after each yield.
		/// </summary>
		public void StartCoroutine(string methodName) {										//runs the IEnumerator method through
			IEnumerator routine = (IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null);
			while (routine.MoveNext()) {
			}
		}
	}

	public class Texture : Object {
	}

	public class Material : Object {
		public Color color;
		public Texture mainTexture;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetColor(string name, Color value) { colors[name] = value; }

		public Color GetColor(string name) { Color value; colors.TryGetValue(name, out value); return value; }

		public void SetFloat(string name, float value) { floats[name] = value; }

		public float GetFloat(string name) { float value; floats.TryGetValue(name, out value); return value; }

		internal override Object Copy() {
			Material copy = (Material)base.Copy();
			copy.colors = new Dictionary<string, Color>(colors);
			copy.floats = new Dictionary<string, float>(floats);
			return copy;
		}
	}

	public class Renderer : Component {
		public Material material;
	}

	public class MeshRenderer : Renderer {
	}

	public class SpriteRenderer : Renderer {
		public Color color;
	}

	public class Light : Component {
		public Color color;
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public AudioClip clip;

		public void Play() { Debug.Log("Play " + clip.name); }

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { Debug.Log("PlayOneShot " + clip.name + " " + volumeScale.ToString(CultureInfo.InvariantCulture)); }
	}
}
