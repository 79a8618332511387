// Stand-in for the Unity engine: cameras, sound, animation, UI text, navigation and the first-person controller; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine {

	public class Camera : Behaviour {

		/// <summary>The Camera of the first active object tagged MainCamera.</summary>
		public static Camera main {
			get {
				GameObject o = GameObject.FindGameObjectWithTag ("MainCamera");
				return o == null ? null : o.GetComponent<Camera> ();
			}
		}
	}

	public class AudioClip : Object {

		public float length { get; private set; }

		/// <summary>(host)</summary>
		public AudioClip (string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	/// <summary>Play writes a screen line; the clip then plays for its length.</summary>
	public class AudioSource : Behaviour {

		public AudioClip clip;
		float end = -1;

		public bool isPlaying { get { return Time.time < end; } }

		public void Play () {
			end = Time.time + clip.length;
			Engine.Print (name + " plays " + clip.name);
		}

		public void Stop () {
			end = -1;
		}
	}

	public enum AvatarIKGoal { LeftHand, RightHand }

	/// <summary>
	/// Keeps its flags and IK goals for the host to read; there is no skeleton to pose.
	/// </summary>
	public class Animator : Behaviour {

		Dictionary<string, bool> flags = new Dictionary<string, bool> ();
		Dictionary<AvatarIKGoal, float> weights = new Dictionary<AvatarIKGoal, float> ();
		Dictionary<AvatarIKGoal, Vector3> goals = new Dictionary<AvatarIKGoal, Vector3> ();

		public void SetBool (string name, bool value) {
			flags [name] = value;
		}

		/// <summary>(host)</summary>
		public bool GetBool (string name) {
			return flags.ContainsKey (name) && flags [name];
		}

		public void SetIKPositionWeight (AvatarIKGoal goal, float value) {
			weights [goal] = value;
		}

		public void SetIKPosition (AvatarIKGoal goal, Vector3 goalPosition) {
			goals [goal] = goalPosition;
		}

		/// <summary>(host)</summary>
		public float GetIKPositionWeight (AvatarIKGoal goal) {
			return weights.ContainsKey (goal) ? weights [goal] : 0;
		}

		/// <summary>(host)</summary>
		public Vector3 GetIKPosition (AvatarIKGoal goal) {
			return goals.ContainsKey (goal) ? goals [goal] : Vector3.zero;
		}

		public void SetIKRotationWeight (AvatarIKGoal goal, float value) {
		}

		public void SetIKRotation (AvatarIKGoal goal, Quaternion goalRotation) {
		}

		public void SetLookAtWeight (float weight) {
		}
	}
}

namespace UnityEngine.UI {

	/// <summary>Each change of text writes a screen line.</summary>
	public class Text : Behaviour {

		string shown = string.Empty;

		public string text {
			get { return shown; }
			set {
				if (shown != value)
					Engine.Print (name + ": " + value);
				shown = value;
			}
		}
	}
}

namespace UnityEngine.AI {

	/// <summary>Walks straight toward its destination each frame; no mesh, no obstacles.</summary>
	public class NavMeshAgent : Behaviour {

		public float speed = 3.5f;
		public bool isStopped;
		bool hasPath;
		Vector3 target;

		public Vector3 destination {
			get { return target; }
			set {
				target = value;
				hasPath = true;
			}
		}

		public void ResetPath () {
			hasPath = false;
		}

		internal void Move () {
			if (!hasPath || isStopped)
				return;
			Vector3 way = target - transform.position;
			float step = speed * Time.deltaTime;
			transform.position = way.magnitude <= step ? target : transform.position + way.normalized * step;
		}
	}
}

namespace UnityStandardAssets.Characters.FirstPerson {

	/// <summary>Standard Assets' controller; the host moves Barry only while it is enabled.</summary>
	public class RigidbodyFirstPersonController : UnityEngine.MonoBehaviour {
	}
}
