// Stand-in for Unity's Animator (UnityEngine): keeps its parameters and a current state that Play/CrossFade
// set (the host plays the controller asset's part); a state's tag is its name. Triggers is host-readable.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		public int shortNameHash { get; internal set; }
		public bool IsTag(string tag) { return Animator.StringToHash(tag) == shortNameHash; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<int, object> _params = new Dictionary<int, object>();
		int _state;
		public readonly List<string> Triggers = new List<string>();

		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name)
				h = (h ^ c) * 16777619;
			return (int)h;
		}

		public void SetTrigger(string name)
		{
			_params[StringToHash(name)] = true;
			Triggers.Add(name);
		}
		public void SetBool(string name, bool value) { _params[StringToHash(name)] = value; }
		public bool GetBool(string name) { return _params.TryGetValue(StringToHash(name), out var v) && (bool)v; }
		public void SetInteger(string name, int value) { _params[StringToHash(name)] = value; }

		public void Play(string stateName) { _state = StringToHash(stateName); }
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { shortNameHash = _state }; }
	}
}
