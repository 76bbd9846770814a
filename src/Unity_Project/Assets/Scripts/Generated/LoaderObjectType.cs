/**
* The loader prefabs (the name goes into the prefab's Resources path).
*/
public enum LoaderObjectType { Default, Flat }
