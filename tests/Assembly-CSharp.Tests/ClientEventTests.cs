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
            dispatcher.AddEventListener("Event_UIReFresh", listener);

            dispatcher.DispatchEvent("Event_UIReFresh", 7);
            dispatcher.DispatchEvent("Event_Other", 8);
            dispatcher.RemoveEventListener("Event_UIReFresh", listener);
            dispatcher.DispatchEvent("Event_UIReFresh", 9);

            Assert.Equal(new object[] { 7 }, heard.ToArray());
        }
    }
}
