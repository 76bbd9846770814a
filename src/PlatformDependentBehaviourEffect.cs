/**
* What PlatformDependentBehaviour does with its behaviours and objects on a listed platform.
*/
public enum PlatformDependentBehaviourEffect { enable, disable, destroy }
