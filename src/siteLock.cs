using System;
using UnityEngine;

[Serializable]
public class siteLock : MonoBehaviour
{
    public String[] sites;
    public String[] domains;

    public GameObject urlText;

    void Start()
    {

    }

    /// <summary>
    /// Hosts with more than two dot-separated labels are cut to the last two, so a.b.example.com
    /// gives example.com; shorter hosts are returned whole.
    /// </summary>
    public String getDomain(String _url)
    {
        if (_url == string.Empty) return string.Empty;

        String[] urlPart = _url.Split('/');
        String[] domainPart = urlPart[2].Split('.');

        String res = null;

        if (domainPart.Length > 2)
        {
            res = domainPart[domainPart.Length - 2] + "." + domainPart[domainPart.Length - 1];
        }
        else
        {
            res = urlPart[2];
        }

        return (res);
    }

    public String getDocDomain(String _url)
    {
        if (_url == string.Empty) return string.Empty;

        String[] urlPart = _url.Split('/');
        return urlPart[2];
    }
}
