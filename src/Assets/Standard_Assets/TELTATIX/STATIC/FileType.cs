/**
* The kind of content an external file holds.
*/
public enum FileType { None, Raw, Text, Texture, Audio }
