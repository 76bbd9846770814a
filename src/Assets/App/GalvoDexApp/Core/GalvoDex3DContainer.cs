/*
 * Holds catalogue entries for 3D scenes and serializable stacks of them. The GalvoDex3DContainer
 * constructor derives the preview folder from the scene folder. It then builds three image URLs
 * from the base address returned by the scene's GalvoDexFreeViewManager, adding the session id
 * twice as query parameters. The Sprite, button and feature flag fields are left for other code to
 * fill. GalvoDex3DContainerStack only wraps an array of such entries and starts with an empty one.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GalvoDex3DContainerStack {

    public GalvoDex3DContainer[] containers;




    /// <summary>
    /// Starts with an empty array rather than null, so callers can read Length without a null
    /// check.
    /// </summary>
    public GalvoDex3DContainerStack() {
        this.containers = new GalvoDex3DContainer[0];
    }

    /// <summary>
    /// Keeps the given array reference itself, so later changes to that array show through here; a
    /// null argument is stored as null.
    /// </summary>
    public GalvoDex3DContainerStack(GalvoDex3DContainer[] c) {
        this.containers = c;
    }


}
[System.Serializable]
public class GalvoDex3DContainer {

    public string title;
    public string description;
    public string extraItemName;
    public string lexikonID;
    public string iconImageUrl;
    public string smallImageUrl;
    public string fullImageUrl;
    public Sprite iconImage;
    public Sprite smallImage;
    public Sprite fullImage;
    public GameObject button;
    public bool accessible;
    public bool isFree;
    public string sceneId;
    public CatType category;
    public string categoryInString;
    public string categoryPath;
    public bool animations;
    public bool narration;
    public bool animAndNar;
    public bool vr;
    public bool exercise;
    public bool walk;
    public bool game;

    public Sprite[] coruselImages;
    public string[] screenshotTitleArray;

    public string sceneFolder;
    public string screenshotFolder;


    public GalvoDex3DContainer(string _extraItemName, string _title, string _description, bool _accessible, bool _isFree, string _sceneFolder, string _lexikonId) {
        this.extraItemName = _extraItemName;
        this.sceneFolder = _sceneFolder;
        this.screenshotFolder = _sceneFolder + "/preview";
        this.screenshotTitleArray = new string[3];
        this.coruselImages = new Sprite[0];
        this.title = _title;
        this.description = _description;
        this.lexikonID = _lexikonId;

        // A GalvoDexFreeViewManager must exist in the loaded scene; if FindObjectOfType finds
        // none, reading sessionId throws a NullReferenceException.
        GalvoDexFreeViewManager freeViewManager = UnityEngine.Object.FindObjectOfType<GalvoDexFreeViewManager>();
        string mSESSION_ID = freeViewManager.sessionId;
        iconImageUrl = freeViewManager.CreateUrl() + sceneFolder + "/110.jpg" + "?SID=" + mSESSION_ID + "&PHPSESSID=" + mSESSION_ID;

        // Unlike the icon and full image, the small image is keyed by lexikonID under /thumbnail/
        // rather than by the scene folder.
        smallImageUrl = freeViewManager.CreateUrl() + "/thumbnail/" + lexikonID + "_wide_normal.jpg" + "?SID=" + mSESSION_ID + "&PHPSESSID=" + mSESSION_ID;
        fullImageUrl = freeViewManager.CreateUrl() + sceneFolder + "/960.jpg" + "?SID=" + mSESSION_ID + "&PHPSESSID=" + mSESSION_ID;
        this.accessible = _accessible;
        this.isFree = _isFree;

    }

}
