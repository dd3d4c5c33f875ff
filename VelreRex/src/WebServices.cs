/*
 * Sends every request as a JSON POST through one shared HttpClient and returns the raw response. A
 * network failure becomes a made-up 503 whose body has the same error shape the app reads from the
 * server. NotificationsService registers or deregisters the user for notifications by sending only
 * the user's Guid.
 */
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Models;
using Newtonsoft.Json;

namespace VelreRex.WebServices
{
  public static class WebServicesHelper
  {
    /// <summary>
    /// One client is reused for all calls, as HttpClient is meant to be shared, not created per
    /// request.
    /// </summary>
    static readonly HttpClient client = new HttpClient ();

    /// <summary>
    /// POSTs the JSON to BaseURL + request. When the server can't be reached the answer is a 503
    /// whose request URI is ErrorNetworkURLApp.
    /// </summary>
    public static async Task<HttpResponseMessage> SetWebServicesAsync (string request, string json)
    {
      try
      {
        return await client.PostAsync (Constants.BaseURL + request, new StringContent (json, Encoding.UTF8, "application/json"));
      }
      catch (HttpRequestException)
      {
        // Only HttpRequestException is caught; other exceptions, such as a timeout, still reach
        // the caller.
        return new HttpResponseMessage (HttpStatusCode.ServiceUnavailable)
        {
          RequestMessage = new HttpRequestMessage (HttpMethod.Post, Constants.ErrorNetworkURLApp),
          Content = new StringContent ("{\"Error\":{\"Code\":\"NETWORK_ERROR\",\"Message\":\"The server can't be reached.\"}}")
        };
      }
    }
  }

  public static class NotificationsService
  {
    public static Task Register (UserInfo user) => Send (Constants.REQUEST_REGISTER_NOTIFICATION, user);

    public static Task DeRegister (UserInfo user) => Send (Constants.REQUEST_DEREGISTER_NOTIFICATION, user);

    /// <summary>
    /// user must not be null, since user.Guid is read directly.
    /// </summary>
    static Task Send (string request, UserInfo user) => WebServicesHelper.SetWebServicesAsync (request, JsonConvert.SerializeObject (new { Uid = user.Guid }));
  }
}
