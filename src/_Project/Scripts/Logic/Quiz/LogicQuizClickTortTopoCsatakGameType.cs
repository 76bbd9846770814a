/**
* A map click logic either shows the info of the clicked part or asks questions about the parts.
*/
public enum LogicQuizClickTortTopoCsatakGameType { Info, Game }
