// Stand-in for the Unity engine: objects, components and transforms of the running scene.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {

		public virtual string name { get; set; }

		/// <summary>
		/// Only a null reference reads as false in this stub. Unity's operator also gives false for
		/// a destroyed object.
		/// </summary>
		public static implicit operator bool (Object o) {
			return o != null;
		}

		/// <summary>
		/// Gives only the name, where Unity adds the type in parentheses.
		/// </summary>
		public override string ToString () {
			return name;
		}

		/// <summary>
		/// Copies a GameObject and its components, not its children; the copy is active.
		/// </summary>
		public static Object Instantiate (Object original) {
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject (source.name + "(Clone)");
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.transform.localPosition = source.transform.position;
			copy.transform.localEulerAngles = source.transform.localEulerAngles;
			foreach (Component c in source.components)
				if (c != source.transform)
					copy.components.Add (c.CopyTo (copy));
			return copy;
		}

		public static T[] FindObjectsOfType<T> () where T : Object {
			return Engine.Active<T> ().ToArray ();
		}
	}

	public class GameObject : Object {

		internal List<Component> components = new List<Component> ();
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; }

		public GameObject (string name) {
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Sends no OnEnable or OnDisable, which Unity does.
		/// </summary>
		public void SetActive (bool value) {
			if (activeSelf != value)
				Engine.Print (name + (value ? " on" : " off"));
			activeSelf = value;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		/// <summary>(host)</summary>
		public T AddComponent<T> () where T : Component, new () {
			// A MonoBehaviour added here gets Awake only at the next Engine.Step. Unity runs Awake
			// as it is added to an active object.
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		/// <summary>(host) The first active object of that name.</summary>
		public static GameObject Find (string name) {
			return Engine.objects.FirstOrDefault (o => o.activeInHierarchy && o.name == name);
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return FindGameObjectsWithTag (tag).FirstOrDefault ();
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.objects.Where (o => o.activeInHierarchy && o.tag == tag).ToArray ();
		}
	}

	public class Component : Object {

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		internal Component CopyTo (GameObject owner) {
			Component c = (Component)MemberwiseClone ();
			c.gameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component {

		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {

		internal bool awoken, started;

		/// <summary>
		/// Runs the body at once up to its first yield; the frame loop resumes it after that.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) {
			Engine.Routine r = new Engine.Routine { owner = this, body = routine };
			Engine.routines.Add (r);
			Engine.Resume (r);
		}

		public void StopAllCoroutines () {
			Engine.routines.RemoveAll (r => r.owner == this);
		}
	}

	/// <summary>
	/// Parents move their children but don't rotate them.
	/// </summary>
	public class Transform : Component {

		public Transform parent { get; private set; }
		public Vector3 localPosition { get; set; }
		public Vector3 localEulerAngles { get; set; }

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Quaternion rotation { get { return new Quaternion { eulerAngles = localEulerAngles }; } }

		public Vector3 forward {
			get {
				double pitch = localEulerAngles.x * System.Math.PI / 180, yaw = localEulerAngles.y * System.Math.PI / 180;
				return new Vector3 ((float)(System.Math.Sin (yaw) * System.Math.Cos (pitch)), (float)-System.Math.Sin (pitch), (float)(System.Math.Cos (yaw) * System.Math.Cos (pitch)));
			}
		}

		/// <summary>Keeps the world position.</summary>
		public void SetParent (Transform p) {
			Vector3 world = position;
			parent = p;
			position = world;
		}
	}
}
