/*
 * Calls the contact endpoints through WebServicesHelper, sending either the stored user's Guid or
 * the contact as JSON. Invite and Delete turn the HTTP answer into a ResponseStatus, taking any
 * failure message from the server's error body. GetContacts refreshes both the in-memory
 * res.Contacts and the local store from one response.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Models;
using Newtonsoft.Json;
using VelreRex.WebServices;

namespace VelreRex
{
  public static class ContactOperations
  {
    /// <summary>
    /// Fetches the user's contacts into res.Contacts and keeps them in the local store.
    /// </summary>
    public static async Task GetContacts ()
    {
      HttpResponseMessage response = await WebServicesHelper.SetWebServicesAsync (Constants.REQUEST_GET_CONTACTS, UidJson ());
      // On any status but 200, including the 503 made for an unreachable server, res.Contacts and
      // the store keep their previous contents.
      if (response.StatusCode != HttpStatusCode.OK)
        return;
      res.Contacts = JsonConvert.DeserializeObject<List<UserContacts>> (await response.Content.ReadAsStringAsync ());
      AppData.SaveContacts (res.Contacts);
    }

    public static Task<ResponseStatus> Invite (UserContacts contact) => Send (Constants.REQUEST_INVITE, JsonConvert.SerializeObject (contact));

    public static Task<ResponseStatus> Delete (int id) => Send (Constants.REQUEST_DELETE_CONTACT, "{\"Id\":" + id + "}");

    /// <summary>
    /// Tells the server that the user is active, without waiting for its answer.
    /// </summary>
    public static void Awake () => WebServicesHelper.SetWebServicesAsync (Constants.REQUEST_AWAKE, UidJson ());

    /// <summary>
    /// With no stored user, Guid is null and the body is {"Uid":null}.
    /// </summary>
    static string UidJson () => JsonConvert.SerializeObject (new { Uid = App.UserInfo?.Guid });

    static async Task<ResponseStatus> Send (string request, string json)
    {
      HttpResponseMessage response = await WebServicesHelper.SetWebServicesAsync (request, json);
      if (response.StatusCode == HttpStatusCode.OK)
        return new ResponseStatus { status = Status.Completed };
      // An error body that has no Error object leaves message null instead of throwing.
      var error = JsonConvert.DeserializeObject<ResponseErrorDataActivateAccount> (await response.Content.ReadAsStringAsync ());
      return new ResponseStatus { status = Status.Failed, message = error?.Error?.Message };
    }
  }
}
