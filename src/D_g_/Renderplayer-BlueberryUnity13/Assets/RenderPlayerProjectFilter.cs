using UnityEngine;

/**
* RenderPlayerProjectFilter: the filter of the development project browser (RenderPlayer.projectFilter).
* The entries whose name does not hold the filter text are left out of the list.
*/
[System.Serializable]
public class RenderPlayerProjectFilter : MonoBehaviour {

	public string filter = string.Empty;

	public virtual void Awake() {
		RenderPlayer.projectFilter = this;
	}

	public virtual void SetProjectFilter(string filter) {
		this.filter = filter;
		UpdateFilter(true);
	}

	// ProjectFilterGUI: the filter's text field above the list
	public virtual void ProjectFilterGUI(float leftW, float rowH) {
		string newFilter = GUI.TextField(new Rect(0, rowH * 2, leftW * 0.7f, rowH), filter);
		if(newFilter != filter) {
			filter = newFilter;
			UpdateFilter(true);
		}
	}

	// UpdateFilter: the list's entries are filtered again (resetScroll: the list goes back to its top)
	public virtual void UpdateFilter(bool resetScroll) {
		LoaderMenuItem[] menuList = RenderPlayer.devGUI.menuList;
		for (int i = 0; i < menuList.Length; i++)
			menuList[i].isFiltered = filter != string.Empty && menuList[i].menuText.ToLower().IndexOf(filter.ToLower()) < 0 && menuList[i].translation.ToLower().IndexOf(filter.ToLower()) < 0;
		if(resetScroll)
			RenderPlayer.devGUI.SetProjectScrollPosition(Vector2.zero);
	}
}
