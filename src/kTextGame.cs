/*
 * Runs a matching game over the scene's text labels. Play collects every visible, non-excluded,
 * non-empty 2D and 3D text as a TextGameItem and hides their text. It then picks up to maxQuestion
 * items with distinct text at random and fills kService.textGameWindow with one button per pick.
 * The player pairs a label with a button; DoCheckButtonWithItem and DoCheckItemWithButton compare
 * the button's raw text with the selected item's text. On a match, every label with that text is
 * revealed and marked done, the button is removed and DoCorrect updates the score; once no buttons
 * remain the evaluation is shown. Stop restores visibility and clears the game state.
 */
using UnityEngine;

[System.Serializable]
public class TextGameItem
{
    public string text = string.Empty;
    public Component textComponent = null;
    /// <summary>
    /// Set while GetRandomItems builds a round, marking items already picked or sharing a picked
    /// text.
    /// </summary>
    public bool used = false;
    /// <summary>
    /// Set once the item's text has been matched, so the same item cannot score twice.
    /// </summary>
    public bool done = false;

    public virtual bool IsText2D()
    {
        return kService.textManager.IsText2D(textComponent);
    }

    public virtual bool IsText3D()
    {
        return kService.textManager.IsText3D(textComponent);
    }

    public virtual kText2D AsText2D()
    {
        return IsText2D() ? ( textComponent as kText2D ) : null;
    }

    public virtual kText3D AsText3D()
    {
        return IsText3D() ? ( textComponent as kText3D ) : null;
    }

    public virtual bool IsSelected()
    {
        // An item whose component is neither 2D nor 3D text reports false here and in IsWrong.
        bool selected = false;

        if ( IsText2D() )
            selected = ( AsText2D().GetSelectedState() == TextSelectedState.Normal );
        else if ( IsText3D() )
            selected = ( AsText3D().GetSelectedState() == TextSelectedState.Normal );

        return selected;
    }

    public virtual bool IsWrong()
    {
        bool wrong = false;

        if ( IsText2D() )
            wrong = ( AsText2D().GetSelectedState() == TextSelectedState.Wrong );
        else if ( IsText3D() )
            wrong = ( AsText3D().GetSelectedState() == TextSelectedState.Wrong );

        return wrong;
    }
}

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/TextGame")]
public class kTextGame : kAsset
{
    [HideInInspector]
    public bool isPlaying;
    /// <summary>
    /// Upper bound on questions per round; realMaxQuestion holds the number actually picked.
    /// </summary>
    public int maxQuestion = kConstants.TEXTGAME_MAXQUESTION;

    /// <summary>
    /// Every eligible label found by the last Play; PlayNext reuses this list without scanning the
    /// scene again.
    /// </summary>
    private TextGameItem[] availableItems = new TextGameItem[0];
    /// <summary>
    /// The items that have a button in the window for the current round.
    /// </summary>
    private TextGameItem[] gameItems = new TextGameItem[0];
    private TextGameItem selectedItem = null;
    private int scoreCorrect;
    private int scoreWrong;

    private int realMaxQuestion;

    /// <summary>
    /// Counts correct answers only; wrong answers do not advance it.
    /// </summary>
    private int currentQuestion;

    private GameObject playNextHandler = null;

    public virtual void Play()
    {
        k.control.SetTexts(true);

        // Old arrays are cleared before collecting, so the hide and show helpers work only on the
        // new list.
        ResetData();
        ResetScores();

        SetSelectedItem(null);
        kService.textManager.ClearSelected();

        availableItems = this.CollectAvailableItems();

        if ( availableItems.Length == 0 )
        {
            Debug.LogWarning(kLogMessages.WRN_TEXTGAME_NO_GAME_ITEMS);
        }
        else
        {
            HideAvailableItemsText();

            gameItems = GetRandomItems(maxQuestion);

            // Example: with maxQuestion 10 and only 6 distinct texts, ResetScores sets
            // realMaxQuestion to 10 and this lowers it to 6.
            if ( gameItems.Length < maxQuestion )
                realMaxQuestion = gameItems.Length;

            ShowScores();
            ShowWindow();

            // isPlaying stays false when no items were found, so click and check handlers ignore
            // input.
            isPlaying = true;
        }
    }

