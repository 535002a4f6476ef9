/// <summary>
/// 游戏基本事件类型。
/// </summary>
public  class GameEvent 
{
    /// <summary>
    /// type is set once here; its setter is protected, so only derived classes can change it later.
    /// </summary>
    public GameEvent(string type)
    {
        this.type = type;
    }
    /// <summary>
    /// 获取事件类型。
    /// </summary>
    public string type { get; protected set; }
}

/// <summary>
/// 游戏携带一个泛型参数的事件类型。
/// </summary>
/// <typeparam name="T"></typeparam>
public  class GameEvent<T> : GameEvent
{
    /// <summary>
    /// 创建一个带参数的游戏事件。
    /// </summary>
    /// <param name="type">事件名称</param>
    /// <param name="data">携带参数的值</param>
    public GameEvent(string type, T data = default(T)) : base(type)
    {
        // When the argument is omitted, data holds default(T), for example null for reference
        // types or 0 for int.
        this.data = data;
    }
    /// <summary>
    /// 获取携带值。
    /// </summary>
    public T data { get; protected set; }
 }

/// <summary>
/// 游戏携带两个泛型参数的事件类型。
/// </summary>
/// <typeparam name="T"></typeparam>
public  class GameEvent<T, U> : GameEvent
{
    /// <summary>
    /// 创建一个带两个参数的游戏事件。
    /// </summary>
    /// <param name="type">事件名称</param>
    /// <param name="first">第一个参数值</param>
    /// <param name="second">第二个参数值</param>
    public GameEvent(string type, T first = default(T), U second = default(U)) : base(type)
    {
        // Either value may be omitted and then holds its type's default; first and second can be
        // read publicly but set only in this class or its subclasses.
        this.first = first;
        this.second = second;
    }
    /// <summary>
    /// 获取第一个参数值。
    /// </summary>
    public T first { get; protected set; }
    /// <summary>
    /// 获取第二个参数值。
    /// </summary>
    public U second { get; protected set; }
}
