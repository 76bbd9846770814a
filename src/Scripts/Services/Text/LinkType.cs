/**
* What a text's link opens: a related 3D scene or a web page.
*/
public enum LinkType { Scene3D, WebPage }
