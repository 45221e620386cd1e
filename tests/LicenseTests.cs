/*
 * Checks that License parses its fields from XML text. It also checks that isValid holds only
 * while the current time lies between startTime and expireTime, both given as DateTime tick
 * counts.
 */
using System;
using com.streamchecker;
using Xunit;

public class LicenseTests
{
    private static License Make(DateTime start, DateTime expire)
    {
        // Times are written as raw Ticks, and ExpireTime is later compared for exact equality, so
        // parsing must round-trip every tick.
        return new License("<license><name>Ann</name><company>Acme</company><serial>S-1</serial><email>ann@example.org</email>"
            + "<sourceIp>127.0.0.1</sourceIp><licenseType>EVALUATION</licenseType><licenseCount>3</licenseCount>"
            + "<startTime>" + start.Ticks + "</startTime><expireTime>" + expire.Ticks + "</expireTime></license>");
    }

    [Fact]
    public void ReadsFieldsAndIsValidOnlyBetweenStartAndExpiry()
    {
        DateTime now = DateTime.Now;
        License license = Make(now.AddDays(-1), now.AddDays(1));
        Assert.Equal("Ann", license.Name);
        Assert.Equal("Acme", license.Company);
        Assert.Equal("ann@example.org", license.Email);
        Assert.Equal("EVALUATION", license.LicenseType);
        Assert.Equal(3, license.LicenseCount);
        Assert.Equal(now.AddDays(1), license.ExpireTime);
        Assert.True(license.isValid());
        // A start one day ahead and an expiry one day behind must both fail, bracketing the valid
        // case.
        Assert.False(Make(now.AddDays(1), now.AddDays(2)).isValid());
        Assert.False(Make(now.AddDays(-2), now.AddDays(-1)).isValid());
    }
}
