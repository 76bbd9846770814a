using UnityEngine;

/**
* kLog: the log of the running scene (k.log); it takes the log messages while the scene runs.
*/
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/Log")]
public class kLog : kAsset
{
	private string logText = string.Empty;


	// Awake: the scene's log messages come here
	public override void Awake()
	{
		Application.RegisterLogCallback(HandleLog);
	}


	public virtual void HandleLog(string _logString, string _stackTrace, LogType _type)
	{
		if (!string.IsNullOrEmpty(_logString))
			logText += _logString + "\n";
	}


	// GetString: the messages so far (_clear: the log starts again)
	public virtual string GetString(bool _clear)
	{
		string text = logText;

		if (_clear)
			logText = string.Empty;

		return text;
	}
}
