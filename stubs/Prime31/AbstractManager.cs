// Stands in for Prime31's AbstractManager: the base of plug-in managers that native code sends messages to by name.
using System;
using UnityEngine;

namespace Prime31
{
	public class AbstractManager : MonoBehaviour
	{
		// Makes sure one kept object carries the manager of the given type, so native messages find it.
		public static AbstractManager initialize(Type type)
		{
			AbstractManager manager = UnityEngine.Object.FindObjectOfType(type) as AbstractManager;
			if (manager != null)
				return manager;
			GameObject go = new GameObject(type.Name);
			UnityEngine.Object.DontDestroyOnLoad(go);
			return go.AddComponent(type) as AbstractManager;
		}
	}
}