    public virtual bool CanPlay()
    {
        // Scans the scene each time and does not store the result.
        return CollectAvailableItems().Length > 0;
    }

    public virtual void PlayNext()
    {
        PlayNext(false);
    }

    public virtual void SetPlayNextHandler( GameObject _playNextHandler )
    {
        playNextHandler = _playNextHandler;
    }

    public virtual void PlayNext( bool ignoreHandler )
    {
        if ( playNextHandler != null && ! ignoreHandler )
        {
            // When a handler is set, it takes over; PlayNext(true) runs the actual next round.
            playNextHandler.SendMessage( "HandlePlayNext", new object[0] );
        }
        else
        {
            k.control.SetTexts(true);

            ResetScores();

            SetSelectedItem(null);
            kService.textManager.ClearSelected();

            // Text is hidden again before the labels hidden as non-game items are made visible, so
            // every label starts the round unread.
            HideAvailableItemsText();

            ShowAvailableItems();

            // Picks from the availableItems list of the last Play; this list is not rebuilt here.
            gameItems = GetRandomItems(maxQuestion);

            if ( gameItems.Length < maxQuestion )
                realMaxQuestion = gameItems.Length;

            ShowScores();
            ShowWindow();

            isPlaying = true;
        }
    }


    public virtual void Stop( bool hideImmediate )
    {
        SetSelectedItem(null);
        kService.textManager.ClearSelected();

        // Visibility is restored before ResetData, because the show helpers iterate availableItems
        // and would do nothing once it is cleared.
        HideWindow(hideImmediate);
        ShowAvailableItems();
        ShowAvailableItemsText();

        ResetData();
        ResetScores();

        isPlaying = false;
    }

    public virtual void Stop()
    {
        Stop(false);
    }

    public virtual void SetNongameItemsVisible(bool _state)
    {
        // Has no effect outside a running game.
        if (isPlaying)
        {
            if ( _state )
                ShowNongameItems();
            else
                HideNongameItems();
        }
    }

    public virtual void SetSelectedItem(TextGameItem item)
    {
        selectedItem = item;
    }

    public virtual TextGameItem GetSelectedItem()
    {
        return selectedItem;
    }

    public virtual bool HasSelectedItem()
    {
        return selectedItem != null;
    }

    public virtual void DoCorrect()
    {
        kTextGameWindow textGameWindow = kService.textGameWindow;

        scoreCorrect++;
        currentQuestion++;

        ShowScores();

        // Each correct match removes its button, so zero buttons means every question has been
        // answered.
        if ( textGameWindow.GetButtonsCount() == 0 )
        {
            textGameWindow.SetEvaluationIndex(GetScoreEvaluation());
            textGameWindow.SetEvaluation(true);

            ShowAvailableItemsText();

            isPlaying = false;
        }
        else
        {
            textGameWindow.DoNext();
        }
    }

    public virtual void DoWrong()
    {
        scoreWrong++;

        ShowScores();
    }

    private void ResetScores()
    {
        scoreCorrect = 0;
        scoreWrong = 0;

        currentQuestion = 0;
        // realMaxQuestion starts at maxQuestion and is lowered afterwards if fewer items were
        // picked.
        realMaxQuestion = maxQuestion;
    }

    private void ResetData()
    {
        availableItems = new TextGameItem[0];
        gameItems = new TextGameItem[0];
    }

    /// <summary>
    /// Copies the whole array on each call, so building a list of n items costs n copies.
    /// </summary>
    private static TextGameItem[] AppendItem(TextGameItem[] items, TextGameItem item)
    {
        TextGameItem[] result = new TextGameItem[items.Length + 1];

        items.CopyTo(result, 0);
        result[items.Length] = item;

        return result;
    }

