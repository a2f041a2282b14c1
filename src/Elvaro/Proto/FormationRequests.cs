// Generated-style protobuf-net messages: formation requests (the replies are in FormationNetwork.cs).
namespace Elvaro.Proto
{
  /// <summary>
  /// FORMATION_CHANGE; answered by FORMATION_CURRENT.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FormationChange")]
  public partial class FormationChange : global::ProtoBuf.IExtensible
  {
    public FormationChange() {}
    
    /// <summary>
    /// Backing field for prototypeID; a fresh instance starts at 0, and 0 is still sent because the
    /// member is marked required.
    /// </summary>
    private int _prototypeID;
    /// <summary>
    /// Only tag 1 identifies this value on the wire, not the name, so the tag must match the peer's
    /// definition. IsRequired makes protobuf-net write the field even when it is 0. TwosComplement
    /// encodes it as a plain varint, so a negative id costs ten bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"prototypeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int prototypeID
    {
      get { return _prototypeID; }
      set { _prototypeID = value; }
    }
    /// <summary>
    /// Holds any fields that arrive with tags this class does not declare, so re-serializing the
    /// object writes them back out instead of dropping them.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Passes the backing field by ref so the shared helper can create and store the extension
    /// lazily. With createIfMissing false it returns the stored one, or null if nothing unknown was
    /// read.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// FORMATION_CHANGE_CHARACTERS, main character first; answered by FORMATION_SYNC_CHARS.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FormationChangeChars")]
  public partial class FormationChangeChars : global::ProtoBuf.IExtensible
  {
    public FormationChangeChars() {}
    
    /// <summary>
    /// The list is created once and never replaced, so protobuf-net fills it in place on read,
    /// appending one CharInfo per incoming element. Merging into an existing instance adds to what
    /// is already here. An empty list writes no bytes at all.
    /// </summary>
    private readonly global::System.Collections.Generic.List<FormationChangeChars.CharInfo> _charInfos = new global::System.Collections.Generic.List<FormationChangeChars.CharInfo>();
    /// <summary>
    /// Each element is written as its own length-delimited nested message under tag 1 (key byte
    /// 0x0A). The CharInfo tags below are numbered independently of this outer tag.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, Name=@"charInfos", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<FormationChangeChars.CharInfo> charInfos
    {
      get { return _charInfos; }
    }
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CharInfo")]
    public partial class CharInfo : global::ProtoBuf.IExtensible
    {
      /// <summary>
      /// Parameterless constructor that protobuf-net uses to create each element before reading its
      /// fields.
      /// </summary>
      public CharInfo() {}
      
      private int _cellIndex;
      /// <summary>
      /// cellIndex uses tag 1 inside the element, so cellIndex 3 is written as bytes 08 03. No
      /// range check is made here, so any int, including negatives or repeats across elements, is
      /// accepted.
      /// </summary>
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"cellIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int cellIndex
      {
        get { return _cellIndex; }
        set { _cellIndex = value; }
      }
      private long _charInstanceID;
      /// <summary>
      /// A long varint under tag 2 (key 0x10). The type must stay long to match the wire width the
      /// peer expects.
      /// </summary>
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"charInstanceID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public long charInstanceID
      {
        get { return _charInstanceID; }
        set { _charInstanceID = value; }
      }
      private bool _isLeader;
      /// <summary>
      /// A bool with Default format is written as varint 0 or 1. Because it is required, false is
      /// sent too. Nothing here limits the list to one true flag.
      /// </summary>
      [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"isLeader", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public bool isLeader
      {
        get { return _isLeader; }
        set { _isLeader = value; }
      }
      /// <summary>
      /// Each CharInfo keeps its own unknown-field store, separate from the outer message's.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// FORMATION_LEVEL_UP; answered by FORMATION_LEVEL_UP_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FormationLevelUp")]
  public partial class FormationLevelUp : global::ProtoBuf.IExtensible
  {
    public FormationLevelUp() {}
    
    private int _prototypeID;
    /// <summary>
    /// Same tag-1 varint layout as FormationChange, so the bytes alone do not tell the two messages
    /// apart; the receiver must already know which type it is reading.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"prototypeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int prototypeID
    {
      get { return _prototypeID; }
      set { _prototypeID = value; }
    }
    private int _upCount;
    /// <summary>
    /// upCount is tag 2. No lower bound is enforced, so 0 or a negative value is serialized as
    /// given.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"upCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int upCount
    {
      get { return _upCount; }
      set { _upCount = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// FORMATION_RESET; answered by FORMATION_RESET_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FormationReset")]
  public partial class FormationReset : global::ProtoBuf.IExtensible
  {
    public FormationReset() {}
    
    private int _prototypeID;
    /// <summary>
    /// A single required tag-1 int. prototypeID 0 is still written, as 08 00.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"prototypeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int prototypeID
    {
      get { return _prototypeID; }
      set { _prototypeID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
