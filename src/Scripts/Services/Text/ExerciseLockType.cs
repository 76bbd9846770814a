/**
* What locks the exercise control.
*/
public enum ExerciseLockType { Text }
