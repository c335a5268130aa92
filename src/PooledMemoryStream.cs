/*
 * A MemoryStream implementing IMemoryPoolableObject; Reset empties it for reuse by setting its
 * length to zero.
 */
using System.IO;

public class PooledMemoryStream : MemoryStream, IMemoryPoolableObject
{
    public static int InstanceCount;

    public PooledMemoryStream()
    {

    }

    public void Reset()
    {
        SetLength(0);
    }

    public void Cleanup()
    {
        //noop
    }
}
