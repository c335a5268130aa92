/// <summary>
/// Generic callback shapes for zero to three arguments that return either void or a value; in the
/// returning forms the result type R always comes last, so vp_GlobalCallbackReturn&lt;int, bool&gt;
/// takes an int and returns a bool.
/// </summary>
public delegate void vp_GlobalCallback();
public delegate R vp_GlobalCallbackReturn<R>();
public delegate R vp_GlobalCallbackReturn<T, R>(T arg1);
public delegate R vp_GlobalCallbackReturn<T, U, R>(T arg1, U arg2);
public delegate R vp_GlobalCallbackReturn<T, U, V, R>(T arg1, U arg2, V arg3);
public delegate void vp_GlobalCallback<T>(T arg1);
public delegate void vp_GlobalCallback<T, U>(T arg1, U arg2);
public delegate void vp_GlobalCallback<T, U, V>(T arg1, U arg2, V arg3);
