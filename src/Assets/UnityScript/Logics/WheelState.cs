/**
* A wheel's change: untouched, unscrewed, old wheel off, new wheel on, screwed on.
*/
public enum WheelState { Zero, LeCsavaroz, LeVesz, FelTesz, FelCsavaroz }
