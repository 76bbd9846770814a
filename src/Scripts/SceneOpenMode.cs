/**
* How a scene is being opened: directly, as a related scene, the 3D menu itself, or from the 3D menu.
*/
public enum SceneOpenMode { Default, Related, Menu3D, FromMenu3D }
