// Generated-style protobuf-net messages: equipment requests.
namespace Elvaro.Proto
{
  /// <summary>
  /// EQUIP_TO_CHAR; answered by EQUIP_TO_CHAR_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EquipToChar")]
  public partial class EquipToChar : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net creates the request here and then fills both fields from their tags.
    /// </summary>
    public EquipToChar() {}
    
    /// <summary>
    /// Stored as an int, while the character id next to it is a long.
    /// </summary>
    private int _equipInstanceID;
    /// <summary>
    /// Tag 1, key 0x08, is written even when 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"equipInstanceID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int equipInstanceID
    {
      get { return _equipInstanceID; }
      set { _equipInstanceID = value; }
    }
    private long _charInstanceID;
    /// <summary>
    /// Tag 2, key 0x10. Because int and long varints sign-extend the same way, equal values give
    /// the same bytes whichever type holds them.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"charInstanceID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long charInstanceID
    {
      get { return _charInstanceID; }
      set { _charInstanceID = value; }
    }
    /// <summary>
    /// Unknown tags read from the wire are kept here and written out again if the message is
    /// serialized once more.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// EQUIP_UNEQUIP; answered by EQUIP_UNEQUIP_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EquipUnequip")]
  public partial class EquipUnequip : global::ProtoBuf.IExtensible
  {
    public EquipUnequip() {}
    
    private int _equipInstanceID;
    /// <summary>
    /// This has the same tag-1 varint layout as EquipToChar.equipInstanceID.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"equipInstanceID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int equipInstanceID
    {
      get { return _equipInstanceID; }
      set { _equipInstanceID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// EQUIP_LEVEL_UP; answered by EQUIP_LEVEL_UP_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EquipLevelUp")]
  public partial class EquipLevelUp : global::ProtoBuf.IExtensible
  {
    public EquipLevelUp() {}
    
    private int _instanceID;
    /// <summary>
    /// Tag 1 is the equipment instance, written even when 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"instanceID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int instanceID
    {
      get { return _instanceID; }
      set { _instanceID = value; }
    }
    /// <summary>
    /// Taken as given with no range check, so 0 or a negative count is sent unchanged.
    /// </summary>
    private int _upCount;
    /// <summary>
    /// Tag 2, key 0x10. A count of 10 adds the bytes 10 0A after the id.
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
  /// EQUIP_LEVEL_UP_ALL: every item one character wears; answered by EQUIP_LEVEL_UP_ALL_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EquipLevelUpAll")]
  public partial class EquipLevelUpAll : global::ProtoBuf.IExtensible
  {
    public EquipLevelUpAll() {}
    
    private long _charInstanceID;
    /// <summary>
    /// Tag 1 holds a long id and is written even when 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"charInstanceID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long charInstanceID
    {
      get { return _charInstanceID; }
      set { _charInstanceID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// EQUIP_QUERY_EVOLVE_INFO; answered by EQUIP_QUERY_EVOLVE_INFO_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EquipQueryEvolveInfo")]
  public partial class EquipQueryEvolveInfo : global::ProtoBuf.IExtensible
  {
    public EquipQueryEvolveInfo() {}
    
    private int _instanceID;
    /// <summary>
    /// A tag-1 varint that is written even when 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"instanceID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int instanceID
    {
      get { return _instanceID; }
      set { _instanceID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// EQUIP_EVOLVE; answered by EQUIP_EVOLVE_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EquipEvolve")]
  public partial class EquipEvolve : global::ProtoBuf.IExtensible
  {
    public EquipEvolve() {}
    
    private int _instanceID;
    /// <summary>
    /// This has the same single required field as EquipQueryEvolveInfo.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"instanceID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int instanceID
    {
      get { return _instanceID; }
      set { _instanceID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// EQUIP_BREAK; answered by EQUIP_BREAK_REPLY and EQUIP_REMOVE.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EquipBreak")]
  public partial class EquipBreak : global::ProtoBuf.IExtensible
  {
    public EquipBreak() {}
    
    /// <summary>
    /// A read-only list created empty with the request; callers add ids to it before sending.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _equipInstanceIDs = new global::System.Collections.Generic.List<int>();
    /// <summary>
    /// The list is unpacked, so each id is its own tag-1 entry. For example, ids 3 and 300 give 08
    /// 03 08 AC 02. An empty list writes nothing, leaving a zero-byte body.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, Name=@"equipInstanceIDs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> equipInstanceIDs
    {
      // A getter only, so the list object cannot be swapped; appending or clearing goes through
      // the list itself.
      get { return _equipInstanceIDs; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