    private TextGameItem[] CollectAvailableItems()
    {
        TextGameItem[] items = new TextGameItem[0];
        TextGameItem item = null;
        string rawText = string.Empty;
        kCameraControl currentCam = k.cameraManager.GetCurrentCamera();

        foreach (kText2D text2D in k.textManager.text2Ds)
        {
            // For right-to-left data the raw text is used, otherwise GetText; newlines are removed
            // from the stored form, which is what later comparisons use.
            rawText = k.data.IsRightToLeft() ? text2D.GetRawText() : text2D.GetText();

            // A label counts if its object is active, or if it sits on a layer the current camera
            // renders even while inactive.
            if ( text2D.gameObject.activeInHierarchy
                || ( currentCam != null
                    && kUtils.IsLayerInLayerMask( text2D.gameObject.layer, currentCam.GetComponent<Camera>().cullingMask )
                    )
            )
            {
                // Labels that are hidden, excluded from game mode or all modes, empty, or just the
                // triple-dots placeholder are skipped.
                if ( text2D.visible
                    && text2D.excludedFrom != TextModeExclusion.GameOnly
                    && text2D.excludedFrom != TextModeExclusion.AllModes
                    && ! kUtils.StringEmpty(rawText)
                    && rawText != kConstants.STRING_TRIPLE_DOTS)
                {
                    item = new TextGameItem();
                    item.text = kUtils.RemoveNewlines(rawText);
                    item.textComponent = text2D;

                    items = AppendItem(items, item);
                }
            }
        }

        foreach (kText3D text3D in k.textManager.text3Ds)
        {
            rawText = k.data.IsRightToLeft() ? text3D.GetRawText() : text3D.GetText();

            if (text3D.gameObject.activeInHierarchy
                || ( currentCam != null
                    && kUtils.IsLayerInLayerMask( text3D.gameObject.layer, currentCam.GetComponent<Camera>().cullingMask )
                    )
            )
            {
                if ( text3D.visible
                    && text3D.excludedFrom != TextModeExclusion.GameOnly
                    && text3D.excludedFrom != TextModeExclusion.AllModes
                    && ! kUtils.StringEmpty(rawText)
                    && rawText != kConstants.STRING_TRIPLE_DOTS)
                {
                    item = new TextGameItem();
                    item.text = kUtils.RemoveNewlines(rawText);
                    item.textComponent = text3D;

                    items = AppendItem(items, item);
                }
            }
        }

        return items;
    }

    public virtual TextGameItem[] GetAvailableItems()
    {
        return availableItems;
    }

    private TextGameItem[] GetRandomItems(int count)
    {
        // Limits the random redraws for each pick, so duplicate texts cannot loop forever.
        int MAXTRIES = 300;
        TextGameItem[] items = new TextGameItem[0];

        // Clears used and done on every available item before the round, so picks from earlier
        // rounds are not blocked.
        ResetAvailableItems();

        // count is clamped to the number of available items, so for example 10 requested with 4
        // available gives at most 4 picks.
        if ( count > availableItems.Length )
            count = availableItems.Length;

        for (int i = 0; i < count; i++)
        {
            if ( AreAllAvailableItemsUsed() )
            {
                // Starts a fresh cycle when every item is already used, before drawing again.
                ResetAvailableItems();
            }

            int index = Random.Range(0, availableItems.Length);
            TextGameItem item = availableItems[index];

            int tries = 0;
            // A draw is rejected if the item is used, its text is already picked, or it is empty
            // or triple dots. Example: texts A, A, B with count 3 give A and B, then every third
            // draw is rejected until the limit is hit, so only 2 items are returned.
            while (item.used
                    || IsStringInItems(item.text, items)
                    || kUtils.StringEmpty(item.text)
                    || item.text == kConstants.STRING_TRIPLE_DOTS)
            {
                index = Random.Range(0, availableItems.Length);
                item = availableItems[index];

                if ( ++tries >= MAXTRIES )
                    break;
            }

            // Keeps the pick only if the redraw limit was not reached; otherwise this slot adds
            // nothing and the round gets fewer buttons.
            if ( tries < MAXTRIES )
            {
                item.used = true;
                item.done = false;

                items = AppendItem(items, item);
            }
        }

        // Labels that share text with a pick are also marked used, because any of them is a valid
        // answer for that button.
        foreach (TextGameItem itm in availableItems)
        {
            if ( IsStringInItems(itm.text, items) && ! itm.used )
            {
                itm.used = true;
                itm.done = false;
            }
        }

        return items;
    }

