/// <summary>
/// Called with the node when the bundle it waits for is ready.
/// </summary>
public delegate void NativeResCallBack(NativeResCallBackNode tmpNode);
