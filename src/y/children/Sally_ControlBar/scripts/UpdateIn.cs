/**
* The frame message that a component does its work in.
*/
public enum UpdateIn { Update, LateUpdate }
