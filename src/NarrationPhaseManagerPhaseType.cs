/**
* How a narration phase is placed in the narration.
*/
public enum NarrationPhaseManagerPhaseType { Stretch, Begin, End }
