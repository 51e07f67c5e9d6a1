/*
 * Takes the host as the third '/'-separated part of a URL; getDocDomain reads the page URL from
 * Application.absoluteURL.
 */
using UnityEngine;


public class siteLockScript : MonoBehaviour
{

    public string[] sites;
    public string[] domains;
    public GameObject urlText;
    public string exe;

    void Start()
    {

    }

    public string getDomain(string _url)
    {
        if (_url == string.Empty) return string.Empty;

        string[] urlPart = _url.Split(new char[] { '/' });
        string[] domainPart = urlPart[2].Split(new char[] { '.'});

        string res = null;

        if (domainPart.Length > 2)
        {
           if (domainPart[0] == "www") res = domainPart[domainPart.Length-2] + "." + domainPart[domainPart.Length-1];
           else res = urlPart[2];
        }
		else
		{
			res = urlPart[2];
		}

        return res;
    }


    public string getDocDomain()
    {
        string _url = Application.absoluteURL;
        if (_url == string.Empty) return string.Empty;

        string[] urlPart = _url.Split(new char[] { '/' });
        return urlPart[2];
    }
}
