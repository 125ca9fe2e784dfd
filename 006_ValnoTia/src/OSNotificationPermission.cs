/// <summary>
/// Three permission states; NotDetermined is the zero default value.
/// </summary>
public enum OSNotificationPermission {
   NotDetermined,
   Authorized,
   Denied
}
