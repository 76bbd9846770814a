/**
* Font-size group of translated app texts: the texts of one group share the smallest size that fits (None: sized alone).
*/
public enum TextGroup { None, Category }
