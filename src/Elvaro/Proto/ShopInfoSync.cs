/*
 * Protobuf-net message holding a list of ShopItem entries and a required 64-bit stamp. Fields that
 * this class does not know are kept in the extension object, so they are written back out when the
 * message is serialized again.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Elvaro.Proto {
    [ProtoContract(Name = "ShopInfoSync")]
    [Serializable]
    public class ShopInfoSync : IExtensible {
        private IExtension extensionObject;
        public ShopInfoSync() {
        }
        
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
        
        private readonly List<ShopItem> _items = new List<ShopItem>();
        /// <summary>
        /// The list is getter-only and never null. Deserialization appends into this instance, so
        /// callers must change it in place rather than replace it.
        /// </summary>
        [ProtoMember(1, Name = "items", DataFormat = DataFormat.Default)]
        public List<ShopItem> items {
            get {
                return _items;
            }
        }
        
        private long _stamp;
        /// <summary>
        /// Because IsRequired is set, the stamp is written even when it is 0. TwosComplement is a
        /// plain varint, so a negative value takes ten bytes.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = "stamp", DataFormat = DataFormat.TwosComplement)]
        public long stamp {
            get {
                return _stamp;
            }
            set {
                _stamp = value;
            }
        }
    }
}
