/**
* What a download is read as, by its file extension.
*/
public enum WWWType { Text, Image, Movie, Audio, Raw, Bundle }
