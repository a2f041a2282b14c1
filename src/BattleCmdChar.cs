/*
 * Value type naming a battle character by tag, instance id and grid index, with a sentinel "null"
 * value and equality and hashing that compare all three fields.
 */
using UnityEngine;


struct BattleCmdChar {
	public string tag;
	public long instId;
	public int gridIdx;


	private static BattleCmdChar _nullValue;

	
	/// <summary>
	/// Fields are reset on every read, so the sentinel always has a null tag and -1 for both
	/// numbers.
	/// </summary>
	public static BattleCmdChar nullValue {
		get {
			_nullValue.tag = null;
			_nullValue.instId = -1L;
			_nullValue.gridIdx = -1;
			return _nullValue;
		}
	}


	public override string ToString () {
		return "[" + this.tag + "|" + this.instId + "|" + this.gridIdx + "]";
	}


	public override int GetHashCode () {
		// A null tag adds 0 to the summed hashes.
		return (this.tag != null ? this.tag.GetHashCode () : 0) + this.instId.GetHashCode () + this.gridIdx.GetHashCode ();
	}


	public override bool Equals (object obj) {
		return obj is BattleCmdChar && this == (BattleCmdChar)obj;
	}


	public static bool operator == (BattleCmdChar op0, BattleCmdChar op1) {
		// Tags compare by string content, and two null tags count as equal.
		if (op0.tag == op1.tag && op0.instId == op1.instId && op0.gridIdx == op1.gridIdx) {
			return true;
		}
		else {
			return false;
		}
	}


	public static bool operator != (BattleCmdChar op0, BattleCmdChar op1) {
		return !(op0 == op1);
	}
}
