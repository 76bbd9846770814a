/**
* The kinds of project config files.
*/
public enum ConfigType { NarrationPhaseManager }