    private bool IsStringInItems(string s, TextGameItem[] items)
    {
        bool found = false;

        if (items != null)
        {
            foreach (TextGameItem item in items)
            {
                if ( kUtils.StringsEqual(s, item.text, true) )
                {
                    found = true;
                    break;
                }
            }
        }

        return found;
    }

    private bool AreAllAvailableItemsUsed()
    {
        bool all = true;

        foreach (TextGameItem item in availableItems)
        {
            if (! item.used)
            {
                all = false;
                break;
            }
        }

        return all;
    }

    private void ResetAvailableItems()
    {
        foreach (TextGameItem item in availableItems)
        {
            item.used = false;
            item.done = false;
        }
    }

    /// <summary>
    /// Only labels flagged visible get their text back; 3D labels refresh their collider after the
    /// change.
    /// </summary>
    private void ShowAvailableItemsText()
    {
        foreach (TextGameItem item in availableItems)
        {
            if ( item.IsText2D() && item.AsText2D().visible )
                item.AsText2D().SetHiddenState(TextHiddenState.Visible);
            else if( item.IsText3D() && item.AsText3D().visible )
            {
                item.AsText3D().SetHiddenState(TextHiddenState.Visible);
                item.AsText3D().UpdateCollider();
            }
        }
    }

    private void HideAvailableItemsText()
    {
        foreach (TextGameItem item in availableItems)
        {
            if ( item.IsText2D() )
                item.AsText2D().SetHiddenState(TextHiddenState.Hidden);
            else if( item.IsText3D() )
            {
                item.AsText3D().SetHiddenState(TextHiddenState.Hidden);
                item.AsText3D().UpdateCollider();
            }
        }
    }

    private void HideNongameItems()
    {
        foreach (TextGameItem item in availableItems)
        {
            // Non-game means not picked and sharing no text with any pick, so duplicate labels of
            // a picked text stay visible as valid targets.
            if ( System.Array.IndexOf(gameItems, item) < 0 && ! IsStringInItems( item.text, gameItems ) )
            {
                if ( item.IsText2D() )
                    item.AsText2D().SetVisible(false, true);
                else if( item.IsText3D() )
                    item.AsText3D().SetVisible(false, true);

                // A hidden label cannot stay selected, so the selection is cleared on both the
                // game and the text manager.
                if (selectedItem == item)
                {
                    SetSelectedItem(null);
                    kService.textManager.ClearSelected();
                }
            }
        }
    }

    private void ShowNongameItems()
    {
        foreach (TextGameItem item in availableItems)
        {
            if ( System.Array.IndexOf(gameItems, item) < 0 && ! IsStringInItems( item.text, gameItems ) )
            {
                if ( item.IsText2D() )
                    item.AsText2D().SetVisible(true, true);
                else if( item.IsText3D() )
                    item.AsText3D().SetVisible(true, true);
            }
        }
    }

    private void ShowAvailableItems()
    {
        foreach (TextGameItem item in availableItems)
        {
            if ( item.IsText2D() )
                item.AsText2D().SetVisible(true, true);
            else if( item.IsText3D() )
                item.AsText3D().SetVisible(true, true);
        }
    }

    /// <summary>
    /// Matches by component reference; returns null for labels that are not in availableItems, and
    /// the click handlers then ignore them.
    /// </summary>
    private TextGameItem GetItem(kText2D text2D)
    {
        TextGameItem item = null;

        foreach (TextGameItem i in availableItems)
        {
            if ( i.IsText2D() && text2D == i.AsText2D() )
            {
                item = i;
                break;
            }
        }

        return item;
    }

    private TextGameItem GetItem(kText3D text3D)
    {
        TextGameItem item = null;

        foreach (TextGameItem i in availableItems)
        {
            if ( i.IsText3D() && text3D == i.AsText3D() )
            {
                item = i;
                break;
            }
        }

        return item;
    }

