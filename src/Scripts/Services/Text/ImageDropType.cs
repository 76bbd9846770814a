/**
* What a screenshot is taken for: the plain screen, a text or quiz exercise, a hint, an info page.
*/
public enum ImageDropType { Screenshot, Text, Quiz, Hint, Info }
