/// <summary>
/// Shared string keys for events and animation parameters.
/// </summary>
public class Consts
{
    #region 事件
    /// <summary>
    /// 点击开始事件
    /// </summary>
    public const string E_Start = "E_Start";
    #endregion

    #region 动画参数
    /// <summary>
    /// 播放动画
    /// </summary>
    public const string V_PlayMove = "V_PlayMove";
   



    #endregion

}
