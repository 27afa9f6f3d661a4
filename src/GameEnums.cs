/// <summary>
/// Declares the game's integer codes and category enums. SERVER_RET holds result codes, and the
/// other enums label server kinds, sex, task progress and type, thing kinds, tutorial steps, union
/// groups and Yamen modes and status. Most members carry explicit values, so converting to or from
/// int depends on those numbers rather than on declaration order. TestOutDelegate is marked for the
/// xLua bridge so that C# can call a Lua function through it.
/// </summary>
public enum SERVER_RET
{
    /// <summary>
    /// Declared first but valued 1206, directly after RET_BATTLE_MODE_IS_WRONG = 1205 numerically,
    /// so source order says nothing about the numbers.
    /// </summary>
    RET_BATTLE_TIME_LIMIT = 1206,
    /// <summary>
    /// Codes 1 to 14 form a band apart from the codes at 1000 and above; 9 is unassigned, so
    /// casting 9 gives a SERVER_RET that names no member and prints as "9".
    /// </summary>
    RET_SAVE_DATA_ERROR = 1,
    RET_REDIS_NOT_PING = 2,
    RET_ERROR_SERVER_ID = 3,
    RET_FORBIDDEN_PLAY = 4,
    RET_RECORD_NOT_EXIST = 5,
    RET_NOT_VALID_REQ = 6,
    RET_CFG_ERROR = 7,
    RET_SERVER_ERROR = 8,
    RET_APP_STORE_ERROR = 10,
    RET_RECEIPT_INVALID = 11,
    RET_GS_SERVER_ERROR = 12,
    RET_DB_DATA_ERROR = 13,
    RET_QUICK_PAY_FAILED = 14,
    /// <summary>
    /// RET_OK is 1000, not 0, so a zero-initialised SERVER_RET never equals RET_OK.
    /// </summary>
    RET_OK = 1000,
    RET_NOT_OK = 1001,
    RET_NOT_POST_REQUEST = 1004,
    RET_PASSWORD_ERROR = 1005,
    RET_ACCOUNT_NOT_EXIST = 1006,
    RET_LOGIN_OUT_OF_DATA = 1007,
    RET_NOT_VALID_DATA = 1008,
    RET_ACCOUNT_TOO_LONG = 1019,
    RET_ACCOUNT_TOO_SHORT = 1020,
    RET_ACCOUNT_NOT_ALLOW = 1021,
    RET_ACCOUNT_REPEAT = 1022,
    /// <summary>
    /// 1053 is declared before 1023; codes here are not sorted, so check the whole enum for a free
    /// value before adding one, since C# accepts duplicate values silently.
    /// </summary>
    RET_REPEAT_LOGIN = 1053,
    RET_HEROID_NOT_EXIST = 1023,
    RET_BOOKID_NOT_EXIST = 1024,
    RET_Skill_EXP = 1032,
    RET_BATTLE_SUCCESS = 1200,
    RET_BATTLE_FAIL = 1201,
    RET_PASS_KILL_BOSS = 1202,
    RET_PASS_KILL_FAIL = 1203,
    RET_HERO_IS_USE = 1204,
    RET_BATTLE_MODE_IS_WRONG = 1205,
    RET_NOT_ENOUGH_PROPS = 1100,
    RET_UES_NUM_EXCESS = 1101,
    RET_PROPS_NOT_ID = 1102,
    RET_PROPS_IS_MOUDLE_TYPE = 1103,
    RET_PROPS_UN_DEFINED_TYPE = 1104,
    RET_PRODUCE_ONEKEY_UNLOCK = 1299,
    RET_NOT_PRODUCE_TIMES = 1300,
    RET_NOT_ENOUGH_FOOD = 1301,
    RET_NOT_MASTER_TIMES = 1302,
    RET_COLLEGE_UNLOCK = 1303,
    RET_COLLEGE_REPEAT_STUDY = 1304,
    RET_COLLEGE_STUDY_UN_COMPLETE = 1305,
    RET_COLLEGE_SITE_IS_MAX = 1306,
    RET_JAIL_UNLOCK = 1307,
    RET_JAIL_ONEKEY_UNLOCK = 1308,
    RET_JAIL_NOT_ENOUGH_EXP = 1309,
    RET_JAIL_PUNISH_END = 1310,
    RET_WIFI_NOT_EXIST = 1320,
    RET_WIFI_SKILL_NOT_EXIST = 1321,
    RET_WIFI_SKILLUP_NOT_EXIST = 1322,
    RET_WIFI_IS_LOCK = 1323,
    RET_WIFI_AL_LOCK = 1324,
    RET_WIFI_NOT_ENOUGH_ENERGY = 1325,
    RET_WIFI_SKILL_IS_LOCK = 1326,
    RET_WIFI_SKILL_IS_MAX = 1327,
    RET_WIFI_SKILL_EXP_NOT_ENOUGH = 1328,
    RET_WIFI_ENERGY_IS_FULL = 1329,
    RET_WIFI_ONEKEY_UNLOCK = 1330,
    RET_WIFI_ALL_LOCK = 1331,
    RET_VISIT_NOT_ENOUGH_ENERGY = 1340,
    RET_VISIT_ENERGY_IS_FULL = 1341,
    RET_VISIT_ONEKEY_UNLOCK = 1342,
    RET_CHILD_SATE_IS_MAX = 1360,
    RET_CHILD_SATE_NOT_ENOUGH = 1361,
    RET_CHILD_ONEKEY_UNLOCK = 1362,
    RET_CHILD_ENERGY_NOT_ENOUGH = 1363,
    RET_CHILD_ENERGY_IS_FULL = 1364,
    RET_CHILD_NOT_EXIST = 1365,
    RET_CHILD_LEVEL_IS_MAX = 1366,
    RET_CHILD_LEVEL_NOT_FULL = 1367,
    RET_CHILD_NOT_NAME = 1368,
    RET_MARRY_SEX_SAME = 1370,
    RET_MARRY_IDC_INCONSISTENT = 1371,
    RET_MARRY_NOT_ADULT = 1372,
    RET_MARRY_MODE_NOT_IDEL = 1373,
    RET_MARRY_SERVER_NOT_EXIST = 1374,
    RET_MARRY_REFRENSH_TIME_NOT_FULL = 1375,
    RET_MARRY_IS_SELF = 1376,
    /// <summary>
    /// 1377 is skipped between RET_MARRY_IS_SELF = 1376 and this code.
    /// </summary>
    RET_MARRY_IS_SUC = 1378,
    RET_PLOT_STORE_UPPER_LIMIT = 1380,
    RET_PLOT_SCORE_NOT_ENOUGH = 1381,
    RET_PLOT_BOSS_HAS_KILL = 1382,
    RET_PLOT_NOT_START = 1383,
    RET_ACTIVITY_REWARD_NO_LIMIT = 1390,
    RET_ACTIVITY_IS_END = 1391,
    RET_ACTIVITY_STORE_NUM_LIMIT = 1392,
    RET_ACTIVITY_STORE_VIP_LIMIT = 1393,
    RET_ACTIVITY_TASK_IS_END = 1394,
    RET_ROLE_ICON_NOT_EXIST = 1400,
    RET_ROLE_SEX_NOT_VALID = 1401,
    RET_LEVEL_NOT_EXIST = 1402,
    RET_VIP_MIRACLE_NOT_ENOUGH = 1403,
    RET_VIP_LUCK_NOT_ENOUGH = 1404,
    RET_UID_NOT_EXIST = 1405,
    RET_REWARD_HAS_RECEIVED = 1406,
    RET_PRODUCE_ID_NOT_EXIST = 1407,
    RET_CHARGE_VERIFY_NO_RECORD = 1408,
    RET_CHARGE_VERIFY_TYEP_ERROR = 1409,
    RET_RAPLACE_SALARY_IS_GET = 1410,
    RET_RAPLACE_ID_NOT_EXIST = 1411,
    RET_NOT_QUICK_UID = 1412,
    RET_REPEAT_SIGN_DAY = 1413,
    RET_MAIL_NOT_EXIST = 1414,
    RET_CDK_NOT_EXIST = 1415,
    RET_YAMEN_GREEN_NOT_ENOUGH = 1430,
    RET_YAMEN_USER_NOT_ENOUGH = 1431,
    RET_YAMEN_NOT_FOE = 1432,
    RET_YAMEN_HERO_NOT_IDEL = 1433,
    RET_YAMEN_HERO_IS_OUT = 1434,
    RET_YAMEN_HERO_NOT_ENOUGH = 1435,
    RET_YAMEN_ON_TIMINING = 1436,
    RET_YAMEN_NOT_FREE_TIMES = 1437,
    RET_YAMEN_ALREADY_BUY = 1438,
    RET_YAMEN_IS_SELF = 1439,
    RET_PARTY_REFRESH_TIMES_NOT_ENOUGH = 1440,
    RET_PARTY_IS_SELF = 1441,
    RET_PARTY_IS_END = 1442,
    RET_PARTY_REPEAT_CREATE = 1443,
    RET_PARTY_REPEAT_JOIN = 1444,
    RET_PARTY_SITE_NOT_NULL = 1445,
    RET_PARTY_REPEAT_BUY = 1446,
    RET_PARTY_INTERGRAL_NOT_ENOUGH = 1447,
    RET_PASSWORD_IS_SHORT = 1458,
    RET_UNION_SELF_IS_ADMIN = 1459,
    RET_UNION_MODE_NOT_IDEL = 1460,
    RET_UNION_ID_NOT_EXIST = 1461,
    RET_UNION_IS_FULL = 1462,
    RET_UNION_IS_NULL = 1463,
    RET_UNION_PERMISION_DENIED = 1464,
    RET_UNION_UID_NOT_EXIST = 1465,
    RET_UNION_GX_NOT_UP = 1466,
    RET_UNION_GROUP_IS_FULL = 1467,
    RET_UNION_ALREADY_BUILD = 1468,
    RET_UNION_EXIT_TIME_NO_END = 1469,
    RET_UNION_STORE_UNLUCOK = 1470,
    RET_UNION_GX_NOT_ENOUGH = 1471,
    RET_UNION_STORE_NOT_TIMES = 1472,
    RET_UNION_CF_NOT_ENOUGH = 1473,
    RET_UNION_OPEN_TIME_LIMIT = 1474,
    RET_UNION_OPEN_AREDAY = 1475,
    RET_UNION_OPEN_IS_IDEL = 1476,
    RET_UNION_REPEAT_APPLY = 1477,
    RET_UNION_UID_NOT_APPLY = 1478,
    RET_UNION_ALREDAY_CHECK_PASS = 1479,
    RET_UNION_CODE_KICKED_OUT = 1480,
    RET_UNION_CODE_DISBAND = 1481,
    RET_UNION_CODE_CHANGE = 1482,
    RET_UNION_CODE_ADMIN = 1483,
    RET_UNION_CODE_PASS = 1484,
    /// <summary>
    /// 1450 and 1451 are declared after the 1458 to 1484 union codes but sit below them; 1448, 1449
    /// and 1452 to 1457 stay unused.
    /// </summary>
    RET_TASK_NOT_COMPLETE = 1450,
    RET_TASK_IS_END = 1451,
    /// <summary>
    /// The 1009 to 1014 codes are declared last yet fall between RET_NOT_VALID_DATA = 1008 and
    /// RET_ACCOUNT_TOO_LONG = 1019.
    /// </summary>
    RET_NAME_ILLEGAL = 1009,
    RET_NAME_ISEXIST = 1010,
    RET_NOT_ENOUGH_COPPER = 1011,
    RET_NOT_ENOUGH_GLOD = 1012,
    RET_NOT_ENOUGH_SOLDERS = 1013,
    RET_NOT_ENOUGH_BOOK_EXP = 1014,
}

