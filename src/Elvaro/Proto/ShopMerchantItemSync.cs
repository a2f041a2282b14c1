/*
 * Protobuf-net message for one store: a required storeID, updateSecond and refreshCount, then
 * ShopRecordItem entries in field 4. Values are identified on the wire by field numbers 1 to 4,
 * not by property names. Renaming a property is harmless, but renumbering breaks existing data.
 * Unknown fields pass through the extension object.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Elvaro.Proto {
    [ProtoContract(Name = "ShopMerchantItemSync")]
    [Serializable]
    public class ShopMerchantItemSync : IExtensible {
        private IExtension extensionObject;
        /// <summary>
        /// The list is readonly, so the items property can expose it without a setter, and
        /// deserialization fills this same instance.
        /// </summary>
        private readonly List<ShopRecordItem> _items = new List<ShopRecordItem>();

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        private int _storeID;
        /// <summary>
        /// All three scalar fields are required, so they are serialized even when zero and a reader
        /// always gets them.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = "storeID", DataFormat = DataFormat.TwosComplement)]
        public int storeID {
            get {
                return _storeID;
            }
            set {
                _storeID = value;
            }
        }
        
        private long _updateSecond;
        [ProtoMember(2, IsRequired = true, Name = "updateSecond", DataFormat = DataFormat.TwosComplement)]
        public long updateSecond {
            get {
                return _updateSecond;
            }
            set {
                _updateSecond = value;
            }
        }

        private int _refreshCount;
        [ProtoMember(3, IsRequired = true, Name = "refreshCount", DataFormat = DataFormat.TwosComplement)]
        public int refreshCount {
            get {
                return _refreshCount;
            }
            set {
                _refreshCount = value;
            }
        }
        
        [ProtoMember(4, Name = "items", DataFormat = DataFormat.Default)]
        public List<ShopRecordItem> items {
            get {
                return _items;
            }
        }
    }
}
