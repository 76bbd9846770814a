/**
* A jack lever's phase: away, put under the car, lifting, letting down.
*/
public enum LeverState { Off, On, Up, Down }
