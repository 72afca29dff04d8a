using System.Collections.Generic;

/// <summary>
/// Ad ids for the multiple native interstitial ads, one entry per ad slot.
/// </summary>
[System.Serializable]
public class AD_Data
{
    public List<AD_Entry> m_Data;
}

[System.Serializable]
public class AD_Entry
{
    public string[] ADID;
    public string OPENID;
}
