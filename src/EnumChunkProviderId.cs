/// <summary>
/// Chunk provider identifiers, with None at zero and each source numbered after it.
/// </summary>
public enum EnumChunkProviderId
{
    None = 0,
    Disc,
    GenerateFromDtm,
    NetworkClient,
    ChunkDataDriven,
    Random,
    Random2,
}
