using System;

/**
* Editor command of the letter finder: set up the letters from the scene (also when it awakes).
*/
[Serializable]
public class BetuKeresoEditorClass
{
	public bool update = false;
}
