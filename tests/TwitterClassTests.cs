/*
 * Fixes every input to Sign, the nonce, timestamp and both secrets among them, so its HMAC-SHA1
 * result is deterministic and can be compared with a known value.
 */
using System.Collections.Generic;
using ValvoLio.Share;
using Xunit;

public class TwitterClassTests
{
    [Fact]
    public void SignMatchesTwittersWorkedExample()
    {
        // The example in Twitter's "Creating a signature" documentation.
        var parameters = new Dictionary<string, string>
        {
            { "status", "Hello Ladies + Gentlemen, a signed OAuth request!" },
            { "include_entities", "true" },
            { "oauth_consumer_key", "xvz1evFS4wEEPTGEFPHBog" },
            { "oauth_nonce", "kYjzVBB8Y0ZFabxSWbWovY3uYSQ2pTgmZeNu2VS4cg" },
            { "oauth_signature_method", "HMAC-SHA1" },
            { "oauth_timestamp", "1318622958" },
            { "oauth_token", "379629081-TrCcUDmFiGpMDrEGElAFRpVFFO2IwXVlP3tqZFKd" },
            { "oauth_version", "1.0" }
        };

        // The status value holds spaces and '+', so a change to percent-encoding, sort order or
        // key layout changes the result.
        Assert.Equal("hCtSmYh+iHYCEqBWrE7C7hYmtUk=", TwitterClass.Sign("POST", "https://api.twitter.com/1.1/statuses/update.json",
            parameters, "kAcSOqF21Fu85e7zjz7ZN2U4ZRhfV3WpwPAoE3Z7kBw", "LswwdoUaIvS8ltyTt5jkRh4J50vUPVVHtR2YPi5kE"));
    }
}
