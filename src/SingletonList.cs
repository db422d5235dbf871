using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;

/// <summary>
/// Per-type singleton lookup. It caches the first instance found in the scene in a list shared by
/// every instantiation with the same T.
/// </summary>
public class SingletonList<T>: SerializedMonoBehaviour where T : SerializedMonoBehaviour
{

	private static T _instance;
	private static object _lock = new object();
	private static List<T> instances = new List<T>();
	private static bool applicationIsQuitting = false;
	public static T Instance
	{
		get
		{
			lock (_lock)
			{
				// Matches the exact type, so a derived subclass instance is not returned for its
				// base type.
				_instance = instances.Find(x => x.GetType() ==typeof(T));
				
			
			
				if (_instance == null)
				{
					Debug.Log(typeof(T));
					// If no object exists, nothing is added to the list and the scene is searched
					// again on each later access.
					_instance = ((T) FindObjectOfType(typeof(T)));
					if (_instance != null)
						instances.Add(_instance);
				}

				return _instance;
			}
		}
	}
public void OnDestroy()
	{
		applicationIsQuitting = true;
	}
}
