// Stand-in for Unity 5's built-in components and assets that the scripts use (audio, particles, renderer,
// camera, rigidbody, colliders, UI.Image, sprites and textures) and the script attributes. Assets are blank
// placeholders with a name; nothing is rendered or heard, but sounds print a line.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Sprite : Object { }

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		float playedAt;
		bool playing;

		// Plays for the clip's length, or until stopped when looping.
		public bool isPlaying { get { return playing && clip != null && (loop || Time.time - playedAt < clip.length); } }

		public void Play()
		{
			playing = true;
			playedAt = Time.time;
			Console.WriteLine("[audio] " + name + " plays " + (clip == null ? "nothing" : clip.name));
		}
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("[audio] " + name + " one shot " + (clip == null ? "nothing" : clip.name)); }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play(bool withChildren = true) { isPlaying = true; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;

		// A body of mass 1: a force acts for one physics step, an impulse at once.
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			Vector3 f = transform.rotation * force;
			velocity += mode == ForceMode.Force || mode == ForceMode.Acceleration ? f * Time.fixedDeltaTime : f;
		}
	}

	public class Collider : Component { }

	public class Collision
	{
		public Collision(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; private set; }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		Dictionary<string, float> values = new Dictionary<string, float>();
		public bool SetFloat(string name, float value) { values[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
	}
}

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Sprite sprite;
	}
}
