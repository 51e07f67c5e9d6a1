using UnityEngine;
using Xunit;

public class SiteLockTests
{
    [Theory]
    [InlineData("http://www.example.com/game/index.html", "example.com", "example.com")]
    [InlineData("http://example.com/game/index.html", "example.com", "example.com")]
    [InlineData("https://games.example.com/play", "example.com", "games.example.com")]
    public void GetDomainKeepsTheLastTwoLabelsOrStripsOnlyWww(string url, string siteLock, string siteLockScript)
    {
        var go = new GameObject("lock");
        Assert.Equal(siteLock, go.AddComponent<siteLock>().getDomain(url));
        Assert.Equal(siteLockScript, go.AddComponent<siteLockScript>().getDomain(url));
    }

    [Fact]
    public void GetDocDomainReadsThePageTheWebHostRunsOn()
    {
        // The URL is reset in finally, so a failing assertion cannot leak it into later tests.
        Application.absoluteURL = "https://games.example.com/play/index.html";
        try { Assert.Equal("games.example.com", new GameObject("lock").AddComponent<siteLockScript>().getDocDomain()); }
        finally { Application.absoluteURL = ""; }
    }
}
