/**
* The fading state of BattleTitle.
*/
public enum BattleTitleFadeState { None, FadingIn, FadingOut }
