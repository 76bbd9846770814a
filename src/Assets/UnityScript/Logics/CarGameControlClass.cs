using System;

/**
* Inspector commands of the pit-stop game: reset, play, stop and end it.
*/
[Serializable]
public class CarGameControlClass
{
	public bool reset = false;
	public bool play = false;
	public bool stop = false;
	public bool end = false;
}
