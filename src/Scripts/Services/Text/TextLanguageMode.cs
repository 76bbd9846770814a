/**
* Which language a text shows: the primary language or the secondary (dictionary) one.
*/
public enum TextLanguageMode { Primary, Secondary }
