// Stand-in for the Unity engine's built-in components (not Unity's code): trigger boxes and bodies,
// UI texts, images and buttons, the navigation agent (it keeps its destination; there is no
// navigation mesh) and audio, which prints what would play.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	/// <summary>A named blank placeholder.</summary>
	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;

		public void Play ()
		{
			Console.WriteLine ("AudioSource: plays " + clip.name + (loop ? " in a loop" : "") + " at volume " + volume);
		}

		public void PlayOneShot (AudioClip clip)
		{
			Console.WriteLine ("AudioSource: plays " + clip.name + " once at volume " + volume);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public Vector3 destination;

		public bool SetDestination (Vector3 target)
		{
			destination = target;
			return true;
		}
	}
}
