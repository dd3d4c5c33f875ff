// Stand-in for the device's messaging plug-in: its SMS task prints the message instead of sending it.
using System;

namespace Plugin.Messaging
{
  public interface ISmsTask
  {
    bool CanSendSms { get; }
    void SendSms (string recipient, string message);
  }

  public class CrossMessaging : ISmsTask
  {
    public static CrossMessaging Current { get; } = new CrossMessaging ();

    public ISmsTask SmsTask => this;

    public bool CanSendSms => true;

    public void SendSms (string recipient, string message)
    {
      Console.WriteLine ("SMS to " + recipient + ": " + message);
    }
  }
}
