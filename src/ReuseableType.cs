/// <summary>
/// 存储可回收利用类型
/// </summary>
public enum DigState
{
    NULL,
    sprint,
    masonry,
    floor,
    Magnet,//磁铁
    Fuel//燃料
}

/// <summary>
/// OnSpawn runs when an object is taken from the pool and OnUnSpawn when it is returned.
/// </summary>
public interface IRoeusable //行为接口，规范激活和回收的方法
{
    void OnSpawn();//激活方法

    void OnUnSpawn();//回收方法

}

/// <summary>
/// 爬升动画类型
/// </summary>
public enum PepoleState
{
    stand,
    move,
    result
}

/// <summary>
/// 小人向哪方攀爬
/// </summary>
public enum LeftOrRight
{
    Left,
    Right,
    Up,
}
