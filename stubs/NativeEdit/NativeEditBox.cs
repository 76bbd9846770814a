// Stand-in for the NativeEdit plug-in's NativeEditBox (not available here): no native text box exists, so the InputField on the same object holds what is typed.
using UnityEngine;
using UnityEngine.UI;

namespace NativeEdit
{
	public class NativeEditBox : MonoBehaviour
	{
		public string placeholder { get; set; }

		// Nothing is shown here.
		public void SetVisible(bool visible) { }

		// Focusing the native box focuses the InputField that it stands over.
		public void SetFocus(bool focus)
		{
			InputField field = GetComponent<InputField>();
			if (field == null) return;
			if (focus) field.ActivateInputField();
			else if (Selectable.selected == field) Selectable.selected = null;
		}

		// The native text is the InputField's own text here: there is nothing to copy.
		public void SetInputTextFromNative() { }

		// The native box would take the InputField's content type again; there is none.
		public void RefreshContentType() { }

		public virtual void OnDisable() { }
	}
}
