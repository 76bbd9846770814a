/**
* The state of the quiz window's button: waiting for the answer, going on to the next question, or the evaluation.
*/
public enum QuizButtonState { Waiting, Next, Evaluate }
