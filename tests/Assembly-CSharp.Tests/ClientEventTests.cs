/*
 * Checks how the dispatcher delivers events to listeners that are added, that remove themselves
 * during a dispatch, or that are removed between dispatches.
 */
using System.Collections.Generic;
using Xunit;

namespace Tests
{
    public class ClientEventTests
    {
        [Fact]
        public void ListenersHearTheirEventUntilRemoved()
        {
            ClientEventDispatcher dispatcher = new ClientEventDispatcher();
            List<object> heard = new List<object>();
            ObjectDelegate listener = data => heard.Add(data);
            // The variable starts as null so the lambda on the next line can refer to itself,
            // because C# does not allow a local to be used in its own initializer.
            ObjectDelegate once = null;
            once = data => { heard.Add("once"); dispatcher.RemoveEventListener("Event_UIReFresh", once); };
            dispatcher.AddEventListener("Event_UIReFresh", once);
            dispatcher.AddEventListener("Event_UIReFresh", listener);

            dispatcher.DispatchEvent("Event_UIReFresh", 7);
            // No listener is registered for this name, so 8 is never heard.
            dispatcher.DispatchEvent("Event_Other", 8);
            dispatcher.RemoveEventListener("Event_UIReFresh", listener);
            // Both listeners are gone by now, so 9 adds nothing and heard stays at "once" then 7.
            dispatcher.DispatchEvent("Event_UIReFresh", 9);

            // a listener that removes itself while the event is dispatched: the next one still hears it
            Assert.Equal(new object[] { "once", 7 }, heard.ToArray());
        }
    }
}
