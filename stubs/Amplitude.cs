// Stand-in for the Amplitude analytics SDK. No network: it records what it is sent, in order, and
// writes each call to the console when logging is on.
using System.Collections.Generic;
using UnityEngine;

public class Amplitude
{
    static Amplitude instance;
    public static Amplitude Instance => instance ??= new Amplitude();

    public bool logging;
    public readonly List<string> sent = new List<string>();

    void Send(string call)
    {
        sent.Add(call);
        if (logging) Debug.Log("[Amplitude] " + call);
    }

    public void init(string apiKey) => Send("init " + apiKey);
    public void setUserId(string userId) => Send("setUserId " + userId);
    public void logEvent(string eventType) => Send("logEvent " + eventType);
    public void setUserProperty(string property, object value) => Send("setUserProperty " + property + " " + value);
    public void addUserProperty(string property, object value) => Send("addUserProperty " + property + " " + value);
}
