/*
 * Checks that Messages applies subscription changes made by a handler during a Send only from the
 * next Send, and that a handler subscribed after Deinitialize gets nothing.
 */
using Game;
using Xunit;

public class MessagesTests
{
    [Fact]
    public void Handlers_MayUnsubscribeAndSubscribeDuringASend_AndNothingWorksAfterShutdown()
    {
        Messages.Initialize();
        int once = 0, late = 0;
        System.Action<object, object> lateHandler = (sender, data) => late++;
        System.Action<object, object> onceHandler = null;
        onceHandler = (sender, data) =>
        {
            once++;
            Messages.Unsubscribe(1, this, onceHandler);
            Messages.Subscribe(1, this, lateHandler);
        };
        Messages.Subscribe(1, this, onceHandler);

        Messages.Send(1, this, null);
        Messages.Send(1, this, null);
        Assert.Equal(1, once);
        // The first Send runs onceHandler only and the second runs lateHandler only; late would be
        // 2 if a handler added mid-Send ran at once.
        Assert.Equal(1, late);

        Messages.Deinitialize();
        Messages.Subscribe(1, this, lateHandler);
        Messages.Send(1, this, null);
        Messages.Unsubscribe(1, this, lateHandler);
        Assert.Equal(1, late);
    }
}
