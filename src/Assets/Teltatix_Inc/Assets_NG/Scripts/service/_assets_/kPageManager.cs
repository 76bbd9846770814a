using UnityEngine;

/**
* kPageManager: the page manager behind k.pageManager; it keeps the page that is shown.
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


	public virtual void ShowPage(kPage _page)
	{
		currentPage = _page;
		currentPage.enabled = true;
	}


	public virtual void HidePage()
	{
		if (currentPage)
			currentPage.enabled = false;
		currentPage = null;
	}
}
