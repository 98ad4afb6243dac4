// Stand-in for the iTween tweening plug-in: MoveTo, ScaleTo and ValueTo as the game calls them.
// A tween is a component on its target that eases in Update over game time; at the end it sets
// the final value, sends oncomplete and removes itself.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInOutCubic,
		easeOutSine,
		easeOutBack,
		easeInBack,
		easeOutElastic,
		spring
	}

	private enum Kind { Move, Scale, Value }

	private Kind _kind;
	private Dictionary<string, object> _args;
	private string _name;
	private float _time;
	private float _delay;
	private EaseType _ease;
	private bool _isLocal;
	private Vector3 _fromVector;
	private Vector3 _toVector;
	private float _fromValue;
	private float _toValue;
	private float _elapsed;
	private bool _started;
	private bool _finished;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hashtable = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hashtable[args[i]] = args[i + 1];
		}
		return hashtable;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Move, args);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Scale, args);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Value, args);
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.Dispose();
		}
	}

	public static void StopByName(GameObject target, string name)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			if (tween._name == name)
			{
				tween.Dispose();
			}
		}
	}

	private static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		// Keys are matched in any case ("isLocal" and "islocal" alike).
		Dictionary<string, object> clean = new Dictionary<string, object>();
		foreach (DictionaryEntry entry in args)
		{
			clean[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
		}

		iTween tween = target.AddComponent<iTween>();
		tween._kind = kind;
		tween._args = clean;
		tween._name = clean.ContainsKey("name") ? (string)clean["name"] : null;
		tween._time = clean.ContainsKey("time") ? Convert.ToSingle(clean["time"]) : 1f;
		tween._delay = clean.ContainsKey("delay") ? Convert.ToSingle(clean["delay"]) : 0f;
		// With no easetype, this stub runs linearly, while iTween's own default ease is
		// easeOutExpo. The stub also takes the value only as the enum, whereas iTween accepts its
		// name as a string too.
		tween._ease = clean.ContainsKey("easetype") ? (EaseType)clean["easetype"] : EaseType.linear;
		tween._isLocal = clean.ContainsKey("islocal") && (bool)clean["islocal"];
	}

	private void Update()
	{
		if (_finished)
		{
			return;
		}
		_elapsed += Time.deltaTime;
		if (_elapsed < _delay)
		{
			return;
		}
		if (!_started)
		{
			Begin();
		}

		float t = _time > 0f ? (_elapsed - _delay) / _time : 1f;
		if (t >= 1f)
		{
			Complete();
		}
		else
		{
			Apply(Ease(_ease, t));
		}
	}

	/// <summary>
	/// Start values are read once the delay has passed. A newer move or scale replaces a running
	/// one of the same kind on this object; value tweens run side by side.
	/// </summary>
	private void Begin()
	{
		_started = true;
		switch (_kind)
		{
			case Kind.Move:
				_fromVector = _isLocal ? transform.localPosition : transform.position;
				// Only a Vector3 target is read here, as with "scale" below; iTween also accepts a
				// Transform for either.
				_toVector = (Vector3)_args["position"];
				break;
			case Kind.Scale:
				_fromVector = transform.localScale;
				_toVector = (Vector3)_args["scale"];
				break;
			case Kind.Value:
				_fromValue = Convert.ToSingle(_args["from"]);
				_toValue = Convert.ToSingle(_args["to"]);
				return;
		}
		foreach (iTween other in GetComponents<iTween>())
		{
			if (other != this && other._started && !other._finished && other._kind == _kind)
			{
				other.Dispose();
			}
		}
	}

	private void Apply(float eased)
	{
		switch (_kind)
		{
			case Kind.Move:
				Vector3 position = _fromVector + (_toVector - _fromVector) * eased;
				if (_isLocal)
				{
					transform.localPosition = position;
				}
				else
				{
					transform.position = position;
				}
				break;
			case Kind.Scale:
				transform.localScale = _fromVector + (_toVector - _fromVector) * eased;
				break;
			case Kind.Value:
				SendUpdate(_fromValue + (_toValue - _fromValue) * eased);
				break;
		}
	}

	private void Complete()
	{
		switch (_kind)
		{
			case Kind.Move:
				if (_isLocal)
				{
					transform.localPosition = _toVector;
				}
				else
				{
					transform.position = _toVector;
				}
				break;
			case Kind.Scale:
				transform.localScale = _toVector;
				break;
			case Kind.Value:
				SendUpdate(_toValue);
				break;
		}
		_finished = true;

		if (_args.ContainsKey("oncomplete"))
		{
			GameObject target = _args.ContainsKey("oncompletetarget") ? (GameObject)_args["oncompletetarget"] : gameObject;
			object parameter = _args.ContainsKey("oncompleteparams") ? _args["oncompleteparams"] : null;
			Send(target, (string)_args["oncomplete"], parameter);
		}
		Destroy(this);
	}

	private void SendUpdate(float value)
	{
		if (_args.ContainsKey("onupdate"))
		{
			GameObject target = _args.ContainsKey("onupdatetarget") ? (GameObject)_args["onupdatetarget"] : gameObject;
			Send(target, (string)_args["onupdate"], value);
		}
	}

	private static void Send(GameObject target, string method, object parameter)
	{
		if (target == null)
		{
			return;
		}
		if (parameter == null)
		{
			target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			target.SendMessage(method, parameter, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void Dispose()
	{
		_finished = true;
		Destroy(this);
	}

	private static float Ease(EaseType ease, float t)
	{
		const double back = 1.70158;
		switch (ease)
		{
			case EaseType.easeInOutCubic:
				return t < 0.5f ? 4f * t * t * t : (float)(1.0 - Math.Pow(-2.0 * t + 2.0, 3.0) / 2.0);
			case EaseType.easeOutSine:
				return (float)Math.Sin(t * Math.PI / 2.0);
			case EaseType.easeOutBack:
				double u = t - 1.0;
				return (float)(1.0 + (back + 1.0) * u * u * u + back * u * u);
			case EaseType.easeInBack:
				return (float)((back + 1.0) * t * t * t - back * t * t);
			case EaseType.easeOutElastic:
				return (float)(Math.Pow(2.0, -10.0 * t) * Math.Sin((t * 10.0 - 0.75) * (2.0 * Math.PI / 3.0)) + 1.0);
			case EaseType.spring:
				// Overshoots and settles: a damped oscillation around the target.
				return (float)(1.0 - Math.Cos(t * Math.PI * 2.5) * Math.Exp(-6.0 * t));
			default:
				return t;
		}
	}
}
