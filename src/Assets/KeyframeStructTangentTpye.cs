/**
* How a KeyframeStruct's curve leaves or enters the key: held (Constant) or straight to the next key (Linear).
*/
public enum KeyframeStructTangentTpye { Constant, Linear }
