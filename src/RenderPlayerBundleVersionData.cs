/*
 * Describes a render player bundle's version stamp, reads it from JSON or from an older two-line
 * text form, and writes it back as JSON. Parsing picks the format with a substring check, then
 * goes through LitJson or the numeric constructor, and only a real time stamp replaces the
 * placeholder version strings.
 */
using UnityEngine;
using System;
using System.Linq;

[Serializable]
public class RenderPlayerBundleVersionData
{
    public int      version;
    public uint     crc;
    public DateTime timeStamp;

    public string   mainAssetVersion;
    public string   unityEditorVersion;

    bool isJson = false;

    public RenderPlayerBundleVersionData()
    {
        Init();
    }


    public RenderPlayerBundleVersionData(int version, uint crc)
    {
        Init();
        Init(version, crc, DateTime.MinValue);
    }


    public RenderPlayerBundleVersionData(int version, uint crc, DateTime timeStamp)
    {
        Init();
        Init(version, crc, timeStamp);
    }


    private void Init()
    {
        mainAssetVersion   = "Not available";
        unityEditorVersion = "Not available";
    }


    private void Init(int version, uint crc, DateTime timeStamp)
    {
        this.version   = version;
        this.crc       = crc;
        this.timeStamp = timeStamp;

        // DateTime.MinValue marks an entry with no known creation time, as built from the two-line
        // form, so its asset and editor version strings keep the placeholder.
        if (timeStamp != DateTime.MinValue)
        {
            mainAssetVersion   = kService.ASSETS_VERSION;
            unityEditorVersion = Application.unityVersion;
        }
    }


    /// <summary>
    /// This only checks that both braces and every expected key name occur somewhere in the text,
    /// not that the text is valid JSON; a null argument throws.
    /// </summary>
    public static bool IsParseable(string json)
    {
        bool isParseable = json.Contains("{");
        if (isParseable) isParseable = json.Contains("}");
        if (isParseable) isParseable = json.Contains("version");
        if (isParseable) isParseable = json.Contains("crc");
        if (isParseable) isParseable = json.Contains("timeStamp");
        if (isParseable) isParseable = json.Contains("mainAssetVersion");
        if (isParseable) isParseable = json.Contains("unityEditorVersion");

        return (isParseable);
    }


    public virtual string ToJson()
    {
        return(LitJson.JsonMapper.ToJson(this));
    }


    public static RenderPlayerBundleVersionData ParseRenderPlayerBundleVersionData(string bundleVersionText)
    {
        RenderPlayerBundleVersionData bundleVersion;
        string[] lines;
        int bundleVersionVersion;
        uint bundleVersionCRC;

        try
        {
            bundleVersion = null;

            if (IsParseable(bundleVersionText))
            {
                bundleVersion        = LitJson.JsonMapper.ToObject<RenderPlayerBundleVersionData>(bundleVersionText);
                bundleVersion.isJson = true;

                return bundleVersion;
            }

            // In the older form the version is on the first line and the CRC on the second;
            // carriage returns are removed to handle CRLF files, so "7\r\n12345" gives version 7
            // and crc 12345.
            lines                 = bundleVersionText.Replace("\r", string.Empty).Split("\n"[0]);
            bundleVersionVersion  = int.Parse(lines[0]);
            bundleVersionCRC      = uint.Parse(lines[1]);

            return (new RenderPlayerBundleVersionData(bundleVersionVersion, bundleVersionCRC));
        }
        catch (Exception)
        {
            return (null);
        }
    }


    public static bool IsBadBundleVersion(RenderPlayerBundleVersionData cached, RenderPlayerBundleVersionData loaded)
    {
        if (cached != null && loaded != null &&
            cached.version >= loaded.version &&
            loaded.IsJson() && cached.timeStamp < loaded.timeStamp) Debug.Log("FIGYELEM!: Rossz bundle verzió fájl valami el lett kavarva a verziókkal!\nCached:" + cached.ToJson() + "\nLoaded:" + loaded.ToJson());

        return (false);
    }

    public virtual bool IsJson()
    {
        return isJson;
    }
}
