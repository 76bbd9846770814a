/*
 * Draws the text game's answer window with IMGUI in the top-right corner of the screen: a score
 * line, then either an evaluation row or the answer buttons. Buttons are built from text game
 * items, converted to right-to-left text when the data needs it. Pressing a button selects it and,
 * if the text game has a selected item, asks the text game to check the pair. In OneByOne mode
 * only the selected button is drawn, so something must select one before anything shows.
 * Visibility follows enabled plus a fade: enabling starts a fade-in from zero, Hide fades out, and
 * reaching zero disables the window.
 */
using UnityEngine;

/**
* kTextGameWindow: the answer-button window of the text game (k.textGameWindow). It shows the scores and one button
* for each answer; a pressed button is checked by the text game against the selected text. At the end it shows the
* evaluation (0-4 stars) instead of the buttons.
*/
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/TextGameWindow")]
public class kTextGameWindow : kAsset
{
    public TextGameWindowMode mode = TextGameWindowMode.List;
    public float width = 240;
    public float buttonHeight = 30;
    public float margin = 10;
    public float fadeSpeed = 4;

    /// <summary>
    /// SelectButton resets the previous selection to Normal before marking the new one, so at most
    /// one button is normally Selected.
    /// </summary>
    private TextGameButton[] buttons = new TextGameButton[0];
    private TextGameButton selectedButton = null;
    private bool evaluation;
    private int evaluationIndex;
    private int scoreCorrect;
    private int scoreWrong;
    private int currentQuestion;
    private int maxQuestion;
    private GUIFadingState fadingState = GUIFadingState.None;
    /// <summary>
    /// OnEnable sets alpha to zero each time the window is enabled.
    /// </summary>
    private float alpha = 1;

    // Awake: the window is shown by the text game
    public override void Awake()
    {
        enabled = false;
    }

    public override void Update()
    {
        if (fadingState == GUIFadingState.FadingIn)
        {
            // At fadeSpeed 4 and a 60 fps frame of about 0.0167 s, alpha moves about 0.067 per
            // frame, so a full fade takes about a quarter second.
            alpha = Mathf.Clamp01(alpha + Time.deltaTime * fadeSpeed);
            if (alpha >= 1)
                fadingState = GUIFadingState.None;
        }
        else if (fadingState == GUIFadingState.FadingOut)
        {
            alpha = Mathf.Clamp01(alpha - Time.deltaTime * fadeSpeed);
            // Disabling stops both Update and OnGUI; a later Show re-enables the window, and
            // OnEnable restarts the fade-in.
            if (alpha <= 0)
                HideImmediate();
        }
    }

    public override void OnGUI()
    {
        GUI.skin = k.skinManager.GetCurrentGUISkin();
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);

        float scale = kGlobals.skinSize;
        // With width 240, margin 10, scale 1 and a right edge at 1024, the row starts at x 774 and
        // y top + 10 and is 240 by 30; each later row moves down one button height.
        Rect rect = new Rect(kScreen.rect.right - (width + margin) * scale, kScreen.rect.top + margin * scale, width * scale, buttonHeight * scale);

        // Reads, for example, "3 / 1   4 / 10": correct / wrong, then current / max question.
        GUI.Label(rect, scoreCorrect + " / " + scoreWrong + "   " + currentQuestion + " / " + maxQuestion);

        if (evaluation)
        {
            rect.y += rect.height;
            // evaluationIndex must stay within 0–4, or one of the counts is negative and the
            // string constructor throws; index 3 gives "***-".
            GUI.Label(rect, new string('*', evaluationIndex) + new string('-', 4 - evaluationIndex));
            return;
        }

        TextGameButton[] shown = buttons;
        if (mode == TextGameWindowMode.OneByOne)
            shown = selectedButton != null ? new TextGameButton[] { selectedButton } : new TextGameButton[0];

