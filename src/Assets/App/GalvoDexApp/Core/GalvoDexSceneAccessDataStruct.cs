/// <summary>
/// Serializable holder for one scene-access answer: validity flags, the access reason, remaining
/// limit, reset date, shop address and user name.
/// </summary>
[System.Serializable]
public class GalvoDexSceneAccessDataStruct {
    public bool valid;
    public bool showDialog;
    public bool accessValid;
    public string accessReason;
    public int limitRemaining;
    public string limitResetDate;
    public string shopUrl;
    public string username;

    /// <summary>
    /// String fields start empty rather than null, and only the shop address gets a default.
    /// </summary>
    public GalvoDexSceneAccessDataStruct() {
        accessReason = string.Empty;
        limitResetDate = string.Empty;
        shopUrl = "http://www.store.example/shop.php?cmd=software_details&type=galvodex";
        username = string.Empty;
    }
}
