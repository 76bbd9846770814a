/*
 * Serializable record of one login: the credentials, the token and JSON from the login response,
 * and the subscription details. The copy constructor copies all eight fields from another
 * instance. Clear blanks the credentials, token and expiration text and sets the subscription type
 * back to authenticating. It leaves loginJSON, the license flag and the expiration date as they
 * were.
 */
using System;
using UnityEngine;
using LitJson;

[System.Serializable]
public class GalvodexLoginInfo {

    public JsonData loginJSON;
    public string loginToken;
    public string username;
    public string password;
    public SubscriptionType subscriptionType;

    public string subscriptionExpirationDateText;
    public DateTime subscriptionExpirationDate;
    public bool isLicenseAccepted;

    public GalvodexLoginInfo(string u, string p) {
        subscriptionType = SubscriptionType.authenticating;
        subscriptionExpirationDateText = string.Empty;
        username = u;
        password = p;
        subscriptionType = SubscriptionType.authenticating;
    }

    /// <summary>
    /// The source instance must not be null. loginJSON is shared by reference, so both objects
    /// point at the same JsonData.
    /// </summary>
    public GalvodexLoginInfo (GalvodexLoginInfo m) {

        subscriptionType = SubscriptionType.authenticating;
        subscriptionExpirationDateText = string.Empty;
        loginJSON = m.loginJSON;
        username = m.username;
        password = m.password;
        subscriptionType = m.subscriptionType;
        loginToken = m.loginToken;
        isLicenseAccepted = m.isLicenseAccepted;
        subscriptionExpirationDate = m.subscriptionExpirationDate;
        subscriptionExpirationDateText = m.subscriptionExpirationDateText;

    }


    public virtual void Clear () {

        username = string.Empty;
        password = string.Empty;
        subscriptionType = SubscriptionType.authenticating;
        subscriptionExpirationDateText = string.Empty;
        loginToken = string.Empty;
    }
}
