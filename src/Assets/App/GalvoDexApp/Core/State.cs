/*
 * Serializable snapshot of the UI state that GalvoDexAppState refreshes and saves: whether a
 * category is selected and which one, the search flag and text, and the active view. Both
 * constructors first set the defaults "ALL" and an empty search, then overwrite them straight away
 * from their input, so the stored values always come from the arguments or the other State.
 */
using System;
using UnityEngine;


[System.Serializable]
public class State
{
    public bool isCategorySelected;
    public string activeCategory;
    public bool isSearchActive;
    public string activeSearch;
    public ViewType activeView;


    public State(bool iCS, string aC, bool iSA, string aS, ViewType aV)
    {
        activeCategory = "ALL";
        activeSearch = string.Empty;

        isCategorySelected = iCS;
        activeCategory = aC;
        isSearchActive = iSA;
        activeSearch = aS;
        activeView = aV;
    }

    public State(State otherState)
    {
        activeCategory = "ALL";
        activeSearch = string.Empty;

        isCategorySelected = otherState.isCategorySelected;
        activeCategory = otherState.activeCategory;
        isSearchActive = otherState.isSearchActive;
        activeSearch = otherState.activeSearch;
        activeView = otherState.activeView;
    }




}
