/*
 * Restricts where the player keeps running normally. URLCheck takes the host part of a URL and
 * compares it exactly against a list of IP addresses, and label by label against a list of domain
 * suffixes. If neither matches, and the development run mode and kGlobals.mozabook are both off,
 * it schedules a contact dialog and starts repeatedly setting a low random frame rate. SiteCheck
 * is separate: it has the hosting page's JavaScript test document.domain against a regular
 * expression and, on failure, navigate to the report address with the Base64 page URL appended.
 */
using UnityEngine;
using System.Text;

[System.Serializable]
public class kSiteLock : kAsset
{
    private bool lockenabled = true;
    /// <summary>
    /// Each entry matches its own host and any host that ends with all of its dot-separated labels,
    /// as traced in URLCheck.
    /// </summary>
    private string[] domains = new string[] {
        "portal.partner.example",
        "portal.example",
        "portal-eu.example",
    };
    private string[] ipaddresses = new string[] {
        "192.168.50.252"
    };
    private string reportURL = "http://report.example";
    /// <summary>
    /// Set to true by URLCheck when the check fails; nothing here sets it back to false.
    /// </summary>
    public bool hijacked = false;
    [HideInInspector]
    public Material hijackedMaterial;

    private string regular_expression;

    public override void Awake()
    {
        hijackedMaterial = new Material(Shader.Find("Hidden/QUANOVEX/Hijacked"));
    }

    public virtual void GenerateRandomFrameRate()
    {
        // The float is truncated by the int casts below, so the frame rate ends up at 4 to 7, or 8
        // only if the upper bound itself is drawn.
        float r = Random.Range(4f, 8f);

        kGlobals.frameRate = (int)r;
        Application.targetFrameRate = (int)r;
    }

    public virtual void URLCheck(string _url)
    {
        int i;
        int j;
        bool domainEquals = false;
        bool runmodedev = false;

        _url = kUtils.RemoveProtocol(_url);

        // After RemoveProtocol, element 0 of this split is treated as the host for both the IP and
        // the domain comparisons.
        string[] urlParts = _url.Split('/');

        for (i = 0; i < ipaddresses.Length; i++)
            if ( kUtils.StringsEqual( ipaddresses[i], urlParts[0] ) )
                domainEquals = true;

        if (!domainEquals)
        {
            for (i = 0; i < domains.Length; i++)
            {
                string[] parts1 = domains[i].Split('.');
                // Labels are compared from the right, so a domain with more labels than the host
                // can never match and is skipped.
                string[] parts2 = urlParts[0].Split('.');

                if ( parts1.Length > parts2.Length )
                {
                    continue;
                }

                // The loop stops at the first differing label; index j stays in range because
                // parts1 is no longer than parts2. Example: "portal.example" against host
                // "a.portal.example" matches "example", then "portal", reaches j == 2 and matches,
                // while "evilportal.example" fails at j == 2.
                for (j = 1; kUtils.StringsEqual( parts1[ parts1.Length - j ], parts2[ parts2.Length - j ] ); j++)
                {
                    if ( parts1.Length == j )
                    {
                        domainEquals = true;
                        break;
                    }
                }
            }
        }

        if (RenderPlayer.renderPlayer.IsInModeGroup(RenderPlayerModeGroups.Development))
            runmodedev = true;

        if (!kGlobals.mozabook)
        {
            if (!domainEquals && !runmodedev)
            {
                // Clears every pending Invoke on this component first, so a repeated failing check
                // does not stack extra dialogs or frame-rate timers.
                CancelInvoke();

                Invoke("ShowContactDialog", 10);
                // First runs after 5 to 7 seconds, then every 3 seconds, picking a new rate each
                // time.
                InvokeRepeating("GenerateRandomFrameRate", Random.Range(5f, 7f), 3);

                hijacked = true;
            }
        }
    }

    public virtual void ShowContactDialog()
    {
        k.windowDialogManager.ShowUnknownErrorContactDialog();
    }

    public virtual void SiteCheck()
    {
        // regular_expression is placed inside the single quotes of a JavaScript RegExp
        // constructor, and the redirect target is reportURL + "/url/" + the Base64 page URL.
        Application.ExternalEval(
            "if(!(new RegExp('" +
                regular_expression +
            "')).test(document.domain)) { document.location='" +
                reportURL +
                "/url/" +
                Base64EncodeURL() +
            "'; }"
        );
    }

    public virtual string Base64EncodeURL()
    {
        // Uses the full page URL from Application.absoluteURL, not the argument given to URLCheck,
        // encoded as UTF-8 and then standard Base64.
        byte[] bytes = Encoding.UTF8.GetBytes( Application.absoluteURL );

        return System.Convert.ToBase64String(bytes);
    }
}
