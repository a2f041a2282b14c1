/*
 * Game states are numbered 0 to 9; MEMBER_COUNT evaluates to 10, the number of states before it.
 */
using UnityEngine;

internal enum GameStateEnum
{
   VERSION_CHECK,
   UPDATE,  
   LOGIN, 
   CHARACTER_CREATE,  
   HOME,
   LEVEL_LOAD,
   BATTLE_BEGIN,
   EMBATTLE,
   REPLAY,
   BATTLE_END,
   MEMBER_COUNT
}
