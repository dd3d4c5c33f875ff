// Stand-in for the app's web service: a small HTTP server on this machine that keeps its state in
// memory, seeded from data.json, and prints one line per request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Host
{
  public class WebService
  {
    public List<MarketingItem> Items;
    public List<UserContacts> Contacts;
    public readonly Dictionary<string, DateTime> Active = new Dictionary<string, DateTime> ();
    public readonly HashSet<string> Notified = new HashSet<string> ();

    public WebService (string url)
    {
      JsonConvert.PopulateObject (File.ReadAllText (Path.Combine (AppContext.BaseDirectory, "data.json")), this);
      var listener = new HttpListener ();
      listener.Prefixes.Add (url);
      listener.Start ();
      Task.Run (async () =>
      {
        while (true)
          Answer (await listener.GetContextAsync ());
      });
    }

    void Answer (HttpListenerContext context)
    {
      string name = context.Request.Url.AbsolutePath.Trim ('/');
      JObject request = JObject.Parse (new StreamReader (context.Request.InputStream).ReadToEnd ());
      Console.WriteLine ("web service: " + name + " " + request.ToString (Formatting.None));
      object answer = new { };
      lock (this)
      {
        UserContacts contact = Contacts.Find (c => c.Id == (int?) request ["Id"]);
        string uid = (string) request ["Uid"] ?? "";
        switch (name)
        {
          case "GetMarketingData":
            answer = new { Items = Items.Skip ((int) request ["Offset"] - 1).Take ((int) request ["Limit"]) };
            break;
          case "GetContacts":
            answer = Contacts;
            break;
          case "Invite" when contact != null:
            contact.Status = "3";
            break;
          case "DeleteContact" when contact != null:
            Contacts.Remove (contact);
            break;
          case "Invite":
          case "DeleteContact":
            context.Response.StatusCode = 404;
            answer = new { Error = new { Code = "CONTACT_NOT_FOUND", Message = "No contact has the Id " + request ["Id"] + "." } };
            break;
          case "Awake":
            Active [uid] = DateTime.Now;
            break;
          case "RegisterNotification":
            Notified.Add (uid);
            break;
          case "DeRegisterNotification":
            Notified.Remove (uid);
            break;
        }
      }
      using (var writer = new StreamWriter (context.Response.OutputStream))
        writer.Write (JsonConvert.SerializeObject (answer));
    }
  }
}
