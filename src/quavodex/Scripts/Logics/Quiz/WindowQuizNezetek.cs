using System;
using UnityEngine;

/**
* WindowQuizNezetek: the quiz window of the views quiz: the picture of the question above the question.
*/
[Serializable]
public class WindowQuizNezetek : WindowQuiz
{
	[HideInInspector] public Texture2D image;


	public virtual void SetImage(Texture2D _image)
	{
		image = _image;
	}

	protected override void Content(Rect rect, bool isRTL, Event @event)
	{
		float height = 0;
		if (image)
		{
			height = Mathf.Min(rect.height / 2, (rect.width - GUI.skin.window.padding.horizontal) * image.height / image.width);
			GUI.DrawTexture(new Rect(rect.x + GUI.skin.window.padding.left, rect.y, rect.width - GUI.skin.window.padding.horizontal, height), image, ScaleMode.ScaleToFit);
		}
		base.Content(new Rect(rect.x, rect.y + height, rect.width, rect.height - height), isRTL, @event);
	}
}
