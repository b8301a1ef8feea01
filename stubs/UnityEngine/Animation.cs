// Stand-in for Unity's Animator (UnityEngine): keeps its parameters and a current state that Play/CrossFade
// set (the host plays the controller asset's part); a state's tag is its name. StateName and Triggers are host-readable.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		public int shortNameHash { get; internal set; }
		public bool IsName(string name) { return Animator.StringToHash(name) == shortNameHash || name == "Base Layer." + Animator.NameOf(shortNameHash); }
		public bool IsTag(string tag) { return Animator.StringToHash(tag) == shortNameHash; }
	}

	public class Animator : Behaviour
	{
		static readonly Dictionary<int, string> Names = new Dictionary<int, string>();
		readonly Dictionary<int, object> _params = new Dictionary<int, object>();
		int _state;
		public readonly List<string> Triggers = new List<string>();
		public string StateName { get { return NameOf(_state); } }

		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name)
				h = (h ^ c) * 16777619;
			Names[(int)h] = name;
			return (int)h;
		}
		internal static string NameOf(int hash) { return Names.TryGetValue(hash, out var n) ? n : null; }

		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void SetTrigger(int id)
		{
			_params[id] = true;
			Triggers.Add(NameOf(id));
		}
		public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
		public void ResetTrigger(int id) { _params[id] = false; }
		public void SetBool(string name, bool value) { _params[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { _params[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { return _params.TryGetValue(id, out var v) && (bool)v; }
		public void SetInteger(string name, int value) { _params[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { _params[id] = value; }
		public int GetInteger(string name) { return _params.TryGetValue(StringToHash(name), out var v) ? (int)v : 0; }

		public void Play(string stateName, int layer = -1, float normalizedTime = 0) { Play(StringToHash(stateName)); }
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0) { _state = stateNameHash; }
		public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = 0) { Play(stateName); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { shortNameHash = _state }; }
	}
}
