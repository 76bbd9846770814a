/**
* The quality levels a platform entry of PlatformDependentBehaviour applies to (all: any level; low 1, medium 3, high 5).
*/
public enum PlatformDependentBehaviourQuality { all, low, medium, high, mediumAndLow, mediumAndHigh }
