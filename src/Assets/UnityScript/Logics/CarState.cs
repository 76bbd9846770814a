/**
* The car's phase in the pit stop: not in yet, in and down, lifted, put down ready, driving out.
*/
public enum CarState { Zero, Down, Up, Ready, Go }
