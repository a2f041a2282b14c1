/*
 * Defines protobuf-net message contracts for a detailed character record and a lighter character
 * snapshot, plus two small message types that appear only as repeated elements inside
 * CharDetailInfo. Each class is a plain property bag. Protobuf-net finds the fields through their
 * ProtoMember tags, fills scalars through the setters and fills repeated fields through the list
 * getters. Nested entries such as HSGuardInfo and TalentSubitem travel as length-delimited
 * submessages inside the parent. Every type keeps an extension object, so unknown fields survive a
 * read-then-write round trip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

#pragma warning disable 1591, 0612, 3021
namespace Elvaro.Proto
{
	/// <summary>
	/// The contract Name is the message name that other protobuf peers see. It can differ from the
	/// C# class name without changing the bytes on the wire.
	/// </summary>
	[Serializable, ProtoContract(Name=@"HSGuardInfo")]
	public class HSGuardInfo : IExtensible
	{
		
		private int _guardId;
		/// <summary>
		/// Tag numbers, not property names, identify fields on the wire, so renumbering or reusing
		/// a tag breaks data already stored or sent. IsRequired = true makes protobuf-net write the
		/// field even when it is 0.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name=@"guardId", DataFormat = DataFormat.TwosComplement)]
		public int guardId
		{
			get { return _guardId; }
			set { _guardId = value; }
		}  
		
		private int _level;
		/// <summary>
		/// TwosComplement is a plain varint: small non-negative values take one or two bytes, but a
		/// negative int is sign-extended and takes ten.
		/// </summary>
		[ProtoMember(2, IsRequired = true, Name=@"level", DataFormat = DataFormat.TwosComplement)]
		public int level
		{
			get { return _level; }
			set { _level = value; }
		}  
		
		private int _exp;
		[ProtoMember(3, IsRequired = true, Name=@"exp", DataFormat = DataFormat.TwosComplement)]
		public int exp
		{
			get { return _exp; }
			set { _exp = value; }
		}
		/// <summary>
		/// Holds fields whose tags this class does not declare. Protobuf-net stores them here on
		/// read and writes them back out, so data from a newer schema is kept.
		/// </summary>
		private IExtension extensionObject;
		/// <summary>
		/// Extensible.GetExtensionObject creates the backing object lazily, only when
		/// createIfMissing is true.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		  => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
	/// <summary>
	/// TalentSubitem is reached through CharDetailInfo.talentSubitems, where each entry becomes its
	/// own submessage under tag 34.
	/// </summary>
	[Serializable, ProtoContract(Name=@"TalentSubitem")]
	public class TalentSubitem : IExtensible
	{
		
		private int _prototypeID;
		[ProtoMember(1, IsRequired = true, Name=@"prototypeID", DataFormat = DataFormat.TwosComplement)]
		public int prototypeID
		{
			get { return _prototypeID; }
			set { _prototypeID = value; }
		}  
		
		private int _level;
		[ProtoMember(2, IsRequired = true, Name=@"level", DataFormat = DataFormat.TwosComplement)]
		public int level
		{
			get { return _level; }
			set { _level = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		  => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
	[Serializable, ProtoContract(Name=@"CharDetailInfo")]
	public class CharDetailInfo : IExtensible
	{
		
		/// <summary>
		/// instanceID is the only 64-bit field in this message; as a varint it can take up to ten
		/// bytes.
		/// </summary>
		private long _instanceID;
		[ProtoMember(1, IsRequired = true, Name=@"instanceID", DataFormat = DataFormat.TwosComplement)]
		public long instanceID
		{
			get { return _instanceID; }
			set { _instanceID = value; }
		}  
		
		private int _prototype;
		[ProtoMember(2, IsRequired = true, Name=@"prototype", DataFormat = DataFormat.TwosComplement)]
		public int prototype
		{
			get { return _prototype; }
			set { _prototype = value; }
		}  
		
		private int _level;
		[ProtoMember(3, IsRequired = true, Name=@"level", DataFormat = DataFormat.TwosComplement)]
		public int level
		{
			get { return _level; }
			set { _level = value; }
		}  
		
		private int _exp;
		[ProtoMember(4, IsRequired = true, Name=@"exp", DataFormat = DataFormat.TwosComplement)]
		public int exp
		{
			get { return _exp; }
			set { _exp = value; }
		}  
		
		private int _strength;
		/// <summary>
		/// Worked encoding: strength = 150 under tag 5 writes key byte 0x28, which is (5 &lt;&lt;
		/// 3) | 0, followed by the varint 0x96 0x01, three bytes in total.
		/// </summary>
		[ProtoMember(5, IsRequired = true, Name=@"strength", DataFormat = DataFormat.TwosComplement)]
		public int strength
		{
			get { return _strength; }
			set { _strength = value; }
		}  
		
		private int _intell;
		[ProtoMember(6, IsRequired = true, Name=@"intell", DataFormat = DataFormat.TwosComplement)]
		public int intell
		{
			get { return _intell; }
			set { _intell = value; }
		}  
		
		private int _strong;
		[ProtoMember(7, IsRequired = true, Name=@"strong", DataFormat = DataFormat.TwosComplement)]
		public int strong
		{
			get { return _strong; }
			set { _strong = value; }
		}  
		
		private int _physAtk;
		[ProtoMember(8, IsRequired = true, Name=@"physAtk", DataFormat = DataFormat.TwosComplement)]
		public int physAtk
		{
			get { return _physAtk; }
			set { _physAtk = value; }
		}  
		
		private int _physDef;
		[ProtoMember(9, IsRequired = true, Name=@"physDef", DataFormat = DataFormat.TwosComplement)]
		public int physDef
		{
			get { return _physDef; }
			set { _physDef = value; }
		}  
		
		private int _magicAtk;
		[ProtoMember(10, IsRequired = true, Name=@"magicAtk", DataFormat = DataFormat.TwosComplement)]
		public int magicAtk
		{
			get { return _magicAtk; }
			set { _magicAtk = value; }
		}  
		
		private int _magicDef;
		[ProtoMember(11, IsRequired = true, Name=@"magicDef", DataFormat = DataFormat.TwosComplement)]
		public int magicDef
		{
			get { return _magicDef; }
			set { _magicDef = value; }
		}  
		
		private int _healPower;
		[ProtoMember(12, IsRequired = true, Name=@"healPower", DataFormat = DataFormat.TwosComplement)]
		public int healPower
		{
			get { return _healPower; }
			set { _healPower = value; }
		}  
		
		private int _maxHp;
		[ProtoMember(13, IsRequired = true, Name=@"maxHp", DataFormat = DataFormat.TwosComplement)]
		public int maxHp
		{
			get { return _maxHp; }
			set { _maxHp = value; }
		}  
		
		private int _hitLev;
		[ProtoMember(14, IsRequired = true, Name=@"hitLev", DataFormat = DataFormat.TwosComplement)]
		public int hitLev
		{
			get { return _hitLev; }
			set { _hitLev = value; }
		}  
		
		private int _evasionLev;
		[ProtoMember(15, IsRequired = true, Name=@"evasionLev", DataFormat = DataFormat.TwosComplement)]
		public int evasionLev
		{
			get { return _evasionLev; }
			set { _evasionLev = value; }
		}  
		
		private int _critHitLev;
		/// <summary>
		/// From tag 16 onward every key takes two bytes, because (16 &lt;&lt; 3) = 128 no longer
		/// fits in one varint byte.
		/// </summary>
		[ProtoMember(16, IsRequired = true, Name=@"critHitLev", DataFormat = DataFormat.TwosComplement)]
		public int critHitLev
		{
			get { return _critHitLev; }
			set { _critHitLev = value; }
		}  
		
		private int _ignoreCritHitLev;
		[ProtoMember(17, IsRequired = true, Name=@"ignoreCritHitLev", DataFormat = DataFormat.TwosComplement)]
		public int ignoreCritHitLev
		{
			get { return _ignoreCritHitLev; }
			set { _ignoreCritHitLev = value; }
		}  
		
		private int _blockingLev;
		[ProtoMember(18, IsRequired = true, Name=@"blockingLev", DataFormat = DataFormat.TwosComplement)]
		public int blockingLev
		{
			get { return _blockingLev; }
			set { _blockingLev = value; }
		}  
		
		private int _ignoreBlockingLev;
		[ProtoMember(19, IsRequired = true, Name=@"ignoreBlockingLev", DataFormat = DataFormat.TwosComplement)]
		public int ignoreBlockingLev
		{
			get { return _ignoreBlockingLev; }
			set { _ignoreBlockingLev = value; }
		}  
		
		private float _hitRate;
		/// <summary>
		/// FixedSize floats always take four bytes after the key. Tag 20 with wire type 5 gives key
		/// (20 &lt;&lt; 3) | 5 = 165, which is written as 0xA5 0x01.
		/// </summary>
		[ProtoMember(20, IsRequired = true, Name=@"hitRate", DataFormat = DataFormat.FixedSize)]
		public float hitRate
		{
			get { return _hitRate; }
			set { _hitRate = value; }
		}  
		
		private float _evasionRate;
		[ProtoMember(21, IsRequired = true, Name=@"evasionRate", DataFormat = DataFormat.FixedSize)]
		public float evasionRate
		{
			get { return _evasionRate; }
			set { _evasionRate = value; }
		}  
		
		private float _critHitRate;
		[ProtoMember(22, IsRequired = true, Name=@"critHitRate", DataFormat = DataFormat.FixedSize)]
		public float critHitRate
		{
			get { return _critHitRate; }
			set { _critHitRate = value; }
		}  
		
		private float _ignoreCritHitRate;
		[ProtoMember(23, IsRequired = true, Name=@"ignoreCritHitRate", DataFormat = DataFormat.FixedSize)]
		public float ignoreCritHitRate
		{
			get { return _ignoreCritHitRate; }
			set { _ignoreCritHitRate = value; }
		}  
		
		private float _blockingRate;
		[ProtoMember(24, IsRequired = true, Name=@"blockingRate", DataFormat = DataFormat.FixedSize)]
		public float blockingRate
		{
			get { return _blockingRate; }
			set { _blockingRate = value; }
		}  
		
		private float _ignoreBlockingRate;
		[ProtoMember(25, IsRequired = true, Name=@"ignoreBlockingRate", DataFormat = DataFormat.FixedSize)]
		public float ignoreBlockingRate
		{
			get { return _ignoreBlockingRate; }
			set { _ignoreBlockingRate = value; }
		}  
		
		/// <summary>
		/// Tags 26 to 29 alternate int levels and float factors. Changing a property between int
		/// and float changes its wire type, and readers built on the old contract will no longer
		/// match it.
		/// </summary>
		private int _critHitFactorLev;
		[ProtoMember(26, IsRequired = true, Name=@"critHitFactorLev", DataFormat = DataFormat.TwosComplement)]
		public int critHitFactorLev
		{
			get { return _critHitFactorLev; }
			set { _critHitFactorLev = value; }
		}  
		
		private float _critHitFactor;
		[ProtoMember(27, IsRequired = true, Name=@"critHitFactor", DataFormat = DataFormat.FixedSize)]
		public float critHitFactor
		{
			get { return _critHitFactor; }
			set { _critHitFactor = value; }
		}  
		
		private int _blockingFactorLev;
		[ProtoMember(28, IsRequired = true, Name=@"blockingFactorLev", DataFormat = DataFormat.TwosComplement)]
		public int blockingFactorLev
		{
			get { return _blockingFactorLev; }
			set { _blockingFactorLev = value; }
		}  
		
		private float _blockingFactor;
		[ProtoMember(29, IsRequired = true, Name=@"blockingFactor", DataFormat = DataFormat.FixedSize)]
		public float blockingFactor
		{
			get { return _blockingFactor; }
			set { _blockingFactor = value; }
		}
		
		/// <summary>
		/// Repeated fields have no setter and a readonly backing list, so protobuf-net adds decoded
		/// elements to the existing list. When merging into an instance that already has items,
		/// those items stay and the new ones are appended. An empty list writes nothing.
		/// </summary>
		private readonly List<HSGuardInfo> _hsGuards = new List<HSGuardInfo>();
		[ProtoMember(30, Name=@"hsGuards", DataFormat = DataFormat.Default)]
		public List<HSGuardInfo> hsGuards
		{
			get { return _hsGuards; }
		}
		
		/// <summary>
		/// Each equip is written as a separate tag-31 submessage in list order, and reading appends
		/// them in the order they appear.
		/// </summary>
		private readonly List<EquipSnapshot> _equips = new List<EquipSnapshot>();
		[ProtoMember(31, Name=@"equips", DataFormat = DataFormat.Default)]
		public List<EquipSnapshot> equips
		{
			get { return _equips; }
		}
		
		private readonly List<int> _yuanfens = new List<int>();
		/// <summary>
		/// This list is not marked packed, so every int gets its own tag-32 key. Three values cost
		/// three keys plus three varints.
		/// </summary>
		[ProtoMember(32, Name=@"yuanfens", DataFormat = DataFormat.TwosComplement)]
		public List<int> yuanfens
		{
			get { return _yuanfens; }
		}
		
		private int _fightscore;
		/// <summary>
		/// Unlike the lists around it, fightscore is a required scalar and is written even when
		/// zero.
		/// </summary>
		[ProtoMember(33, IsRequired = true, Name=@"fightscore", DataFormat = DataFormat.TwosComplement)]
		public int fightscore
		{
			get { return _fightscore; }
			set { _fightscore = value; }
		}
		
		private readonly List<TalentSubitem> _talentSubitems = new List<TalentSubitem>();
		[ProtoMember(34, Name=@"talentSubitems", DataFormat = DataFormat.Default)]
		public List<TalentSubitem> talentSubitems
		{
			get { return _talentSubitems; }
		}
		private IExtension extensionObject;
		/// <summary>
		/// The interface is implemented explicitly, so the extension object can be reached only
		/// through an IExtensible reference.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		  => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
	/// <summary>
	/// Tag numbers here are assigned separately from CharDetailInfo: maxHp is tag 4 in this message
	/// but tag 13 there. One message therefore cannot be decoded as the other, even where field
	/// names match.
	/// </summary>
	[Serializable, ProtoContract(Name=@"CharSnapshotInfo")]
	public class CharSnapshotInfo : IExtensible
	{
		
		private long _instanceID;
		[ProtoMember(1, IsRequired = true, Name=@"instanceID", DataFormat = DataFormat.TwosComplement)]
		public long instanceID
		{
			get { return _instanceID; }
			set { _instanceID = value; }
		}  
		
		private int _prototypeID;
		[ProtoMember(2, IsRequired = true, Name=@"prototypeID", DataFormat = DataFormat.TwosComplement)]
		public int prototypeID
		{
			get { return _prototypeID; }
			set { _prototypeID = value; }
		}
		
		/// <summary>
		/// name starts as string.Empty. With IsRequired = false and DefaultValue(""), an empty name
		/// is not written, and a reader that finds no tag 3 keeps the empty initializer, so empty
		/// and absent decode the same.
		/// </summary>
		private string _name = string.Empty;
		[DefaultValue("")]
		[ProtoMember(3, IsRequired = false, Name=@"name", DataFormat = DataFormat.Default)]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}  
		
		private int _maxHp;
		[ProtoMember(4, IsRequired = true, Name=@"maxHp", DataFormat = DataFormat.TwosComplement)]
		public int maxHp
		{
			get { return _maxHp; }
			set { _maxHp = value; }
		}  
		
		private int _initHp;
		/// <summary>
		/// Nothing in this class relates initHp to maxHp, or initXp to maxXp; each value is written
		/// exactly as set.
		/// </summary>
		[ProtoMember(5, IsRequired = true, Name=@"initHp", DataFormat = DataFormat.TwosComplement)]
		public int initHp
		{
			get { return _initHp; }
			set { _initHp = value; }
		}  
		
		private int _maxXp;
		[ProtoMember(6, IsRequired = true, Name=@"maxXp", DataFormat = DataFormat.TwosComplement)]
		public int maxXp
		{
			get { return _maxXp; }
			set { _maxXp = value; }
		}  
		
		private int _initXp;
		[ProtoMember(7, IsRequired = true, Name=@"initXp", DataFormat = DataFormat.TwosComplement)]
		public int initXp
		{
			get { return _initXp; }
			set { _initXp = value; }
		}
		/// <summary>
		/// The snapshot keeps its own extension storage, so unknown snapshot fields round-trip
		/// separately from those of any CharDetailInfo.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		  => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
}

#pragma warning restore 1591, 0612, 3021
