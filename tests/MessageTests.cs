using System.Collections.Generic;
using Xunit;
using static TeenPatti.Messages;

public class MessageTests
{
    [Fact]
    public void TableRequestTravelsThroughItsDictionary()
    {
        var sent = new TableRequestMessage { bootAmount = 500, playWithBots = false, gameMode = 1, tableName = "den" };
        Dictionary<byte, object> parameters = sent.GetParameters();

        var read = new TableRequestMessage(ref parameters);

        Assert.Equal(500, read.bootAmount);
        Assert.False(read.playWithBots);
        Assert.Equal(1, read.gameMode);
        Assert.Equal("den", read.tableName);
    }
}
