using UnityEngine;

/**
* kTestMode: the test mode of the running scene (k.testMode, on while enabled); it keeps the version notes of the parts of the scene.
*/
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/TestMode")]
public class kTestMode : kAsset
{
	[System.Serializable]
	public class VersionNoteStruct
	{
		public Object owner;
		public string id;
		public string note;
	}

	public VersionNoteStruct[] versionNotes = new VersionNoteStruct[0];


	// AddVersionNote: the note of that id replaces an earlier one
	public virtual void AddVersionNote(Object _owner, string _id, string _note)
	{
		foreach (VersionNoteStruct versionNote in versionNotes)
			if (versionNote.id == _id)
			{
				versionNote.owner = _owner;
				versionNote.note = _note;
				return;
			}

		VersionNoteStruct newNote = new VersionNoteStruct();
		newNote.owner = _owner;
		newNote.id = _id;
		newNote.note = _note;

		System.Array.Resize(ref versionNotes, versionNotes.Length + 1);
		versionNotes[versionNotes.Length - 1] = newNote;
	}
}
