using UnityEngine;

/**
* TextGameButton: an answer button of the text game window: the text it stands for and its state.
*/
[System.Serializable]
public class TextGameButton
{
    public string rawText = string.Empty;
    public string text = string.Empty;
    public TextGameButtonState state = TextGameButtonState.Normal;

    public virtual void SetState(TextGameButtonState _state)
    {
        state = _state;
    }
}
