/*
 * Defines protobuf-net message contracts for the main character's state, resource consumption, the
 * character roster, evolve replies, and mission progress and results. Each class holds private
 * fields behind get/set properties, and the ProtoMember attributes fix the wire tag, field name
 * and encoding that protobuf-net's Serializer uses to write and read it. MainCharacterInit sends
 * the full character state with every member required. MainCharacterUpdate carries the same values
 * as optional members that default to -1, so only members set to something else go on the wire.
 * Lists are read-only properties that protobuf-net fills by adding items, and nested classes form
 * the inner messages; every class implements IExtensible so fields with unknown tags survive a
 * round trip.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Elvaro.Proto
{
    /// <summary>
    /// Full snapshot of the main character. All nineteen members are IsRequired, so protobuf-net
    /// writes each one even when it holds zero; for example, money = 0 still emits tag 6. The wire
    /// uses tag numbers, not property names, so a property can be renamed safely, but changing a
    /// tag breaks every peer that reads this message.
    /// </summary>
    [Serializable, ProtoContract(Name = @"MainCharacterInit")]
    public class MainCharacterInit : IExtensible
    {
        /// <summary>
        /// TwosComplement is the plain varint encoding, so a non-negative id takes as few bytes as
        /// its size allows, while a negative long always takes ten bytes.
        /// </summary>
        private long _instanceID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"instanceID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long instanceID
        {
            get { return _instanceID; }
            set { _instanceID = value; }
        }

        /// <summary>
        /// Encoded as a length-prefixed UTF-8 string under tag 2.
        /// </summary>
        private string _charName;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"charName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string charName
        {
            get { return _charName; }
            set { _charName = value; }
        }

        /// <summary>
        /// Kept as a raw int with no range check here, so any value the caller sets is serialized
        /// unchanged.
        /// </summary>
        private int _sex;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"sex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int sex
        {
            get { return _sex; }
            set { _sex = value; }
        }

        /// <summary>
        /// maxStamina and stamina travel as independent members; nothing in this class keeps
        /// stamina at or below maxStamina.
        /// </summary>
        private int _maxStamina;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"maxStamina", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int maxStamina
        {
            get { return _maxStamina; }
            set { _maxStamina = value; }
        }

        private int _stamina;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"stamina", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int stamina
        {
            get { return _stamina; }
            set { _stamina = value; }
        }

        private int _money;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"money", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int money
        {
            get { return _money; }
            set { _money = value; }
        }

        private int _dragonSoul;
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"dragonSoul", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int dragonSoul
        {
            get { return _dragonSoul; }
            set { _dragonSoul = value; }
        }

        private int _skyStone;
        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"skyStone", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int skyStone
        {
            get { return _skyStone; }
            set { _skyStone = value; }
        }

        private int _gold;
        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int gold
        {
            get { return _gold; }
            set { _gold = value; }
        }

        private int _vipLev;
        [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name = @"vipLev", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int vipLev
        {
            get { return _vipLev; }
            set { _vipLev = value; }
        }

        /// <summary>
        /// maxSprite and sprite mirror the stamina pair at tags 11 and 12, again with no bound
        /// checked between them.
        /// </summary>
        private int _maxSprite;
        [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name = @"maxSprite", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int maxSprite
        {
            get { return _maxSprite; }
            set { _maxSprite = value; }
        }

        private int _sprite;
        [global::ProtoBuf.ProtoMember(12, IsRequired = true, Name = @"sprite", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int sprite
        {
            get { return _sprite; }
            set { _sprite = value; }
        }

        private int _maxFightChar;
        [global::ProtoBuf.ProtoMember(13, IsRequired = true, Name = @"maxFightChar", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int maxFightChar
        {
            get { return _maxFightChar; }
            set { _maxFightChar = value; }
        }

        private int _vipexp;
        [global::ProtoBuf.ProtoMember(14, IsRequired = true, Name = @"vipexp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int vipexp
        {
            get { return _vipexp; }
            set { _vipexp = value; }
        }

        private int _dailyFoodAteFlag;
        [global::ProtoBuf.ProtoMember(15, IsRequired = true, Name = @"dailyFoodAteFlag", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int dailyFoodAteFlag
        {
            get { return _dailyFoodAteFlag; }
            set { _dailyFoodAteFlag = value; }
        }

        /// <summary>
        /// Sent unchanged as a 64-bit varint; nothing in this file converts it to or from a time
        /// value.
        /// </summary>
        private long _staminalastTicks;
        [global::ProtoBuf.ProtoMember(16, IsRequired = true, Name = @"staminalastTicks", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long staminalastTicks
        {
            get { return _staminalastTicks; }
            set { _staminalastTicks = value; }
        }

        private long _spritelastTicks;
        [global::ProtoBuf.ProtoMember(17, IsRequired = true, Name = @"spritelastTicks", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long spritelastTicks
        {
            get { return _spritelastTicks; }
            set { _spritelastTicks = value; }
        }
        /// <summary>
        /// Tags 18 and 19 hold the two restore counters as plain required ints.
        /// </summary>
        private int _staminaRestoreCount;
        [global::ProtoBuf.ProtoMember(18, IsRequired = true, Name = @"staminaRestoreCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int staminaRestoreCount
        {
            get { return _staminaRestoreCount; }
            set { _staminaRestoreCount = value; }
        }

        private int _spriteRestoreCount;
        [global::ProtoBuf.ProtoMember(19, IsRequired = true, Name = @"spriteRestoreCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int spriteRestoreCount
        {
            get { return _spriteRestoreCount; }
            set { _spriteRestoreCount = value; }
        }
        /// <summary>
        /// Backing store for fields whose tags this class does not declare.
        /// Extensible.GetExtensionObject creates it lazily when createIfMissing is true, and
        /// protobuf-net writes its contents back out on serialization, so extra fields from a newer
        /// sender are kept rather than dropped.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Partial update of the main character. Its tag numbers differ from MainCharacterInit's:
    /// maxStamina is tag 1 here but tag 4 there. Only tags 15 to 19 line up, and tags 12 to 14 are
    /// not used, so neither message can be parsed as the other.
    /// </summary>
    [Serializable, ProtoContract(Name = @"MainCharacterUpdate")]
    public class MainCharacterUpdate : IExtensible
    {
        /// <summary>
        /// The field initializer and DefaultValue must both be -1. protobuf-net skips a member
        /// equal to its DefaultValue when writing, and a member that is absent on reading keeps the
        /// initializer value. For example, a fresh update with only stamina = 40 writes just tag 2,
        /// and the receiver reads -1 for every other member. An explicit -1 therefore cannot be
        /// told apart from a member that was not sent.
        /// </summary>
        private int _maxStamina = -1;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"maxStamina", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(-1)]
        public int maxStamina
        {
            get { return _maxStamina; }
            set { _maxStamina = value; }
        }

        /// <summary>
        /// Any value other than -1, including 0, is written; stamina = 0 goes out as tag 2 with
        /// value 0.
        /// </summary>
        private int _stamina = -1;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"stamina", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(-1)]
        public int stamina
        {
            get { return _stamina; }
            set { _stamina = value; }
        }

        /// <summary>
        /// Same -1 convention as the members above; a negative value other than -1 would be written
        /// as a ten-byte varint.
        /// </summary>
        private int _money = -1;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"money", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(-1)]
        public int money
        {
            get { return _money; }
            set { _money = value; }
        }

        private int _dragonSoul = -1;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"dragonSoul", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(-1)]
        public int dragonSoul
        {
            get { return _dragonSoul; }
            set { _dragonSoul = value; }
        }

        private int _skyStone = -1;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"skyStone", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(-1)]
        public int skyStone
        {
            get { return _skyStone; }
            set { _skyStone = value; }
        }

        private int _gold = -1;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(-1)]
        public int gold
        {
            get { return _gold; }
            set { _gold = value; }
        }

        private int _vipLev = -1;
        /// <summary>
        /// Attribute order has no effect. Here DefaultValue is listed before ProtoMember, and the
        /// behaviour is the same as in the other members.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(-1)]
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"vipLev", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int vipLev
        {
            get { return _vipLev; }
            set { _vipLev = value; }
        }

        private int _maxSprite = -1;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"maxSprite", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(-1)]
        public int maxSprite
        {
            get { return _maxSprite; }
            set { _maxSprite = value; }
        }

        private int _sprite = -1;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"sprite", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(-1)]
        public int sprite
        {
            get { return _sprite; }
            set { _sprite = value; }
        }

        /// <summary>
        /// Tag 10 here, while MainCharacterInit uses tag 13 for the same name.
        /// </summary>
        private int _maxFightChar = -1;
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"maxFightChar", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(-1)]
        public int maxFightChar
        {
            get { return _maxFightChar; }
            set { _maxFightChar = value; }
        }

        private int _vipexp = -1;
        [global::System.ComponentModel.DefaultValue(-1)]
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"vipexp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int vipexp
        {
            get { return _vipexp; }
            set { _vipexp = value; }
        }

        /// <summary>
        /// Numbering jumps from 11 to 15 here, so this member and the ones after it share tag
        /// numbers with MainCharacterInit.
        /// </summary>
        private int _dailyFoodAteFlag = -1;
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"dailyFoodAteFlag", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(-1)]
        public int dailyFoodAteFlag
        {
            get { return _dailyFoodAteFlag; }
            set { _dailyFoodAteFlag = value; }
        }

        /// <summary>
        /// -1L keeps the DefaultValue argument a long, the same type as the member, so the
        /// comparison that decides whether to skip the member matches the field initializer.
        /// </summary>
        private long _staminalastTicks = -1L;
        [global::System.ComponentModel.DefaultValue(-1L)]
        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name = @"staminalastTicks", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long staminalastTicks
        {
            get { return _staminalastTicks; }
            set { _staminalastTicks = value; }
        }

        /// <summary>
        /// Same long -1L convention as staminalastTicks, under tag 17.
        /// </summary>
        private long _spritelastTicks = -1L;
        [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name = @"spritelastTicks", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(-1L)]
        public long spritelastTicks
        {
            get { return _spritelastTicks; }
            set { _spritelastTicks = value; }
        }

        private int _staminaRestoreCount = -1;
        [global::System.ComponentModel.DefaultValue(-1)]
        [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name = @"staminaRestoreCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int staminaRestoreCount
        {
            get { return _staminaRestoreCount; }
            set { _staminaRestoreCount = value; }
        }

        /// <summary>
        /// Last optional member; like the others it is omitted while it still holds -1.
        /// </summary>
        private int _spriteRestoreCount = -1;
        [global::System.ComponentModel.DefaultValue(-1)]
        [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name = @"spriteRestoreCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int spriteRestoreCount
        {
            get { return _spriteRestoreCount; }
            set { _spriteRestoreCount = value; }
        }
        /// <summary>
        /// Holds unknown fields for the update message, created only when protobuf-net or a caller
        /// asks with createIfMissing true.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// One resource-consumption record made of four required ints. Their codes are only carried
    /// here, not interpreted, and all four are written even when zero.
    /// </summary>
    [Serializable, ProtoContract(Name = @"MainResourceConsume")]
    public class MainResourceConsume : IExtensible
    {
        private int _restype;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"restype", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int restype
        {
            get { return _restype; }
            set { _restype = value; }
        }

        private int _consumetype;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"consumetype", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int consumetype
        {
            get { return _consumetype; }
            set { _consumetype = value; }
        }

        private int _consumecount;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"consumecount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int consumecount
        {
            get { return _consumecount; }
            set { _consumecount = value; }
        }

        private int _consumeid;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"consumeid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int consumeid
        {
            get { return _consumeid; }
            set { _consumeid = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
#region 角色队伍信息
    /// <summary>
    /// Carries a batch of CharDetailInfo entries under repeated tag 1.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CharacterAdd")]
    public class CharacterAdd : IExtensible
    {
        /// <summary>
        /// Created with the instance and exposed without a setter. protobuf-net deserializes each
        /// tag-1 entry by adding it to this list, so the list is never null, and an empty list
        /// writes nothing. Deserializing or merging into an existing instance appends to any
        /// entries already present rather than replacing them.
        /// </summary>
        private readonly List<CharDetailInfo> _charInfos = new List<CharDetailInfo>();
        [global::ProtoBuf.ProtoMember(1, Name = @"charInfos", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<CharDetailInfo> charInfos
        {
            get { return _charInfos; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Identifies a single character by its 64-bit instance id under required tag 1.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CharacterRemove")]
    public class CharacterRemove : IExtensible
    {
        private long _charInstanceID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"charInstanceID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long charInstanceID
        {
            get { return _charInstanceID; }
            set { _charInstanceID = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Wraps exactly one CharDetailInfo as a required nested message. Default format writes it as a
    /// length-prefixed submessage under tag 1.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CharacterUpdate")]
    public class CharacterUpdate : IExtensible
    {
        private CharDetailInfo _charInfo;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"charInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public CharDetailInfo charInfo
        {
            get { return _charInfo; }
            set { _charInfo = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Batch of experience changes, with one nested CharInfo per character.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CharacterUpdateExp")]
    public class CharacterUpdateExp : IExtensible
    {
        /// <summary>
        /// Read-only list that protobuf-net fills by adding items. It is empty, not null, when no
        /// entries arrive.
        /// </summary>
        private readonly List<CharInfo> _charInfos = new List<CharInfo>();
        [global::ProtoBuf.ProtoMember(1, Name = @"charInfos", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<CharInfo> charInfos
        {
            get { return _charInfos; }
        }
        /// <summary>
        /// Nested type. Outside this class it is referenced as CharacterUpdateExp.CharInfo, and its
        /// contract name is CharInfo.
        /// </summary>
        [Serializable, ProtoContract(Name = @"CharInfo")]
        public class CharInfo : IExtensible
        {
            private long _charInstanceID;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"charInstanceID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long charInstanceID
            {
                get { return _charInstanceID; }
                set { _charInstanceID = value; }
            }

            /// <summary>
            /// exp is a required int paired with charInstanceID; this file does not say whether it
            /// is a total or a delta.
            /// </summary>
            private int _exp;
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int exp
            {
                get { return _exp; }
                set { _exp = value; }
            }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
#endregion

#region 特训相关
    /// <summary>
    /// Reply keyed by charInstanceID that carries three required int stats. All four members are
    /// always written, even when a stat is zero.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CharacterQueryEvolveReply")]
    public class CharacterQueryEvolveReply : IExtensible
    {
        private long _charInstanceID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"charInstanceID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long charInstanceID
        {
            get { return _charInstanceID; }
            set { _charInstanceID = value; }
        }

        private int _strength;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"strength", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int strength
        {
            get { return _strength; }
            set { _strength = value; }
        }

        private int _intell;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"intell", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int intell
        {
            get { return _intell; }
            set { _intell = value; }
        }

        private int _strong;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"strong", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int strong
        {
            get { return _strong; }
            set { _strong = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Contains only the character id at tag 1, plus the usual extension store.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CharacterEvolveReply")]
    public class CharacterEvolveReply : IExtensible
    {
        private long _charInstanceID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"charInstanceID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long charInstanceID
        {
            get { return _charInstanceID; }
            set { _charInstanceID = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
#endregion

#region 关卡系统
    /// <summary>
    /// Mission data is nested three deep: this message holds MapInfo entries, and each MapInfo
    /// holds its own MissionInfo and RewardInfo lists. The nested types are declared before
    /// MapInfo, but C# does not depend on declaration order.
    /// </summary>
    [Serializable, ProtoContract(Name = @"MissionSync")]
    public class MissionSync : IExtensible
    {
        /// <summary>
        /// Repeated tag 1. Each incoming MapInfo is appended to this always-present list.
        /// </summary>
        private readonly List<MapInfo> _mapInfos = new List<MapInfo>();
        [global::ProtoBuf.ProtoMember(1, Name = @"mapInfos", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<MapInfo> mapInfos
        {
            get { return _mapInfos; }
        }

        /// <summary>
        /// One reward entry with an object id and a status code. Both are required, so a zero
        /// status is still written.
        /// </summary>
        [Serializable, ProtoContract(Name = @"RewardInfo")]
        public class RewardInfo : IExtensible
        {
            private int _objProtoID;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"objProtoID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int objProtoID
            {
                get { return _objProtoID; }
                set { _objProtoID = value; }
            }

            private int _status;
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int status
            {
                get { return _status; }
                set { _status = value; }
            }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// Per-mission record. All four members are required ints, so a mission with zero stars or
        /// zero daily count is still sent in full.
        /// </summary>
        [Serializable, ProtoContract(Name = @"MissionInfo")]
        public class MissionInfo : IExtensible
        {
            private int _missionID;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"missionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int missionID
            {
                get { return _missionID; }
                set { _missionID = value; }
            }

            private int _star;
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int star
            {
                get { return _star; }
                set { _star = value; }
            }

            private int _dailyCount;
            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"dailyCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int dailyCount
            {
                get { return _dailyCount; }
                set { _dailyCount = value; }
            }

            private int _dailyRefresh;
            [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"dailyRefresh", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int dailyRefresh
            {
                get { return _dailyRefresh; }
                set { _dailyRefresh = value; }
            }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// Per-map record. Its scalar members use tags 1 to 4, and its two lists use repeated tags
        /// 5 and 6.
        /// </summary>
        [Serializable, ProtoContract(Name = @"MapInfo")]
        public class MapInfo : IExtensible
        {
            private int _mapID;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"mapID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int mapID
            {
                get { return _mapID; }
                set { _mapID = value; }
            }

            private int _difficulty;
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"difficulty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int difficulty
            {
                get { return _difficulty; }
                set { _difficulty = value; }
            }

            private int _mapMedal;
            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"mapMedal", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int mapMedal
            {
                get { return _mapMedal; }
                set { _mapMedal = value; }
            }

            private int _progress;
            [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"progress", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int progress
            {
                get { return _progress; }
                set { _progress = value; }
            }
            /// <summary>
            /// Missions for this map only. The list is filled by protobuf-net's Add calls and is
            /// empty when tag 5 is absent.
            /// </summary>
            private readonly List<MissionInfo> _missionInfos = new List<MissionInfo>();
            [global::ProtoBuf.ProtoMember(5, Name = @"missionInfos", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public List<MissionInfo> missionInfos
            {
                get { return _missionInfos; }
            }

            /// <summary>
            /// Rewards for this map under tag 6. Like missionInfos, it has no setter and appends on
            /// merge.
            /// </summary>
            private readonly List<RewardInfo> _dfRewards = new List<RewardInfo>();
            [global::ProtoBuf.ProtoMember(6, Name = @"dfRewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public List<RewardInfo> dfRewards
            {
                get { return _dfRewards; }
            }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
        /// <summary>
        /// Extension store for the outer MissionSync message; each nested class keeps its own
        /// separate one.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Declares only tag 2. A field that arrives with tag 1 is not mapped to any member and lands
    /// in the extension object.
    /// </summary>
    [Serializable, ProtoContract(Name = @"MissionStartReply")]
    public class MissionStartReply : IExtensible
    {
        private int _missionID;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"missionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int missionID
        {
            get { return _missionID; }
            set { _missionID = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name = @"MissionOver")]
    public class MissionOver : IExtensible
    {
        /// <summary>
        /// The ResultType enum is written as its integer value under required tag 1.
        /// </summary>
        private MissionOver.ResultType _result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public MissionOver.ResultType result
        {
            get { return _result; }
            set { _result = value; }
        }

        private int _missionID;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"missionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int missionID
        {
            get { return _missionID; }
            set { _missionID = value; }
        }

        /// <summary>
        /// Optional nested message with a null default. protobuf-net omits it while it is null, and
        /// a receiver gets null when tag 3 is absent, so readers must check it before use.
        /// </summary>
        private MissionReward _missionReward = null;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"missionReward", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public MissionReward missionReward
        {
            get { return _missionReward; }
            set { _missionReward = value; }
        }

        /// <summary>
        /// COMPLETE has value 0, the default for an unset enum field, so a new MissionOver reports
        /// COMPLETE until result is set to FAIL. Because result is required, it is always written
        /// either way.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"ResultType")]
        public enum ResultType
        {
            [global::ProtoBuf.ProtoEnum(Name = @"COMPLETE", Value = 0)]
            COMPLETE = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"FAIL", Value = 1)]
            FAIL = 1
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Reply for a sweep, holding a mission id, a count and a list of MissionReward entries.
    /// </summary>
    [Serializable, ProtoContract(Name = @"MissionSweepReply")]
    public class MissionSweepReply : IExtensible
    {
        private int _missionID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"missionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int missionID
        {
            get { return _missionID; }
            set { _missionID = value; }
        }

        private int _count;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int count
        {
            get { return _count; }
            set { _count = value; }
        }
        /// <summary>
        /// Filled by protobuf-net adding each tag-3 entry. Nothing here ties rewards.Count to
        /// count, so the two can differ.
        /// </summary>
        private readonly List<MissionReward> _rewards = new List<MissionReward>();
        [global::ProtoBuf.ProtoMember(3, Name = @"rewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<MissionReward> rewards
        {
            get { return _rewards; }
        }
        /// <summary>
        /// Extension store for MissionSweepReply, used the same way as in every other contract in
        /// this file.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
#endregion
}
