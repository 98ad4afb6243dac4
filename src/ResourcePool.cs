using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reuses copies of prefabs from Resources. Despawned copies wait, inactive, under this object;
/// Spawn hands one back (or makes a new copy) as an active object at the scene's root. Lives on
/// the persistent root; the first instance becomes Instance and later ones destroy their
/// GameObject.
/// </summary>
public class ResourcePool : MonoBehaviour
{
	private static ResourcePool m_Singleton;
	public static ResourcePool Instance { get { return m_Singleton; } }

	private static bool created = false;

	/// <summary>
	/// Despawned copies by prefab path.
	/// </summary>
	private Dictionary<string, List<GameObject>> _despawned = new Dictionary<string, List<GameObject>>();

	/// <summary>
	/// The prefab path of every copy this pool made, by instance id.
	/// </summary>
	private Dictionary<int, string> _paths = new Dictionary<int, string>();

	protected void Awake()
	{
		if (!created)
		{
			m_Singleton = this;
			created = true;
		}
		else
		{
			Destroy(transform.gameObject);
		}
	}

	public GameObject Spawn(string path)
	{
		GameObject spawned = null;

		List<GameObject> waiting;
		if (_despawned.TryGetValue(path, out waiting))
		{
			while (waiting.Count > 0 && spawned == null)
			{
				spawned = waiting[waiting.Count - 1];
				waiting.RemoveAt(waiting.Count - 1);
			}
		}

		if (spawned == null)
		{
			spawned = (GameObject)Instantiate(Resources.Load(path));
			spawned.name = path.Substring(path.LastIndexOf('/') + 1);
			_paths[spawned.GetInstanceID()] = path;
		}

		// Back in the scene, so it goes with the scene like any object made there.
		spawned.transform.SetParent(null, false);
		spawned.SetActive(true);
		return spawned;
	}

	/// <summary>
	/// Hides the object and keeps it for the next Spawn of its prefab; an object the pool did not
	/// make is only hidden.
	/// </summary>
	public void Despawn(GameObject spawned)
	{
		spawned.SetActive(false);

		string path;
		if (!_paths.TryGetValue(spawned.GetInstanceID(), out path))
		{
			return;
		}

		spawned.transform.SetParent(transform, false);

		List<GameObject> waiting;
		if (!_despawned.TryGetValue(path, out waiting))
		{
			waiting = new List<GameObject>();
			_despawned.Add(path, waiting);
		}
		if (!waiting.Contains(spawned))
		{
			waiting.Add(spawned);
		}
	}
}
