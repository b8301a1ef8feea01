// The game's scenes, built in code as the Unity editor would have saved them: the objects, names, tags
// and components that the scripts look up, with blank placeholder art.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	public static void RegisterAll()
	{
		Register("Start", BuildStart);
		Register("Main Screen", BuildMain);
		Register("Loading", BuildLoading);
		Register("ScanUnlock", BuildScanUnlock);
		Register("MinigameZoomi", BuildZoomi);
		Register("MinigameKika", BuildKika);
		Register("MinigameOalatu", BuildOalatu);
		Register("MinigameFiuuu", BuildFiuuu);
		Register("TakeASelfie", BuildSelfie);
		Register("PlayIntro", BuildIntro);
		Register("Test", BuildTest);
	}

	static void Register(string name, Action build)
	{
		Engine.RegisterScene(name, () =>
		{
			build();
			FillBlanks();
		});
	}

	// A new object under parent (a root object when parent is null).
	public static GameObject Obj(string name, GameObject parent = null, string tag = null)
	{
		var go = new GameObject(name);
		if (tag != null)
			go.tag = tag;
		if (parent != null)
			go.transform.SetParent(parent.transform, false);
		return go;
	}

	// A new object under parent holding a component of type T.
	public static T Add<T>(string name, GameObject parent = null, string tag = null) where T : Component
	{
		return Obj(name, parent, tag).AddComponent<T>();
	}

	// An inactive object that Instantiate copies, as a prefab asset.
	public static GameObject Prefab(string name)
	{
		return Obj(name, Assets);
	}

	// An inactive root for the prefabs, an active one for the blank objects.
	static GameObject _assets, _blanks;
	static GameObject Assets { get { return Root(ref _assets, "(assets)", false); } }
	static GameObject Blanks { get { return Root(ref _blanks, "(blank)", true); } }

	static GameObject Root(ref GameObject root, string name, bool active)
	{
		if (root == null)
		{
			root = new GameObject(name);
			root.SetActive(active);
		}
		return root;
	}

	// Gives every reference that the scene left empty a blank object, as the editor's saved scene would
	// hold one, so that the scripts run without caring for what the scene does not show.
	static void FillBlanks()
	{
		foreach (var c in Engine.Objects.ToList().SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList())
			for (Type t = c.GetType(); t.Assembly != typeof(MonoBehaviour).Assembly; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && f.GetValue(c) == null)
						f.SetValue(c, Blank(f.FieldType, f.Name));
	}

	static object Blank(Type type, string name)
	{
		if (type == typeof(string))
			return "";
		if (type.IsArray)
			return Array.CreateInstance(type.GetElementType(), 0);
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			return Activator.CreateInstance(type);
		if (type == typeof(GameObject))
			return Obj(name, Blanks);
		if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
			return type == typeof(Transform) ? Obj(name, Blanks).transform : Obj(name, Blanks).AddComponent(type);
		if (typeof(UnityEngine.Object).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
		{
			var o = (UnityEngine.Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
		if (type.IsClass && type.GetCustomAttribute<SerializableAttribute>() != null && type.GetConstructor(Type.EmptyTypes) != null)
			return Activator.CreateInstance(type);
		return null;
	}
}
