/**
* Where the project data is read from: downloaded files (External) or files packed into the scene (Internal).
*/
public enum DataAccessMode { External, Internal }
