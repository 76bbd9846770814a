/**
* Which thumbnail of a scene to download: the icon, the small (wide) or the full image.
*/
public enum ImageType { icon, small, full }
