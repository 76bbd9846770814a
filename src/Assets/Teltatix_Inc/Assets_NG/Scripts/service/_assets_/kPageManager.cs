using UnityEngine;

/**
* kPageManager: the page manager behind k.pageManager; it keeps the page that is shown (one at a time).
*/
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/PageManager")]
public class kPageManager : kAsset
{
	private kPage currentPage;


	public virtual kPage GetCurrentPage()
	{
		return currentPage;
	}


	// ShowPage: the page slides in; a page shown before goes at once
	public virtual void ShowPage(kPage _page)
	{
		if (currentPage && currentPage != _page)
			currentPage.HideImmediate();
		currentPage = _page;
		StartCoroutine(currentPage.Show());
	}

	// HidePage: the page shown slides out
	public virtual void HidePage()
	{
		if (currentPage)
			currentPage.Hide();
		currentPage = null;
	}


	public virtual bool IsMouseOverAnyPage()
	{
		return currentPage && currentPage.IsMouseOver();
	}

	public virtual bool IsTouchOverAnyPage()
	{
		return currentPage && currentPage.IsTouchOver();
	}
}
