/// <summary>
/// Callback that receives a TimeEventElement and returns nothing.
/// </summary>
public delegate void TimeEventHandler(TimeEventElement timeEventElem);
