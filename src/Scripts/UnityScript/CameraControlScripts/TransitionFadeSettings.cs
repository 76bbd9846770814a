/**
* Settings of a transition's fading that are not the fading itself (none are used yet: the fading struct holds method and speed).
*/
[System.Serializable]
public class TransitionFadeSettings
{
}
