/**
* The loading state of an external texture (None: ask the image loader for it).
*/
public enum ExternalTextureLoadingState { None }
