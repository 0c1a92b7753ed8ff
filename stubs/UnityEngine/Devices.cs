// Stand-in for the Unity engine's devices and renderer, kept plain: audio plays nothing but keeps
// its time, animations and the animator keep theirs, the nav agent walks straight, lights,
// renderers and materials remember what is set on them, drawing draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public sealed class AudioSource : Behaviour
	{
		float _volume = 1f;
		bool _awoken;
		public AudioClip clip;
		public bool loop, playOnAwake = true, mute;
		public float time, pitch = 1f, spatialBlend;
		public bool isPlaying { get; private set; }
		public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }
		public void Play()
		{
			isPlaying = clip != null;
			if (isPlaying)
				PlayerLoop.played.Add((this, clip.name));
		}
		public void Stop() { isPlaying = false; time = 0; }

		internal override void EngineTick(float deltaTime)
		{
			if (playOnAwake && !_awoken && clip != null && !isPlaying)
				Play();
			_awoken = true;
			if (!isPlaying)
				return;
			time += deltaTime;
			if (clip != null && time >= clip.length)
			{
				if (loop)
					time -= clip.length;
				else
					Stop();
			}
		}
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
	}

	public sealed class AnimationState
	{
		internal readonly List<Transform> mixing = new List<Transform>();
		public AnimationClip clip { get; internal set; }
		public string name { get; internal set; }
		public float time, speed = 1f;
		public float length { get { return clip.length; } }
		public void AddMixingTransform(Transform mix) { mixing.Add(mix); }
		public void AddMixingTransform(Transform mix, bool recursive) { mixing.Add(mix); }
	}

	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
		AnimationState _playing;
		public AnimationClip clip;

		public AnimationState this[string name] { get { return _states.TryGetValue(name, out AnimationState s) ? s : null; } }
		public void AddClip(AnimationClip clip, string newName) { _states[newName] = new AnimationState { clip = clip, name = newName }; }
		public bool isPlaying { get { return _playing != null; } }

		public bool Play()
		{
			if (clip == null)
				return false;
			_playing = new AnimationState { clip = clip, name = clip.name };
			return true;
		}
		public bool Play(string name)
		{
			_playing = this[name];
			if (_playing != null)
				_playing.time = 0;
			return _playing != null;
		}
		public void Stop() { _playing = null; }

		internal override void EngineTick(float deltaTime)
		{
			if (_playing == null)
				return;
			_playing.time += deltaTime;
			if (_playing.time >= _playing.clip.length)
				_playing = null;
		}
	}

	public struct AnimatorStateInfo
	{
		public float length { get; internal set; }
	}

	public sealed class Animator : Behaviour
	{
		readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
		public void SetBool(string name, bool value) { _parameters[name] = value; }
		public void SetFloat(string name, float value) { _parameters[name] = value; }
		/// <summary>
		/// Whatever the layer or current state, this stub reports a length of 1 second, unlike
		/// Unity, which gives the length of the state the animator is actually in on that layer.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { length = 1f }; }
	}

	public sealed class NavMeshPath
	{
		public Vector3[] corners { get; internal set; } = new Vector3[0];
	}

	/// <summary>Walks straight toward its destination at speed; there is no mesh.</summary>
	public sealed class NavMeshAgent : Behaviour
	{
		Vector3 _destination;
		bool _hasDestination;
		public float speed = 3.5f, stoppingDistance, acceleration = 8f, angularSpeed = 120f;
		public Vector3 velocity;
		public Vector3 destination { get { return _destination; } set { SetDestination(value); } }

		public bool SetDestination(Vector3 target)
		{
			_destination = target;
			_hasDestination = true;
			return true;
		}
		/// <summary>
		/// Gives a straight two-corner path from the agent to the target and always returns true,
		/// unlike Unity, which routes the corners over the baked nav mesh and can fail to find a
		/// path.
		/// </summary>
		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
		{
			path.corners = new[] { transform.position, targetPosition };
			return true;
		}
		public void Stop() { _hasDestination = false; velocity = Vector3.zero; }
		/// <summary>
		/// Empty body in this stub. Stop has already dropped the destination, so the agent stays
		/// put until a new destination is set, unlike Unity, where Resume restarts movement along
		/// the old path.
		/// </summary>
		public void Resume() { }

		internal override void EngineTick(float deltaTime)
		{
			Vector3 to = _destination - transform.position;
			if (!_hasDestination || to.magnitude <= Mathf.Max(stoppingDistance, 1e-4f))
			{
				velocity = Vector3.zero;
				return;
			}
			Vector3 step = Vector3.MoveTowards(transform.position, _destination, speed * deltaTime) - transform.position;
			velocity = deltaTime > 0 ? step / deltaTime : Vector3.zero;
			if (step != Vector3.zero)
				transform.rotation = Quaternion.LookRotation(new Vector3(to.x, 0, to.z) == Vector3.zero ? transform.forward : new Vector3(to.x, 0, to.z));
			transform.position += step;
		}
	}

	public sealed class Light : Behaviour
	{
		public float intensity = 1f, range = 10f, spotAngle = 30f;
		public Color color = Color.white;
	}

	public class Shader : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public void SetColor(string name, Color value) { _colors[name] = value; }
		public Color GetColor(string name) { return _colors.TryGetValue(name, out Color c) ? c : Color.white; }
		public void SetFloat(string name, float value) { _floats[name] = value; }
		public float GetFloat(string name) { return _floats.TryGetValue(name, out float f) ? f : 0f; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
	}

	public class Renderer : Component
	{
		Material _material;
		public bool enabled = true;
		public Material material { get { return _material ?? (_material = new Material(null)); } set { _material = value; } }
	}
	public sealed class MeshRenderer : Renderer { }

	public sealed class TextMesh : Component
	{
		public string text = "";
	}

	public sealed class RenderTexture : Object { }

	public static class Graphics
	{
		/// <summary>
		/// Both Blit overloads do nothing here, so dest keeps its contents, unlike Unity, which
		/// copies source into dest, through the material's shader when one is given.
		/// </summary>
		public static void Blit(RenderTexture source, RenderTexture dest) { }
		public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public static class GUI
	{
		/// <summary>True when the host clicked inside the rect this frame.</summary>
		public static bool Button(Rect position, string text) { return PlayerLoop.clickAt.HasValue && position.Contains(PlayerLoop.clickAt.Value); }
	}
}
