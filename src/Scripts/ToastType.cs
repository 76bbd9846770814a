/**
* Body shape of a toast message.
*/
public enum ToastType { rounded, elipsis }
