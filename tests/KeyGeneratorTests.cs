/*
 * Checks that KeyGenerator keys ignore pair order, that a null query gives no key and no
 * properties, and how Properties parses a query.
 */
using HashKeyGenerator;
using Xunit;

public class KeyGeneratorTests
{
    [Fact]
    public void ReorderedQueriesGiveTheSameKey()
    {
        const string key = "9febb7b551de45595168bda0c2be7bc45db851991175aea2196999df8b629223";
        Assert.Equal(key, new KeyGenerator { Query = "a=1&b=2" }.Key);
        Assert.Equal(key, new KeyGenerator { Query = "b=2&a=1" }.Key);
        var empty = new KeyGenerator { Query = null };
        Assert.Null(empty.Key);
        Assert.Empty(empty.Properties);
    }

    [Fact]
    public void PropertiesFollowTheParsingRules()
    {
        // The leading ? is dropped, a=b=c splits at its first =, + becomes a space, flag gets a
        // null value, and the trailing & adds a null name with value "".
        var p = new KeyGenerator { Query = "?a=b=c&x+y=1+2&flag&" }.Properties;
        Assert.Equal(new string[] { "a", "x y", "flag", null }, p.AllKeys);
        Assert.Equal("b=c", p["a"]);
        Assert.Equal("1 2", p["x y"]);
        Assert.Null(p["flag"]);
        Assert.Equal("", p[null]);
    }
}
