using System;
using System.Collections.Generic;
using System.Linq;

namespace VALMEBEX.WebSync.Core
  {
  /// <summary>
  /// A Bayeux message.              
  /// </summary>
  [Serializable]
  public class Message : BaseMessage
    {
    #region Properties
    /// <summary>
    /// The identifier assigned when the message was sent.
    /// </summary>
    public string Id { get; internal set; }


    /// <summary>
    /// The unique identifier for the client.
    /// </summary>
    public string ClientId { get; internal set; }


    /// <summary>
    /// The set of subscribed channels reported by a /meta/subscribe or /meta/unsubscribe request.
    /// </summary>
    public List<string> Subscription { get; internal set; }



    /// <summary>
    /// [WebSync DX Only] The set of bound records reported by a /meta/bind or /meta/unbind request.
    /// </summary>
    public List<Record> Binding { get; internal set; }



    /// <summary>
    /// The type of message.
    /// </summary>
    public MessageType Type
      {
      // The exact meta channels are tested first; any other channel that is not a meta channel
      // counts as a publish, and an unrecognised meta channel is Unknown.
      get
        {
        //Check if it's a meta event
        if (Channel == "/meta/handshake")
          { return MessageType.Connect; }

        if (Channel == "/meta/disconnect")
          { return MessageType.Disconnect; }

        if (Channel == "/meta/bind")
          { return MessageType.Bind; }

        if (Channel == "/meta/unbind")
          { return MessageType.Unbind; }

        if (Channel == "/meta/subscribe")
          { return MessageType.Subscribe; }

        if (Channel == "/meta/unsubscribe")
          { return MessageType.Unsubscribe; }

        if (!BayeuxMetaChannels.IsMeta(Channel))
          { return MessageType.Publish; }

        return MessageType.Unknown;
        }
      }


    /// <summary>
    /// The advice sent with the message.
    /// </summary>
    internal BayeuxAdvice Advice { get; set; }


    /// <summary>
    /// The connection type of the message.
    /// </summary>
    internal BayeuxConnectionType? ConnectionType { get; set; }


    /// <summary>
    /// The minimum supported protocol version.
    /// </summary>
    internal string MinimumVersion { get; set; }


    /// <summary>
    /// The supported connection types.
    /// </summary>
    internal BayeuxConnectionType[] SupportedConnectionTypes { get; set; }


    /// <summary>
    /// The protocol version.
    /// </summary>
    internal string Version { get; set; }
    #endregion


    #region Methods
    //----------------------
    // Public Methods
    //----------------------
    /// <summary>
    /// Determines if this message is a subscribe message for the specified channel.
    /// </summary>
    /// <param name="channel">The channel to check.</param>
    /// <returns></returns>
    public bool IsSubscribingTo(string channel)
      {
      // Subscription may be null when the message carries no subscription list; the Type test
      // comes first and returns false for non-subscribe messages before Contains is reached.
      return Type == MessageType.Subscribe && Subscription.Contains(channel);
      }


    /// <summary>
    /// Determines if this message is an unsubscribe message for the specified channel.
    /// </summary>
    /// <param name="channel">The channel to check.</param>
    /// <returns></returns>
    public bool IsUnsubscribingFrom(string channel)
      {
      // The same ordering applies: the Unsubscribe test guards the Contains call for other message
      // types.
      return Type == MessageType.Unsubscribe && Subscription.Contains(channel);
      }


    /// <summary>
    /// Determines if this message is a connect message.
    /// </summary>
    /// <returns></returns>
    public bool IsConnect()
      {
      return Type == MessageType.Connect;
      }


    /// <summary>
    /// Determines if this message is a disconnect message.
    /// </summary>
    /// <returns></returns>
    public bool IsDisconnect()
      {
      return Type == MessageType.Disconnect;
      }


    /// <summary>
    /// Determines if this message is a bind message.
    /// </summary>
    /// <returns></returns>
    public bool IsBind()
      {
      return Type == MessageType.Bind;
      }


    /// <summary>
    /// Determines if this message is a unbind message.
    /// </summary>
    /// <returns></returns>
    public bool IsUnbind()
      {
      return Type == MessageType.Unbind;
      }


    /// <summary>
    /// Determines if this message is a subscribe message.
    /// </summary>
    /// <returns></returns>
    public bool IsSubscribe()
      {
      return Type == MessageType.Subscribe;
      }


    /// <summary>
    /// Determines if this message is an unsubscribe message.
    /// </summary>
    /// <returns></returns>
    public bool IsUnsubscribe()
      {
      return Type == MessageType.Unsubscribe;
      }


    /// <summary>
    /// Determines whether this instance is publish.
    /// </summary>
    /// <returns>
    /// 	<c>true</c> if this instance is publish; otherwise, <c>false</c>.
    /// </returns>
    public bool IsPublish()
      {
      return Type == MessageType.Publish;
      }


    /// <summary>
    /// Converts this instance to its JSON string representation.
    /// </summary>
    /// <returns></returns>
    public string ToJson()
      {
      return Message.ToJson(this);
      }
    #endregion



    #region Static Methods
    /// <summary>
    /// Converts the specified value to its JSON string representation.
    /// </summary>
    /// <param name="message">The message to convert.</param>
    /// <returns></returns>
    public static string ToJson(Message message)
      {
      var bayeuxMessage = Message.ToBayeux(message);
      return BayeuxMessage.ToJson(bayeuxMessage);
      }

    /// <summary>
    /// Converts the specified JSON string to its Message equivalent.
    /// </summary>
    /// <param name="messageJson">The message to convert.</param>
    /// <returns></returns>
    public static Message FromJson(string messageJson)
      {
      var bayeuxMessage = BayeuxMessage.FromJson(messageJson);
      return Message.FromBayeux(bayeuxMessage);
      }


    /// <summary>
    /// Converts the specified messages to their JSON string representation.
    /// </summary>
    /// <param name="messages">The messages to convert.</param>
    /// <returns>The messages as a JSON array string.</returns>
    public static string ToJsonMultiple(Message[] messages)
      {
      var bayeuxMessages = Message.ToBayeuxMultiple(messages);
      return BayeuxMessage.ToJsonMultiple(bayeuxMessages);
      }


    /// <summary>
    /// Converts the specified JSON string to its Message[] equivalent.
    /// </summary>
    /// <param name="messageJsons">The message to convert.</param>
    /// <returns></returns>
    public static Message[] FromJsonMultiple(string messageJsons)
      {
      var bayeuxMessages = BayeuxMessage.FromJsonMultiple(messageJsons);
      return Message.FromBayeuxMultiple(bayeuxMessages);
      }


    /// <summary>
    /// This maps field by field to the wire form; a property added to Message must also be added
    /// here and in FromBayeux, or it is dropped on round trips.
    /// </summary>
    internal static BayeuxMessage ToBayeux(Message message)
      {
      return new BayeuxMessage
        {
        Channel = message.Channel,
        Data = message.DataJson,
        Error = message.Error,
        Successful = message.Successful,
        Timestamp = BayeuxMessage.ConvertDateTimeToString(message.Timestamp),
        Ext = message.Extensions.Count > 0 ? message.Extensions.ToJson() : null,
        ClientId = message.ClientId,
        Id = message.Id,
        Subscription = message.Subscription == null ? null : message.Subscription.ToArray(),
        Binding = message.Binding == null ? null : Record.ToBayeuxMultiple(message.Binding.ToArray()),
        Advice = message.Advice,
        ConnectionType = message.ConnectionType,
        MinimumVersion = message.MinimumVersion,
        SupportedConnectionTypes = message.SupportedConnectionTypes,
        Version = message.Version
        };
      }


    /// <summary>
    /// Subscription and Binding stay null when absent from the wire, so readers of these lists must
    /// check for null.
    /// </summary>
    internal static Message FromBayeux(BayeuxMessage bayeuxMessage)
      {
      return new Message
        {
        Channel = bayeuxMessage.Channel,
        DataJson = bayeuxMessage.Data,
        Error = bayeuxMessage.Error,
        Successful = bayeuxMessage.Successful,
        Timestamp = BayeuxMessage.ConvertStringToDateTime(bayeuxMessage.Timestamp),
        Extensions = Extensions.FromJson(bayeuxMessage.Ext),
        ClientId = bayeuxMessage.ClientId,
        Id = bayeuxMessage.Id,
        Subscription = bayeuxMessage.Subscription == null ? null : new List<string>(bayeuxMessage.Subscription),
        Binding = bayeuxMessage.Binding == null ? null : new List<Record>(Record.FromBayeuxMultiple(bayeuxMessage.Binding)),
        Advice = bayeuxMessage.Advice,
        ConnectionType = bayeuxMessage.ConnectionType,
        MinimumVersion = bayeuxMessage.MinimumVersion,
        SupportedConnectionTypes = bayeuxMessage.SupportedConnectionTypes,
        Version = bayeuxMessage.Version
        };
      }


    /// <summary>
    /// A null array or a null element throws here; the output keeps the input order, index for
    /// index.
    /// </summary>
    internal static BayeuxMessage[] ToBayeuxMultiple(Message[] messages)
      {
      var bayeuxMessages = new BayeuxMessage[messages.Length];
      for (var i = 0; i < messages.Length; i++)
        { bayeuxMessages[i] = Message.ToBayeux(messages[i]); }
      return bayeuxMessages;
      }


    /// <summary>
    /// The order of the input is kept, so responses still line up with the requests that produced
    /// them.
    /// </summary>
    internal static Message[] FromBayeuxMultiple(BayeuxMessage[] bayeuxMessages)
      {
      var messages = new Message[bayeuxMessages.Length];
      for (var i = 0; i < bayeuxMessages.Length; i++)
        { messages[i] = Message.FromBayeux(bayeuxMessages[i]); }
      return messages;
      }
    #endregion
    }
  }
