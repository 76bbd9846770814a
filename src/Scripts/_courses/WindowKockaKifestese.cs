using System;
using UnityEngine;

/**
* WindowKockaKifestese: the quiz window of the painting quiz, with a palette: the brush colour is the one picked (colorIndex).
*/
[Serializable]
public class WindowKockaKifestese : WindowQuiz
{
	public WindowKockaKifesteseBrushColor[] brushColors = new WindowKockaKifesteseBrushColor[0];
	public int colorIndex = 0;


	public virtual void SetWindowTitle(string _title)
	{
		title = _title;
	}

	// Content: the question and the answers, then the palette in a row at the bottom
	protected override void Content(Rect rect, bool isRTL, Event @event)
	{
		base.Content(rect, isRTL, @event);

		GUIStyle buttonStyle = GUI.skin.button;
		float size = buttonStyle.CalcSize(new GUIContent("W")).y;
		float x = rect.x + GUI.skin.window.padding.left;
		Color color = GUI.color;
		for (int i = 0; i < brushColors.Length; i++)
		{
			GUI.color = new Color(brushColors[i].color.r, brushColors[i].color.g, brushColors[i].color.b, color.a);
			if (GUI.Button(new Rect(x, rect.y + rect.height - size, size * (i == colorIndex ? 1.5f : 1), size), brushColors[i].name, buttonStyle))
				colorIndex = i;
			x += size * (i == colorIndex ? 1.5f : 1) + buttonStyle.margin.horizontal;
		}
		GUI.color = color;
	}
}
