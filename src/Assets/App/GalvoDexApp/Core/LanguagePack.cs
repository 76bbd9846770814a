/*
 * Serializable data holders for localisation: LanguageItem pairs a translation id with its text,
 * and SupportedLanguage carries only a language id.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LanguageItem {
    public string translationId;
    public string translationValue;

    public LanguageItem(string id, string value) {
        this.translationId = id;
        this.translationValue = value;
    }

}
[System.Serializable]
public class SupportedLanguage {

    public string id;

    public SupportedLanguage() {

    }
}
