/*
 * Defines the protobuf-net message contract for a recorded battle: a BattleReplay root with a save
 * id, a type, a winner, board cells holding character snapshots, squads, and an ordered list of
 * replay commands. Each ReplayCmd wraps optional command bodies (buff, skill, effect, target
 * change, commit, round change), and CmdEffect in turn wraps optional effect bodies such as a hit
 * start, an HP or XP change, a buff attach, detach or trigger, and an effect end. The types hold
 * no logic; protobuf-net reads and writes them through their attributes, so the tag numbers are
 * the wire format.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::ProtoBuf;
using scg = global::System.Collections.Generic;
namespace Elvaro.Proto {

  /// <summary>
  /// Root message; its own tags 1 to 6 are declared after the nested types. The wire carries only
  /// tag numbers, never the Name strings or C# names, so renaming a member is harmless while
  /// changing a tag number breaks reading data written earlier.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name = @"BattleReplay")]
  [global::System.Serializable]
  public class BattleReplay : pb::IExtensible {
    /// <summary>
    /// One squad entry whose only field is the required name under tag 1; because IsRequired is
    /// true, protobuf-net writes the field on every serialization, even when the value equals the
    /// type default.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"SquadInfo")]
    [global::System.Serializable]
    public class SquadInfo : pb::IExtensible {
      private string _name;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string name {
        get {return _name;}
        set {_name = value;}
      }
      /// <summary>
      /// Storage for fields this type does not declare: protobuf-net fills it while reading, so
      /// unknown tags are written back out unchanged on the next save; it stays null until first
      /// needed.
      /// </summary>
      private pb::IExtension extensionObject;
      /// <summary>
      /// Explicit IExtensible member used by protobuf-net: with createIfMissing false it returns
      /// the current store, which may be null; with true it allocates one into extensionObject
      /// first.
      /// </summary>
      pb::IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing)
        { return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Places one character on the board: index is the cell position and charInfo a full character
    /// snapshot, both required.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"CellInfo")]
    [global::System.Serializable]
    public class CellInfo : pb::IExtensible {
      private int _index;
      /// <summary>
      /// TwosComplement is plain varint encoding of the int: small non-negative values take one or
      /// two bytes, while any negative value takes ten, so an index of -1 costs ten bytes plus the
      /// field key.
      /// </summary>
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int index {
        get {return _index;}
        set {_index = value;}
      }
      private CharSnapshotInfo _charInfo;
      /// <summary>
      /// CharSnapshotInfo is another message type in this namespace and is written as a
      /// length-delimited embedded message under tag 2.
      /// </summary>
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"charInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public CharSnapshotInfo charInfo {
        get {return _charInfo;}
        set {_charInfo = value;}
      }
      private pb::IExtension extensionObject;
      pb::IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing)
        { return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Opening marker of an effect, naming its outcome through the Type enum.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"EffStart")]
    [global::System.Serializable]
    public class EffStart : pb::IExtensible {
      /// <summary>
      /// Wire values are the explicit numbers 1 to 5, not declaration order; renumbering a member
      /// changes how replays already stored decode.
      /// </summary>
      [global::ProtoBuf.ProtoContract(Name = @"Type")]
      public enum Type {
            
        [global::ProtoBuf.ProtoEnum(Name = @"HIT", Value = 1)]
        HIT = 1,
            
        [global::ProtoBuf.ProtoEnum(Name = @"CRIT_HIT", Value = 2)]
        CRIT_HIT = 2,
            
        [global::ProtoBuf.ProtoEnum(Name = @"EVASION", Value = 3)]
        EVASION = 3,
            
        [global::ProtoBuf.ProtoEnum(Name = @"BLOCKING", Value = 4)]
        BLOCKING = 4,
            
        [global::ProtoBuf.ProtoEnum(Name = @"HEALUP", Value = 5)]
        HEALUP = 5
      }
    
      /// <summary>
      /// A new EffStart holds 0 here, a value that no member of Type names, until type is assigned.
      /// </summary>
      private BattleReplay.EffStart.Type _type;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public BattleReplay.EffStart.Type type {
        get {return _type;}
        set {_type = value;}
      }
      private pb::IExtension extensionObject;
      pb::IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing)
        { return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Holds only an amount; in this contract it appears only inside CmdEffect, where targetID sits
    /// beside it to say whose HP changes.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"EffUpdateHp")]
    [global::System.Serializable]
    public class EffUpdateHp : pb::IExtensible {
      private int _updateHp;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"updateHp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int updateHp {
        get {return _updateHp;}
        set {_updateHp = value;}
      }
      private pb::IExtension extensionObject;
      pb::IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing)
        { return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Same shape as EffUpdateHp, one required int under tag 1, used for XP.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"EffUpdateXp")]
    [global::System.Serializable]
    public class EffUpdateXp : pb::IExtensible {
      private int _updateXp;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"updateXp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int updateXp {
        get {return _updateXp;}
        set {_updateXp = value;}
      }
      private pb::IExtension extensionObject;
      pb::IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing)
        { return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Two required ints, protoID and instID; EffDetachBuff and EffBuffTrigger carry only an
    /// instID, so instID is the one value the three messages share.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"EffAttachBuff")]
    [global::System.Serializable]
    public class EffAttachBuff : pb::IExtensible {
      private int _protoID;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"protoID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int protoID {
        get {return _protoID;}
        set {_protoID = value;}
      }
      private int _instID;
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"instID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int instID {
        get {return _instID;}
        set {_instID = value;}
      }
      private pb::IExtension extensionObject;
      pb::IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing)
        { return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Holds only instID under tag 1, the same tag and type as EffBuffTrigger, so the two encode to
    /// identical bytes and are told apart only by the CmdEffect field that holds them (6 or 7).
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"EffDetachBuff")]
    [global::System.Serializable]
    public class EffDetachBuff : pb::IExtensible {
      private int _instID;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"instID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int instID {
        get {return _instID;}
        set {_instID = value;}
      }
      private pb::IExtension extensionObject;
      pb::IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing)
        { return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [global::ProtoBuf.ProtoContract(Name = @"EffBuffTrigger")]
    [global::System.Serializable]
    public class EffBuffTrigger : pb::IExtensible {
      private int _instID;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"instID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int instID {
        get {return _instID;}
        set {_instID = value;}
      }
      private pb::IExtension extensionObject;
      pb::IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing)
        { return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Closes an effect; index is its only field, a required int under tag 1.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"EffOver")]
    [global::System.Serializable]
    public class EffOver : pb::IExtensible {
      private int _index;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int index {
        get {return _index;}
        set {_index = value;}
      }
      private pb::IExtension extensionObject;
      pb::IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing)
        { return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// One effect on one target: targetID is required and tags 2 to 8 hold optional effect bodies.
    /// Nothing in the class stops several bodies from being set at once, and every non-null one is
    /// written.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"CmdEffect")]
    [global::System.Serializable]
    public class CmdEffect : pb::IExtensible {
      /// <summary>
      /// Declared long, the same width as CmdSkillHeader.charID and mainTargetID and the
      /// CmdChangeTarget ids, so these ids can be compared without conversion.
      /// </summary>
      private long _targetID;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"targetID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public long targetID {
        get {return _targetID;}
        set {_targetID = value;}
      }
      /// <summary>
      /// Null default plus DefaultValue(null) and IsRequired false: a null body is not written, and
      /// a body absent from the data stays null after reading, so readers test each property for
      /// null to see which effects are present.
      /// </summary>
      private BattleReplay.EffStart _effStart = null;
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"effStart", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public BattleReplay.EffStart effStart {
        get {return _effStart;}
        set {_effStart = value;}
      }
      private BattleReplay.EffUpdateHp _effUpdateHp = null;
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"effUpdateHp", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public BattleReplay.EffUpdateHp effUpdateHp {
        get {return _effUpdateHp;}
        set {_effUpdateHp = value;}
      }
      private BattleReplay.EffUpdateXp _effUpdateXp = null;
      [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"effUpdateXp", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public BattleReplay.EffUpdateXp effUpdateXp {
        get {return _effUpdateXp;}
        set {_effUpdateXp = value;}
      }
      private BattleReplay.EffAttachBuff _effAttachBuff = null;
      [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"effAttachBuff", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public BattleReplay.EffAttachBuff effAttachBuff {
        get {return _effAttachBuff;}
        set {_effAttachBuff = value;}
      }
      private BattleReplay.EffDetachBuff _effDetachBuff = null;
      [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"effDetachBuff", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public BattleReplay.EffDetachBuff effDetachBuff {
        get {return _effDetachBuff;}
        set {_effDetachBuff = value;}
      }
      /// <summary>
      /// Property and wire name are effTrigger while the type is EffBuffTrigger; renaming either in
      /// C# is harmless as long as tag 7 stays.
      /// </summary>
      private BattleReplay.EffBuffTrigger _effTrigger = null;
      [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"effTrigger", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public BattleReplay.EffBuffTrigger effTrigger {
        get {return _effTrigger;}
        set {_effTrigger = value;}
      }
      private BattleReplay.EffOver _effOver = null;
      [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"effOver", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public BattleReplay.EffOver effOver {
        get {return _effOver;}
        set {_effOver = value;}
      }
      private pb::IExtension extensionObject;
      pb::IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing)
        { return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Has no fields. Set as ReplayCmd.cmdBuff, it still writes its field key with a zero length,
    /// so its presence alone is the signal; left null, nothing is written.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"CmdBuffHeader")]
    [global::System.Serializable]
    public class CmdBuffHeader : pb::IExtensible {
      private pb::IExtension extensionObject;
      pb::IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing)
        { return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Names the acting character, the main target and the skill prototype, all required; the two
    /// ids are long while skillProtoID is int.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"CmdSkillHeader")]
    [global::System.Serializable]
    public class CmdSkillHeader : pb::IExtensible {
      private long _charID;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"charID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public long charID {
        get {return _charID;}
        set {_charID = value;}
      }
      private long _mainTargetID;
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"mainTargetID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public long mainTargetID {
        get {return _mainTargetID;}
        set {_mainTargetID = value;}
      }
      private int _skillProtoID;
      [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"skillProtoID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int skillProtoID {
        get {return _skillProtoID;}
        set {_skillProtoID = value;}
      }
      private pb::IExtension extensionObject;
      pb::IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing)
        { return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Two required longs, srcId and dstId, under tags 1 and 2.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"CmdChangeTarget")]
    [global::System.Serializable]
    public class CmdChangeTarget : pb::IExtensible {
      private long _srcId;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"srcId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public long srcId {
        get {return _srcId;}
        set {_srcId = value;}
      }
      private long _dstId;
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"dstId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public long dstId {
        get {return _dstId;}
        set {_dstId = value;}
      }
      private pb::IExtension extensionObject;
      pb::IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing)
        { return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// commitType is a bare int; no enum constrains its values here.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"CmdCommit")]
    [global::System.Serializable]
    public class CmdCommit : pb::IExtensible {
      private int _commitType;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"commitType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int commitType {
        get {return _commitType;}
        set {_commitType = value;}
      }
      private pb::IExtension extensionObject;
      pb::IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing)
        { return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// round is a required int under tag 1, written even when 0.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"CmdChangeRound")]
    [global::System.Serializable]
    public class CmdChangeRound : pb::IExtensible {
      private int _round;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"round", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int round {
        get {return _round;}
        set {_round = value;}
      }
      private pb::IExtension extensionObject;
      pb::IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing)
        { return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// One step of a replay: six optional command bodies under tags 1 to 6, each written only when
    /// non-null. The class allows any combination, so a reader has to inspect every property rather
    /// than assume a single one is set.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"ReplayCmd")]
    [global::System.Serializable]
    public class ReplayCmd : pb::IExtensible {
      private BattleReplay.CmdBuffHeader _cmdBuff = null;
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"cmdBuff", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public BattleReplay.CmdBuffHeader cmdBuff {
        get {return _cmdBuff;}
        set {_cmdBuff = value;}
      }
      private BattleReplay.CmdSkillHeader _cmdSkill = null;
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"cmdSkill", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public BattleReplay.CmdSkillHeader cmdSkill {
        get {return _cmdSkill;}
        set {_cmdSkill = value;}
      }
      private BattleReplay.CmdEffect _cmdEffect = null;
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"cmdEffect", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public BattleReplay.CmdEffect cmdEffect {
        get {return _cmdEffect;}
        set {_cmdEffect = value;}
      }
      private BattleReplay.CmdChangeTarget _cmdChangeTarget = null;
      [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"cmdChangeTarget", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public BattleReplay.CmdChangeTarget cmdChangeTarget {
        get {return _cmdChangeTarget;}
        set {_cmdChangeTarget = value;}
      }
      private BattleReplay.CmdCommit _cmdCommit = null;
      [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"cmdCommit", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public BattleReplay.CmdCommit cmdCommit {
        get {return _cmdCommit;}
        set {_cmdCommit = value;}
      }
      private BattleReplay.CmdChangeRound _cmdChangeRound = null;
      [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"cmdChangeRound", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public BattleReplay.CmdChangeRound cmdChangeRound {
        get {return _cmdChangeRound;}
        set {_cmdChangeRound = value;}
      }
      private pb::IExtension extensionObject;
      pb::IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing)
        { return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Root scalars saveID, type and winner are required and always written, even at 0.
    /// </summary>
    private int _saveID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"saveID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int saveID {
      get {return _saveID;}
      set {_saveID = value;}
    }
    /// <summary>
    /// A plain int, distinct from the EffStart.Type enum despite the shared name.
    /// </summary>
    private int _type;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int type {
      get {return _type;}
      set {_type = value;}
    }
    /// <summary>
    /// Repeated field kept readonly with only a getter, so protobuf-net adds decoded items to this
    /// existing list instead of replacing it; reading into an instance that already holds cells
    /// appends to them. An empty list writes nothing, and data with no cells leaves it empty, never
    /// null.
    /// </summary>
    private readonly scg::List<BattleReplay.CellInfo> _cells = new scg::List<BattleReplay.CellInfo>();
    [global::ProtoBuf.ProtoMember(3, Name = @"cells", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public scg::List<BattleReplay.CellInfo> cells {
      get { return _cells; }
    }
  
    /// <summary>
    /// Same repeated-list rules as cells; item order on the wire matches list order.
    /// </summary>
    private readonly scg::List<BattleReplay.SquadInfo> _squads = new scg::List<BattleReplay.SquadInfo>();
    [global::ProtoBuf.ProtoMember(4, Name = @"squads", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public scg::List<BattleReplay.SquadInfo> squads {
      get { return _squads; }
    }
  
    private int _winner;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"winner", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int winner {
      get {return _winner;}
      set {_winner = value;}
    }
    /// <summary>
    /// Each command is written as its own tag-6 entry in list order and read back in that order, so
    /// the replay sequence survives a round trip.
    /// </summary>
    private readonly scg::List<BattleReplay.ReplayCmd> _cmds = new scg::List<BattleReplay.ReplayCmd>();
    [global::ProtoBuf.ProtoMember(6, Name = @"cmds", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public scg::List<BattleReplay.ReplayCmd> cmds {
      get { return _cmds; }
    }
  
    /// <summary>
    /// Unknown-field store for the root, created on demand like those of the nested types.
    /// </summary>
    private pb::IExtension extensionObject;
    pb::IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing)
      { return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}

#pragma warning restore 1591, 0612, 3021
#endregion
