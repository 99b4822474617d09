using UnityEngine;

/// <summary>
/// A game's hooks that TutorialModule fires as its start sequence runs: Event1 at the start,
/// Event2 after the black screen, Event3 at "Go!", Event4 once the Go sprites hide. The scene
/// sets, for each event, the messages to send and the objects that receive them.
/// </summary>
public class GenericEvents : MonoBehaviour
{
    [System.Serializable]
    public class Call
    {
        public GameObject receiver;
        public string message;
    }

    public Call[] event1 = new Call[0];
    public Call[] event2 = new Call[0];
    public Call[] event3 = new Call[0];
    public Call[] event4 = new Call[0];

    public void Event1()
    {
        Send(event1);
    }

    public void Event2()
    {
        Send(event2);
    }

    public void Event3()
    {
        Send(event3);
    }

    public void Event4()
    {
        Send(event4);
    }

    private void Send(Call[] calls)
    {
        foreach (Call call in calls)
        {
            call.receiver.SendMessage(call.message);
        }
    }
}
