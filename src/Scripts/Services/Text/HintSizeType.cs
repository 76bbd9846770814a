/**
* Where the hint popup fits beside its text: below or above, whole or cut to the free space.
*/
public enum HintSizeType { LowerNormal, UpperNormal, LowerMinimized, UpperMinimized }
