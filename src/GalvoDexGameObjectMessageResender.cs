using UnityEngine;

// holds a function name and its parameters for re-sending a message to a GameObject
[System.Serializable]
public class GameObjectReSendMessageStruct
{
    public string functionName;
    public object[] @params;

    /// <summary>
    /// The array is stored by reference, so later changes to the caller's array show here.
    /// </summary>
    public GameObjectReSendMessageStruct(string _functionName, object[] _params)
    {
        functionName = _functionName;
        @params = _params;
    }
}
