/*
 * Protobuf-net message whose only known field is a repeated list of ShopRecordItem, the same
 * element type that ShopMerchantItemSync carries in field 4.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Elvaro.Proto {
    [ProtoContract(Name = "ShopRecordInfoSync")]
    [Serializable]
    public class ShopRecordInfoSync : IExtensible {
        private IExtension extensionObject;
        
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
        
        private readonly List<ShopRecordItem> _items = new List<ShopRecordItem>();
        /// <summary>
        /// With no required fields, an empty list and no extensions produce an empty message.
        /// </summary>
        [ProtoMember(1, Name = "items", DataFormat = DataFormat.Default)]
        public List<ShopRecordItem> items {
            get {
                return _items;
            }
        }
    }
}
