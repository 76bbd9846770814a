/**
* The kinds of external audio.
*/
public enum ExternalAudioType { Audio }
