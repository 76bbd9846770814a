/**
* How the scene's service talks to ValdatroBook.
*/
public enum ValdatroBookCommunicationMode { InternalService }
