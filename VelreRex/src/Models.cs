/*
 * Data shapes shared by the local SQLite store, where UserInfo and UserContacts are keyed by their
 * PrimaryKey properties, and by the JSON exchanged with the web service, including the error body
 * read when a call fails.
 */
using System.Collections.Generic;
using SQLite;

namespace Models
{
  public class UserInfo
  {
    [PrimaryKey]
    public string Guid { get; set; }
    public string Country_Code { get; set; }
    public string Phone { get; set; }
  }

  public class UserContacts
  {
    [PrimaryKey]
    public int Id { get; set; }
    public string Name { get; set; }
    public string Phone { get; set; }
    public string Status { get; set; }
  }

  public class MarketingData
  {
    public List<MarketingItem> Items;
  }

  public class MarketingItem
  {
    public string Lang;
    public string Title;
  }

  public class ResponseErrorDataActivateAccount
  {
    public ResponseError Error;
  }

  public class ResponseError
  {
    public string Code;
    public string Message;
  }
}
