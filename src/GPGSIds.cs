/// <summary>
/// Holds one string constant, event_evento_test, that callers reference by name.
/// </summary>
public static class GPGSIds {

    public const string event_evento_test = "YOUR_EVENT_ID";


}
