using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Named counters of what happened in play (battles, captures, steps...), for the statistics and
/// achievements. An EventTypes value counts under its name, so "battle_amount" and
/// EventTypes.battle_amount are the same counter. Lives on the persistent root; the first instance
/// becomes Instance and later ones destroy their GameObject.
/// </summary>
public class EventManager : MonoBehaviour
{
	private static EventManager m_Singleton;
	public static EventManager Instance { get { return m_Singleton; } }

	private static bool created = false;

	/// <summary>
	/// Lifetime counts; these are saved.
	/// </summary>
	private Dictionary<string, int> _totalAmounts = new Dictionary<string, int>();

	private bool _active = false;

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

	/// <summary>
	/// Events are only counted while active.
	/// </summary>
	public void Activate(bool active)
	{
		_active = active;
	}

	public void SetEventOccurred(EventTypes eventType, int amount = 1, bool add = true, bool total = true)
	{
		SetEventOccurred(eventType.ToString(), amount, add, total);
	}

	/// <summary>
	/// add false replaces the count with amount; total false leaves the lifetime count alone.
	/// </summary>
	public void SetEventOccurred(string eventType, int amount = 1, bool add = true, bool total = true)
	{
		if (!_active)
		{
			return;
		}

		if (total)
		{
			Change(_totalAmounts, eventType, amount, add);
		}
	}

	private void Change(Dictionary<string, int> counts, string eventType, int amount, bool add)
	{
		int current;
		counts.TryGetValue(eventType, out current);
		counts[eventType] = add ? current + amount : amount;
	}

	public int GetTotalEventAmount(EventTypes eventType)
	{
		return GetTotalEventAmount(eventType.ToString());
	}

	public int GetTotalEventAmount(string eventType)
	{
		int amount;
		_totalAmounts.TryGetValue(eventType, out amount);
		return amount;
	}

	/// <summary>
	/// One number field per counter name.
	/// </summary>
	public JSONObject GetDataToSave()
	{
		JSONObject data = new JSONObject();
		foreach (KeyValuePair<string, int> pair in _totalAmounts)
		{
			data.AddField(pair.Key, pair.Value);
		}
		return data;
	}

	/// <summary>
	/// Replaces the lifetime counts with the saved ones; an empty save clears them.
	/// </summary>
	public void SetSavedData(JSONObject data)
	{
		_totalAmounts.Clear();
		if (data == null || data.IsNull || data.keys == null)
		{
			return;
		}

		for (int i = 0; i < data.keys.Count; i++)
		{
			_totalAmounts[data.keys[i]] = (int)data.list[i].n;
		}
	}
}
