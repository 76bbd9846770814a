/**
* Who reports a setting to the control: the part that already holds the new value (Value), or a settings control that asks for it (Setting).
*/
public enum SenderType { Value, Setting }
