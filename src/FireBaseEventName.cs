using UnityEngine;

public static class FireBaseEventName
{
    /// <summary>
    /// 关卡结束
    /// </summary>
    public const string EVENT_LEVEL_FINISH = "level_finish";

    /// <summary>
    /// 用户行为
    /// </summary>
    public const string EVENT_USER_BEHAVIOR = "user_behavior";
}

public static class FireBaseParamsName
{
    /// <summary>
    /// 关卡名称
    /// </summary>
    public const string PARAMS_LEVEL_NAME = "level_name";
    /// <summary>
    /// 非法点击次数 字符串
    /// </summary>
    public const string PARAMS_ILLEGAL_COUNT = "illegal";
    /// <summary>
    /// 非法点击次数 int
    /// </summary>
    public const string PARAMS_WRONG_COUNT = "wrong";

    /// <summary>
    /// 使用提示悬赏 int
    /// </summary>
    public const string PARAMS_USE_HINT_COUNT = "use_hint_count";

    /// <summary>
    /// 行为页面
    /// </summary>
    public const string PARAMS_PAGE = "page";
    /// <summary>
    /// 页面动作
    /// </summary>
    public const string PARAMS_CLICK_NAME = "click_name";

    /// <summary>
    /// 关卡信息
    /// </summary>
    public const string PARAMS_LEVEL_INFO = "level_info";

    /// <summary>
    /// 模式
    /// </summary>
    public const string PARAMS_MODE = "mode";
}