    private void ShowWindow()
    {
        kTextGameWindow win = kService.textGameWindow;

        // The window is cleared before adding the round's buttons, one per game item in pick
        // order.
        win.ResetWindow();

        for (int i = 0; i < gameItems.Length; i++)
        {
            win.AddButton( gameItems[i] );
        }

        win.SetEvaluation(false);
        // Passing the window's current mode back in reapplies it after the reset.
        win.SetMode(win.mode);

        // If the window is already enabled, OnEnable is called directly so it refreshes without a
        // new show.
        if (!win.enabled)
            win.Show();      
        else
            win.OnEnable ();
    }

    private void HideWindow(bool immediate)
    {
        if (immediate)
            kService.textGameWindow.HideImmediate();
        else
            kService.textGameWindow.Hide();
    }

    private void ShowScores()
    {
        kService.textGameWindow.SetScores(scoreCorrect, scoreWrong, currentQuestion, realMaxQuestion);
    }

    private int GetScoreEvaluation()
    {
        int result = 0;
        // Called only from DoCorrect after scoreCorrect has been increased, so the divisor is at
        // least 1. It gives questions as a percentage of attempts. Example: 6 questions with 6
        // correct and 2 wrong gives 75, which is over 71, so the result is 3; a perfect run gives
        // 100, which maps to 4.
        int playedGame = (int)Mathf.Round( realMaxQuestion * 1.0f / ( scoreCorrect + scoreWrong ) * 100 );

        if (playedGame > 83)
            result = 4;
        else if (playedGame > 71)
            result = 3;
        else if (playedGame > 62)
            result = 2;
        else if (playedGame > 55)
            result = 1;
        else
            result = 0;

        return result;
    }

    /// <summary>
    /// Checks a button selected after a label; unlike DoCheckItemWithButton, a mismatch here also
    /// marks the button as wrong.
    /// </summary>
    public virtual bool DoCheckButtonWithItem()
    {
        bool correct = false;

        if (isPlaying)
        {
            TextGameButton btn = kService.textGameWindow.GetSelectedButton();

            if (btn != null && selectedItem != null && ! selectedItem.done)
            {
                if ( kUtils.StringsEqual(btn.rawText, selectedItem.text, true) )
                {
                    // Marked done before any other changes, so later checks skip this item.
                    selectedItem.done = true;

                    if ( selectedItem.IsText2D() )
                    {
                        selectedItem.AsText2D().SetHiddenState(TextHiddenState.Visible);
                        selectedItem.AsText2D().SetSelectedState(TextSelectedState.Normal);
                    }
                    else if( selectedItem.IsText3D() )
                    {
                        selectedItem.AsText3D().SetHiddenState(TextHiddenState.Visible);
                        selectedItem.AsText3D().SetSelectedState(TextSelectedState.Normal);
                        selectedItem.AsText3D().UpdateCollider();
                    }

                    // Every label with the same text is revealed and completed, since they all
                    // answer the same button.
                    foreach (TextGameItem item in availableItems)
                    {
                        if ( kUtils.StringsEqual(item.text, selectedItem.text, true) )
                        {
                            if ( item.IsText2D() )
                                item.AsText2D().SetHiddenState(TextHiddenState.Visible);
                            else if( item.IsText3D() )
                            {
                                item.AsText3D().SetHiddenState(TextHiddenState.Visible);
                                item.AsText3D().UpdateCollider();
                            }

                            item.done = true;
                        }
                    }

                    // The button is unselected before it is removed from the window.
                    kService.textGameWindow.UnselectButton(btn);
                    kService.textGameWindow.RemoveButton(btn);

                    // Selection is cleared before DoCorrect, which may end the game and show the
                    // evaluation.
                    SetSelectedItem(null);

                    DoCorrect();

                    correct = true;
                }
                else
                {
                    // the game continues
                    // make item wrong
                    if ( selectedItem.IsText2D() )
                        selectedItem.AsText2D().SetSelectedState(TextSelectedState.Wrong);
                    else if( selectedItem.IsText3D() )
                        selectedItem.AsText3D().SetSelectedState(TextSelectedState.Wrong);

                    // and button
                    btn.SetState(TextGameButtonState.Wrong);

                    DoWrong();
                }
            }
        }

        return correct;
    }