        foreach (TextGameButton button in shown)
        {
            rect.y += rect.height;
            // A Selected button is prefixed with "> ", and any other state that is not Normal with
            // "x ".
            string caption = button.state == TextGameButtonState.Normal ? button.text : (button.state == TextGameButtonState.Selected ? "> " + button.text : "x " + button.text);
            if (GUI.Button(rect, caption))
                PressButton(button);
        }
    }

    // OnEnable: the window fades in (again) for a new round
    public virtual void OnEnable()
    {
        alpha = 0;
        fadingState = GUIFadingState.FadingIn;
    }

    public virtual void Show()
    {
        // Show during a fade-out reverses it from the current alpha; a disabled window instead
        // fades in from zero through OnEnable.
        if (enabled && fadingState == GUIFadingState.FadingOut)
            fadingState = GUIFadingState.FadingIn;
        enabled = true;
    }

    public virtual void Hide()
    {
        if (enabled)
            fadingState = GUIFadingState.FadingOut;
    }

    public virtual void HideImmediate()
    {
        fadingState = GUIFadingState.None;
        enabled = false;
    }

    public virtual void SetMode(TextGameWindowMode _mode)
    {
        mode = _mode;
        // Switching to OneByOne with nothing selected selects the first button, so that there is
        // something to show.
        if (mode == TextGameWindowMode.OneByOne && selectedButton == null)
            DoNext();
    }

    // DoNext: one by one, the next answer is offered (selected)
    public virtual void DoNext()
    {
        if (mode == TextGameWindowMode.OneByOne && buttons.Length > 0)
            SelectButton(buttons[0]);
    }

    public virtual void ResetWindow()
    {
        buttons = new TextGameButton[0];
        selectedButton = null;
        evaluation = false;
        evaluationIndex = 0;
    }

    public virtual void AddButton(TextGameItem item)
    {
        TextGameButton button = new TextGameButton();
        button.rawText = item.text;
        button.text = k.data.IsRightToLeft() ? kConverter.TextToRTL(item.text) : item.text;

        System.Array.Resize(ref buttons, buttons.Length + 1);
        buttons[buttons.Length - 1] = button;
    }

    public virtual void RemoveButton(TextGameButton button)
    {
        buttons = System.Array.FindAll(buttons, b => b != button);
        // Removing the selected button clears the selection but leaves that button's own state
        // unchanged.
        if (selectedButton == button)
            selectedButton = null;
    }

    public virtual int GetButtonsCount()
    {
        return buttons.Length;
    }

    public virtual TextGameButton GetSelectedButton()
    {
        return selectedButton;
    }

    public virtual bool HasSelectedButton()
    {
        return selectedButton != null;
    }

    public virtual void UnselectButton()
    {
        UnselectButton(selectedButton);
    }

    public virtual void UnselectButton(TextGameButton button)
    {
        if (button != null)
            button.SetState(TextGameButtonState.Normal);
        if (selectedButton == button)
            selectedButton = null;
    }

    public virtual void SetScores(int _correct, int _wrong, int _current, int _max)
    {
        scoreCorrect = _correct;
        scoreWrong = _wrong;
        currentQuestion = _current;
        maxQuestion = _max;
    }

    public virtual void SetEvaluationIndex(int index)
    {
        evaluationIndex = index;
    }

    public virtual void SetEvaluation(bool state)
    {
        evaluation = state;
    }

    // PressButton: a pressed button is selected (again: unselected) and checked with the selected text
    private void PressButton(TextGameButton button)
    {
        // In List mode a second press deselects; in OneByOne the same button is selected and
        // checked again.
        if (button == selectedButton && mode == TextGameWindowMode.List)
            UnselectButton(button);
        else
        {
            SelectButton(button);
            // Without a selected item in the text game, the button simply stays selected until one
            // is chosen.
            if (k.textGame.HasSelectedItem())
                k.textGame.DoCheckButtonWithItem();
        }
    }

    private void SelectButton(TextGameButton button)
    {
        UnselectButton();
        selectedButton = button;
        button.SetState(TextGameButtonState.Selected);
    }

    public override void Main()
    {
    }
}
