/*
 * Holds concrete script commands. Each keeps its arguments in public fields that start at
 * defaults, fills them from a token array in Parse, and describes itself in ToString for logging.
 * In every class with a _char field, the first token becomes _char.tag, and most classes demand an
 * exact token count and copy tokens by position. BattleCmdPlaySound differs: it accepts a variable
 * list of sounds with an optional channel and optional percent weights, and draws one of them at
 * random each time its sound property is read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

class BattleCmdMove : BattleCmd {
	public BattleCmdChar _char = BattleCmdChar.nullValue;
	public string agent = "battle";

	public string axis = "xyz";
	public float begin = 0;
	public float end = 1;

	public BattleCmdMove()
	{
	}

	public override bool Parse(string[] paramList)
	{
		// Exactly five tokens: tag, agent, axis, begin, end. For example, hero,battle,xz,0,1 sets
		// axis xz with begin 0 and end 1.
		if(paramList.Length != 5)
			return false;

		// Both numbers are parsed before any field is written, so a failed Parse leaves every
		// field at its previous value.
		float beginPara;
		if(!float.TryParse(paramList[3], out beginPara))
			return false;

		float endPara;
		if(!float.TryParse(paramList[4], out endPara))
			return false;

		_char.tag = paramList[0];
		agent = paramList[1];
		axis = paramList[2];
		begin = beginPara;
		end = endPara;

		return true;
	}

	public override string ToString()
	{
		return GetType().Name + "  " + _char + "," + axis + "," + begin + "," + end;
	}

}

class BattleCmdPlayAnim : BattleCmd {
	public BattleCmdChar _char = BattleCmdChar.nullValue;

	public string anim = "stand";
	public string mode = "play_now";
	public float speed = 1.0f;
	public float fadeTime = 0.1f;

	public BattleCmdPlayAnim()
	{		
	}

	public override bool Parse(string[] paramList)
	{
		// Four tokens are required (tag, anim, mode, speed) and a fifth, fadeTime, is optional.
		// Tokens past the fifth are ignored.
		if(paramList.Length < 4)
			return false;

		float speedPara;
		if(!float.TryParse(paramList[3], out speedPara))
			return false;

		_char.tag = paramList[0];
		anim = paramList[1];
		mode = paramList[2];
		speed = speedPara;

		// Runs after the first four fields are already assigned. A bad fifth token therefore
		// returns false with those fields changed and fadeTime untouched.
		if(paramList.Length >= 5){
			float fadeTimePara;
			if(!float.TryParse(paramList[4], out fadeTimePara))
				return false;

			fadeTime = fadeTimePara;
		}

		return true;
	}

	public override string ToString()
	{
		return GetType().Name + "  " + _char + "," + anim 
			+ "," + mode + "," + speed + "," + fadeTime;
	}
}

class BattleCmdPlayEffect : BattleCmd {
	public BattleCmdChar _char = BattleCmdChar.nullValue;

	public string effect = string.Empty;
	public string mode = "play";

	public BattleCmdPlayEffect()
	{
	}

	public override bool Parse(string[] paramList)
	{
		if(paramList.Length != 3)
			return false;

		_char.tag = paramList[0];
		effect = paramList[1];
		mode = paramList[2];

		return true;
	}

	public override string ToString()
	{
		return GetType().Name + "  " + _char + "," + effect
			+ "," + mode;
	}
}

class BattleCmdPlaySound : BattleCmd {
	public BattleCmdChar _char = BattleCmdChar.nullValue;
	/// <summary>
	/// Stays -1 only until Parse runs, which sets it to the parsed channel number or to 0.
	/// </summary>
	public int ChannelNo = -1;

	/// <summary>
	/// Parallel lists: possibilityList[i] is the percent weight of soundList[i]. Parse only
	/// appends, so parsing again on the same object adds to the existing entries.
	/// </summary>
	private List<string> soundList = new List<string>();
	private List<float> possibilityList = new List<float>();

	public BattleCmdPlaySound()
	{

	}

	/// <summary>
	/// Picks a sound afresh on every read. Random.Range with int arguments gives an integer from 0
	/// to 99, and the weights are subtracted in order until the remainder is zero or below. With
	/// weights 30 and 70, a roll of 45 leaves 15 and then -55, so the second sound is chosen. With
	/// non-negative weights, a roll of 0 picks the first entry. When the roll exceeds the sum of
	/// all weights, null is returned.
	/// </summary>
	public string sound
	{
		get{
			
			float randNo = UnityEngine.Random.Range(0, 100);

			for(int i = 0; i < possibilityList.Count; i ++){
				randNo -= possibilityList[i];

				if(randNo <= 0){
					return soundList[i];
				}
			}

			return null;
		}
	}

	public override bool Parse(string[] paramList)
	{
		if(paramList.Length < 2)
		{
			Debug.LogError("BattleCmdPlaySound Parse Error: paramList count < 2");
			return false;
		}

		_char.tag = paramList[0];

		int probRemain = 100;

		int realSoundCount = 0;

		int beginParamNo = 1;
		
		// Optional channel token in second position, matched case-insensitively: channel2 gives
		// ChannelNo 2. The number is read from that token after its first seven characters. If
		// that remainder is not an integer, the exception is logged and the channel falls back to
		// 0.
		if(paramList[beginParamNo].ToLower().Contains("channel")){
			try
			{
				ChannelNo = int.Parse(paramList[1].Substring("channel".Length));
			}
			catch(System.Exception e)
			{
				Debug.LogException(e);
				ChannelNo = 0;
			}
			
			beginParamNo ++;
		}else{
			ChannelNo = 0;
		}

		// Weighted form: after %, each token is name-percent, for example hit-40. Tokens without a
		// dash are skipped, and the piece after the first dash must be an integer.
		if(paramList[beginParamNo] == "%")
		{
			beginParamNo++;
			
			for(int i = beginParamNo; i < paramList.Length; i ++){
				string[] temp = paramList[i].Split(new char[]{'-'});
				if(temp.Length <= 1)
					continue;
				
				try{
					// Parsed before either list is touched, so a bad percent jumps to the catch
					// and the two lists keep the same length.
					int prob = int.Parse(temp[1]);
					
					soundList.Add(temp[0]);
					
					probRemain -= prob;
					possibilityList.Add(prob);
					
					// A combined weight above 100 is only logged; the entry is still kept.
					if(probRemain < 0)
					{
						Debug.LogError("BattleCmdPlaySound Parse Error: Total Possibility is bigger than 100.");
					}
				}
				catch(Exception e){
					Debug.LogException(e);
				}
			}
			
		}
		//拿出所有随机音效，并平分概率
		else
		{
			for(int i = beginParamNo; i < paramList.Length; i ++){
				realSoundCount++;
				soundList.Add(paramList[i]);
			}
			
			// probRemain is still 100 on this path, so three sounds get 33.33 each. With no sounds
			// listed, nothing is added and sound returns null.
			if(probRemain > 0 && realSoundCount > 0){
				float prob = (float)probRemain / (float)realSoundCount;
				for(int i = realSoundCount; i > 0; i --)
					possibilityList.Add(prob);
			}
		}
		
		// Always true once two tokens are present, even if no sound was collected.
		return true;
	}

	/// <summary>
	/// Lists sound names only; the channel and weights are left out.
	/// </summary>
	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendFormat("{0} {1}", GetType().Name, _char);

		for(int i = 0; i < soundList.Count; i ++){
			sb.AppendFormat(",{0}", soundList[i]);
		}

		return sb.ToString();
	}
}

class BattleCmdPlayMusic : BattleCmd {
	public string musicName = string.Empty;

	public BattleCmdPlayMusic()
	{
	}

	public override bool Parse(string[] paramList)
	{
		if(paramList.Length != 1)
			return false;

		musicName = paramList[0];

		return true;
	}

	public override string ToString()
	{
		return GetType().Name + "  " + musicName;
	}
}

class BattleCmdStopAnim : BattleCmd {
	public BattleCmdChar _char = BattleCmdChar.nullValue;
	
	public BattleCmdStopAnim()
	{		
	}
	
	public override bool Parse(string[] paramList)
	{
		if(paramList.Length != 1)
			return false;
		
		_char.tag = paramList[0];
	
		return true;
	}
	
	public override string ToString()
	{
		return GetType().Name + "  " + _char;
	}
}

class BattleCmdFreezeAnim : BattleCmd {
	public BattleCmdChar _char = BattleCmdChar.nullValue;
	
	public BattleCmdFreezeAnim()
	{		
	}
	
	public override bool Parse(string[] paramList)
	{
		if(paramList.Length != 1)
			return false;
		
		_char.tag = paramList[0];
		
		return true;
	}
	
	public override string ToString()
	{
		return GetType().Name + "  " + _char;
	}
}

class BattleCmdStopEffect : BattleCmd {
	public BattleCmdChar _char = BattleCmdChar.nullValue;

	public BattleCmdStopEffect()
	{
	}

	public override bool Parse(string[] paramList)
	{
		if(paramList.Length != 1)
			return false;

		_char.tag = paramList[0];

		return true;
	}

	public override string ToString()
	{
		return GetType().Name + "  " + _char;
	}
}

class BattleCmdAttachAgent : BattleCmd {
	public BattleCmdChar _char = BattleCmdChar.nullValue;
	public string agent = "battle";

	public BattleCmdAttachAgent()
	{
	}

	public override bool Parse(string[] paramList)
	{
		if(paramList.Length != 2)
			return false;

		_char.tag = paramList[0];
		agent = paramList[1];

		return true;
	}

	public override string ToString()
	{
		return GetType().Name + "  " + _char + "," + agent;
	}
}

class BattleCmdAttachModel : BattleCmd {
	public BattleCmdChar _char = BattleCmdChar.nullValue;
	public BattleCmdChar targetChar = BattleCmdChar.nullValue;
	public string targetNode = string.Empty;

	public BattleCmdAttachModel()
	{
	}

	public override bool Parse(string[] paramList)
	{
		// Three tokens: the character to attach, the character it attaches to, and a node name on
		// that target.
		if(paramList.Length != 3)
			return false;

		_char.tag = paramList[0];
		targetChar.tag = paramList[1];
		targetNode = paramList[2];

		return true;
	}

	public override string ToString()
	{
		return GetType().Name + "  " + _char + "," + targetChar + "," + targetNode;
	}
}

class BattleCmdDetachModel : BattleCmd {
	public BattleCmdChar _char = BattleCmdChar.nullValue;
	
	public BattleCmdDetachModel()
	{
	}
	
	public override bool Parse(string[] paramList)
	{
		if(paramList.Length != 1)
			return false;
		
		_char.tag = paramList[0];
		
		return true;
	}
	
	public override string ToString()
	{
		return GetType().Name + "  " + _char;
	}
}

class BattleCmdAttachEffect : BattleCmd {
	public BattleCmdChar _char = BattleCmdChar.nullValue;
	public BattleCmdChar targetChar = BattleCmdChar.nullValue;
	public string effect = string.Empty;

	public BattleCmdAttachEffect()
	{
	}

	public override bool Parse(string[] paramList)
	{
		if(paramList.Length != 3)
			return false;

		_char.tag = paramList[0];
		targetChar.tag = paramList[1];
		effect = paramList[2];

		return true;
	}

	public override string ToString()
	{
		return GetType().Name + "  " + _char + "," + targetChar + "," + effect;
	}
}

class BattleCmdDetachEffect : BattleCmd {
	public BattleCmdChar _char = BattleCmdChar.nullValue;
	public string effect = string.Empty;

	public BattleCmdDetachEffect()
	{
	}

	public override bool Parse(string[] paramList)
	{
		if(paramList.Length != 2)
			return false;

		_char.tag = paramList[0];
		effect = paramList[1];

		return true;
	}

	public override string ToString()
	{
		return GetType().Name + "  " + _char + "," + effect;
	}
}

class BattleCmdAttachEffectToScene : BattleCmd {
	public BattleCmdChar _char = BattleCmdChar.nullValue;
	/// <summary>
	/// Kept only if Parse never succeeds, since a successful Parse always overwrites it from the
	/// second token.
	/// </summary>
	public string target = "own_squad_center";
	public string effect = string.Empty;

	public BattleCmdAttachEffectToScene()
	{
	}

	public override bool Parse(string[] paramList)
	{
		if(paramList.Length != 3)
			return false;

		_char.tag = paramList[0];
		target = paramList[1];
		effect = paramList[2];

		return true;
	}

	public override string ToString()
	{
		return GetType().Name + "  " + _char + "," + target + "," + effect;
	}
}
