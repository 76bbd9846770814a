/**
* A subject category of the scene list: the list filters (ALL, NEW, FAV, REC, SUG) and every category prefix the server sends (category "KEM/..." → KEM).
*/
public enum CatType { None, ALL, NEW, FOL, KEM, BIO, MAT, FIZ, TCH, TOR, VIZ, FAV, REC, SUG, MOZ, TER }
