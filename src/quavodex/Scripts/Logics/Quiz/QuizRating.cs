/**
* The rating of the answer to the current question: pending until it is answered.
*/
public enum QuizRating { Pending, Right, Wrong }
