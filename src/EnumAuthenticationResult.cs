/// <summary>
/// Authentication outcomes: success at zero, then duplicate-user and other errors.
/// </summary>
public enum EnumAuthenticationResult
{
    Authenticated,
    ErrDoubleUser,
    ErrOther
}
