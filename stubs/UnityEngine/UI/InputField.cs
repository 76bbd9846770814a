// Stand-in for UnityEngine.UI.InputField (Unity engine, not available here): keeps its text; a test types by setting text. Focus follows Select/ActivateInputField.
namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		public enum ContentType { Standard, Autocorrected, Password, Pin, Custom }
		public enum InputType { Standard, AutoCorrect, Password }

		string textField = string.Empty;
		ContentType contentTypeField = ContentType.Standard;
		InputType inputTypeField = InputType.Standard;

		public string text { get { return textField; } set { textField = value ?? string.Empty; } }

		// As in Unity: a content type sets the matching input type, and setting the input type makes the content type Custom.
		public ContentType contentType
		{
			get { return contentTypeField; }
			set
			{
				if (contentTypeField == value) return;
				contentTypeField = value;
				switch (value)
				{
					case ContentType.Custom: break;
					case ContentType.Autocorrected: inputTypeField = InputType.AutoCorrect; break;
					case ContentType.Password:
					case ContentType.Pin: inputTypeField = InputType.Password; break;
					default: inputTypeField = InputType.Standard; break;
				}
			}
		}
		public InputType inputType
		{
			get { return inputTypeField; }
			set
			{
				if (inputTypeField == value) return;
				inputTypeField = value;
				contentTypeField = ContentType.Custom;
			}
		}

		public bool isFocused { get { return selected == this && isActiveAndEnabled; } }

		public void ActivateInputField()
		{
			if (isActiveAndEnabled && interactable) Select();
		}

		// There is no caret to move.
		public void MoveTextEnd(bool shift) { }

		internal override void OnDisabled()
		{
			base.OnDisabled();
			if (selected == this) selected = null;
		}
	}
}
