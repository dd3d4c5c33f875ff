/*
 * Persists a few flags and strings in Application.Current.Properties through one typed getter and
 * setter. res holds in-memory state for the whole process, and Constants holds the web service's
 * base URL and request names. BaseURL can be reassigned, so request URLs and TermsURL follow any
 * later change.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Models;

namespace VelreRex
{
  /// <summary>
  /// The app's settings, kept in Application.Current.Properties.
  /// </summary>
  public static class Settings
  {
    public static bool IsLogedIn { get => Get (nameof (IsLogedIn), false); set => Set (nameof (IsLogedIn), value); }
    public static string Progress { get => Get<string> (nameof (Progress), null); set => Set (nameof (Progress), value); }
    public static string From { get => Get<string> (nameof (From), null); set => Set (nameof (From), value); }
    public static bool IsNotifyOn { get => Get (nameof (IsNotifyOn), false); set => Set (nameof (IsNotifyOn), value); }

    /// <summary>
    /// A missing key gives the fallback, but the cast is unchecked, so a stored value of another
    /// type throws InvalidCastException instead of falling back.
    /// </summary>
    static T Get<T> (string key, T fallback) => Application.Current.Properties.TryGetValue (key, out object value) ? (T) value : fallback;

    /// <summary>
    /// Setting a key replaces its earlier value and adds the key if it is missing.
    /// </summary>
    static void Set (string key, object value) => Application.Current.Properties [key] = value;
  }

  public static class res
  {
    public static List<UserContacts> Contacts = new List<UserContacts> ();
    public static int Progress;
  }

  public static class Constants
  {
    public static string BaseURL = "http://localhost:5080/";
    public const string REQUEST_GET_MARKETINGDATA = "GetMarketingData";
    public const string REQUEST_GET_CONTACTS = "GetContacts";
    public const string REQUEST_INVITE = "Invite";
    public const string REQUEST_DELETE_CONTACT = "DeleteContact";
    public const string REQUEST_AWAKE = "Awake";
    public const string REQUEST_REGISTER_NOTIFICATION = "RegisterNotification";
    public const string REQUEST_DEREGISTER_NOTIFICATION = "DeRegisterNotification";
    public const string ErrorNetworkURLApp = "http://localhost/NetworkError";
    public static string TermsURL => BaseURL + "Terms";
  }
}
