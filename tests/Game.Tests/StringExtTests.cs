/*
 * Checks against example URLs that appending a pair escapes it unless told not to and joins with ?
 * or &, and that lookup returns the value still escaped, or null.
 */
using StringExt;
using Xunit;

// J27: the query-string helpers of StringExt.StringExtension.
public class StringExtTests
{
    [Fact]
    public void AppendQueryString_EscapesKeyAndValue_StartingWithQuestionMark()
    {
        string url = "http://example.com/share".AppendQueryString("my text", "a b&c");

        // The space becomes + and & becomes %26; ? is used because no query existed.
        Assert.Equal("http://example.com/share?my+text=a+b%26c", url);
    }

    [Fact]
    public void AppendQueryString_WithoutEscaping_AddsRawPairAfterAmpersand()
    {
        string url = "http://example.com/share?id=1".AppendQueryString("my text", "a b&c", true);

        // Passing true skips escaping; & joins because a query already exists.
        Assert.Equal("http://example.com/share?id=1&my text=a b&c", url);
    }

    [Fact]
    public void GetQueryStringValue_GivesRawValueOrNull()
    {
        string url = "http://example.com/share?k=5&msg=a+b%26c";

        Assert.Equal("5", url.GetQueryStringValue("k"));
        Assert.Equal("a+b%26c", url.GetQueryStringValue("msg"));
        Assert.Null(url.GetQueryStringValue("missing"));
        // The key pk must not match k, so only whole keys count.
        Assert.Equal("5", "http://example.com/share?pk=9&k=5".GetQueryStringValue("k"));
    }
}
