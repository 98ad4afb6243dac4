/*
 * Collects debug lines in the Text on its own GameObject; the last PlanDebug to wake becomes
 * Instance, which is cleared again on destroy.
 */
using UnityEngine;

public class PlanDebug : MonoBehaviour {

	private static PlanDebug instance;
	private string _currentText = string.Empty;

	public void AddText(string message) {
		// A newline goes only between lines, never before the first one.
		if(_currentText != string.Empty) {
			_currentText += "\n"; 
		}
		_currentText += message;
		this.GetComponent<UnityEngine.UI.Text> ().text = _currentText;
	}

	public void Clear() {
		_currentText = string.Empty;
		this.GetComponent<UnityEngine.UI.Text> ().text = _currentText;
	}

	public static PlanDebug Instance
	{
		get
		{
			return instance;
		}
	}
	
	void Awake()
	{
		instance = this;
	}
	
	void OnDestroy()
	{
		instance = null;
	}
}
