/**
* The steps of the project data loading, in the order they follow each other.
*/
public enum DataLoadingState { None, Service, DbinitLang, DataXML, Testing, Done, Error, Timeout }
