/**
* The performance levels, from the lowest.
*/
public enum PerformanceLevel { Low, Medium, High }