    public virtual bool DoCheckItemWithButton()
    {
        bool correct = false;

        // Runs only when both a label and a button are selected; on a mismatch only the label is
        // marked wrong.
        if (isPlaying && selectedItem != null && kService.textGameWindow.HasSelectedButton())
        {
            TextGameButton btn = kService.textGameWindow.GetSelectedButton();

            if (btn != null && selectedItem != null && ! selectedItem.done)
            {
                if ( kUtils.StringsEqual(btn.rawText, selectedItem.text, true) )
                {
                    selectedItem.done = true;

                    if ( selectedItem.IsText2D() )
                    {
                        selectedItem.AsText2D().SetHiddenState(TextHiddenState.Visible);
                        selectedItem.AsText2D().SetSelectedState(TextSelectedState.Normal);
                    }
                    else if( selectedItem.IsText3D() )
                    {
                        selectedItem.AsText3D().SetHiddenState(TextHiddenState.Visible);
                        selectedItem.AsText3D().SetSelectedState(TextSelectedState.Normal);
                        selectedItem.AsText3D().UpdateCollider();
                    }

                    foreach (TextGameItem item in availableItems)
                    {
                        if ( kUtils.StringsEqual(item.text, selectedItem.text, true) )
                        {
                            if ( item.IsText2D() )
                                item.AsText2D().SetHiddenState(TextHiddenState.Visible);
                            else if( item.IsText3D() )
                            {
                                item.AsText3D().SetHiddenState(TextHiddenState.Visible);
                                item.AsText3D().UpdateCollider();
                            }

                            item.done = true;
                        }
                    }

                    kService.textGameWindow.UnselectButton(btn);
                    kService.textGameWindow.RemoveButton(btn);

                    SetSelectedItem(null);

                    DoCorrect();

                    correct = true;
                }
                else
                {
                    // the game continues
                    // make item wrong
                    if ( selectedItem.IsText2D() )
                        selectedItem.AsText2D().SetSelectedState(TextSelectedState.Wrong);
                    else if( selectedItem.IsText3D() )
                        selectedItem.AsText3D().SetSelectedState(TextSelectedState.Wrong);

                    DoWrong();
                }
            }
        }

        return correct;
    }

    public virtual void OnText2DClick( object[] @params )
    {
        if (isPlaying)
        {
            // params[0] is the clicked text and params[1] its TextRegion; only clicks in the Text
            // region are handled.
            kText2D text2D = @params[0] as kText2D;
            TextRegion region = (TextRegion)@params[1];

            TextGameItem item = GetItem(text2D);

            if (item != null && region == TextRegion.Text)
            {
                // Clicking a Disabled label clears both the button and the label selection instead
                // of selecting it.
                if ( text2D.GetSelectedState() != TextSelectedState.Disabled )
                {
                    SetSelectedItem(item);

                    // if we selected a button as wel
                    if ( kService.textGameWindow.HasSelectedButton() )
                        DoCheckItemWithButton();
                }
                else
                {
                    kService.textGameWindow.UnselectButton();
                    SetSelectedItem(null);
                }
            }
        }
    }

    public virtual void OnText3DClick( object[] @params )
    {
        if (isPlaying)
        {
            kText3D text3D = @params[0] as kText3D;
            TextRegion region = (TextRegion)@params[1];

            TextGameItem item = GetItem(text3D);

            if (item != null && region == TextRegion.Text)
            {
                if ( text3D.GetSelectedState() != TextSelectedState.Disabled )
                {
                    SetSelectedItem(item);

                    // if we selected a button as wel
                    if ( kService.textGameWindow.HasSelectedButton() )
                        DoCheckItemWithButton();
                }
                else
                {
                    kService.textGameWindow.UnselectButton();
                    SetSelectedItem(null);
                }
            }
        }
    }

    public override void Main()
    {
    }
}
