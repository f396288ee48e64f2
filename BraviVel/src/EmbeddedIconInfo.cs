namespace BraviVel
{
    /// <summary>
    /// A struct, so each copy is independent; the default has a null FileName and an IconIndex of
    /// 0.
    /// </summary>
    public struct EmbeddedIconInfo
    {
        public string FileName;
        public int IconIndex;
    }
}
