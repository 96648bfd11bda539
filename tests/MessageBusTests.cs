/*
 * Runs the bus in-process with a Recorder whose hook changes subscriptions during Publish; both
 * tests show such changes apply from the next Publish on.
 */
using System.Collections.Generic;
using UnityEngine;
using ValdaNo.Messaging;
using Xunit;

namespace ValdaNo.Tests
{
    [Collection("Engine")]
    public class MessageBusTests
    {
        class Recorder : IMessageSubscriber<Messages>
        {
            public readonly List<Messages> got = new List<Messages>();
            /// <summary>
            /// Runs after the message is recorded, so a recorder keeps what it got even when its
            /// hook changes the bus.
            /// </summary>
            public System.Action<Messages> onProcess;
            public void Process(Messages message)
            {
                got.Add(message);
                onProcess?.Invoke(message);
            }
        }

        [Fact]
        public void SubscriberRegisteredDuringPublishGetsOnlyLaterMessages()
        {
            Engine.Reset();
            var bus = new MessageBus<Messages>();
            var late = new Recorder();
            var first = new Recorder();
            // first registers late on every message it gets, so late is registered again during
            // the second publish.
            first.onProcess = _ => bus.Register(late);
            bus.Register(first);

            bus.Publish(Messages.MAIN_MENU);
            Assert.Empty(late.got);

            bus.Publish(Messages.HUD_RESET);
            // late got HUD_RESET once, so registering it a second time did not double its
            // delivery.
            Assert.Equal(new[] { Messages.HUD_RESET }, late.got);
            Assert.Equal(new[] { Messages.MAIN_MENU, Messages.HUD_RESET }, first.got);
        }

        [Fact]
        public void UnregisterDuringPublishTakesEffectAfterIt()
        {
            Engine.Reset();
            var bus = new MessageBus<Messages>();
            var a = new Recorder();
            var b = new Recorder();
            a.onProcess = _ => bus.Unregister(b);
            bus.Register(a);
            bus.Register(b);

            bus.Publish(Messages.MAIN_MENU);
            bus.Publish(Messages.HUD_RESET);

            // b still got the message whose processing unregistered it, and nothing after that.
            Assert.Equal(new[] { Messages.MAIN_MENU }, b.got);
            Assert.Equal(2, a.got.Count);
        }
    }
}
