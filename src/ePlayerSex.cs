/// <summary>
/// Sex of the main character, as in LogicDef.SEX_*.
/// </summary>
enum ePlayerSex
{
    SEX_BOY = LogicDef.SEX_MALE,
    SEX_GIRL = LogicDef.SEX_FEMALE,
}
