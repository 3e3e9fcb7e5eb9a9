using Xunit;

public class AccountRuleTests
{
    [Theory]
    [InlineData("bob@example.com", true)]
    [InlineData("bob.smith@mail.example.org", true)]
    [InlineData("bob@example", false)]
    [InlineData("bob example@x.com", false)]
    [InlineData("bob@@example.com", false)]
    [InlineData("", false)]
    [InlineData(null, false)]
    public void IsEmail(string text, bool valid)
    {
        Assert.Equal(valid, Validation.IsEmail(text));
    }
}
