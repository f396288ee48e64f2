namespace BraviVel {
    /// <summary>
    /// Each multicast subscriber receives the same WebDavFile reference on every invocation.
    /// </summary>
    public delegate void FoundPropertyHandler(WebDavFile file);
}