/// <summary>
/// Zero-based, so LoginServer is the default value.
/// </summary>
public enum ServerType
{
    LoginServer = 0,
    LogicServer = 1,
    PayServer = 2,
    ChatServer = 3,
}

/// <summary>
/// Female = 0, so an unset SexType reads as Female.
/// </summary>
public enum SexType
{
    Female = 0,
    Male = 1,
}

/// <summary>
/// Uses the same numbers as YamenStatus, but the two are distinct types and need an explicit cast
/// between them.
/// </summary>
public enum TaskStatus
{
    InProgress = 0,
    Complete = 1,
    RewardReceived = 2,
}

/// <summary>
/// Starts at 1, so default(TaskType), which is 0, matches no member.
/// </summary>
public enum TaskType
{
    Main = 1,
    Daily = 2,
    Achievement = 3,
    Active = 4,
}

/// <summary>
/// The xLua attribute marks this delegate for the C#-to-Lua bridge; the out parameter b must be
/// assigned before return, and the ref parameter c must be initialised by the caller.
/// </summary>
[XLua.CSharpCallLua]
public delegate int TestOutDelegate(HotfixCalc calc, int a, out double b, ref string c);

public enum ThingType
{
    Resource = 0,
    Props = 1,
    Hero = 2,
    XGSRWeapon = 3,
    Wife = 4,
}

