/*
 * Carries a list of notices as a protobuf-net message. Its one repeated field holds the nested
 * Notice type, and each notice has a required integer id and two required strings. The list is
 * created with the object and has no setter, so reading a message adds entries to it.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
				
namespace Elvaro.Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LoginNotice")]
  public partial class LoginNotice : global::ProtoBuf.IExtensible
  {
    public LoginNotice() {}
    
    /// <summary>
    /// An empty list writes no bytes for field 1, so a message with no notices serializes to an
    /// empty body. Reading into an instance that already has notices appends to them.
    /// </summary>
    private readonly global::System.Collections.Generic.List<Elvaro.Proto.LoginNotice.Notice> _notices = new global::System.Collections.Generic.List<Elvaro.Proto.LoginNotice.Notice>();
    [global::ProtoBuf.ProtoMember(1, Name=@"notices", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Elvaro.Proto.LoginNotice.Notice> notices
    {
      get { return _notices; }
    }

    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Notice")]
    public partial class Notice : global::ProtoBuf.IExtensible
    {
      /// <summary>
      /// Notice field numbers are scoped to this nested type. id, title and content are all marked
      /// required, and the strings travel as length-prefixed UTF-8.
      /// </summary>
      public Notice() {}
      
      private int _id;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int id
      {
        get { return _id; }
        set { _id = value; }
      }
      private string _title;
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"title", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string title
      {
        get { return _title; }
        set { _title = value; }
      }
      private string _content;
      [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"content", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string content
      {
        get { return _content; }
        set { _content = value; }
      }

      private global::ProtoBuf.IExtension extensionObject;

      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
  }
  
}
