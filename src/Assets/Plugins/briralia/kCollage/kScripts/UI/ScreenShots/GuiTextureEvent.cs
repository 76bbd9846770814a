/**
* The GUITexture mouse event passed with the OnGuiTextureEvent message.
*/
public enum GuiTextureEvent { OnMouseUpAsButton }
