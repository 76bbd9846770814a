/**
* The format of a text's data source.
*/
public enum DataType { Json, XML }
