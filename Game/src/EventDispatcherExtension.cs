using UnityEngine;
using System; //this is needed to call action delegate

public static class EventDispatcherExtension {
  /// <summary>
  /// The sender is not passed on, so the listener is stored under eventID alone and hears posts
  /// from any sender.
  /// </summary>
  public static void RegisterListener(this MonoBehaviour sender, EventID eventID, Action<Component, object> callback) {
    EventDispatcher.Instance.RegisterListener(eventID, callback);
    //EventDispather is a singleton
    //specify any function within any scripts to be one of the callback function using event dispatcher
  }
  /// <summary>
  /// The calling MonoBehaviour becomes the event sender; the overload below posts a null param.
  /// </summary>
  public static void PostEvent(this MonoBehaviour sender, EventID eventID, object param) {
    EventDispatcher.Instance.PostEvent(eventID, sender, param);
  }
  public static void PostEvent(this MonoBehaviour sender, EventID eventID) {
    EventDispatcher.Instance.PostEvent(eventID, sender, null);
  }
}
