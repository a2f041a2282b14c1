// Generated-style protobuf-net messages: shop messages.
namespace Elvaro.Proto
{
  /// <summary>
  /// One item on sale; element of ShopInfoSync.items.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ShopItem")]
  public partial class ShopItem : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net creates one ShopItem through this constructor for each entry decoded from
    /// ShopInfoSync.items.
    /// </summary>
    public ShopItem() {}
    
    private int _shopprotoid;
    /// <summary>
    /// shopprotoid is field 1, the same number used by ShopRecordItem and ShopBuyResult, so all
    /// three start with the same field on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"shopprotoid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int shopprotoid
    {
      get { return _shopprotoid; }
      set { _shopprotoid = value; }
    }
    private int _price;
    /// <summary>
    /// price is field 2 as a varint, always written. A free item still sends 10 00.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"price", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int price
    {
      get { return _price; }
      set { _price = value; }
    }
    private int _tagtype;
    /// <summary>
    /// tagtype is field 3. All three ShopItem fields are required, so every item carries 3 fields
    /// even when they are 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"tagtype", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int tagtype
    {
      get { return _tagtype; }
      set { _tagtype = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// A purchase count; element of ShopRecordInfoSync.items and ShopMerchantItemSync.items.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ShopRecordItem")]
  public partial class ShopRecordItem : global::ProtoBuf.IExtensible
  {
    public ShopRecordItem() {}
    
    /// <summary>
    /// Same field 1 as ShopItem, but field 2 here is purchasedcount, not price. The two messages
    /// differ by meaning, not by wire shape, in their first two fields.
    /// </summary>
    private int _shopprotoid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"shopprotoid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int shopprotoid
    {
      get { return _shopprotoid; }
      set { _shopprotoid = value; }
    }
    private int _purchasedcount;
    /// <summary>
    /// purchasedcount is written even when 0, so an item never bought is sent as 10 00 rather than
    /// omitted.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"purchasedcount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int purchasedcount
    {
      get { return _purchasedcount; }
      set { _purchasedcount = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// QUERY_SHOP_ITEM; answered by SHOP_INFO_SYNC.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"QueryShopItem")]
  public partial class QueryShopItem : global::ProtoBuf.IExtensible
  {
    public QueryShopItem() {}
    
    private int _stamp;
    /// <summary>
    /// stamp is the only field and is always written. A stamp of 0 encodes as 08 00.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"stamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int stamp
    {
      get { return _stamp; }
      set { _stamp = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// BUY_FROM_SHOP; answered by SHOP_BUY_RESULT.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BuyFromShop")]
  public partial class BuyFromShop : global::ProtoBuf.IExtensible
  {
    public BuyFromShop() {}
    
    private int _itemid;
    /// <summary>
    /// itemid and itemcount are fields 1 and 2, both required. Buying 3 of item 20 encodes as 08 14
    /// 10 03.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"itemid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int itemid
    {
      get { return _itemid; }
      set { _itemid = value; }
    }
    private int _itemcount;
    /// <summary>
    /// Under TwosComplement a negative itemcount would be sign-extended to ten bytes. The message
    /// itself does not restrict the range.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"itemcount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int itemcount
    {
      get { return _itemcount; }
      set { _itemcount = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// SHOP_BUY_RESULT; shopprotoid is -1 when the purchase failed.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ShopBuyResult")]
  public partial class ShopBuyResult : global::ProtoBuf.IExtensible
  {
    public ShopBuyResult() {}
    
    private int _shopprotoid;
    /// <summary>
    /// Under TwosComplement, the failure value -1 is sign-extended and encodes as 08 followed by
    /// ten varint bytes (FF ×9 then 01), eleven bytes in total.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"shopprotoid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int shopprotoid
    {
      get { return _shopprotoid; }
      set { _shopprotoid = value; }
    }
    private int _purchasedcount;
    /// <summary>
    /// ShopBuyResult has the same layout as ShopRecordItem: shopprotoid is field 1 and
    /// purchasedcount is field 2. Either payload decodes as the other.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"purchasedcount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int purchasedcount
    {
      get { return _purchasedcount; }
      set { _purchasedcount = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// QUERY_SHOP_MERCHANT (4 honour, 5 wandering); answered by SHOP_MERCHANT_ITEM_SYNC.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"QueryShopMerchant")]
  public partial class QueryShopMerchant : global::ProtoBuf.IExtensible
  {
    public QueryShopMerchant() {}
    
    private int _merchantID;
    /// <summary>
    /// merchantID is required, so the honour merchant 4 encodes as 08 04 and the wandering merchant
    /// 5 as 08 05.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"merchantID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int merchantID
    {
      get { return _merchantID; }
      set { _merchantID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// REFRESH_SHOP_MERCHANT; answered by SHOP_MERCHANT_REFRESH_RESULT.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RefreshShopMerchant")]
  public partial class RefreshShopMerchant : global::ProtoBuf.IExtensible
  {
    public RefreshShopMerchant() {}
    
    private int _merchantID;
    /// <summary>
    /// The layout is identical to QueryShopMerchant. The same merchantID yields the same bytes in
    /// both requests.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"merchantID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int merchantID
    {
      get { return _merchantID; }
      set { _merchantID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