/// <summary>
/// EnableComponent = 9 is declared third; values 1 to 9 are each used once, so a new action needs
/// 10 or higher.
/// </summary>
public enum TutorialActionType
{
    ShowObject = 1,
    FocusOnButton = 2,
    EnableComponent = 9,
    DisableComponent = 3,
    WaitSeconds = 4,
    OpenMask = 5,
    CloseMask = 6,
    ShowObjectAndMoveOn = 7,
    HideObjectAndMoveOn = 8,
}

/// <summary>
/// Starts at 1, so 0 is not a valid group; admin has the lowest number and member the highest.
/// </summary>
public enum UnionGroup
{
    admin = 1,
    master = 2,
    elite = 3,
    member = 4,
}

public enum XGSRRankRewardStatus
{
    TooEarly = 0,
    RankTooLow = 1,
    Enable = 2,
    RewardReceived = 3,
}

public enum YamenKF
{
    KF = 0,
    Yamen = 1,
}

/// <summary>
/// Idle = 0, so an unset YamenMode reads as Idle.
/// </summary>
public enum YamenMode
{
    Idle = 0,
    ChuShi = 1,
    TiaoZhan = 2,
    FuChou = 3,
    ZhuiSha = 4,
}

public enum YamenStatus
{
    InProgress = 0,
    Complete = 1,
    RewardReceived = 2,
}
