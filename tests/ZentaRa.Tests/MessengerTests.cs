/*
 * Checks that Messenger.Send dispatches on the type argument. Handlers for CanCloseProjectMessage
 * run in registration order and can change the message before Send returns. An object handler runs
 * only when the message is sent as object.
 */
using System.Collections.Generic;
using CalsaLix.Common.Services;
using Xunit;
using ZentaRa.Messages;

namespace ZentaRa.Tests
{
    public class MessengerTests
    {
        [Fact]
        public void Send_ReachesEveryHandlerOfStaticType_BeforeReturning()
        {
            var messenger = new Messenger();
            var calls = new List<string>();
            messenger.Register<CanCloseProjectMessage>(m => calls.Add("first"));
            // The veto is seen right after Send, so handlers run synchronously.
            messenger.Register<CanCloseProjectMessage>(m => { calls.Add("veto"); m.CanClose = false; });
            messenger.Register<object>(m => calls.Add("object"));

            var message = new CanCloseProjectMessage();
            messenger.Send(message);

            Assert.False(message.CanClose);
            Assert.Equal(new[] { "first", "veto" }, calls);

            // The same instance sent as object reaches only the object handler, adding just
            // "object".
            messenger.Send<object>(message);
            Assert.Equal(new[] { "first", "veto", "object" }, calls);
        }
    }
}
